using UnityEngine;
using System.Collections;

/// <summary>
/// Base download: builds its WWW, is run by the DownloadManager (queued by priority, or at once)
/// and reports completion or error
/// </summary>
public abstract class Download {

  public enum PriorityType {
    Normal,
    High
  }

  public delegate void ErrorHandler(Download sender, string errorMessage);
  public event ErrorHandler OnError;

  protected string url;
  protected WWW www;
  protected bool isDone;

  private PriorityType priority;
  public PriorityType Priority { get { return priority; } }

  public bool IsDone { get { return isDone; } }
  public byte[] Bytes { get { return www.bytes; } }

  public Download(string url, PriorityType priority) {
    this.url = url;
    this.priority = priority;
  }

  public virtual void Start(bool skipQueue = false) {
    isDone = false;
    DownloadManager.Instance.Add(this, skipQueue);
  }

  // Called by the DownloadManager when the download's turn comes
  internal void Run() {
    BuildWWW();
    StartDownload();
  }

  protected virtual void BuildWWW() {
    www = new WWW(url);
  }

  protected virtual void StartDownload() {
    DownloadManager.Instance.StartCoroutine(WaitDownload());
  }

  protected IEnumerator WaitDownload() {
    while (www != null && !www.isDone) {
      DownloadProgress();
      yield return null;
    }
    // Disposed while waiting
    if (www == null) {
      yield break;
    }
    DownloadProgress();
    isDone = true;
    if (www.error != null) {
      DownloadError();
    } else {
      DownloadCompleted();
    }
  }

  protected virtual void DownloadProgress() { }

  protected virtual void DownloadCompleted() { }

  protected virtual void DownloadError() {
    if (OnError != null) {
      OnError(this, www.error);
    }
  }

  /// <summary>
  /// Releases the WWW; a download not finished yet is dropped
  /// </summary>
  public virtual void Dispose() {
    isDone = true;
    if (www != null) {
      www.Dispose();
      www = null;
    }
  }

  public virtual void Destroy() {
    OnError = null;
    Dispose();
  }
}
