/*
 * Connects three buttons to an audio player: play/pause toggles playback on mMediaSet, and next
 * and previous step the selected audio index within the bounds given by ValueSet and pass it to
 * mUI.ClickedAudio as a string. Every frame the playing or paused image is shown to match the
 * player's state.
 */
using UnityEngine;
using UnityEngine.UI;
public class PlaySet : MonoBehaviour
{
    [SerializeField]
    private Button pauseOrplay;//暂停或播放按钮
    [SerializeField]
    private Button Next;//下一个音频
    [SerializeField]
    private Button Prevouse;//上一个音频
    [SerializeField]
    private Image playinged;//播放中的图片
    [SerializeField]
    private Image playingPause;//暂停时的图片
    [SerializeField]
    private AVSet mMediaSet;//音频控制器
    [SerializeField]
    private Mp3Base mUI;//3D面板
    /// <summary>
    /// Set in Start; Update does nothing until it is assigned.
    /// </summary>
    private Image btnPlay;    // Use this for initialization
    void Start()
    {
        btnPlay = pauseOrplay.GetComponent<Image>();
        pauseOrplay.onClick.AddListener(PlayOrPasueSet);
        Next.onClick.AddListener(NextSet);
        Prevouse.onClick.AddListener(PreSet);
    }

    // 播放或暂停
    private void PlayOrPasueSet()
    {
        if (mMediaSet.isPlaying())
        {
            mMediaSet.Pause();
        }
        else
        {
            mMediaSet.Play();
        }
    }
    //  下一个
    private void NextSet()
    {
        int index = ValueSet.getSelect(mUI.mMode,
            ValueSet.ImgMode.ImgDetail);
        int count = ValueSet.getAudioCount(mUI.mMode);
        // Moves forward only when a later track exists; index count - 1 is the last one.
        if (index < count - 1)
        {
            index++;
            mUI.ClickedAudio(index + "");
        }
    }
    //  上一个
    private void PreSet()
    {
        int index = ValueSet.getSelect(mUI.mMode,
            ValueSet.ImgMode.ImgDetail);
        // Index 0 is the first track, so going back from it does nothing.
        if (index > 0)
        {
            index--;
            mUI.ClickedAudio(index + "");
        }
    }

    void Update()
    {
        if (btnPlay == null)
        {
            return;
        }
        // Exactly one of the two images is enabled each frame, matching isPlaying.
        if (mMediaSet.isPlaying())
        {
            playinged.enabled = true;
            playingPause.enabled = false;
        }
        else
        {
            playinged.enabled = false;
            playingPause.enabled = true;
        }
    }
}
