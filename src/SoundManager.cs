/*
 * Plays button and prompt sounds as one-shots through this object's AudioSource, adding one with
 * playOnAwake off if there is none. PlayEffBtn maps the enum to a serialized clip, and a clip that
 * is unset is skipped.
 */
using UnityEngine;

/// <summary>
/// 按钮音效和提示音, 用同一物体上的 AudioSource 播放.
/// </summary>
public class SoundManager : Singleton<SoundManager>
{
    public enum effChoice
    {
        OK,
        Cancel,
        Back
    }
    [SerializeField]
    AudioClip effOK;
    [SerializeField]
    AudioClip effCancel;
    [SerializeField]
    AudioClip effBack;
    AudioSource mAudio;

    protected override void Awake()
    {
        base.Awake();
        mAudio = GetComponent<AudioSource>();
        if (mAudio == null)
        {
            mAudio = gameObject.AddComponent<AudioSource>();
            mAudio.playOnAwake = false;
        }
    }

    public void PlayEffBtn(effChoice choice)
    {
        // Any value other than OK or Cancel plays effBack.
        PlayEffectMusic(choice == effChoice.OK ? effOK : choice == effChoice.Cancel ? effCancel : effBack);
    }

    public void PlayEffectMusic(AudioClip clip)
    {
        if (clip != null)
            mAudio.PlayOneShot(clip);
    }
}
