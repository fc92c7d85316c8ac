// Test helper for job 5: serves a video page in DownloadUrlResolver's format on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public sealed class VideoPage : IDisposable
{
	private readonly HttpListener listener = new HttpListener();
	private readonly List<string> entries = new List<string>();

	// type is a VideoType name, e.g. "mp4".
	public VideoPage Add(string type, int resolution, string url)
	{
		entries.Add("type=" + type + "&resolution=" + resolution + "&url=" + Uri.EscapeDataString(url));
		return this;
	}

	// Starts serving and returns the page URL.
	public string Start()
	{
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		byte[] page = Encoding.UTF8.GetBytes("<html><script>var config = {\"stream_map\": \"" + string.Join(",", entries) + "\"};</script></html>");
		Task.Run(() => {
			try {
				while (true) {
					HttpListenerContext context = listener.GetContext();
					context.Response.ContentType = "text/html; charset=utf-8";
					context.Response.OutputStream.Write(page, 0, page.Length);
					context.Response.Close();
				}
			} catch (Exception) {
			}
		});
		return "http://127.0.0.1:" + port + "/watch?v=test";
	}

	public void Dispose()
	{
		listener.Close();
	}
}
