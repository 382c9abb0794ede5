// Stand-in for the Unity engine's web requests (UnityEngine.Networking): real HTTP through
// HttpClient, finished on the main thread inside a frame. Written for this project.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public interface IMultipartFormSection
    {
        string sectionName { get; }
        byte[] sectionData { get; }
    }

    public class MultipartFormDataSection : IMultipartFormSection
    {
        public MultipartFormDataSection(string name, string data)
        {
            sectionName = name;
            sectionData = Encoding.UTF8.GetBytes(data);
        }
        public string sectionName { get; }
        public byte[] sectionData { get; }
    }

    public class UploadHandler
    {
        internal byte[] data;
        public string contentType { get; set; }
    }

    public class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) => this.data = data;
    }

    public class DownloadHandler
    {
        public byte[] data { get; private set; }
        public string text => data == null ? null : Encoding.UTF8.GetString(data);
        internal virtual void Receive(byte[] body) => data = body;
    }

    public class DownloadHandlerBuffer : DownloadHandler { }

    public class DownloadHandlerFile : DownloadHandler
    {
        private readonly string path;
        public DownloadHandlerFile(string path) => this.path = path;
        internal override void Receive(byte[] body) { base.Receive(body); File.WriteAllBytes(path, body); }
    }

    public class DownloadHandlerTexture : DownloadHandler
    {
        /// <summary>
        /// The readable flag is ignored here; in Unity it decides whether the texture's pixels stay
        /// readable from script.
        /// </summary>
        public DownloadHandlerTexture(bool readable) { }

        // Width and height come from a PNG's header; other data gives no texture.
        public Texture2D texture => data != null && data.Length >= 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G'
            ? new Texture2D(BigEndian(16), BigEndian(20)) : null;

        private int BigEndian(int at) => data[at] << 24 | data[at + 1] << 16 | data[at + 2] << 8 | data[at + 3];
    }

    public class DownloadHandlerAssetBundle : DownloadHandler
    {
        private readonly string url;
        /// <summary>
        /// The crc is ignored here; Unity checks a nonzero crc against the downloaded bundle and
        /// fails on a mismatch.
        /// </summary>
        public DownloadHandlerAssetBundle(string url, uint crc) => this.url = url;
        public AssetBundle assetBundle => data == null ? null : new AssetBundle { name = url, bytes = data };
    }

    public class DownloadHandlerAudioClip : DownloadHandler
    {
        private readonly string url;
        /// <summary>
        /// The audio type is ignored and the length is always read as WAV; Unity decodes by the
        /// given type.
        /// </summary>
        public DownloadHandlerAudioClip(string url, AudioType audioType) => this.url = url;
        public AudioClip audioClip => data == null ? null : new AudioClip { name = url, length = AudioClip.WavLength(data) };
        public static AudioClip GetContent(UnityWebRequest www) => ((DownloadHandlerAudioClip)www.downloadHandler).audioClip;
    }

    public static class UnityWebRequestMultimedia
    {
        public static UnityWebRequest GetAudioClip(string uri, AudioType audioType) =>
            new UnityWebRequest(uri) { downloadHandler = new DownloadHandlerAudioClip(uri, audioType) };
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET";
        public const string kHttpVerbPOST = "POST";
        public const string kHttpVerbPUT = "PUT";
        private static readonly HttpClient client = new HttpClient();
        private static int inFlight;
        private HttpContent content;

        /// <summary>Requests sent and not yet finished on the main thread.</summary>
        public static int InFlight => inFlight;

        public string url { get; set; }
        public string method { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public long responseCode { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError => responseCode >= 400;

        public UnityWebRequest(string url) : this(url, kHttpVerbGET) { }
        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri) { downloadHandler = new DownloadHandlerBuffer() };

        public static UnityWebRequest Post(string uri, Dictionary<string, string> formFields) =>
            new UnityWebRequest(uri, kHttpVerbPOST) { content = new FormUrlEncodedContent(formFields), downloadHandler = new DownloadHandlerBuffer() };

        public static UnityWebRequest Post(string uri, List<IMultipartFormSection> multipartFormSections)
        {
            var form = new MultipartFormDataContent();
            foreach (IMultipartFormSection s in multipartFormSections) form.Add(new ByteArrayContent(s.sectionData), s.sectionName);
            return new UnityWebRequest(uri, kHttpVerbPOST) { content = form, downloadHandler = new DownloadHandlerBuffer() };
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation { webRequest = this };
            Interlocked.Increment(ref inFlight);
            // Progress jumps to 1 only at completion; in Unity it rises as the request proceeds.
            Task.Run(Send).ContinueWith(_ => EngineHost.Post(() =>
            {
                op.progress = 1;
                op.isDone = true;
                Interlocked.Decrement(ref inFlight);
            }));
            return op;
        }

        private async Task Send()
        {
            var request = new HttpRequestMessage(new HttpMethod(method), url) { Content = content };
            if (uploadHandler != null)
            {
                request.Content = new ByteArrayContent(uploadHandler.data);
                if (!string.IsNullOrEmpty(uploadHandler.contentType)) request.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(uploadHandler.contentType);
            }
            try
            {
                HttpResponseMessage response = await client.SendAsync(request);
                responseCode = (long)response.StatusCode;
                byte[] body = await response.Content.ReadAsByteArrayAsync();
                downloadHandler?.Receive(body);
            }
            catch (Exception)
            {
                isNetworkError = true;
            }
        }

        /// <summary>
        /// Dispose frees nothing here; Unity's Dispose also disposes the upload and download
        /// handlers.
        /// </summary>
        public void Dispose() { }
    }
}
