// Stand-in for UnityEngine.WWW and WWWForm (Unity engine): real downloads (http/https through HttpClient on a background task, file:// URLs and plain paths from disk) that coroutines can wait on.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

namespace UnityEngine
{
    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }

        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString(System.Globalization.CultureInfo.InvariantCulture)); }

        /// <summary>The fields as an application/x-www-form-urlencoded body.</summary>
        public byte[] data
        {
            get { return Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => WWW.EscapeURL(f.Key) + "=" + WWW.EscapeURL(f.Value)))); }
        }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient();

        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        volatile bool done;
        string m_Error;
        byte[] m_Bytes = new byte[0];
        Dictionary<string, string> m_Headers = new Dictionary<string, string>();

        public WWW(string url) : this(url, (WWWForm)null) { }

        /// <summary>Starts the request: a POST of the form's fields when a form is given, otherwise a GET (or a file read).</summary>
        public WWW(string url, WWWForm form)
        {
            this.url = url;
            if (url != null && (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase)))
                Task.Run(() => Download(form));
            else
                ReadFile();
        }

        public string url { get; private set; }
        public bool isDone { get { return done; } }
        public override bool keepWaiting { get { return !done; } }

        /// <summary>Null on success; otherwise what went wrong (e.g. "404 Not Found").</summary>
        public string error { get { return done ? m_Error : null; } }

        public byte[] bytes { get { return done ? m_Bytes : new byte[0]; } }

        public string text
        {
            get
            {
                var b = bytes;
                int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(b, skip, b.Length - skip);
            }
        }

        /// <summary>The response headers with upper-case names, and "STATUS" holding the status line.</summary>
        public Dictionary<string, string> responseHeaders { get { return done ? m_Headers : new Dictionary<string, string>(); } }

        /// <summary>A new texture from the downloaded image data.</summary>
        public Texture2D texture
        {
            get
            {
                // Only the image's size is taken, so the pixels stay blank, unlike Unity, which
                // decodes the image into them.
                var t = new Texture2D(2, 2);
                t.LoadImage(bytes);
                return t;
            }
        }

        public AudioClip GetAudioClip(bool threeD) { return GetAudioClip(threeD, false, AudioType.UNKNOWN); }

        /// <summary>A clip named after the file; its length comes from a WAV header, and is 0 for data that is not WAV.</summary>
        public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType)
        {
            // threeD and audioType are ignored and only WAV data gets a length, unlike Unity,
            // which uses audioType to choose how to decode the data.
            var name = Path.GetFileNameWithoutExtension(PathPart(url));
            int samples, channels, frequency;
            if (TryReadWav(bytes, out samples, out channels, out frequency))
                return AudioClip.Create(name, samples, channels, frequency, stream);
            return AudioClip.Create(name, 0, 1, 44100, stream);
        }

        public static string EscapeURL(string s) { return EscapeURL(s, Encoding.UTF8); }

        public static string EscapeURL(string s, Encoding e) { return s == null ? null : HttpUtility.UrlEncode(s, e); }

        /// <summary>Unity fetches an asset bundle through its cache; here it is a plain download of the URL.</summary>
        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

        public void Dispose() { cancel.Cancel(); }

        async Task Download(WWWForm form)
        {
            try
            {
                HttpResponseMessage response;
                if (form == null)
                    response = await client.GetAsync(url, cancel.Token);
                else
                {
                    var content = new ByteArrayContent(form.data);
                    content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                    response = await client.PostAsync(url, content, cancel.Token);
                }
                using (response)
                {
                    m_Bytes = await response.Content.ReadAsByteArrayAsync();
                    var headers = new Dictionary<string, string>();
                    headers["STATUS"] = "HTTP/" + response.Version + " " + (int)response.StatusCode + " " + response.ReasonPhrase;
                    foreach (var h in response.Headers.Concat(response.Content.Headers))
                        headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                    m_Headers = headers;
                    if (!response.IsSuccessStatusCode) m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                m_Error = e.Message;
            }
            finally
            {
                done = true;
            }
        }

        void ReadFile()
        {
            var path = url ?? "";
            if (path.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) path = path.Substring(7);
            if (Path.DirectorySeparatorChar == '\\' && path.Length > 2 && path[0] == '/' && path[2] == ':') path = path.Substring(1);
            if (!File.Exists(path) && File.Exists(Uri.UnescapeDataString(path))) path = Uri.UnescapeDataString(path);
            try
            {
                m_Bytes = File.ReadAllBytes(path);
            }
            catch (Exception)
            {
                m_Error = "Couldn't open file " + path;
            }
            done = true;
        }

        static string PathPart(string url)
        {
            if (string.IsNullOrEmpty(url)) return "";
            int cut = url.IndexOfAny(new[] { '?', '#' });
            return cut >= 0 ? url.Substring(0, cut) : url;
        }

        /// <summary>Reads frame count, channels and rate from a RIFF/WAVE header.</summary>
        static bool TryReadWav(byte[] b, out int samples, out int channels, out int frequency)
        {
            samples = 0;
            channels = 0;
            frequency = 0;
            if (b.Length < 12 || Encoding.ASCII.GetString(b, 0, 4) != "RIFF" || Encoding.ASCII.GetString(b, 8, 4) != "WAVE") return false;
            int blockAlign = 0;
            int dataSize = -1;
            for (long next = 12; next + 8 <= b.Length;)
            {
                int at = (int)next;
                var id = Encoding.ASCII.GetString(b, at, 4);
                long size = BitConverter.ToUInt32(b, at + 4);
                if (id == "fmt " && at + 8 + 16 <= b.Length)
                {
                    channels = BitConverter.ToInt16(b, at + 10);
                    frequency = BitConverter.ToInt32(b, at + 12);
                    blockAlign = BitConverter.ToInt16(b, at + 20);
                }
                else if (id == "data")
                {
                    dataSize = (int)Math.Min(size, b.Length - at - 8);
                }
                next += 8 + size + (size & 1);
            }
            if (channels <= 0 || frequency <= 0 || blockAlign <= 0 || dataSize < 0) return false;
            samples = dataSize / blockAlign;
            return true;
        }
    }
}
