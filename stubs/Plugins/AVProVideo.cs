// Stands in for the AVPro Video media player: no decoding; opening checks the media can be fetched, play time follows the frames.
using System.Collections;
using System.IO;
using UnityEngine;

namespace RenderHeads.Media.AVProVideo
{
    public interface IMediaControl
    {
        void Play();
        void Pause();
        bool IsPlaying();
        void Seek(float timeMs);
        float GetCurrentTimeMs();
    }

    public interface IMediaInfo
    {
        float GetDurationMs();
    }

    public class MediaPlayer : MonoBehaviour, IMediaControl, IMediaInfo
    {
        public enum FileLocation { AbsolutePathOrURL, RelativeToStreamingAssetsFolder, RelativeToPersistentDataFolder }

        public string m_VideoPath;
        float durationMs, timeMs;
        bool loaded, playing, playWhenLoaded;
        int openCount;

        public IMediaControl Control { get { return this; } }
        public IMediaInfo Info { get { return this; } }

        public bool OpenVideoFromFile(FileLocation location, string path, bool autoPlay = true)
        {
            loaded = playing = false;
            durationMs = timeMs = 0;
            playWhenLoaded = autoPlay;
            openCount++;
            if (string.IsNullOrEmpty(path)) return false;
            if (location == FileLocation.RelativeToStreamingAssetsFolder) path = Application.streamingAssetsPath + "/" + path;
            else if (location == FileLocation.RelativeToPersistentDataFolder) path = Application.persistentDataPath + "/" + path;
            StartCoroutine(Open(path, openCount));
            return true;
        }

        // 能取到才算打开; 时长按 128 kbit/s 的 MP3 由字节数算, 看不出是 MP3 (无 ID3/帧头) 的按 60 秒
        IEnumerator Open(string path, int open)
        {
            byte[] data = null;
            if (path.Contains("://"))
            {
                var www = new WWW(path);
                yield return www;
                if (string.IsNullOrEmpty(www.error)) data = www.bytes ?? new byte[0];
            }
            else
            {
                yield return null;
                if (File.Exists(path)) data = File.ReadAllBytes(path);
            }
            if (open != openCount) yield break;
            if (data == null)
            {
                Debug.LogError("MediaPlayer cannot open " + path);
                yield break;
            }
            bool mp3 = data.Length > 2 && (data[0] == 'I' && data[1] == 'D' && data[2] == '3' || data[0] == 0xFF && (data[1] & 0xE0) == 0xE0);
            // AVPro reports the length that the decoder finds in the media. This stub divides the
            // byte count by 16, because 128 kbit/s is 16 bytes per millisecond, so a 160000-byte
            // MP3 gives 10000 ms.
            durationMs = mp3 ? data.Length / 16f : 60000f;
            loaded = true;
            playing = playWhenLoaded;
        }

        void Update()
        {
            if (!playing) return;
            timeMs += Time.deltaTime * 1000f;
            if (timeMs >= durationMs)
            {
                timeMs = durationMs;
                playing = false;
            }
        }

        void IMediaControl.Play()
        {
            if (loaded) playing = timeMs < durationMs;
            else playWhenLoaded = true;
        }

        void IMediaControl.Pause() { playing = playWhenLoaded = false; }
        bool IMediaControl.IsPlaying() { return playing; }
        void IMediaControl.Seek(float ms) { if (loaded) timeMs = Mathf.Clamp(ms, 0, durationMs); }
        float IMediaControl.GetCurrentTimeMs() { return timeMs; }
        float IMediaInfo.GetDurationMs() { return durationMs; }
    }
}
