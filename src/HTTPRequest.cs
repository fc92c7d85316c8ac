using UnityEngine;

/// <summary>
/// HTTP Request manager
/// </summary>
public abstract class HTTPRequest : Download {

  public delegate void CompleteHandler(HTTPRequest sender, string response);
  public event CompleteHandler OnRequestCompleted;

  protected string response;
  public string Response { get { return response; } }

  public abstract void AddField(string fieldName, string value);

  public HTTPRequest(string url, PriorityType priority) : base(url, priority) { }

  public override void Start(bool skipQueue = false) {
    // The skipQueue argument is ignored; requests always skip the queue.
    base.Start(true);
  }

  protected override void DownloadCompleted() {
    response = www.text;
    base.DownloadCompleted();
    if (OnRequestCompleted != null) {
      OnRequestCompleted(this, response);
    }
  }

  public override void Destroy() {
    response = null;
    base.Destroy();
  }
}
