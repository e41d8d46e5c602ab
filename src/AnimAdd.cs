/*
 * Plays the Animator state whose name is passed in.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AnimAdd : MonoBehaviour
{
    [SerializeField]
    Animator mAnim;
    public void mAnimPlay(string name) {

        mAnim.Play(name);
    }
    
}
