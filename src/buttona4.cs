/*
 * Makes a UI button play the fourth character's line. Start finds the Animators role1 to role8,
 * the dialogue sources answer1 to answer8 and the narration source "sound" by object name. A click
 * logs, pauses narration, stops all found dialogue, moves any character in animator state "2" back
 * to "1", then plays answer4 and starts role4 in "2". Update checks role4 every frame; after one
 * full pass of "2", with narration silent, it resumes narration and resets role4 to "1". buttona1
 * to buttona3 perform the same reset, so a click on any of them cuts off the others.
 */
using UnityEngine;
using UnityEngine.UI;

public class buttona4 : MonoBehaviour
{
    Animator animator;
    AudioSource aside;//旁白
    AudioSource dialogue1;//对话
    AudioSource dialogue2;//对话
    AudioSource dialogue3;//对话
    AudioSource dialogue4;//对话
    AudioSource dialogue5;//对话
    AudioSource dialogue6;//对话
    AudioSource dialogue7;//对话
    AudioSource dialogue8;//对话
    
    Animator role1;
    Animator role2;//人物动画
    Animator role3;
    Animator role4;
    Animator role5;
    Animator role6;
    Animator role7;
    Animator role8;
    // Use this for initialization
    void Start()
    {
        // Find returns null for a missing object and null tests false, so a scene without some
        // roles leaves those fields null.
        if (GameObject.Find("role1"))
        {
            role1 = GameObject.Find("role1").GetComponent<Animator>();
        }
        if (GameObject.Find("role2"))
        {
            role2 = GameObject.Find("role2").GetComponent<Animator>();
        }
        if (GameObject.Find("role3"))
        {
            role3 = GameObject.Find("role3").GetComponent<Animator>();
        }
        if (GameObject.Find("role4"))
        {
            role4 = GameObject.Find("role4").GetComponent<Animator>();
        }
        if (GameObject.Find("role5"))
        {
            role5 = GameObject.Find("role5").GetComponent<Animator>();
        }
        if (GameObject.Find("role6"))
        {
            role6 = GameObject.Find("role6").GetComponent<Animator>();
        }
        if (GameObject.Find("role7"))
        {
            role7 = GameObject.Find("role7").GetComponent<Animator>();
        }
        if (GameObject.Find("role8"))
        {
            role8 = GameObject.Find("role8").GetComponent<Animator>();
        }
        if (GameObject.Find("answer1"))
        {
            dialogue1 = GameObject.Find("answer1").GetComponent<AudioSource>();
        }
        if (GameObject.Find("answer2"))
        {
            dialogue2 = GameObject.Find("answer2").GetComponent<AudioSource>();
        }
        if (GameObject.Find("answer3"))
        {
            dialogue3 = GameObject.Find("answer3").GetComponent<AudioSource>();
        }
        if (GameObject.Find("answer4"))
        {
            dialogue4 = GameObject.Find("answer4").GetComponent<AudioSource>();
        }
        if (GameObject.Find("answer5"))
        {
            dialogue5 = GameObject.Find("answer5").GetComponent<AudioSource>();
        }
        if (GameObject.Find("answer6"))
        {
            dialogue6 = GameObject.Find("answer6").GetComponent<AudioSource>();
        }
        if (GameObject.Find("answer7"))
        {
            dialogue7 = GameObject.Find("answer7").GetComponent<AudioSource>();
        }
        if (GameObject.Find("answer8"))
        {
            dialogue8 = GameObject.Find("answer8").GetComponent<AudioSource>();
        }
        GetComponent<Button>().onClick.AddListener(OnClick);
        // The narration object is expected under the name "sound" and is fetched without a
        // presence check.
        aside = GameObject.Find("sound").GetComponent<AudioSource>();
    }
    void OnClick()
    {
        Debug.Log("Button Clicked. ClickHandler.");
        // The narration is paused, not stopped, so the UnPause in Update carries on from the same
        // point in the clip.
        aside.Pause();
        
            // Stopping every found dialogue rewinds it, so a line cut off by this click restarts
            // from the beginning on its next play.
            if (dialogue1)
            {
                dialogue1.Stop();
            }
        
            if (dialogue2)
            {
                dialogue2.Stop();
            }
        
            if (dialogue3)
            {
                dialogue3.Stop();
            }
        
            if (dialogue4)
            {
                dialogue4.Stop();
            }
        
            if (dialogue5)
            {
                dialogue5.Stop();
            }
        
            if (dialogue6)
            {
                dialogue6.Stop();
            }
        
            if (dialogue7)
            {
                dialogue7.Stop();
            }
        
            if (dialogue8)
            {
                dialogue8.Stop();
            }
        // Only a character currently in state "2" on layer 0 is restarted in "1" at normalized
        // time 0; characters in other states keep playing.
        if (role1)
        {
            AnimatorStateInfo info = role1.GetCurrentAnimatorStateInfo(0);
            if (info.IsName("2"))
            {
                role1.Play("1", 0, 0);
            }
        }
        if (role2)
        {
            AnimatorStateInfo info = role2.GetCurrentAnimatorStateInfo(0);
            if (info.IsName("2"))
            {
                role2.Play("1", 0, 0);
            }
        }
        if (role3)
        {
            AnimatorStateInfo info = role3.GetCurrentAnimatorStateInfo(0);
            if (info.IsName("2"))
            {
                role3.Play("1", 0, 0);
            }
        }
        if (role4)
        {
            AnimatorStateInfo info = role4.GetCurrentAnimatorStateInfo(0);
            if (info.IsName("2"))
            {
                role4.Play("1", 0, 0);
            }
        }
        if (role5)
        {
            AnimatorStateInfo info = role5.GetCurrentAnimatorStateInfo(0);
            if (info.IsName("2"))
            {
                role5.Play("1", 0, 0);
            }
        }
        if (role6)
        {
            AnimatorStateInfo info = role6.GetCurrentAnimatorStateInfo(0);
            if (info.IsName("2"))
            {
                role6.Play("1", 0, 0);
            }
        }
        if (role7)
        {
            AnimatorStateInfo info = role7.GetCurrentAnimatorStateInfo(0);
            if (info.IsName("2"))
            {
                role7.Play("1", 0, 0);
            }
        }
        if (role8)
        {
            AnimatorStateInfo info = role8.GetCurrentAnimatorStateInfo(0);
            if (info.IsName("2"))
            {
                role8.Play("1", 0, 0);
            }
        }
        // Coming after the reset, this starts role4 in "2" from time 0 even if the loop had just
        // moved it to "1".
        dialogue4.Play();
        role4.Play("2", 0, 0);
    }
    // Update is called once per frame
    void Update()
    {
        // normalizedTime grows by one per pass. For a 2 second state at speed 1 it is 0.5 after 1
        // second and reaches 1.0 after 2 seconds, when the test first passes.
        AnimatorStateInfo info = role4.GetCurrentAnimatorStateInfo(0);
        if (info.normalizedTime >= 1.0f && info.IsName("2"))
        {
            Debug.Log("动画播放完毕...");
            // If narration is still playing, role4 is kept in "2" and the test runs again next
            // frame. When it is silent, narration resumes and role4 goes to "1", so this branch
            // stops matching on later frames.
            if (aside.isPlaying==false)
            {
                aside.UnPause();
                role4.Play("1", 0, 0);
            }
            
        }
    }
}
