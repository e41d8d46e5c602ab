/*
 * Each frame, keeps this object's Scrollbar and mshow in step by copying whichever one changed
 * since the last frame to the other.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollSet : MonoBehaviour
{
    [SerializeField] Scrollbar mshow;
    Scrollbar self;
    float lastSelfValue;
    float lastShowValue;
	// Use this for initialization
	void Start ()
    {
        self = GetComponent<Scrollbar>();
    }
	
	// Update is called once per frame
	void Update ()
    {
		if (self != null)
        {
            // Checked first, so when both scrollbars move in the same frame, mshow's value wins.
            if (mshow.value != lastShowValue)
            {
                self.value = mshow.value;
            }
            if (lastSelfValue != self.value)
            {
                
                mshow.value = self.value;
            }
            // Both values are recorded after syncing, so the next frame sees no change unless a
            // scrollbar moves again.
            lastShowValue = mshow.value;
            lastSelfValue = self.value;
        }
	}
}
