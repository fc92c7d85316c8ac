using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Runs the queued downloads, high priority first, a few at a time
/// </summary>
public class DownloadManager : MonoBehaviour {

  private const int maxRunning = 3;

  private static DownloadManager instance;
  public static DownloadManager Instance {
    get {
      if (instance == null) {
        instance = new GameObject("DownloadManager").AddComponent<DownloadManager>();
      }
      return instance;
    }
  }

  private List<Download> queue = new List<Download>();
  private List<Download> running = new List<Download>();

  void Awake() {
    instance = this;
  }

  public void Add(Download download, bool skipQueue) {
    if (skipQueue) {
      download.Run();
    } else {
      queue.Add(download);
    }
  }

  void Update() {
    running.RemoveAll(d => d.IsDone);
    queue.RemoveAll(d => d.IsDone);
    while (running.Count < maxRunning && queue.Count > 0) {
      Download next = queue.Find(d => d.Priority == Download.PriorityType.High) ?? queue[0];
      queue.Remove(next);
      running.Add(next);
      next.Run();
    }
  }
}
