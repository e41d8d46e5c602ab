/*
 * Holds one character's Animator and the two outfit objects that ChildSet toggles.
 */
using UnityEngine;

public class ModelInfo : MonoBehaviour {
    public Animator mAnimator;
    public Transform fuzh1, fuzh2;
    void Start() {
    }

    void Update() {
    }
}
