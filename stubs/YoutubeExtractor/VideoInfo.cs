/*
 * Stands in for YoutubeExtractor's VideoType and VideoInfo: one stream of a video page.
 */
namespace YoutubeExtractor
{
	public enum VideoType
	{
		Mp4,
		Unknown,
	}

	public class VideoInfo
	{
		public VideoType VideoType { get; set; }
		public int Resolution { get; set; }
		public string DownloadUrl { get; set; }
	}
}
