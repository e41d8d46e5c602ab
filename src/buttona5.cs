/*
 * Ties one UI button to the answer5 clip and role5's "2" animation, silencing everything else
 * first. Start caches the Animators of objects role1 to role8, the AudioSources of answer1 to
 * answer8 and the narration source on sound, then hooks the click. OnClick pauses the narration,
 * stops all answers, sends any role in "2" back to "1", then plays answer5 and puts role5 in "2".
 * Update polls role5 and, once that state has run through, resumes the narration and returns role5
 * to "1".
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class buttona5 : MonoBehaviour
{

    private Animator animator;
    /// <summary>
    /// Narration source; it is paused, not stopped, on each click so that Update can resume it from
    /// the same position.
    /// </summary>
    private AudioSource aside;

    /// <summary>
    /// Each answer field stays null if its object is absent, and every use in OnClick checks it
    /// first.
    /// </summary>
    private AudioSource dialogue1;
    private AudioSource dialogue2;
    private AudioSource dialogue3;
    private AudioSource dialogue4;
    private AudioSource dialogue5;
    private AudioSource dialogue6;
    private AudioSource dialogue7;
    private AudioSource dialogue8;

    private Animator role1;
    private Animator role2;
    private Animator role3;
    private Animator role4;
    private Animator role5;
    private Animator role6;
    private Animator role7;
    private Animator role8;

    private void Start()
    {

        // Find yields null for a missing name, and GetComponent yields a value that tests false
        // when no Animator is attached, so later checks skip that role.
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
        // This lookup has no presence check, so an object named sound with an AudioSource must be
        // in the scene.
        aside = GameObject.Find("sound").GetComponent<AudioSource>();
    }
    void OnClick()
    {

        Debug.Log("Button Clicked. ClickHandler.");

        aside.Pause();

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


        // A role still in "2" from an earlier click is restarted at time 0 in "1" on layer 0, so
        // that afterwards only role5 is sent to "2".
        if (role1)
        {
            var state1 = role1.GetCurrentAnimatorStateInfo(0);

            if (state1.IsName("2"))
            {
                role1.Play("1", 0, 0f);
            }
        }

        if (role2)
        {
            var state2 = role2.GetCurrentAnimatorStateInfo(0);


            if (state2.IsName("2"))
            {
                role2.Play("1", 0, 0f);
            }
        }

        if (role3)
        {
            var state3 = role3.GetCurrentAnimatorStateInfo(0);


            if (state3.IsName("2"))
            {
                role3.Play("1", 0, 0f);
            }
        }

        if (role4)
        {
            var state4 = role4.GetCurrentAnimatorStateInfo(0);


            if (state4.IsName("2"))
            {
                role4.Play("1", 0, 0f);
            }
        }

        if (role5)
        {
            var state5 = role5.GetCurrentAnimatorStateInfo(0);


            if (state5.IsName("2"))
            {
                role5.Play("1", 0, 0f);
            }
        }

        if (role6)
        {
            var state6 = role6.GetCurrentAnimatorStateInfo(0);


            if (state6.IsName("2"))
            {
                role6.Play("1", 0, 0f);
            }
        }

        if (role7)
        {
            var state7 = role7.GetCurrentAnimatorStateInfo(0);


            if (state7.IsName("2"))
            {
                role7.Play("1", 0, 0f);
            }
        }

        if (role8)
        {
            var state8 = role8.GetCurrentAnimatorStateInfo(0);


            if (state8.IsName("2"))
            {
                role8.Play("1", 0, 0f);
            }
        }




        // Played last, after the stops and resets, and skipped when answer5 or role5 was not
        // found.
        if (dialogue5)
        {
            dialogue5.Play();
        }
        if (role5)
        {
            role5.Play("2", 0, 0f);
        }



    }

    private void Update()
    {
        // Without role5 nothing is polled, so this component never unpauses the narration.
        if (!role5)
        {
            return;
        }
        var state0 = role5.GetCurrentAnimatorStateInfo(0);
        // normalizedTime counts passes through the state, e.g. 0.5 halfway and 1.0 at the end of
        // the first pass, so this holds once "2" has played fully; it logs every frame until role5
        // leaves "2".
        if (state0.normalizedTime >= 1 && state0.IsName("2"))
        {
            Debug.Log("动画播放完毕...");

            // While the narration is already playing, role5 stays in "2" and the check repeats
            // next frame; otherwise the narration resumes and role5 goes back to "1", which ends
            // the polling.
            if (!aside.isPlaying)
            {
                aside.UnPause();
                role5.Play("1", 0, 0f);
            }
        }
    }

}
