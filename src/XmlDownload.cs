using UnityEngine;
using System.IO;
using System.Xml;

/// <summary>
/// XML download - returns an Xml object
/// </summary>
public class XmlDownload : Download {

  public delegate void CompleteHandler(XmlDownload sender, XmlDocument doc);
  public event CompleteHandler OnXmlCompleted;

  private XmlDocument xml;
  public XmlDocument Xml { get { return xml; } }

  private bool isUTF8;

  public XmlDownload(string path, bool isUTF8 = true, PriorityType priority = PriorityType.Normal) : base(path, priority) {
    this.isUTF8 = isUTF8;
  }

  protected override void DownloadCompleted() {
    xml = new XmlDocument();
    // With no resolver, external DTDs and entities are not fetched during Load.
    xml.XmlResolver = null;
    if (isUTF8) {
      byte[] bytes = System.Text.Encoding.UTF8.GetBytes(www.text);
      // Malformed XML makes Load throw here, before the base completion runs or the event is
      // raised.
      xml.Load(new MemoryStream(bytes));
    } else {
      xml.Load(new MemoryStream(Bytes));
    }
    
    base.DownloadCompleted();
    if (OnXmlCompleted != null) {
      OnXmlCompleted(this, xml);
    }
  }

  public override void Destroy() {
    OnXmlCompleted = null;
    xml = null;

    base.Destroy();
  }
}
