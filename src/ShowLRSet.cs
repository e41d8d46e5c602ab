/*
 * Each frame, shows this object's Image when the Scrollbar value is more than 0.1 from valueset
 * and hides it otherwise. With valueset 0, a value of 0.05 hides it and 0.2 shows it.
 */
using UnityEngine;
using UnityEngine.UI;


public class ShowLRSet : MonoBehaviour
{
    [SerializeField]
    float valueset;
    [SerializeField]
    Scrollbar sliGet;
    Image mImg;

    void Start()
    {
    }
    private void Update()
    {
        if (mImg == null) {
            mImg = GetComponent<Image>();
        }
        if (Mathf.Abs(sliGet.value - valueset) > 0.1f)
        {
            if (mImg.enabled == false) {
                mImg.enabled = true;            
            }
        }
        else {
            if (mImg.enabled == true)
            {
                mImg.enabled = false;
            }
        }
    }
}
