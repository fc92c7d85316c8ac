/*
 * Declines movie downloads on this platform: Start and StartDownload only log an error without
 * calling the base, so no request is made, and the stream argument is not kept.
 */
using UnityEngine;

/// <summary>
/// Movie download
/// </summary>
public class MovieDownload : Download {

  public MovieDownload(string path, bool stream = true, PriorityType priority = PriorityType.Normal) : base(path, priority) { }

  public override void Start(bool skipQueue = false) {
    Debug.LogError("Streaming of videos is not supported on this platform");
  }

  protected override void StartDownload() {
    Debug.LogError("Streaming of videos is not supported on this platform");
  }
}
