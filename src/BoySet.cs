/*
 * Plays a boy character's Animator triggers Anim2 and Anim3, with the P key firing the first, and
 * fits an orthographic camera to screen height.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoySet : MonoBehaviour {
    [SerializeField]
    private Animator boyAnim;
    public GameObject pack,yanjing;
    [SerializeField]
    private Camera mCamera;

    void Start() {
    }

    public void SetCamerSize()
    {
        // Scales from a 1280-pixel reference height: 1280 gives 2.4 and 640 gives 1.2.
        mCamera.orthographicSize = ((float)(Screen.height) / 1280) * 2.4f;
    }

    public void Play1()
    {
        boyAnim.SetTrigger("Anim2");
    }

    public void Play2()
    {
        boyAnim.SetTrigger("Anim3");
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.P))
        {
            Play1();
        }
    }



}
