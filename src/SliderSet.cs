/*
 * Drives the slide-to-confirm panel. Reaching the end resets the slider and calls
 * MessageTip.OnSliderOK, while mBack runs the action that ShowSlider hands in.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderSet : MonoBehaviour
{
    [SerializeField]
    private Slider mslide;
    public Button mBack;
    public System.Action action;
    // Start is called before the first frame update
    void Start()
    {
        mBack.onClick.AddListener(()=> {
            if (action!=null)
            {
                action();
            }
        });
    }
    private void OnEnable()
    {
        mBack.image.enabled = true;
    }
    private void OnDisable()
    {
        mBack.image.enabled = false;
    }
    // Update is called once per frame
    void Update()
    {
        // The slider is reset to 0 before confirming, so it is back at the start the next time it
        // shows.
        if (mslide.value>=1)
        { mslide.value = 0;
            Singleton<MessageTip>.Instance.OnSliderOK();
        }
    }
}
