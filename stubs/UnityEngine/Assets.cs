// Stand-in for the Unity engine (UnityEngine): downloads, asset bundles and Resources, with only the
// members that the game's scripts call. A bundle here is a zip file, not the engine's format.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; private set; }

        public TextAsset(string text)
        {
            this.text = text;
        }
    }

    public static class Resources
    {
        // Text assets only, read from the Resources folder beside the program; there are no prefabs.
        public static T Load<T>(string path) where T : Object
        {
            string strFile = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            if (typeof(T) != typeof(TextAsset) || !File.Exists(strFile))
            {
                return null;
            }
            return new TextAsset(File.ReadAllText(strFile)) { name = Path.GetFileName(path) } as T;
        }

        // Nothing is held outside the managed heap here.
        public static void UnloadAsset(Object assetToUnload)
        {
        }
    }

    /// <summary>
    /// A zip whose entries are the assets, each named by its file name less the extension: a .png
    /// is a Texture2D of the picture's size, anything else a TextAsset. The first is mainAsset.
    /// </summary>
    public class AssetBundle : Object
    {
        readonly List<Object> m_tAssets = new List<Object>();

        public Object mainAsset
        {
            get { return m_tAssets.Count > 0 ? m_tAssets[0] : null; }
        }

        // Bytes that are no zip give no bundle.
        internal static AssetBundle FromBytes(byte[] pData)
        {
            try
            {
                AssetBundle cBundle = new AssetBundle();
                using (ZipArchive cZip = new ZipArchive(new MemoryStream(pData)))
                {
                    foreach (ZipArchiveEntry cEntry in cZip.Entries)
                    {
                        MemoryStream cBytes = new MemoryStream();
                        using (Stream s = cEntry.Open())
                        {
                            s.CopyTo(cBytes);
                        }
                        byte[] p = cBytes.ToArray();
                        Object cAsset = cEntry.Name.EndsWith(".png", StringComparison.OrdinalIgnoreCase)
                            ? new Texture2D(BinaryPrimitives.ReadInt32BigEndian(p.AsSpan(16)), BinaryPrimitives.ReadInt32BigEndian(p.AsSpan(20)))
                            : (Object)new TextAsset(Encoding.UTF8.GetString(p));
                        cAsset.name = Path.GetFileNameWithoutExtension(cEntry.Name);
                        cBundle.m_tAssets.Add(cAsset);
                    }
                }
                return cBundle;
            }
            catch (InvalidDataException)
            {
                return null;
            }
        }

        public bool Contains(string name)
        {
            return m_tAssets.Exists(a => a.name == name);
        }

        public Object Load(string name)
        {
            return m_tAssets.Find(a => a.name == name);
        }

        // true destroys the assets taken from the bundle too; false leaves them in use.
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
            {
                m_tAssets.ForEach(a => a.Destroy());
            }
            m_tAssets.Clear();
        }
    }

    /// <summary>
    /// A real HTTP GET in the background (HttpClient, so http_proxy applies).
    /// </summary>
    public class WWW : IDisposable
    {
        static readonly HttpClient s_cHttp = new HttpClient();

        readonly Task m_tGet;
        byte[] m_pBytes;
        string m_strError;
        AssetBundle m_cBundle;
        bool m_bBundleRead;

        public WWW(string url)
        {
            m_tGet = Task.Run(async () =>
            {
                try
                {
                    using (HttpResponseMessage cRes = await s_cHttp.GetAsync(url))
                    {
                        m_pBytes = await cRes.Content.ReadAsByteArrayAsync();
                        if (!cRes.IsSuccessStatusCode)
                        {
                            m_strError = (int)cRes.StatusCode + " " + cRes.ReasonPhrase;
                        }
                    }
                }
                catch (Exception ex)
                {
                    m_strError = ex.Message;
                }
            });
        }

        // There is no cache: it downloads as a new WWW does.
        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            return new WWW(url);
        }

        public bool isDone { get { return m_tGet.IsCompleted; } }
        public string error { get { return isDone ? m_strError : null; } }
        public byte[] bytes { get { return isDone ? m_pBytes : null; } }
        public string text { get { return bytes == null ? null : Encoding.UTF8.GetString(bytes); } }

        public AssetBundle assetBundle
        {
            get
            {
                if (!m_bBundleRead && isDone && error == null)
                {
                    m_bBundleRead = true;
                    m_cBundle = AssetBundle.FromBytes(m_pBytes);
                }
                return m_cBundle;
            }
        }

        // The response is already released when the download ends.
        public void Dispose()
        {
        }
    }
}
