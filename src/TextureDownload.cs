/*
 * Creates the Texture2D up front with the chosen format, mipmap flag and wrap mode, so callers can
 * hold Texture before any data arrives. On completion, LoadImageIntoTexture fills that same object
 * and resizes it to the image. Subscribers are notified next, and then Dispose runs. Destroy frees
 * the texture, while Clear frees it and builds a fresh 8x8 one.
 */
using UnityEngine;

/// <summary>
/// Texture download - returns a new Texture with 8x8 dimensions and will replace 
/// the image when downloaded without any change to the shape and size
/// </summary>
public class TextureDownload : Download {

  public delegate void CompleteHandler(TextureDownload sender, Texture2D texture);
  public event CompleteHandler OnTextureCompleted;

  private Texture2D texture;
  public Texture2D Texture { get { return texture; } }

  private bool mipmap;
  /// <summary>
  /// The first constructor keeps these defaults: RGBA32 with no mipmaps.
  /// </summary>
  private TextureWrapMode wrapMode = TextureWrapMode.Clamp;
  private TextureFormat format = TextureFormat.RGBA32;

  public TextureDownload(string path, PriorityType priority = PriorityType.Normal, TextureWrapMode wrapMode = TextureWrapMode.Clamp) 
    : base(path, priority) {
    this.wrapMode = wrapMode;
    Init();
  }

  public TextureDownload(string path, TextureFormat format, bool mipmap, 
                         PriorityType priority = PriorityType.Normal, TextureWrapMode wrapMode = TextureWrapMode.Clamp) : base(path, priority) {
    this.format = format;
    this.mipmap = mipmap;
    this.wrapMode = wrapMode;
    Init();
  }

  private void Init() {
    texture = new Texture2D(8,8, format, mipmap);
    texture.wrapMode = wrapMode; 
  }

  protected override void DownloadCompleted() {
    www.LoadImageIntoTexture(texture);
    base.DownloadCompleted();
    if (OnTextureCompleted != null) {
      OnTextureCompleted(this, Texture);
    }
    // Dispose runs after the event, so handlers see the request before it is disposed.
    Dispose();
  }

  public void Clear() {
    // Going through Destroy also removes every OnTextureCompleted subscriber and runs the base
    // cleanup.
    Destroy();
    texture = new Texture2D(8, 8, format, mipmap);
    texture.wrapMode = wrapMode;
  }

  public override void Destroy() {
    OnTextureCompleted = null;
    Object.Destroy(texture);
    texture = null;
    base.Destroy();
  }
}
