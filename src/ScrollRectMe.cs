/*
 * Extends ScrollRect so that, once scrolling stops, stopScrollCallback is called with the child of
 * content nearest the origin. Update compares normalizedPosition with the previous frame's value,
 * and the first unchanged frame after any movement fires the callback once.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 滑动停下时回调离视口中心最近的子项 (用来对齐).
/// </summary>
public class ScrollRectMe : ScrollRect
{
    public Action<GameObject> stopScrollCallback;
    Vector2 lastPosition;
    bool moving;

    void Start()
    {
        lastPosition = normalizedPosition;
    }

    void Update()
    {
        if (normalizedPosition != lastPosition)
        {
            lastPosition = normalizedPosition;
            moving = true;
        }
        else if (moving)
        {
            // A position that holds still for a single frame, even in the middle of a drag,
            // already counts as a stop.
            moving = false;
            if (stopScrollCallback != null && content != null)
                stopScrollCallback(Nearest());
        }
    }

    GameObject Nearest()
    {
        GameObject nearest = null;
        float best = float.MaxValue;
        foreach (Transform child in content)
        {
            RectTransform rt = child as RectTransform;
            if (rt == null)
                continue;
            // Adds the content's and the child's anchored positions, so content at (0,-300) and a
            // child at (0,280) gives a distance of 20. On a tie the earlier child wins, and with
            // no RectTransform children the callback gets null.
            float d = (content.anchoredPosition + rt.anchoredPosition).magnitude;
            if (d < best)
            {
                best = d;
                nearest = child.gameObject;
            }
        }
        return nearest;
    }
}
