// Stand-in for the Unity engine's web requests (UnityWebRequest, WWW, WWWForm) over HttpClient; a
// request completes inside Send() (or the WWW constructor), so a yield on it resumes in the next frame.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly UnityWebRequest request;
        public WWW(string url) { request = UnityWebRequest.Get(url); request.Run(true); }
        readonly int frame = Engine.FrameCount;
        public bool isDone { get { return true; } }
        /// <summary>As in the engine, a yield on a request resumes in a later frame, never in the one that made it.</summary>
        public override bool keepWaiting { get { return Engine.FrameCount == frame; } }
        /// <summary>Null on success; set for a failed connection and for an HTTP error status, as the engine's WWW does.</summary>
        public string error { get { return request.error; } }
        public string text { get { return request.downloadHandler.text; } }
        public byte[] bytes { get { return request.downloadHandler.data; } }
        public string url { get { return request.url; } }
        public void LoadImageIntoTexture(Texture2D tex) { tex.LoadImage(bytes); }
        public void Dispose() { }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public byte[] data { get; internal set; } = new byte[0];
        public string text { get { return System.Text.Encoding.UTF8.GetString(data); } }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        static readonly HttpClient client = new HttpClient(new SocketsHttpHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(10) };
        WWWForm form;
        public string url { get; set; }
        public string method { get; set; }
        public DownloadHandler downloadHandler { get; set; } = new DownloadHandler();
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isDone { get; private set; }
        /// <summary>A failed connection only; an HTTP error status is not an error here, as in the engine.</summary>
        public bool isError { get; private set; }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest { url = uri, method = "GET" }; }
        public static UnityWebRequest Post(string uri, WWWForm formData) { return new UnityWebRequest { url = uri, method = "POST", form = formData }; }

        public AsyncOperation Send() { return SendWebRequest(); }
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            Run(false);
            return new UnityWebRequestAsyncOperation { webRequest = this, isDone = true, progress = 1f };
        }

        internal void Run(bool httpStatusIsError)
        {
            try
            {
                var message = new HttpRequestMessage(method == "POST" ? HttpMethod.Post : HttpMethod.Get, url);
                if (form != null) message.Content = new FormUrlEncodedContent(form.fields);
                using (var response = client.Send(message))
                {
                    responseCode = (long)response.StatusCode;
                    downloadHandler.data = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                    if (httpStatusIsError && responseCode >= 400) error = responseCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException || e is UriFormatException || e is InvalidOperationException)
            {
                isError = true;
                error = e is HttpRequestException ? "Cannot connect to destination host" : e.Message;
            }
            isDone = true;
        }

        public void Dispose() { }
    }
}
