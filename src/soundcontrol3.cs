using UnityEngine;
using DG.Tweening;

/// <summary>
/// When "answer3" ends, it rewinds to frame 0, freezes the animator and resumes the paused audio.
/// </summary>
public class soundcontrol3 : MonoBehaviour
{


    Animator animator;

    AudioSource m_MyAudioSource;
    bool m_Play;


    bool m_ToggleChange;

    // Use this for initialization
    void Start()
    {
        animator = GetComponent<Animator>();


        m_MyAudioSource = GetComponent<AudioSource>();


        //Flag used to know if the audioclip is playing or not
        m_Play = true;
    }

    // Update is called once per frame
    void Update()
    {

        AnimatorStateInfo animatorInfo = animator.GetCurrentAnimatorStateInfo(0);


        // After speed is set to 0 the time stays at 0, so this branch runs only once unless speed
        // is raised again elsewhere.
        if (animatorInfo.normalizedTime >= 1.0f && animatorInfo.IsName("answer3"))
        {
            Debug.Log("动画播放完毕...");


            animator.Play("answer3", 0, 0f);//动画从0开始播放
            // Update(0) applies the rewind at once, so the first frame shows before the freeze.
            animator.Update(0f);//更新动画状态
            animator.speed = 0.0f;//动画暂停播放


            if (!m_MyAudioSource.isPlaying)
            {
                // UnPause only resumes a source that was paused; a stopped source stays silent.
                m_MyAudioSource.UnPause();

                Debug.Log("声音正在播放");
            }







        }



    }
}
