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

        // 能取到才算打开; 时长按 128 kbit/s 的 MP3 由字节数算, 空文件按 60 秒
        IEnumerator Open(string path, int open)
        {
            long size = -1;
            if (path.Contains("://"))
            {
                var www = new WWW(path);
                yield return www;
                if (string.IsNullOrEmpty(www.error)) size = www.bytes == null ? 0 : www.bytes.Length;
            }
            else
            {
                yield return null;
                if (File.Exists(path)) size = new FileInfo(path).Length;
            }
            if (open != openCount) yield break;
            if (size < 0)
            {
                Debug.LogError("MediaPlayer cannot open " + path);
                yield break;
            }
            durationMs = size > 0 ? size / 16f : 60000f;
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
