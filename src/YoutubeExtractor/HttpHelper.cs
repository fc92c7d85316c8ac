/*
 * Text helpers for web pages: downloading as UTF-8, decoding hexadecimal character references, and
 * splitting query strings into decoded key-value pairs.
 */
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

namespace YoutubeExtractor {
	static class HttpHelper {
		public static string DownloadString(string url) {
			using(WebClient client = new WebClient()) {
				client.Encoding = Encoding.UTF8;
				return client.DownloadString(url);
			}
		}

		public static string HtmlDecode(string value) {
			// Splits on the reference prefix and rebuilds each following part. For example,
			// "A&#x41;B" splits into "A" and "41;B". 0x41 becomes 'A', giving "AAB".
			string[] parts = value.Split(new string[] { "&#x" }, System.StringSplitOptions.None);
			for(int i = 1; i < parts.Length; ++i) {
				// If a part has no ';' or its number doesn't parse, it is kept with its prefix.
				try {
					int semi = parts[i].IndexOf(';');
					string number = parts[i].Substring(0, semi);
					int unicode = System.Convert.ToInt32(number, 16);
					parts[i] = (char)unicode + parts[i].Substring(semi + 1);
				} catch {
					parts[i] = "&#x" + parts[i];
				}
			}
			return string.Join("", parts);
		}

		public static IDictionary<string, string> ParseQueryString(string s) {
			// Only the text after the first '?' is parsed.
			if(s.Contains("?")) s = s.Substring(s.IndexOf('?') + 1);

			var result = new Dictionary<string, string>();

			foreach(string pair in Regex.Split(s, "&")) {
				string[] keyAndValue = Regex.Split(pair, "=");
				// Keys with no '=' get an empty value, as with "b" in "a=1&b". Splitting on every
				// '=' means a value that holds '=' is also stored as empty. A repeated key keeps
				// its last value.
				result[keyAndValue[0]] = (keyAndValue.Length == 2) ? UrlDecode(keyAndValue[1]) : string.Empty;
			}

			return result;
		}

		public static string UrlDecode(string url) {
			return WWW.UnEscapeURL(url);
		}

		private static string ReadStreamFromResponse(WebResponse response) {
			using(System.IO.Stream responseStream = response.GetResponseStream()) {
				using(System.IO.StreamReader sr = new System.IO.StreamReader(responseStream)) {
					return sr.ReadToEnd();
				}
			}
		}
	}
}
