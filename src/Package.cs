/*
 * Slide-in bag panel. Enabling it slides the image in from the right with DOTween, and Back slides
 * it out and then deactivates the object. Two button lists each act as a single-choice group that
 * highlights only the clicked entry.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Package : MonoBehaviour
{
    [SerializeField]
    List<Button> kind, details;
    [SerializeField]
    Button Back;
    [SerializeField]
    Image mPackage;
    void Start()
    {
        Back.onClick.AddListener(hideSet);
        foreach (var item in kind)
        {
            // foreach gives each iteration its own item, so every listener passes its own button.
            item.onClick.AddListener(() => ClickKind(item));
        }
        foreach (var item in details)
        {
            item.onClick.AddListener(() => ClickDetail(item));
        }
    }

    /// <summary>
    /// Turns on the picked and cycle children for the clicked button and off for all others. Every
    /// button needs both children, or Find returns null.
    /// </summary>
    void ClickKind(Button click)
    {
        foreach (var item in kind)
        {
            if (item != click)
            {
                item.transform.Find("picked").gameObject.SetActive(false);
                item.transform.Find("cycle").gameObject.SetActive(false);
            }
            else
            {
                item.transform.Find("picked").gameObject.SetActive(true);
                item.transform.Find("cycle").gameObject.SetActive(true);
            }
        }
    }

    void ClickDetail(Button click)
    {
        foreach (var item in details)
        {
            if (item != click)
            {
                item.transform.Find("Picked").gameObject.SetActive(false);
            }
            else
            {
                item.transform.Find("Picked").gameObject.SetActive(true);
            }
        }
    }
    private void ClickDetail()
    {
    }

    private void OnEnable()
    {
        Back.gameObject.SetActive(true);
        // The image is reset to the off-screen x of 261 each time, so the 1-second slide to -261
        // always starts from the same place.
        mPackage.rectTransform.anchoredPosition = new Vector2(261, 0);
        mPackage.rectTransform.DOAnchorPos(new Vector2(-261, 0), 1f);
    }
    void hideSet()
    {
        // The object is deactivated only when the 0.6-second tween completes, so the exit slide is
        // visible.
        mPackage.rectTransform.DOAnchorPos(new Vector2(261, 0), 0.6f).onComplete=()=>
        {
            Back.gameObject.SetActive(false);
            gameObject.SetActive(false);
        };
    }
    void Update()
    {

    }
}
