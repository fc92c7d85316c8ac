/*
 * Stands in for the JPGEncoder plug-in: copies the texture's pixels, and on a worker thread lays
 * them out top row first and encodes them as JPEG with SkiaSharp in one call, writes the file, then
 * sets isDone.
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
		// Unity's rows run from the bottom up, the image's from the top down.
		byte[] rgba = new byte[width * height * 4];
		for (int y = 0; y < height; y++) {
			for (int x = 0; x < width; x++) {
				Color32 c = pixels[(height - 1 - y) * width + x];
				int i = (y * width + x) * 4;
				rgba[i] = c.r;
				rgba[i + 1] = c.g;
				rgba[i + 2] = c.b;
				rgba[i + 3] = c.a;
			}
		}
		var info = new SKImageInfo(width, height, SKColorType.Rgba8888, SKAlphaType.Unpremul);
		using (SKImage image = SKImage.FromPixelCopy(info, rgba))
		using (SKData data = image.Encode(SKEncodedImageFormat.Jpeg, quality)) {
			File.WriteAllBytes(path, data.ToArray());
		}
		isDone = true;
	}
}
