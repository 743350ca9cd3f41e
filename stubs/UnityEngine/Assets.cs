// Stand-in for the Unity engine's textures, cameras, colliders and web requests (WWW over HttpClient).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width, height;
    }

    /// <summary>A blank texture; LoadImage keeps the bytes.</summary>
    public class Texture2D : Texture
    {
        public byte[] mData;
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public bool LoadImage(byte[] data) { mData = data; return data != null && data.Length > 0; }
        public byte[] EncodeToPNG() { return mData ?? new byte[0]; }
    }

    public class Camera : Behaviour
    {
        public static Camera main;

        /// <summary>The UI camera's world is in screen pixels, with the centre of the screen at the origin.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return new Vector3(position.x - Screen.width / 2f, position.y - Screen.height / 2f, position.z);
        }

        /// <summary>The screen point of a world point: the inverse of ScreenToWorldPoint.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return new Vector3(position.x + Screen.width / 2f, position.y + Screen.height / 2f, position.z);
        }
    }

    /// <summary>What a ray hit; NGUI's UICamera fills it.</summary>
    public struct RaycastHit
    {
        internal Collider mCollider;
        public Collider collider { get { return mCollider; } }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        public Vector3 center;
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> mFields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { mFields.Add(new KeyValuePair<string, string>(fieldName, value)); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
    }

    /// <summary>A GET, or a form POST, to the URL; a coroutine may wait on it.</summary>
    public class WWW : IDisposable
    {
        static readonly HttpClient mClient = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task mTask;
        byte[] mBytes;
        Texture2D mTexture;
        public string url { get; private set; }
        public string error { get; private set; }

        public WWW(string url) : this(url, null) { }
        public WWW(string url, WWWForm form)
        {
            this.url = url;
            mTask = Run(url, form);
        }

        async Task Run(string url, WWWForm form)
        {
            try
            {
                HttpResponseMessage r = form == null ? await mClient.GetAsync(url)
                    : await mClient.PostAsync(url, new FormUrlEncodedContent(form.mFields));
                mBytes = await r.Content.ReadAsByteArrayAsync();
                if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e.Message;
                mBytes = new byte[0];
            }
        }

        public bool isDone { get { return mTask.IsCompleted; } }
        public byte[] bytes { get { mTask.Wait(); return mBytes; } }
        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
        public Texture2D texture
        {
            get
            {
                if (mTexture == null) { mTexture = new Texture2D(); mTexture.LoadImage(bytes); }
                return mTexture;
            }
        }
        public void Dispose() { }
    }
}

// Unity's uGUI namespace: only named in a using, so it holds just a mark that lets the using resolve.
namespace UnityEngine.UI { internal class NamespaceMark { } }
