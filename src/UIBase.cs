/*
 * Base class for UI screens that are shown and hidden through a CanvasGroup added in Awake. OnShow
 * and OnHide switch alpha, interaction and raycast blocking, and keep UIDefinit.UIShowed,
 * ValueSet.UINow and ValueSet.UILastOne current. Update handles the Cancel button: most screens go
 * Back to the screen hidden last, while two root screens ask whether to quit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public abstract class UIBase : MonoBehaviour {
    protected CanvasGroup canvasGroup;

    public abstract string UIName();

    public abstract void Init();

    public abstract void OnDestroy();

    private void Awake()
    {
        // The CanvasGroup exists before Init runs, so subclasses can use canvasGroup inside Init.
        canvasGroup = gameObject.AddComponent<CanvasGroup>();
        Init();
    }

    public bool isShow()
    {

        if (canvasGroup.alpha == 0)
        {
            return false;
        }
        else {
            return true;
        }
    }

    public bool isShowed()
    {

        // Visibility is judged only by alpha, so a screen at any nonzero alpha counts as shown.
        if (canvasGroup.alpha != 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public virtual void OnShow()
    {
        canvasGroup.alpha = 1;
        canvasGroup.interactable = true;
        canvasGroup.blocksRaycasts = true;

        // The Contains check keeps each name in the list at most once.
        if (!UIDefinit.UIShowed.Contains(UIName()))
        {
            UIDefinit.UIShowed.Add(UIName());
        }
        ValueSet.UINow = UIName();

    }

    public void Back()
    {
        // Both names are read before either call, so the pair used is the one from before the
        // switch.
        string lastUI = ValueSet.UILastOne;
        string nowUI = ValueSet.UINow;
        Singleton<UIManager>.Instance.ShowUIPanel(lastUI);
        Singleton<UIManager>.Instance.HideUIPanel(nowUI);
    }


    private void Update()
    {
        UpdateSet(() => Back());
    }

    protected virtual void BackSet() { }

    // The frame whose Cancel a screen already took, so the screen that Back shows in that frame
    // does not take the same press again.
    static int cancelFrame = -1;


    public void UpdateSet(Action doThing = null)
    {
        if (!isShowed())
            return;
        // Only the first shown screen to see a Cancel press in a frame acts on it.
        if (Input.GetButtonDown("Cancel") && cancelFrame != Time.frameCount)
        {
            cancelFrame = Time.frameCount;

            // The start main scene and the logged-in main screen have no screen to go back to, so
            // Cancel opens the quit choice there instead.
            if (UIName() != UIDefinit._MainScene_begin && UIName() != UIDefinit._LoginedMain)
            {
                if (doThing != null)
                {

                    doThing();

                }
                else
                {
                    Back();
                }

            }
            else
            {

                Singleton<MessageTip>.Instance.ShowChoice_Quit_Choice(
                    () =>
                    {
                        // In the Windows editor, confirming the quit does nothing.
                        if (Application.platform != RuntimePlatform.WindowsEditor)
                            Application.Quit();
                    }, -1f);

            }
        }
    }
    public virtual void OnHide()
    {
        canvasGroup.alpha = 0;
        canvasGroup.interactable = false;
        canvasGroup.blocksRaycasts = false;
        if (UIDefinit.UIShowed.Contains(UIName()))
        {
            UIDefinit.UIShowed.Remove(UIName());
        }
        // Whatever is hidden last becomes the target of the next Back.
        ValueSet.UILastOne = UIName();
    }
    public virtual void ClearInput() { }


}
