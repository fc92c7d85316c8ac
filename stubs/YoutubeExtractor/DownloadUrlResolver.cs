/*
 * Stands in for YoutubeExtractor's DownloadUrlResolver. Page format it reads: the page holds
 * "stream_map": "E1,E2,..." (&#xHH; references allowed); each entry is a query string
 * type=mp4&resolution=720&url=<url-escaped address>, type being a VideoType name.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace YoutubeExtractor
{
	public static class DownloadUrlResolver
	{
		public static IEnumerable<VideoInfo> GetDownloadUrls(string videoUrl)
		{
			string page = HttpHelper.DownloadString(videoUrl);
			var infos = new List<VideoInfo>();
			Match match = Regex.Match(page, "\"stream_map\"\\s*:\\s*\"([^\"]*)\"");
			if (!match.Success)
				return infos;

			foreach (string entry in HttpHelper.HtmlDecode(match.Groups[1].Value).Split(',')) {
				IDictionary<string, string> query = HttpHelper.ParseQueryString(entry);
				VideoType type;
				if (!Enum.TryParse(query["type"], true, out type))
					type = VideoType.Unknown;
				int resolution;
				int.TryParse(query["resolution"], out resolution);
				infos.Add(new VideoInfo { VideoType = type, Resolution = resolution, DownloadUrl = query["url"] });
			}
			return infos;
		}
	}
}
