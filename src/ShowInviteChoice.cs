/*
 * Confirmation dialog for an invite: OK passes FamID to the parent's SendInvite by name and
 * closes, Cancel only closes.
 */
using UnityEngine;
using UnityEngine.UI;
 public class ShowInviteChoice :MonoBehaviour {
   public Text txt1 , txt2;
   public string FamID;
    [SerializeField]
    Button Ok, Cancel;
	// Use this for initialization
	void Start () {
        Ok.onClick.AddListener(() => {
            // SendMessage searches only the direct parent object, so InviteFamilymem must sit on
            // it.
            transform.parent.SendMessage(InviteFamilymem.mSendInvite, FamID);
            gameObject.SetActive(false);
        });
        Cancel.onClick.AddListener(() => {
            gameObject.SetActive(false);
        });
	}
    private void OnEnable()
    {
       
    }
    // Update is called once per frame
    void Update () {
		
	}




}
