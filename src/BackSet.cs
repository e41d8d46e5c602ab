using UnityEngine;
using UnityEngine.UI;

public class BackSet : MonoBehaviour {
    // Use this for initialization
    void Start () {
        // Clicks go to BackKJDerect on the shared MessageInit instance, not to this object.
        GetComponent<Button>().onClick.AddListener(Singleton<MessageInit>.Instance.BackKJDerect);
    }

    // Update is called once per frame
    void Update () {
		
	}
}
