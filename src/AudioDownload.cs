/*
 * Fetches a sound through the shared Download pipeline and hands it out as an AudioClip, either
 * once the whole file has arrived or while it is still streaming. Start refuses streaming for
 * anything but a ".mp3" extension before the base queues the request. StartDownload runs
 * WaitStreamOrDownload on DownloadManager's coroutine host, and that coroutine takes one of two
 * paths. Without streaming it yields on the base WaitDownload; with streaming it polls the clip
 * until it can play. DownloadCompleted builds the clip, runs the base completion and then raises
 * OnAudioCompleted.
 */
using UnityEngine;
using System.Collections;
using System.IO;

/// <summary>
/// Sound download - loads the clip and returns audio
/// </summary>
public class AudioDownload : Download {

  private AudioClip audioClip;

  public delegate void CompleteHandler(AudioDownload sender, AudioClip audioClip);
  public event CompleteHandler OnAudioCompleted;

  public AudioClip AudioClip { get { return audioClip; } }

  private bool stream;
  private AudioType audioType;
  private bool threeD = true;

  public AudioDownload(string path, bool threeD = false, bool stream = true, 
    AudioType audioType = AudioType.UNKNOWN, PriorityType priority = PriorityType.Normal) : base(path, priority) {
    
    this.threeD = threeD;
    this.stream = stream;
    this.audioType = audioType;
  }

  public override void Start(bool skipQueue = false) {
    string extension = Path.GetExtension(url);
    // The comparison is exact and case-sensitive, so "a.MP3" yields ".MP3" and is rejected while
    // streaming; with stream false, any extension passes.
    if (stream && extension != ".mp3") {
      Debug.LogError("Streaming of '" + extension + "' is not supported on this platform");
      return;
    }

    base.Start(skipQueue);
  }

  protected override void StartDownload() {
    DownloadManager.Instance.StartCoroutine(WaitStreamOrDownload());
  }

  protected IEnumerator WaitStreamOrDownload() {
    if (!stream) {
      yield return DownloadManager.Instance.StartCoroutine(WaitDownload());
    } else {
      // The code waits one frame before it asks www for the clip.
      yield return null;
      audioClip = www != null ? www.GetAudioClip(threeD, stream, audioType) : null;
      // Progress is reported once per frame until the clip reports isReadyToPlay; if www or the
      // clip is null, the loop is skipped.
      while (www != null && (audioClip != null && !audioClip.isReadyToPlay)) {
        DownloadProgress();
        yield return null;
      }
      DownloadProgress();
      // isDone is set before the error or completion handlers run, so those handlers already see
      // the download as finished.
      isDone = true;
      if (www != null && www.error != null) {
        DownloadError();
      }
      else {
        DownloadCompleted();
      }
    }
  }

  protected override void DownloadCompleted() {
    // The clip is fetched from www again, which replaces any clip the streaming path stored.
    audioClip = www.GetAudioClip(threeD, stream, audioType);
    base.DownloadCompleted();
    if (OnAudioCompleted != null) {
      OnAudioCompleted(this, audioClip);
    }
  }

  public override void Destroy() {
    OnAudioCompleted = null;

    Object.Destroy(audioClip);
    audioClip = null;

    base.Destroy();
  }
}
