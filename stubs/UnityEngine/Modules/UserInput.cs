// Stands in for the user's finger and keys (stand-in only, used by the host and tests): clicks, typing and the back key.
using System.Globalization;

namespace UnityEngine.UI
{
    public static class UserInput
    {
        // null when the click was delivered, else why not
        public static string Click(GameObject go)
        {
            var why = Refused(go, out var sel);
            if (why != null) return why;
            if (sel is Button b) { b.onClick.Invoke(); return null; }
            if (sel is Toggle t) { t.isOn = !t.isOn; return null; }
            return go.name + " has nothing to click (no Button or Toggle)";
        }

        public static string Type(GameObject go, string text)
        {
            var why = Refused(go, out var sel);
            if (why != null) return why;
            switch (sel)
            {
                case InputField f:
                    f.text = text;
                    return null;
                case Slider s:
                    if (!float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var v)) return "not a number: " + text;
                    // a drag: press, move, release (the slider's EventTrigger hears the press and the release)
                    var trigger = go.GetComponent<EventSystems.EventTrigger>();
                    trigger?.OnPointerDown(new EventSystems.PointerEventData());
                    s.value = v;
                    trigger?.OnPointerUp(new EventSystems.PointerEventData());
                    return null;
                case Dropdown d:
                    if (!int.TryParse(text, out var i)) return "not a whole number: " + text;
                    d.value = i;
                    return null;
            }
            return go.name + " takes no typing (no InputField, Slider or Dropdown)";
        }

        // Input.GetButtonDown("Cancel") is true during the next frame only
        public static void Back() { Input.backFrame = Time.frameCount + 1; }

        static string Refused(GameObject go, out Selectable sel)
        {
            sel = null;
            if (go == null) return "no such object";
            if (!go.activeInHierarchy) return go.name + " is not active";
            for (var t = go.transform; t != null; t = t.parent)
            {
                var g = t.GetComponent<CanvasGroup>();
                if (g == null) continue;
                if (!g.interactable) return go.name + " is not interactable (CanvasGroup on " + t.name + ")";
                if (!g.blocksRaycasts) return go.name + " does not get touches (CanvasGroup on " + t.name + ")";
            }
            sel = go.GetComponent<Selectable>();
            if (sel != null && !sel.enabled) return go.name + " is disabled";
            if (sel != null && !sel.interactable) return go.name + " is not interactable";
            return null;
        }
    }
}
