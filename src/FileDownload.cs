/*
 * Raw byte download: on completion, OnFileCompleted subscribers get Bytes before the base
 * completion runs, and Destroy detaches those subscribers before the base cleanup.
 */
using UnityEngine;

/// <summary>
/// File download - returns the bytes from the file
/// </summary>
public class FileDownload : Download {

  public delegate void CompleteHandler(FileDownload sender, byte[] bytes);
  public event CompleteHandler OnFileCompleted;

  public FileDownload(string path, PriorityType priority = PriorityType.Normal) : base(path, priority) { }

  protected override void DownloadCompleted() {
    if (OnFileCompleted != null) {
      OnFileCompleted(this, Bytes);
    }
    base.DownloadCompleted();
  }

  public override void Destroy() {
    OnFileCompleted = null;
    base.Destroy();
  }
}
