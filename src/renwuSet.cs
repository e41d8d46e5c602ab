/*
 * Drives a character Animator. On start it plays one of two fly-in clips depending on
 * ValueSet.isEntered. Each left click ray-casts from cam up to 1000 units and reacts to the name
 * of the object hit.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Plugins.Options;

public class renwuSet : MonoBehaviour {

    [SerializeField]
    private Camera cam;

    [SerializeField]
    private Animator mAnim;


	// Use this for initialization
	void Start () {
        load();
    }

    public void load()
    {



        if (ValueSet.isEntered)
        {
            mAnim.Play("2_feiru");
        }
        else
        {
            mAnim.Play("fei_ru");
        }
    }

    /// <summary>
    /// Plays the fly-out clip on request.
    /// </summary>
    public void playTiaoChu()
    {
        mAnim.Play("15_feichu");
    }

    void JudgeAnim(string clickName)
    {
        // Clicks only react while layer 0 is showing 9_zhan or 10_zhan_zhayan. This check assumes
        // layer 0 has at least one clip playing.
        if (mAnim.GetCurrentAnimatorClipInfo(0)[0].clip.name != "9_zhan" && mAnim.GetCurrentAnimatorClipInfo(0)[0].clip.name != "10_zhan_zhayan")
        {
            return;
        }

        // A hit on down plays 13_tiao, body plays 8_ouye, and any other name plays 12_naotou.
        if (clickName == "down")
        {
            mAnim.Play("13_tiao");
        }
        else if (clickName == "body")
        {
            mAnim.Play("8_ouye");
        }
        else
        {
            mAnim.Play("12_naotou");
        }
    }
	
	// Update is called once per frame
	void Update () {
        if (Input.GetMouseButtonDown(0))
        {
            var mRay = cam.ScreenPointToRay(Input.mousePosition);
            RaycastHit mHit;

            if (Physics.Raycast(mRay, out mHit, 1000))
            {
                Debug.DrawLine(mRay.origin, mHit.point);
                Debug.Log(mHit.transform.name);
                JudgeAnim(mHit.transform.name);
            }
        }
    }
}
