/*
 * Makes clicks on this Image count only where the sprite's alpha is at least alpahThreshold. The
 * threshold is applied once in Awake, so later changes to the field have no effect.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform))]
[RequireComponent(typeof(Image))]  
public class alphabutton : MonoBehaviour {
    [Tooltip("设定Sprite响应的Alpha阈值")]  
    [Range(0f, 0.5f)]    //将设定范围在0～0.5之间
    public float alpahThreshold = 0.5f;

    private void Awake()  //Awake()函数是在代码执行时最先运行的函数
    {
        Image image = GetComponent<Image>();  //通过脚本控制image组件
        if (null != image)
        {
            image.alphaHitTestMinimumThreshold = alpahThreshold;  //将alphaHitTestMinimumThreshold的值控制为alpahThreshold
        }
    }
}
