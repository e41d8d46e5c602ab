using UnityEngine;


public class MessageLand : Singleton<MessageLand> {

    public GameObject tipRight;
    public GameObject tipWrong;
    public GameObject tipAllRight;
    public GameObject tipMoreEnergy;

    System.Action onCompleted;
    // Use this for initialization
    void Start () {
		
	}
	
	/// <summary>
	/// Only one callback is kept. Showing another tip before a click replaces the pending one.
	/// </summary>
	public void Show(GameObject tip,System.Action action = null)
    {
        tip.gameObject.SetActive(true);
        onCompleted = action;
    }

    public void OnClick(GameObject tip)
    {
        tip.SetActive(false);

        if (onCompleted!=null)
        {
            System.Action action = onCompleted;
            // Cleared before it fires, so a later click on a tip does not run it again and a tip
            // it shows keeps its own callback.
            onCompleted = null;
            action();
        }
    }

    void Update () {
		
	}
}
