/*
 * Opens the ulr address with the platform's handler when this object's Button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;
public class OpenUrl : MonoBehaviour
{
    public string ulr;
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(delegate () 
        {
            Application.OpenURL(ulr);
        }); 
    }
    private void Update()
    {

    }
}
