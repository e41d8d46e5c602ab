/*
 * Runs one quiz question scene. On start it spawns the AnswerPrefeb character, narrates the
 * question and then each choice through LandSound while blinking the matching shake marker, and
 * wires the back and choice buttons. A choice click stops the narration and asks
 * LandSet.answerQuestion for the outcome. It then shows a MessageLand tip whose close callback
 * either loads the next question scene or returns to KJ through MessageInit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class QuSet : MonoBehaviour {
    
    [SerializeField]
    private Button Answer;
    [SerializeField]
    private Button back;
    [SerializeField]
    private Button[] chioces;
    [SerializeField]
    private GameObject[] shakes;
    [SerializeField]
    private Animator mAnim;

    // Use this for initialization
    void Start () {

        var getAnimPrefeb = Resources.Load<GameObject>("people/AnswerPrefeb");
        // The serialized mAnim value is replaced by the Animator found in the spawned prefab.
        mAnim = GameObject.Instantiate(getAnimPrefeb).GetComponentInChildren<Animator>();
        
        StartCoroutine(Anim1());
        
        // Going back ends the land the same way a wrong answer does, then returns to KJ.
        back.onClick.AddListener(delegate { Singleton<MessageInit>.Instance.EndDealWithLandSetKeep(); Singleton<MessageInit>.Instance.BackKJ_1Syn(); });

        foreach(var m in chioces)
        {
            // Copied to a local so each listener reports the button it was added to.
            var getBtn = m;
            getBtn.onClick.AddListener(delegate { ClickedBtn(getBtn); });
        }
    }

    /// <summary>
    /// Shows only shakes[getCount]. An index outside the array, such as 8, hides every marker.
    /// shakes must be at least as long as chioces.
    /// </summary>
    void SetChoices(int getCount)
    {
        for (int i = 0; i < chioces.Length; i++)
        {
            if (getCount == i)
            {
                shakes[i].SetActive(true);
            }
            else
            {
                shakes[i].SetActive(false);
            }
        }
    }

    IEnumerator Anim1()
    {
        mAnim.Play("shuohua");

        Singleton<LandSound>.Instance.playSound(Singleton<LandSound>.Instance.qu);

        yield return new WaitForSeconds(Singleton<LandSound>.Instance.qu.length);


        int count = 0;
        foreach (var sound in Singleton<LandSound>.Instance.chioes)
        {
            Singleton<LandSound>.Instance.playSound(sound);
            SetChoices(count);

            // Choice clip i is paired with marker i, and each step waits for its clip to finish.
            yield return new WaitForSeconds(sound.length);
            count++;
        }

        SetChoices(8);

        mAnim.Play("default");
    }

    void ClickedBtn(Button clicked)
    {
        // Stopping the coroutines halts Anim1 mid-narration, so no further choices are read or
        // marked.
        StopAllCoroutines();
        Singleton<LandSound>.Instance.Stop();

        bool isright = false;


        if (clicked == Answer)
        {
            isright = true;
        }
        else
        {
            isright = false;
        }

        // answerQuestion sets LandLevelNow before RightSet runs, and LoadRight reads that value.
        answerJudge state = LandSet.answerQuestion(isright,SceneManager.GetActiveScene().name);

        switch (state)
        {
            case answerJudge.right:
                {
                    RightSet();

                    break;
                }
            case answerJudge.wrong:
                {
                    WrongSet();
                    break;
                }
            case answerJudge.addEnergy:
                {
                    // Both addEnergy and Allright return to KJ once the tip is closed.
                    Singleton<MessageLand>.Instance.Show(Singleton<MessageLand>.Instance.tipMoreEnergy,BackKJ);
                    break;
                }
            case answerJudge.Allright:
                {
                    Singleton<MessageLand>.Instance.Show(Singleton<MessageLand>.Instance.tipAllRight,BackKJ);
                    break;
                }
        }
    }

    void BackKJ()
    {
        Singleton<MessageInit>.Instance.BackKJ_1Syn();
    }

    void RightSet()
    {
        Singleton<MessageLand>.Instance.Show(Singleton<MessageLand>.Instance.tipRight, LoadRight);
        mAnim.Play("right");
        Singleton<LandSound>.Instance.playSound(Singleton<LandSound>.Instance.right);
    }

    void LoadRight()
    {
        // Loads the scene of the question after the index LandSet.answerQuestion stored for this
        // scene.
        SceneManager.LoadScene(ValueSet.mSeriAndEnery.mserials[ValueSet.SerialSelectLand].newlands[ValueSet.ChildSerialSelectLand].questions[ValueSet.LandLevelNow + 1].Scene);
    }

    void WrongSet()
    {
        Singleton<MessageLand>.Instance.Show(Singleton<MessageLand>.Instance.tipWrong,BackKJ);
        mAnim.Play("wrong");
        Singleton<LandSound>.Instance.playSound(Singleton<LandSound>.Instance.wrong);
    }

    // Update is called once per frame
    void Update () {
		
	}
}
