/*
 * Stands in for Unity's engine (UnityEngine): WWW and WWWForm over file://, rooted paths and
 * http(s)://. Requests run on their own thread through one HttpClient whose handler the host can
 * replace (EngineLoop.NetworkHandler).
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        internal static HttpClient client = new HttpClient();
        internal static int pending;

        private readonly CancellationTokenSource cancel = new CancellationTokenSource();
        private volatile bool done;
        private string failure;
        private byte[] data = new byte[0];

        public WWW(string url) : this(url, null, null) { }

        public WWW(string url, byte[] postData, Hashtable headers)
        {
            this.url = url;
            Interlocked.Increment(ref pending);
            Task.Run(() => Fetch(postData, headers));
        }

        public string url { get; private set; }
        public bool isDone { get { return done; } }
        public string error { get { return done ? failure : null; } }
        public byte[] bytes { get { return data; } }
        public string text { get { return done ? new StreamReader(new MemoryStream(data), Encoding.UTF8, true).ReadToEnd() : string.Empty; } }

        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(8, 8);
                if (done) t.LoadImage(data);
                return t;
            }
        }

        public void LoadImageIntoTexture(Texture2D tex) { tex.LoadImage(data); }

        /// <summary>
        /// The threeD, stream and audioType arguments are ignored in this stub, whereas Unity uses
        /// them to set up the clip it returns.
        /// </summary>
        public AudioClip GetAudioClip(bool threeD, bool stream = false, AudioType audioType = AudioType.UNKNOWN)
        {
            return new AudioClip { source = this, name = Path.GetFileName(url) };
        }

        public void Dispose() { cancel.Cancel(); }

        public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s.Replace('+', ' ')); }

        private async Task Fetch(byte[] postData, Hashtable headers)
        {
            try
            {
                // A rooted path is read as a file, as the players on phones and OSX read it.
                if (url.StartsWith("file://") || Path.IsPathRooted(url))
                {
                    string path = Path.IsPathRooted(url) ? url : Uri.UnescapeDataString(url.Substring("file://".Length));
                    if (!File.Exists(path)) throw new IOException("Couldn't open file " + path);
                    data = File.ReadAllBytes(path);
                    return;
                }
                var request = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, url);
                if (postData != null)
                {
                    request.Content = new ByteArrayContent(postData);
                    request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                }
                if (headers != null)
                {
                    foreach (DictionaryEntry h in headers)
                    {
                        string key = h.Key.ToString(), value = h.Value.ToString();
                        if (request.Content != null && key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase))
                        {
                            request.Content.Headers.Remove(key);
                            request.Content.Headers.TryAddWithoutValidation(key, value);
                        }
                        else
                        {
                            request.Headers.TryAddWithoutValidation(key, value);
                        }
                    }
                }
                using (HttpResponseMessage response = await client.SendAsync(request, cancel.Token))
                {
                    data = await response.Content.ReadAsByteArrayAsync();
                    if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                failure = e.Message;
            }
            finally
            {
                done = true;
                Interlocked.Decrement(ref pending);
            }
        }
    }

    public class WWWForm
    {
        private readonly List<string[]> fields = new List<string[]>();
        private readonly List<byte[]> contents = new List<byte[]>();
        private readonly string boundary = Guid.NewGuid().ToString("N");
        private bool multipart;

        public void AddField(string fieldName, string value) { AddField(fieldName, value, Encoding.UTF8); }

        public void AddField(string fieldName, string value, Encoding e)
        {
            fields.Add(new[] { fieldName, null, "text/plain; charset=" + e.WebName });
            contents.Add(e.GetBytes(value));
        }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null)
        {
            multipart = true;
            fields.Add(new[] { fieldName, fileName ?? "file.dat", mimeType ?? "application/octet-stream" });
            this.contents.Add(contents);
        }

        public Hashtable headers
        {
            get
            {
                var h = new Hashtable();
                h["Content-Type"] = multipart ? "multipart/form-data; boundary=" + boundary : "application/x-www-form-urlencoded";
                return h;
            }
        }

        public byte[] data
        {
            get
            {
                var stream = new MemoryStream();
                for (int i = 0; i < fields.Count; i++)
                {
                    if (!multipart)
                    {
                        string pair = (i > 0 ? "&" : string.Empty) + Uri.EscapeDataString(fields[i][0]) + "=" + System.Web.HttpUtility.UrlEncode(contents[i]);
                        Write(stream, pair);
                        continue;
                    }
                    Write(stream, "--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + fields[i][0] + "\""
                        + (fields[i][1] != null ? "; filename=\"" + fields[i][1] + "\"" : string.Empty)
                        + "\r\nContent-Type: " + fields[i][2] + "\r\n\r\n");
                    stream.Write(contents[i], 0, contents[i].Length);
                    Write(stream, "\r\n");
                }
                if (multipart) Write(stream, "--" + boundary + "--\r\n");
                return stream.ToArray();
            }
        }

        private static void Write(Stream stream, string text)
        {
            byte[] b = Encoding.UTF8.GetBytes(text);
            stream.Write(b, 0, b.Length);
        }
    }
}
