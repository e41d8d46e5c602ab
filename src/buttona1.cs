/*
 * Makes a UI button play one character's line. Start finds the Animators role1 to role8, the
 * dialogue sources answer1 to answer8 and the narration source "sound" by object name. A click
 * pauses narration, stops all found dialogue, resets any character in animator state "2" to "1",
 * then plays answer1 and starts role1 in "2". Update watches role1 each frame; once that state has
 * run a full pass and narration is silent, it resumes narration and returns role1 to "1". buttona2
 * to buttona4 repeat this for their own pair, so any click cancels the others.
 */
using UnityEngine;
using UnityEngine.UI;


public class buttona1 : MonoBehaviour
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
        // A missing object makes Find return null, which tests false, so the field stays null when
        // a scene has fewer than eight characters.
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
        // Narration must exist under the name "sound"; this lookup has no presence check.
        aside = GameObject.Find("sound").GetComponent<AudioSource>();
    }
    void OnClick()
    {
        // Pause keeps the narration position, so the UnPause in Update resumes where the click
        // broke in.
        aside.Pause();
        
            // Dialogue is stopped rather than paused, so each line restarts from its beginning the
            // next time a button plays it.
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
        // Only a character currently in state "2" on layer 0 is sent to "1" from normalized time
        // 0; others are untouched.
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
        // These run after the reset, so role1 enters "2" at time 0 even when the loop above had
        // just sent it to "1".
        dialogue1.Play();
        role1.Play("2", 0, 0);
    }
    // Update is called once per frame
    void Update()
    {
        // normalizedTime counts passes through the state. 1.0 is one full pass, and 1.3 on a
        // looping state (one loop plus 30 percent) also meets the test.
        AnimatorStateInfo info = role1.GetCurrentAnimatorStateInfo(0);
        if (info.normalizedTime >= 1.0f && info.IsName("2"))
        {
            Debug.Log("动画播放完毕...");
            // If narration is still playing, role1 stays in "2" and the test repeats next frame.
            // Otherwise narration resumes and role1 returns to "1", so IsName("2") fails on later
            // frames and this branch runs once per completed pass.
            if (aside.isPlaying==false)
            {
                aside.UnPause();
                role1.Play("1", 0, 0);
            }
            
        }
    }
}
