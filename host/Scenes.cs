using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the scenes the way the Unity editor had laid them out: objects and serialized values first, then activation.
/// </summary>
public static class Scenes
{
    public static string ServerUrl = "";

    public static void Register()
    {
        FrameDriver.RegisterScene("KJ", BuildKJ);
        FrameDriver.RegisterScene("Load", BuildLoad);
    }

    /// <summary>First scene: the managers, the screen roots and the server link.</summary>
    public static void BuildKJ()
    {
        var roots = new[]
        {
            Root("Main Camera", typeof(Camera)),
            Root("UIManager", typeof(UIManager)),
            Root("ResourcesManager", typeof(ResourcesManager), typeof(cn.sharesdk.unity3d.ShareSDK)),
            Root("SoundManager", typeof(AudioSource), typeof(SoundManager)),
            Root("UrlSet", typeof(UrlSet)),
            Root("DoDelay", typeof(DoDelay)),
            Root("LoadUI", typeof(LoadUI)),
            Root("InitShow", typeof(InitShow)),
            Root("AddMessageControl", typeof(AddMessageControl)),
        };
        var url = roots[4].GetComponent<UrlSet>();
        Set(url, "urlLoacal", ServerUrl);
        Set(url, "urlFar", ServerUrl);
        Set(url, "isLocal", true);
        foreach (var go in roots) go.SetActive(true);
    }

    /// <summary>The loading scene: a progress bar that loads ValueSet.MapSelect.</summary>
    public static void BuildLoad()
    {
        var go = Root("Load", typeof(UIAoLad_Photon));
        var bar = new GameObject("LoadAmount");
        bar.transform.SetParent(go.transform);
        Set(go.GetComponent<UIAoLad_Photon>(), "LoadAmount", bar.AddComponent<Image>());
        go.SetActive(true);
    }

    static GameObject Root(string name, params System.Type[] components)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        foreach (var t in components) go.AddComponent(t);
        return go;
    }

    public static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }
}
