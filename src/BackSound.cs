/*
 * Plays a click sound for the Button on the same GameObject, chosen by the serialized button kind.
 * Start adds one listener that maps the kind to a SoundManager effect. The listener reads the
 * field at click time, so calling setKind later changes the sound of every following click.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BackSound : MonoBehaviour
{
    Button mButton;

    public enum btnKind
    {
        sure,
        back,
        cancel
    }
    [SerializeField]
    btnKind mbtnKind;
    void Start()
    {
        // The Button must be on this same GameObject; Start runs once, so the listener is added
        // only once.
        mButton = this.GetComponent<Button>();
        mButton.onClick.AddListener(() =>
        {
            switch(mbtnKind)
            {
                case btnKind.back:
                    Singleton<SoundManager>.Instance.PlayEffBtn(SoundManager.effChoice.Back);
                    break;
                case btnKind.cancel:
                    if (Singleton<SoundManager>.Instance != null)
                    {
                        Singleton<SoundManager>.Instance.PlayEffBtn(SoundManager.effChoice.Cancel);
                    }
                    break;
                case btnKind.sure:
                    if (Singleton<SoundManager>.Instance != null)
                    {
                        Singleton<SoundManager>.Instance.PlayEffBtn(SoundManager.effChoice.OK);
                    }
                    break;
            }
        });
    }

    public void setKind(btnKind kind)
    {
        mbtnKind = kind;
    }

    void Update()
    {

    }
}
