// Stands in for Unity's UnityEngine.Video namespace: imported by a script, nothing in it is used.
namespace UnityEngine.Video
{
    public sealed class VideoClip : Object { }
}
