/*
 * Blinking pop-up: while enabled, a coroutine toggles the shake image every half second. ShowSet
 * moves the showInmOrigin image under parentNew at showImg's position, and the ok button returns
 * it to parent and hides everything.
 */
using UnityEngine;
using UnityEngine.UI;
public class Shake : MonoBehaviour
{
    [SerializeField]
    Transform parentNew, parent;

    [SerializeField]
    Image shake;
    [SerializeField]
    Transform showImg;
    [SerializeField]
    Transform showInmOrigin;
    [SerializeField]
    Button ok;
    void Start()
    {
        ok.onClick.AddListener(() =>
        {
            // The image goes back under parent before hiding, so the next ShowSet moves it from
            // its original place.
            showInmOrigin.transform.SetParent(parent);
            showInmOrigin.gameObject.SetActive(false);
            gameObject.SetActive(false);
        });
    }
    public void ShowSet()
    {
        showInmOrigin.gameObject.SetActive(true);
        showInmOrigin.SetParent(parentNew);
        (showInmOrigin as RectTransform).anchoredPosition = (showImg as RectTransform).anchoredPosition;
    }

    private void OnEnable()
    {
        StartCoroutine(shakeSet());
    }
    private void OnDisable()
    {
        // Disabling only the component does not end its coroutines, so the loop is stopped here
        // and OnEnable starts a new one.
        StopAllCoroutines();
        shake.enabled = false;
    }
    /// <summary>
    /// The image is shown for the first 0.5 s and then flips every 0.5 s, so it is visible half the
    /// time.
    /// </summary>
    System.Collections.IEnumerator shakeSet()
    {
        shake.enabled = true;
        yield return new WaitForSeconds(0.5f);
        while (true)
        {
            shake.enabled = !shake.enabled;
            yield return new WaitForSeconds(0.5f);
        }
    }

    void Update()
    {
    }
}
