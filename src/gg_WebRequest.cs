using System;
using System.Collections;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;

namespace gg_WEB_REQUEST
{
    /// <summary>
    /// Downloads text, textures and sprites in coroutines; the transfer runs on WebClient and the
    /// coroutine yields each frame until it ends.
    /// </summary>
    public class gg_WebRequest : MonoBehaviour
    {
        public static gg_WebRequest instance;

        /// <summary>False after a request that could not reach the server, true after one that did.</summary>
        public bool isOnline = true;

        private void Awake()
        {
            instance = this;
        }

        /// <summary>Gives "" on failure.</summary>
        public IEnumerator GetText(string url, Action<string> callback)
        {
            byte[] data = null;
            yield return StartCoroutine(Download(url, value => data = value));
            callback(data == null ? "" : Encoding.UTF8.GetString(data));
        }

        /// <summary>Gives null on failure.</summary>
        public IEnumerator GetTexture(string url, Action<Texture2D> callback)
        {
            byte[] data = null;
            yield return StartCoroutine(Download(url, value => data = value));
            Texture2D texture = new Texture2D(2, 2);
            callback(data != null && texture.LoadImage(data) ? texture : null);
        }

        public IEnumerator GetSprite(string url, Action<Sprite> callback)
        {
            Texture2D texture = null;
            yield return StartCoroutine(GetTexture(url, value => texture = value));
            callback(texture == null ? null : Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f)));
        }

        private IEnumerator Download(string url, Action<byte[]> callback)
        {
            Task<byte[]> task = new WebClient().DownloadDataTaskAsync(url);
            while (!task.IsCompleted) {
                yield return null;
            }

            // A reply with an error status still came from the server.
            WebException error = task.Exception?.InnerException as WebException;
            isOnline = task.Status == TaskStatus.RanToCompletion || (error != null && error.Response != null);
            if (!task.IsCompletedSuccessfully) {
                Debug.LogError("Richiesta fallita " + url + "\n" + task.Exception?.InnerException?.Message);
            }
            callback(task.IsCompletedSuccessfully ? task.Result : null);
        }
    }
}
