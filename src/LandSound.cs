using UnityEngine;

public class LandSound : Singleton<LandSound> {
    [SerializeField]
    private AudioSource maudio;
    public AudioClip right;
    public AudioClip wrong;
    public AudioClip qu;
    public AudioClip[] chioes;
	// Use this for initialization
	void Start () {
		
	}

    public void Stop()
    {
        maudio.Stop();
    }

    /// <summary>
    /// PlayOneShot lets clips overlap on this source. Stop ends all of them at once.
    /// </summary>
    public void playSound(AudioClip getClip)
    {
        maudio.clip = getClip;
        maudio.PlayOneShot(getClip);
    }
	
	// Update is called once per frame
	void Update () {
		
	}



}
