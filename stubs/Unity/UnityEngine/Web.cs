// Stand-in for Unity's WWW: GET/POST over HttpClient to loopback hosts only (other hosts fail as unresolvable),
// file:// URLs and plain paths read from disk; the request runs on a background task and is polled through isDone.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        readonly Task task;
        byte[] data;
        string err;

        public WWW(string url) : this(url, null, null) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            task = Task.Run(() => Fetch(url, postData, headers));
        }

        async Task Fetch(string url, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                if (Uri.TryCreate(url, UriKind.Absolute, out var uri) && (uri.Scheme == "http" || uri.Scheme == "https"))
                {
                    if (!uri.IsLoopback) { err = "Cannot resolve destination host"; return; }
                    var req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, uri);
                    string contentType = "application/x-www-form-urlencoded";
                    if (headers != null)
                        foreach (var h in headers)
                            if (h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) contentType = h.Value;
                            else req.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    if (postData != null)
                    {
                        req.Content = new ByteArrayContent(postData);
                        req.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
                    }
                    using var resp = await client.SendAsync(req);
                    data = await resp.Content.ReadAsByteArrayAsync();
                    if ((int)resp.StatusCode >= 400) err = (int)resp.StatusCode + " " + (resp.ReasonPhrase ?? resp.StatusCode.ToString());
                }
                else
                    data = File.ReadAllBytes(url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? new Uri(url).LocalPath : url);
            }
            catch (Exception e) { err = e.Message; }
        }

        public bool isDone => task.IsCompleted;
        /// <summary>
        /// Jumps from 0 to 1 only when the task completes; Unity reports fractional progress while
        /// a download runs.
        /// </summary>
        public float progress => task.IsCompleted ? 1f : 0f;
        public string error { get { task.Wait(); return err; } }
        public byte[] bytes { get { task.Wait(); return data ?? Array.Empty<byte>(); } }
        public string text => Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF');
        public int bytesDownloaded => task.IsCompleted ? bytes.Length : 0;

        // Unity frees the request here; the stand-in holds nothing that needs freeing.
        public void Dispose() { }

        public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
    }
}
