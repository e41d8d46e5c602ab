/*
 * Extension-method forms of Methods.GetButton and Methods.GetInputField; both only forward the
 * transform and the path.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// transform.GetButton("路径") 的写法, 同 Methods.
/// </summary>
public static class TransformExtensions
{
    public static Button GetButton(this Transform send, string inGet)
    {
        return Methods.GetButton(send, inGet);
    }
    public static InputField GetInputField(this Transform send, string inGet)
    {
        return Methods.GetInputField(send, inGet);
    }
}
