/*
 * Makes a UI button play the second character's line. Start finds the Animators role1 to role8,
 * the dialogue sources answer1 to answer8 and the narration source "sound" by object name. A click
 * logs itself, pauses narration, stops all found dialogue and returns any character in animator
 * state "2" to "1", then plays answer2 and starts role2 in "2". Update polls role2 each frame;
 * after one full pass of that state, with narration silent, it resumes narration and puts role2
 * back in "1". buttona1, buttona3 and buttona4 share this reset, so a click here cancels their
 * playback.
 */
using UnityEngine;
using UnityEngine.UI;

public class buttona2 : MonoBehaviour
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
        // Find yields null for an absent name and null tests false, so roles the scene lacks are
        // left null and skipped by the checks in OnClick.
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
        // The narration object must be named "sound"; unlike the lookups above, this one is not
        // guarded.
        aside = GameObject.Find("sound").GetComponent<AudioSource>();
    }
    void OnClick()
    {
        Debug.Log("Button Clicked. ClickHandler.");
        // Pausing rather than stopping keeps the narration's position, so Update can resume it
        // mid-clip with UnPause.
        aside.Pause();
        
            // Each found dialogue is stopped, so a line cut off here starts from its beginning
            // when its own button is clicked again.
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
        // A character sitting in state "2" on layer 0 is restarted in "1" at normalized time 0;
        // characters in any other state are left alone.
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
        // This comes after the reset loop, so role2 starts "2" from time 0 even if the loop just
        // moved it to "1".
        dialogue2.Play();
        role2.Play("2", 0, 0);
    }
    // Update is called once per frame
    void Update()
    {
        // normalizedTime is elapsed time over state length. For a 3 second state at speed 1 it
        // reaches 1.0 after 3 seconds, which is the first frame this test can pass.
        AnimatorStateInfo info = role2.GetCurrentAnimatorStateInfo(0);
        if (info.normalizedTime >= 1.0f && info.IsName("2"))
        {
            Debug.Log("动画播放完毕...");
            // While narration is playing, role2 is held in "2" and the test is retried next frame.
            // When it is silent, narration resumes and role2 goes to "1", so the IsName check
            // fails afterwards and this branch does not repeat.
            if (aside.isPlaying==false)
            {
                aside.UnPause();
                role2.Play("1", 0, 0);
            }
            
        }
    }
}
