/*
 * Plays clips from two sound arrays on two AudioSources, and only while the active scene is named
 * KJ. Each index selects the clip at that position.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DotaMsgData;

public class PlaySound : MonoBehaviour
{
    [SerializeField]
    private AudioClip[] sound;
    [SerializeField]
    private AudioClip[] sound1;
    [SerializeField]
    private AudioSource maudio;
    [SerializeField]
    private AudioSource maudio1;

    [SerializeField]
    private AudioClip[] flySet;
    private int FlySet;

    // Use this for initialization
    void Start()
    {

    }

    bool isKJ()
    {
        if (SceneManager.GetActiveScene().name == "KJ")
        {
            return true;
        }

        return false;
    }

    void playAudio(int num)
    {
        if (!isKJ())
        {
            return;
        }

        // Index 6 silences both sources before its own clip starts.
        if (num == 6)
        {

            maudio1.Stop();
            maudio.Stop();
        }


        // Index 0 plays only while ValueSet.isEntered is false, then sets it. renwuSet reads the
        // same flag to choose its fly-in clip.
        if (num == 0)
        {
            if (ValueSet.isEntered)
            {
                return;
            }

            ValueSet.isEntered = true;
        }

        maudio.clip = sound[num];
        maudio.PlayOneShot(sound[num]);
    }

    void playAudio1(int num)
    {
        if (!isKJ())
        {
            return;
        }
        maudio1.clip = sound1[num];
        maudio1.PlayOneShot(sound1[num]);
    }

    void LoadUI()
    {
        // The changeUI message goes to this object and its ancestors.
        SendMessageUpwards("changeUI");
    }

    void loadScene()
    {
        Debug.Log("load1");
        // Loads the scene with build index 1.
        SceneManager.LoadScene(1);
    }


    // Update is called once per frame
    void Update()
    {

    }
}
