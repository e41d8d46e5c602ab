// Stands in for the 2D Animation package's SpriteSkin (bone deformation of a sprite; nothing is drawn here).
namespace UnityEngine.Experimental.U2D.Animation
{
    public class SpriteSkin : MonoBehaviour { }
}
