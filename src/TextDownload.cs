/*
 * Downloads data and decodes it as text in a chosen encoding. After the base completion runs, the
 * decoded string goes to OnTextCompleted subscribers. Decoding happens only when someone is
 * subscribed.
 */
using UnityEngine;

/// <summary>
/// Text data download
/// </summary>
public class TextDownload : Download {

  /// <summary>
  /// Each value maps one to one to the System.Text.Encoding static instance of the same name.
  /// </summary>
  public enum Encoding { 
    ASCII, 
    BigEndianUnicode, 
    Unicode, 
    UTF7, 
    UTF8, 
    UTF32
  }
  private Encoding encoding;

  public delegate void CompleteHandler(TextDownload sender, string text);
  public event CompleteHandler OnTextCompleted;

  public TextDownload(string path, PriorityType type = PriorityType.Normal, Encoding encoding = Encoding.UTF8) : base(path, type) {
    this.encoding = encoding;
  }

  protected override void DownloadCompleted() {
    base.DownloadCompleted();
    if (OnTextCompleted != null) {
      byte[] bytes = www.bytes;
      // UTF-8 is only a starting value, since every enum member is assigned in the switch.
      System.Text.Encoding e = System.Text.Encoding.UTF8;
      switch (encoding) {
        case Encoding.ASCII:
          e = System.Text.Encoding.ASCII;
          break;
        case Encoding.BigEndianUnicode:
          e = System.Text.Encoding.BigEndianUnicode;
          break;
        case Encoding.Unicode:
          e = System.Text.Encoding.Unicode;
          break;
        case Encoding.UTF7:
          e = System.Text.Encoding.UTF7;
          break;
        case Encoding.UTF8:
          e = System.Text.Encoding.UTF8;
          break;
        case Encoding.UTF32:
          e = System.Text.Encoding.UTF32;
          break;
      }
      // Two passes: count the characters, then decode into a buffer of exactly that size; six
      // UTF-16 bytes give three chars. GetChars does not remove a leading byte-order mark.
      char[] chars = new char[e.GetCharCount(bytes, 0, bytes.Length)];
      e.GetChars(bytes, 0, bytes.Length, chars, 0);
      OnTextCompleted(this, new string(chars));
    }
  }

  /// <summary>
  /// The base Destroy is not called either, so the base cleanup is skipped and subscribers stay
  /// attached.
  /// </summary>
  public override void Destroy() {
    // Don't destroy this one (destroying text will make it unusable)
  }
}
