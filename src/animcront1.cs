/*
 * Each frame it reads layer 0's current state and sets the "myanim" integer to 1, 2 or 3 for the
 * three named states. Once the "dinosaur1-trends2" state reaches a normalizedTime of 1, a full
 * pass, it sets playback speed to 1 on every such frame.
 */
using UnityEngine;
using DG.Tweening;

public class animcront1 : MonoBehaviour
{


    Animator animator;

    int myanim;

    // Use this for initialization
    void Start()
    {
        animator = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {

        AnimatorStateInfo animatorInfo = animator.GetCurrentAnimatorStateInfo(0);

        if (animatorInfo.IsName("dinosaur1-staic1"))
        {
            animator.SetInteger("myanim", 1);
        }
        if (animatorInfo.IsName("dinosaur1-trends1"))
        {

            animator.SetInteger("myanim", 2);
        }
        if (animatorInfo.IsName("dinosaur1-staic11"))
        {
            animator.SetInteger("myanim", 3);
        }

        if (animatorInfo.normalizedTime >= 1.0f && animatorInfo.IsName("dinosaur1-trends2"))
        {
            Debug.Log("动画播放完毕...");

            animator.speed = 1.0f;
        }







    }
}
