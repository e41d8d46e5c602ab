/*
 * Turns the live UI into text, and text paths back into objects. Roots lists every screen the
 * UIManager holds plus the MessageTip overlay, each keyed by its resource path. Find resolves a
 * command path against the longest matching key and walks the remainder with Transform.Find. Show
 * prints each visible screen's controls under paths relative to that screen's root, so any line of
 * its output can be passed back to click or type.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// What the user sees and points at: screens by their resource path, objects by their path under a screen.
/// </summary>
public static class Screens
{
    public const string Tip = "UI/MessageTip/MessageTip";

    static IEnumerable<KeyValuePair<string, Transform>> Roots()
    {
        // Screens whose entry is null are skipped; the tip always comes last, under the fixed Tip
        // key.
        if (Singleton<UIManager>.Instance != null)
            foreach (var p in Singleton<UIManager>.Instance.nameUIDict)
                if (p.Value != null) yield return new KeyValuePair<string, Transform>(p.Key, p.Value.transform);
        if (Singleton<MessageTip>.Instance != null)
            yield return new KeyValuePair<string, Transform>(Tip, Singleton<MessageTip>.Instance.transform);
    }

    /// <summary>The object at "UI/Login/BackGround/Panel/Next", or null.</summary>
    public static GameObject Find(string path)
    {
        // The longest key wins, so a nested key "UI/A/B" beats "UI/A";
        // "UI/Login/BackGround/Panel/Next" with root "UI/Login" searches for
        // "BackGround/Panel/Next".
        var root = Roots().Where(p => path == p.Key || path.StartsWith(p.Key + "/"))
            .OrderByDescending(p => p.Key.Length).FirstOrDefault();
        // When no root matches, FirstOrDefault leaves the default pair, whose Value is null.
        if (root.Value == null) return null;
        var t = path == root.Key ? root.Value : root.Value.Find(path.Substring(root.Key.Length + 1));
        return t == null ? null : t.gameObject;
    }

    /// <summary>Names of the screens shown now.</summary>
    public static List<string> Shown()
    {
        // The tip is left out here and judged by activity alone in Show, since only screens are
        // checked through UIBase.isShow.
        return Roots().Where(p => p.Key != Tip && p.Value.gameObject.activeInHierarchy && p.Value.GetComponent<UIBase>().isShow())
            .Select(p => p.Key).ToList();
    }

    /// <summary>Every shown screen with its texts, inputs and buttons, and the open dialogs.</summary>
    public static string Show()
    {
        var sb = new StringBuilder("scene " + SceneManager.GetActiveScene().name + "\n");
        foreach (var p in Roots())
        {
            // The tip is listed only while it is active, and only if it has something to describe.
            if (p.Key == Tip ? !p.Value.gameObject.activeInHierarchy : !Shown().Contains(p.Key)) continue;
            var body = new StringBuilder();
            Describe(p.Value, "", body);
            if (p.Key != Tip || body.Length > 0) sb.Append("[" + p.Key + "]\n").Append(body);
        }
        return sb.ToString();
    }

    static void Describe(Transform t, string path, StringBuilder sb)
    {
        foreach (Transform c in t)
        {
            // activeSelf skips a hidden child together with its whole subtree.
            if (!c.gameObject.activeSelf) continue;
            var p = path + c.name;
            var parts = new List<string>();
            var text = c.GetComponent<Text>();
            if (text != null && !string.IsNullOrEmpty(text.text)) parts.Add("\"" + text.text + "\"");
            var input = c.GetComponent<InputField>();
            if (input != null) parts.Add("input \"" + input.text + "\"");
            var button = c.GetComponent<Button>();
            // A button counts as off when either its interactable flag or the component itself is
            // disabled.
            if (button != null) parts.Add(button.interactable && button.enabled ? "button" : "button (off)");
            var toggle = c.GetComponent<Toggle>();
            if (toggle != null) parts.Add("toggle " + (toggle.isOn ? "on" : "off"));
            var slider = c.GetComponent<Slider>();
            if (slider != null) parts.Add("slider " + slider.value);
            if (parts.Count > 0) sb.Append("  " + p + ": " + string.Join(", ", parts) + "\n");
            // Children of an InputField are not listed, since its text already appears as input
            // "…".
            if (input == null) Describe(c, p + "/", sb);
        }
    }
}
