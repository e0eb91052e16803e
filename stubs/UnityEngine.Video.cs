// Stand-in for the engine's video player (UnityEngine.Video). Nothing is decoded or drawn: it
// prepares a url that exists (a file path or an http url), reads the clip's length from the MP4
// movie header ('mvhd'), and advances frame and time by deltaTime x playbackSpeed while playing.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Video
{
    public class VideoPlayer : MonoBehaviour
    {
        public delegate void EventHandler(VideoPlayer source);
        public event EventHandler loopPointReached;

        string m_Url;
        [NonSerialized] Task<double> preparing;
        [NonSerialized] bool playWhenReady;
        public float playbackSpeed = 1f;
        /// <summary>
        /// Fixed at 30 here, whatever the clip; Unity reports the clip's own frame rate. Frame and
        /// frameCount are derived from it, so a 2.5 s clip gives frameCount 75.
        /// </summary>
        public float frameRate => 30f;
        public double length { get; private set; }
        public double time { get; private set; }
        public bool isPrepared { get; private set; }
        public bool isPlaying { get; private set; }
        public bool isPaused { get; private set; }
        public ulong frameCount => (ulong)(length * frameRate);
        public long frame { get => (long)Math.Round(time * frameRate, 6); set => time = Math.Clamp(value, 0, (long)frameCount) / (double)frameRate; }

        public string url
        {
            get => m_Url;
            set { Stop(); m_Url = value; }
        }

        public void Prepare()
        {
            if (isPrepared || preparing != null || string.IsNullOrEmpty(m_Url)) return;
            string source = m_Url;
            preparing = Task.Run(async () => ReadLength(source.StartsWith("http") ? await new HttpClient().GetByteArrayAsync(source) : File.ReadAllBytes(source)));
        }

        public void Play()
        {
            Prepare();
            isPaused = false;
            if (isPrepared) isPlaying = true; else playWhenReady = true;
        }

        public void Pause() { isPlaying = false; isPaused = true; }

        public void Stop()
        {
            isPlaying = isPaused = isPrepared = playWhenReady = false;
            preparing = null;
            time = 0;
        }

        void Update()
        {
            if (preparing != null && preparing.IsCompleted)
            {
                if (preparing.IsCompletedSuccessfully && preparing.Result > 0) { length = preparing.Result; isPrepared = true; }
                else Debug.LogError("VideoPlayer cannot read " + m_Url);
                preparing = null;
                if (isPrepared && playWhenReady) { isPlaying = true; playWhenReady = false; }
                return;
            }
            if (!isPlaying) return;
            time = Math.Min(time + Time.deltaTime * playbackSpeed, length);
            if (time >= length)
            {
                isPlaying = false;
                loopPointReached?.Invoke(this);
            }
        }

        /// <summary>Seconds from the 'mvhd' box inside 'moov'.</summary>
        static double ReadLength(byte[] mp4)
        {
            for (int at = 0, end = mp4.Length; at + 8 <= end;)
            {
                long size = ReadUInt(mp4, at, 4);
                string type = System.Text.Encoding.ASCII.GetString(mp4, at + 4, 4);
                int header = 8;
                if (size == 1) { size = (long)ReadUInt(mp4, at + 8, 8); header = 16; }
                else if (size == 0) size = end - at;
                if (type == "moov") { end = (int)Math.Min(end, at + size); at += header; continue; }
                if (type == "mvhd")
                {
                    bool v1 = mp4[at + header] == 1;
                    int fields = at + header + 4 + (v1 ? 16 : 8);
                    return ReadUInt(mp4, fields + 4, v1 ? 8 : 4) / (double)ReadUInt(mp4, fields, 4);
                }
                if (size < header) break;
                at += (int)size;
            }
            return 0;
        }

        static long ReadUInt(byte[] data, int at, int count)
        {
            long value = 0;
            for (int i = 0; i < count; i++) value = value << 8 | data[at + i];
            return value;
        }
    }
}
