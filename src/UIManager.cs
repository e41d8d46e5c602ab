/*
 * Registers panels by UIName and loads one from Resources on its first show if none is registered.
 * Showing activates the panel and calls OnShow. Hiding leaves the panel active, calls OnHide and
 * then ClearInput, and skips panels that are inactive or not shown.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 界面管理: 按 UIName (资源路径) 登记界面, 显示/隐藏.
/// </summary>
public class UIManager : Singleton<UIManager>
{
    public Dictionary<string, UIBase> nameUIDict = new Dictionary<string, UIBase>();

    public void AddUI(UIBase ui)
    {
        if (ui == null)
            return;
        // A second panel with the same UIName replaces the earlier entry.
        nameUIDict[ui.UIName()] = ui;
    }

    public void ShowUIPanel(string uiName)
    {
        if (string.IsNullOrEmpty(uiName))
            return;
        UIBase ui;
        if (!nameUIDict.TryGetValue(uiName, out ui) || ui == null)
        {
            // 没有预加载的界面: 同步加载, 同 LoadUI.OnLoaded
            GameObject uiResource = Resources.Load(uiName, typeof(GameObject)) as GameObject;
            if (uiResource == null)
            {
                Debug.LogWarning("UIManager: no panel " + uiName);
                return;
            }
            // The loaded prefab is deactivated so that the clone starts inactive, and its Awake
            // waits for SetActive(true) below.
            uiResource.SetActive(false);
            ui = Instantiate(uiResource).GetComponent<UIBase>();
            AddUI(ui);
            // A prefab without a UIBase is still instantiated but stays inactive, and AddUI
            // ignores the null.
            if (ui == null)
                return;
        }
        // 第一次激活时 UIBase.Awake 调 Init
        ui.gameObject.SetActive(true);
        ui.OnShow();
    }

    public void HideUIPanel(string uiName)
    {
        UIBase ui;
        if (string.IsNullOrEmpty(uiName) || !nameUIDict.TryGetValue(uiName, out ui) || ui == null)
            return;
        // 不隐藏 GameObject: 显示与否看 CanvasGroup.alpha
        if (!ui.gameObject.activeSelf || !ui.isShow())
            return;
        ui.OnHide();
        ui.ClearInput();
    }
}
