// Stand-in for Unity's UnityEngine.WWW and WWWForm: real HTTP (GET, or a form POST) run in the background with HttpClient.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        readonly StringBuilder body = new StringBuilder();
        public void AddField(string fieldName, string value) { AddField(fieldName, value, Encoding.UTF8); }
        public void AddField(string fieldName, string value, Encoding e)
        {
            if (body.Length > 0) body.Append('&');
            body.Append(Escape(fieldName, e)).Append('=').Append(Escape(value, e));
        }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
        public byte[] data { get { return Encoding.ASCII.GetBytes(body.ToString()); } }

        static string Escape(string s, Encoding e)
        {
            var sb = new StringBuilder();
            foreach (byte b in e.GetBytes(s ?? ""))
            {
                char c = (char)b;
                if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || c == '-' || c == '_' || c == '.' || c == '*') sb.Append(c);
                else if (c == ' ') sb.Append('+');
                else sb.Append('%').Append(b.ToString("X2"));
            }
            return sb.ToString();
        }
    }

    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        readonly Task<(byte[] bytes, string error)> request;

        public WWW(string url) { this.url = url; request = Send(new HttpRequestMessage(HttpMethod.Get, url)); }
        public WWW(string url, WWWForm form)
        {
            this.url = url;
            var message = new HttpRequestMessage(HttpMethod.Post, url) { Content = new ByteArrayContent(form.data) };
            message.Content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/x-www-form-urlencoded");
            request = Send(message);
        }

        static async Task<(byte[], string)> Send(HttpRequestMessage message)
        {
            try
            {
                using (HttpResponseMessage response = await client.SendAsync(message).ConfigureAwait(false))
                {
                    byte[] bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    string error = response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase;
                    return (bytes, error);
                }
            }
            catch (Exception e) { return (new byte[0], e.InnerException?.Message ?? e.Message); }
        }

        public string url { get; }
        public bool isDone { get { return request.IsCompleted; } }
        /// <summary>
        /// Only 0 or 1, unlike Unity, which reports the fraction downloaded so far.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
        public string error { get { return Wait().error; } }
        public byte[] bytes { get { return Wait().bytes; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
        /// <summary>
        /// Does nothing, so the request runs on, whereas in Unity disposing a WWW aborts a download
        /// still in progress.
        /// </summary>
        public void Dispose() { }

        // A coroutine that yields it resumes once the reply is in: the frame waits for it, so runs don't race the network.
        internal bool WaitDone() { request.Wait(TimeSpan.FromSeconds(15)); return request.IsCompleted; }

        // Reading a result before it is done blocks until it is, as WWW did.
        (byte[] bytes, string error) Wait() { return request.GetAwaiter().GetResult(); }
    }
}
