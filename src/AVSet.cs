/*
 * Drives an AVProVideo MediaPlayer from the UI. PlaySet loads a URL and plays it, and Update
 * copies the playback position into a slider and an "mm:ss/mm:ss" label. While the slider is
 * dragged, SetPlayBegin pauses and sets isDrag so that Update leaves the slider alone. SetPlayEnd
 * then seeks to the slider's fraction of the duration and resumes. duration is cached, reset to 0
 * by PlaySet and refilled by Update.
 */
using RenderHeads.Media.AVProVideo;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class AVSet : MonoBehaviour {
    [SerializeField]
    MediaPlayer mPlayer;
    [SerializeField]
    Slider mSlider;
    [SerializeField]
    Text showTime;
    [SerializeField]
    float time;
    [SerializeField]
    float duration;
    bool isDrag;
    float startValue;
    void Start()
    {
        
    }
    public void Pause() {
        mPlayer.Control.Pause();
    }
    public bool isPlaying() {
      return mPlayer.Control.IsPlaying();
    }
    public void Play(){
        mPlayer.Control.Play();
    }
    public void PlaySet(string Url){
        // Zero makes Update read the new video's length before it draws anything.
        duration = 0;
        mPlayer.m_VideoPath = Url;
        mPlayer.OpenVideoFromFile(MediaPlayer.FileLocation.AbsolutePathOrURL,mPlayer.m_VideoPath, false);
        mPlayer.Control.Play();
    }

    /// <summary>
    /// For the slider's drag start; isDrag stops Update from overwriting the slider while it is
    /// held, and startValue keeps where the drag began.
    /// </summary>
    public void SetPlayBegin()
    {
        isDrag = true;
        startValue = mSlider.value;
        if (mPlayer.Control.IsPlaying()) {
            mPlayer.Control.Pause();
        }
    }

    public void SetPlayEnd()
    {
        Seek();
        mPlayer.Control.Play();
        isDrag = false;
    }
    void Seek()
    {
        // A slider that did not move skips the seek, so a press without dragging resumes where
        // playback stopped.
        if (mSlider.value != startValue)
        {
            // A slider value of 0.25 with a 200000 ms duration seeks to 50000 ms.
            time = mSlider.value * mPlayer.Info.GetDurationMs();
            mPlayer.Control.Seek(time);
        }

    }

    private void Update()
    {
        if (isDrag) {
            return;
        }
        // Update returns early each frame until it reads a nonzero duration, so the division below
        // never divides by zero.
        if (duration == 0) {
            duration = mPlayer.Info.GetDurationMs();
            return;
        }

        time = mPlayer.Control.GetCurrentTimeMs();

        mSlider.value = Mathf.Clamp(time / duration, 0, 1);
        showTime.text = DealTime(time) + "/" + DealTime(duration);
    }
    string DealTime(float timeGet)
    {
        // 125000 ms gives 125 s, which shows as "02:05". Past 99 minutes the first field keeps all
        // its digits.
        float seconds = timeGet / 1000f;
        int fen = (int)(seconds) / 60;
        int miao = (int)(seconds) % 60;
        return fen.ToString().PadLeft(2, '0') + ":" + miao.ToString().PadLeft(2, '0');
    }
}
