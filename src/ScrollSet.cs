using UnityEngine;
using UnityEngine.UI;

public class ScrollSet : MonoBehaviour
{
    [SerializeField] Scrollbar mshow;
    Scrollbar self;
    float tempValueSelf;
    float tempValue;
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
            if (mshow.value != tempValue)
            {
                self.value = mshow.value;
            }
            if (tempValueSelf != self.value)
            {
                
                mshow.value = self.value;
            }
            tempValue = mshow.value;
            tempValueSelf = self.value;
        }
	}
}
