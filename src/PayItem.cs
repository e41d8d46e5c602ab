/*
 * Holds the five Text fields that PayDetail fills for one payment row before cloning it.
 */
using UnityEngine;
using UnityEngine.UI;
public class PayItem : MonoBehaviour
{
    public Text time, model, serial, child, money;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
 
}
