/*
 * Stands in for the JPGEncoder plug-in: copies the texture's pixels, encodes them as JPEG with
 * SkiaSharp on a worker thread, writes the file, then sets isDone.
 */
using System.IO;
using System.Threading;
using SkiaSharp;
using UnityEngine;

public class JPGEncoder
{
	public volatile bool isDone;

	private Color32[] pixels;
	private int width;
	private int height;
	private int quality;
	private string path;

	public JPGEncoder(Texture2D texture, float quality, string path)
	{
		pixels = texture.GetPixels32();
		width = texture.width;
		height = texture.height;
		this.quality = Mathf.RoundToInt(quality);
		this.path = path;
		new Thread(Encode).Start();
	}

	private void Encode()
	{
		using (var bitmap = new SKBitmap(width, height, SKColorType.Rgba8888, SKAlphaType.Unpremul)) {
			// Unity's rows run from the bottom up, the image's from the top down.
			for (int y = 0; y < height; y++) {
				for (int x = 0; x < width; x++) {
					Color32 c = pixels[(height - 1 - y) * width + x];
					bitmap.SetPixel(x, y, new SKColor(c.r, c.g, c.b, c.a));
				}
			}
			using (SKData data = bitmap.Encode(SKEncodedImageFormat.Jpeg, quality)) {
				File.WriteAllBytes(path, data.ToArray());
			}
		}
		isDone = true;
	}
}
