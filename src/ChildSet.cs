/*
 * Shows two characters, a boy and a girl, with one active at a time, driven by the mstateChild
 * state machine. Button clicks and changHero set mstateChild, and Update detects each change
 * against mstateChildLast and calls OnStateChange to set Animator parameters. A swap first rotates
 * the current model. BeginMove then walks the new model in from one side while the old one walks
 * out the other way and is hidden. While idle, Update fires a random idle trigger every
 * idlePlayTime seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class ChildSet : MonoBehaviour
{

    /// <summary>
    /// activeAnimator must start as boy or girl; it points at whichever model is shown and is
    /// replaced in BeginMove.
    /// </summary>
    [SerializeField]
    private ModelInfo boy, girl, activeAnimator;

    [SerializeField]
    private float idlePlayTime = 3;
    public stateChild mstateChild;

    [SerializeField]
    Button changeClotheBtn, changeHero;

    stateChild mstateChildLast;

    /// <summary>
    /// This is the message name TouchGet passes to SendMessage; it must equal the changHero method
    /// name for a swipe to reach it.
    /// </summary>
    public const string changHeroget = "changHero";

    /// <summary>
    /// A value of -1 means no idle timer is running; Update starts the timer on the first idle
    /// frame.
    /// </summary>
    float idleTime = -1;


    void Start()
    {
        mstateChild = stateChild.idle;

        changeClotheBtn.onClick.AddListener(()=> 
        {
            // The clothing swap holds the changecloth state for 1.8 seconds before returning to
            // idle.
            StartCoroutine(StateChangeSet(stateChild.changecloth,1.8f));
        });
        SetCamerSize();

        changeHero.onClick.AddListener(changeHero_Click);
    }

    private void changeHero_Click()
    {
        // With the boy shown, the button asks for right, which brings in the girl; otherwise left
        // brings in the boy.
        if (activeAnimator == boy)
        {
            changHero(direcget.right);
        }
        else
        {
            changHero(direcget.left);
        }
    }

    private void changHero(direcget getdire)
    {
        // Swaps start only from idle, so clicks or swipes during walking, a clothing change or an
        // earlier swap do nothing.
        if (mstateChild != stateChild.idle)
        {
            return;
        }

        switch (getdire)
        {
            case direcget.left:
                // A left request while the boy is already shown falls through to break and does
                // nothing; the same holds for right while the girl is shown.
                if (activeAnimator != boy)
                {
                    mstateChild = stateChild.transtowalk;
                    // The outgoing model turns 90 degrees over 0.6 seconds before BeginMove runs,
                    // and the transtowalk state blocks other swaps meanwhile.
                    activeAnimator.transform.DOLocalRotate(new Vector3(0, 90, 0), 0.6f).onComplete= () => 
                    {
                        BeginMove(boy, direcget.left, girl);
                    };

                    return;
                }


                break;
            case direcget.right:
                if (activeAnimator != girl)
                {
                    mstateChild = stateChild.transtowalk;
                    activeAnimator.transform.DOLocalRotate(new Vector3(0, -90, 0), 0.6f).onComplete = () =>
                    {
                        BeginMove(girl, direcget.right, boy);
                    };
                }

                break;
            default:
                break;
        }
    }

    public void SetCamerSize()
    {
       // Same formula as BoySet: a screen height of 1920 gives an orthographic size of 3.6.
       transform.GetComponentInChildren<Camera>().orthographicSize = ((float)(Screen.height) / 1280) * 2.4f;
    }

    private void BeginMove(ModelInfo getActive, direcget getdire, ModelInfo hideGet)
    {
        switch (getdire)
        {
            case direcget.right:
                // The incoming model starts 3 units out on the side it enters from, turned to face
                // the centre.
                getActive.transform.localPosition = new Vector3(3, 0, 0);
                getActive.transform.localEulerAngles = new Vector3(0, -90, 0);
               
                break;
            case direcget.left:
                getActive.transform.localPosition = new Vector3(-3, 0, 0);
                getActive.transform.localEulerAngles = new Vector3(0, 90, 0);
                
                break;
            default:
                break;
        }
        getActive.transform.gameObject.SetActive(true);

        activeAnimator = getActive;

        mstateChild = stateChild.walk;

        // The newcomer walks to the origin in 3 seconds; only then does the state go back to idle
        // and the model turn to face forward.
        activeAnimator.transform.DOLocalMove(Vector3.zero, 3).onComplete = () =>
        {
            mstateChild = stateChild.idle;
            activeAnimator.transform.DOLocalRotate(Vector3.zero, 0.6f);
        };

        // The outgoing model's walk flag is set on its own Animator, because OnStateChange only
        // touches activeAnimator, which now points at the newcomer.
        hideGet.mAnimator.SetBool("iswalk", true);

        Vector3 setVec = Vector3.zero;

        // The old model leaves on the side opposite the new one's entry: a left entry sends it to
        // x 3, a right entry to x -3.
        if (getdire == direcget.left)
        {
            setVec.x = 3;
        }
        else
        {
            setVec.x = -3;
        }
        hideGet.transform.DOLocalMove(setVec, 3).onComplete = () =>
        {
            hideGet.mAnimator.SetBool("iswalk", false);
            hideGet.gameObject.SetActive(false);
            // Position and rotation are reset after hiding so the model is ready to be brought in
            // again.
            hideGet.transform.localPosition = Vector3.zero;
            hideGet.transform.localEulerAngles = Vector3.zero;
        };
    }

    IEnumerator StateChangeSet(stateChild getState,float delayTime)
    {
        // The requested state applies only from idle; otherwise nothing changes, so a walk or
        // another state already running is not ended early.
        if (mstateChild == stateChild.idle)
        {
            mstateChild = getState;

        }
        else
        {
            yield break;
        }
        // After the delay the state returns to idle, which OnStateChange treats as a fresh entry
        // into idle.
        yield return new WaitForSeconds(delayTime);

        mstateChild = stateChild.idle;
    }

    private void Update()
    {
        // Changes are detected per frame, so a state that is set and then restored within one
        // frame is never seen here.
        if (mstateChildLast != mstateChild)
        {
            OnStateChange(mstateChild, mstateChildLast);
        }
        mstateChildLast = mstateChild;

        if (mstateChild == stateChild.idle)
        {
            if (idleTime == -1)
            {
                idleTime = Time.time;
            }
            if (Time.time - idleTime >= idlePlayTime)
            {
                // Integer Random.Range excludes its upper bound, so this yields 1 or 2 and each
                // idle trigger has an even chance.
                if (UnityEngine.Random.Range(1, 3) == 1)
                {
                    activeAnimator.mAnimator.SetTrigger("idle1");

                }
                else
                {
                    activeAnimator.mAnimator.SetTrigger("idle2");


                }

                idleTime = Time.time;
            }


        }
        else
        {
            // Leaving idle clears the timer so the next idle period counts from its own start.
            idleTime = -1;
        }
    }

    private void OnStateChange(stateChild newState, stateChild oldState)
    {
        switch (newState)
        {
            case stateChild.idle:
                idleTime = Time.time;
                // A return from walk only clears iswalk and skips the random idle trigger.
                if (oldState == stateChild.walk)
                {
                    activeAnimator.mAnimator.SetBool("iswalk", false);
                    
                    return;
                }
                if (UnityEngine.Random.Range(1, 3) == 1)
                {
                    activeAnimator.mAnimator.SetTrigger("idle1");

                }
                else
                {
                    activeAnimator.mAnimator.SetTrigger("idle2");

                   
                }

                break;
            case stateChild.click:
                if (UnityEngine.Random.Range(1, 3) == 1)
                {
                    activeAnimator.mAnimator.SetTrigger("click1");

                }
                else
                {
                    activeAnimator.mAnimator.SetTrigger("click2");

              
                }
                break;
            // Toggles between the two outfits: if fuzh1 is showing, fuzh2 replaces it, otherwise
            // fuzh1 comes back.
            case stateChild.changecloth:
                if (activeAnimator.fuzh1.gameObject.activeSelf)
                {
                    activeAnimator.fuzh2.gameObject.SetActive(true);
                    activeAnimator.fuzh1.gameObject.SetActive(false);

                   

                }
                else
                {
                    activeAnimator.fuzh1.gameObject.SetActive(true);
                    activeAnimator.fuzh2.gameObject.SetActive(false);

                  
                }
                activeAnimator.mAnimator.SetTrigger("changeCloth");
                break;
            case stateChild.walk:
                activeAnimator.mAnimator.SetBool("iswalk", true);
                break;
            case stateChild.transtowalk:
                activeAnimator.mAnimator.SetBool("iswalk", true);
                break;
            default:
                break;
        }
        // Entering any other state from walk also clears iswalk.
        if (oldState == stateChild.walk)
        {
            activeAnimator.mAnimator.SetBool("iswalk", false);
            
        }
    }

    public enum stateChild
    {
        idle,
        walk,
        changecloth,
        click,
        transtowalk
    }

    public enum direcget
    {
        left,
        right
    }
}
