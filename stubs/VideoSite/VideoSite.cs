/*
 * Stands in for the video site that the gallery's video items link to, which can't be reached
 * here. Serves on localhost /watch?v=ID as a page in the format DownloadUrlResolver reads, with one
 * stream entry for each file it holds for that ID (videos/ID_RESOLUTION.TYPE, e.g. ID_720.mp4),
 * and serves those files from /videos/; an ID it holds nothing for answers 404.
 * Start it with: dotnet run --project stubs/VideoSite
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public sealed class VideoSite : IDisposable
{
	public const string Address = "http://localhost:8090/";

	private readonly HttpListener listener = new HttpListener();
	private static readonly string folder = Path.Combine(AppContext.BaseDirectory, "videos");

	public static void Main()
	{
		using (new VideoSite())
		{
			Console.WriteLine("Serving the videos in " + folder + " at " + Address + " (Ctrl+C stops)");
			Thread.Sleep(Timeout.Infinite);
		}
	}

	public VideoSite()
	{
		listener.Prefixes.Add(Address);
		listener.Start();
		Task.Run(Serve);
	}

	public void Dispose()
	{
		listener.Close();
	}

	private void Serve()
	{
		try
		{
			while (true)
			{
				HttpListenerContext context = listener.GetContext();
				try
				{
					Answer(context.Request, context.Response);
				}
				catch (Exception e)
				{
					Console.Error.WriteLine(e.Message);
				}
				context.Response.Close();
			}
		}
		catch (Exception)
		{
			// The listener was closed.
		}
	}

	private void Answer(HttpListenerRequest request, HttpListenerResponse response)
	{
		string path = request.Url.AbsolutePath;
		byte[] body = null;
		if (path == "/watch")
		{
			body = Page(request.QueryString["v"]);
			response.ContentType = "text/html; charset=utf-8";
		}
		else if (path.StartsWith("/videos/"))
		{
			string file = Path.Combine(folder, Path.GetFileName(path));
			if (File.Exists(file))
			{
				body = File.ReadAllBytes(file);
				response.ContentType = "video/" + Path.GetExtension(file).TrimStart('.');
			}
		}
		if (body == null)
		{
			response.StatusCode = 404;
			return;
		}
		response.OutputStream.Write(body, 0, body.Length);
	}

	// The watch page of a video, one entry type=TYPE&resolution=N&url=ADDRESS a file, or null when
	// the site holds no file for the id.
	private byte[] Page(string id)
	{
		var entries = new List<string>();
		if (!string.IsNullOrEmpty(id) && Directory.Exists(folder))
		{
			foreach (string file in Directory.GetFiles(folder, id + "_*"))
			{
				string name = Path.GetFileNameWithoutExtension(file);
				entries.Add("type=" + Path.GetExtension(file).TrimStart('.') + "&resolution=" + name.Substring(id.Length + 1)
					+ "&url=" + Uri.EscapeDataString(Address + "videos/" + Path.GetFileName(file)));
			}
		}
		if (entries.Count == 0)
		{
			return null;
		}
		return Encoding.UTF8.GetBytes("<html><script>var config = {\"stream_map\": \"" + string.Join(",", entries) + "\"};</script></html>");
	}
}
