/*
 * Shows a book's download state by reading GameManager.downloadProgress under UrlKey, and hides
 * itself once the download is done or its entry is gone.
 */
using UnityEngine;
using UnityEngine.UI;

public class FillSet : MonoBehaviour {
    [SerializeField] private Image isDown;
    [SerializeField] private Image pleaseDown;

    private Image mfill;

    public string UrlKey = "";
    private bool beginDown = false;
    // Use this for initialization
    void Start () {

    }
	
	// Update is called once per frame
	void Update () {
        if (mfill == null) mfill = GetComponent<Image>();
        if (GameManager.Instance.downloadProgress.ContainsKey(UrlKey))
        {
            beginDown = true;
            if (pleaseDown.enabled)
            {
                pleaseDown.enabled = false;
                isDown.enabled = true;
            }
            // Progress 0.25 gives fillAmount 0.75; at progress 1 the fill is 0 and the object
            // hides, and a removed entry after a seen one hides it too.
            mfill.fillAmount = 1-GameManager.Instance.downloadProgress[UrlKey];
            if (mfill.fillAmount == 0) { gameObject.SetActive(false); }
        }
        if (beginDown && !GameManager.Instance.downloadProgress.ContainsKey(UrlKey))
        {
            gameObject.SetActive(false);
        }
    }
}
