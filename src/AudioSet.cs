/*
 * Pauses the assigned AudioSource when this object's Button is clicked; with no source assigned,
 * the click does nothing.
 */
using UnityEngine;

using UnityEngine.UI;
public class AudioSet : MonoBehaviour
{
    [SerializeField]
    private AudioSource getSource;

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(delegate () 
        {
            if(getSource!=null)
            {
                getSource.Pause();
            }
        });
    }
    void Update()
    {

    }
}
