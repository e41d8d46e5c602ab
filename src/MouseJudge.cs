/*
 * On each left click it raycasts up to 1000 units from the camera. If the hit object carries a
 * tracked Control, that Control is toggled. Leaving the first state also hides every other tracked
 * Control, and Recover shows them all again.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 鼠标点击物体判断
/// </summary>
public class MouseJudge : MonoBehaviour
{
    [SerializeField]
    Camera cam;
    GameObject go;
    List<Control> mthings = new List<Control>();
    void Start()
    {

        // Only Controls active at Start on this object or its descendants are collected; any added
        // later are ignored by DoGo.
        foreach (Control getCot in GetComponentsInChildren<Control>())
        {
            mthings.Add(getCot);
        }
    }
    void Recover()
    {
        foreach (Control cot in mthings)
        {

            cot.gameObject.SetActive(true);
        }
    }
    void DoGo(Control getGo)
    {
        if(!mthings.Contains(getGo))
        {
            return;
        }
        // Read before DothSet flips it. False means this click invokes idolEvent1 and hides the
        // others; true means it invokes idolEvent2 and leaves the others alone.
        bool workWithMore = getGo.isEvent1;  //是否要影响其他物体
        foreach (Control cot in mthings)
        {
            if (cot == getGo)
            {
                cot.DothSet();
            }
            else
            {
                if (!workWithMore)
                {
                    cot.gameObject.SetActive(false);
                }
            }
        }
    }
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            //射线击中物体
            Ray ray = cam.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out RaycastHit hit, 1000))
            {

                Debug.DrawLine(ray.origin, hit.point);

                go = hit.collider.gameObject;
                Control mcot = go.GetComponent<Control>();
                if (mcot != null)
                {
                    DoGo(mcot);
                }

            }
        }

    }
}
