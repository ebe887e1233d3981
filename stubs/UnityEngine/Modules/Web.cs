// Stand-in for UnityEngine's WWW and UnityEngine.Networking's UnityWebRequest: real HTTP(S) through HttpClient
// (10 s timeout) on a worker thread, file:// URLs and plain paths read from disk at once. The request starts
// when the object is made (WWW) or sent (UnityWebRequest).
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    [Obsolete("Use UnityWebRequest, a fully featured replacement which is more efficient and has additional features")]
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private volatile bool m_Done;
        private byte[] m_Bytes = Array.Empty<byte>();
        private string m_Error;

        public WWW(string url)
        {
            Networking.WebFetch.Start(url, (bytes, error) =>
            {
                m_Bytes = bytes;
                m_Error = error;
                m_Done = true;
            });
        }

        public bool isDone => m_Done;

        // Null on success; "404 Not Found" style for an HTTP error status, the exception message otherwise.
        public string error => m_Done ? m_Error : null;

        public byte[] bytes => m_Done ? m_Bytes : Array.Empty<byte>();

        public string text => Encoding.UTF8.GetString(bytes);

        public override bool keepWaiting => !m_Done;

        // Lets go of the downloaded bytes.
        public void Dispose()
        {
            m_Bytes = Array.Empty<byte>();
        }
    }
}

namespace UnityEngine.Networking
{
    internal static class WebFetch
    {
        static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        // Calls done(bytes, error) once: at once for a file, from a worker thread for http(s).
        internal static void Start(string url, Action<byte[], string> done)
        {
            if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase)
                || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                Task.Run(async () =>
                {
                    try
                    {
                        using HttpResponseMessage response = await s_Client.GetAsync(url);
                        byte[] body = await response.Content.ReadAsByteArrayAsync();
                        done(body, response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase);
                    }
                    catch (Exception e)
                    {
                        done(Array.Empty<byte>(), e.Message);
                    }
                });
                return;
            }
            try
            {
                done(File.ReadAllBytes(LocalPath(url)), null);
            }
            catch (Exception e)
            {
                done(Array.Empty<byte>(), e.Message);
            }
        }

        // "file:///C:/x" -> "C:/x", "file:///home/x" or "file:////home/x" -> "/home/x"; plain paths as given.
        static string LocalPath(string url)
        {
            if (!url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                return url;
            string path = Uri.UnescapeDataString(url.Substring("file://".Length)).TrimStart('/');
            return path.Length > 1 && path[1] == ':' ? path : "/" + path;
        }
    }

    public class UnityWebRequest
    {
        private UnityWebRequestAsyncOperation m_Operation;

        public UnityWebRequest(string url)
        {
            this.url = url;
        }

        public string url { get; set; }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (m_Operation != null)
                throw new InvalidOperationException("UnityWebRequest has already been sent");
            m_Operation = new UnityWebRequestAsyncOperation();
            WebFetch.Start(url, (bytes, error) =>
            {
                m_Operation.m_IsDone = true;
            });
            return m_Operation;
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation()
        {
        }
    }

    public static class UnityWebRequestAssetBundle
    {
        // The bundle's bytes are fetched; no AssetBundle is made from them (only the WebGL path asks for one).
        public static UnityWebRequest GetAssetBundle(string uri) => new UnityWebRequest(uri);
    }
}
