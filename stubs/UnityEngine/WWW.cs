// Stand-in for the Unity engine (UnityEngine): WWW (synchronous file:// and 127.0.0.1 http:// I/O), WWWForm and AssetBundle.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public sealed class WWW
    {
        private static readonly HttpClient http = new HttpClient(new SocketsHttpHandler
        {
            UseProxy = false,
            ConnectTimeout = TimeSpan.FromSeconds(3),
        }) { Timeout = TimeSpan.FromSeconds(3) };

        private AssetBundle mBundle;
        private bool mBundleRead;

        // Host-facing: told of each finished request (the host prints what was fetched).
        public static Action<WWW> Loaded;

        public WWW(string url) : this(url, null) { }

        /// <summary>
        /// The request finishes inside the constructor, so isDone is already true when it returns,
        /// while Unity's WWW starts the request and completes it over later frames.
        /// </summary>
        public WWW(string url, WWWForm form)
        {
            this.url = url;
            bytes = new byte[0];
            try
            {
                Load(form);
            }
            catch (Exception e)
            {
                error = e.Message;
            }
            isDone = true;
            Loaded?.Invoke(this);
        }

        public string url { get; }
        public string error { get; private set; }
        public byte[] bytes { get; private set; }
        public bool isDone { get; private set; }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }

        // A bundle file here is one PNG: its main asset is that texture.
        public AssetBundle assetBundle
        {
            get
            {
                if (!mBundleRead && error == null)
                {
                    mBundleRead = true;
                    var tex = new Texture2D(2, 2);
                    if (tex.LoadImage(bytes))
                    {
                        tex.name = Path.GetFileNameWithoutExtension(url);
                        mBundle = new AssetBundle { mainAsset = tex };
                    }
                }
                return mBundle;
            }
        }

        private void Load(WWWForm form)
        {
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                string path = Uri.UnescapeDataString(url.Substring("file://".Length));
                if (!File.Exists(path))
                {
                    error = "Couldn't open file " + path;
                    return;
                }
                bytes = File.ReadAllBytes(path);
                return;
            }
            if (!Uri.TryCreate(url, UriKind.Absolute, out Uri uri) || (uri.Scheme != "http" && uri.Scheme != "https"))
            {
                error = "<url> malformed";
                return;
            }
            // Any host other than the local one fails here without a request being sent, while
            // Unity would resolve and contact it.
            if (uri.Host != "127.0.0.1" && uri.Host != "localhost")
            {
                error = "Could not resolve host: " + uri.Host;
                return;
            }
            var request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, uri);
            if (form != null) request.Content = new FormUrlEncodedContent(form.fields);
            try
            {
                using (HttpResponseMessage response = http.Send(request))
                using (var body = new MemoryStream())
                {
                    response.Content.ReadAsStream().CopyTo(body);
                    bytes = body.ToArray();
                    if (!response.IsSuccessStatusCode)
                        error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = "Failed to connect to " + uri.Host + " port " + uri.Port + ": " + (e.InnerException ?? e).Message;
            }
        }
    }

    public sealed class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString());
        }
    }

    public sealed class AssetBundle : Object
    {
        public Object mainAsset { get; internal set; }

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects && mainAsset != null) mainAsset.mDestroyed = true;
            mainAsset = null;
        }
    }
}
