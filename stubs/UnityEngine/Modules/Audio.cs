// Stands in for Unity's audio (AudioSource, AudioClip): nothing is heard; the source keeps clip, time and isPlaying as play time passes.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        [SerializeField] float m_Length = 1; // a placeholder clip lasts one second
        public float length => m_Length;
    }

    public sealed class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        [SerializeField] bool m_PlayOnAwake = true;
        [SerializeField] bool m_Loop;
        bool playing, paused;
        float oneShots; // seconds left of PlayOneShot sounds

        public AudioClip clip { get => m_Clip; set => m_Clip = value; }
        public bool playOnAwake { get => m_PlayOnAwake; set => m_PlayOnAwake = value; }
        public bool loop { get => m_Loop; set => m_Loop = value; }
        public float time { get; set; }
        public bool isPlaying => (playing && !paused) || oneShots > 0;

        public void Play() { if (m_Clip == null) return; playing = true; paused = false; time = 0; }
        public void Stop() { playing = paused = false; time = 0; oneShots = 0; }
        public void Pause() { if (playing) paused = true; }
        public void UnPause() { paused = false; }
        public void PlayOneShot(AudioClip clip) { if (clip != null) oneShots = System.Math.Max(oneShots, clip.length); }

        void OnEnable() { if (m_PlayOnAwake && !playing) Play(); }
        void OnDisable() { playing = paused = false; oneShots = 0; }

        /// <summary>
        /// Unlike Unity, where playback runs on the audio system's own clock, this stub moves time
        /// and the one-shot countdown forward by Time.deltaTime once per frame; a looping
        /// one-second clip at 1.03 s wraps to 0.03 s.
        /// </summary>
        void Update()
        {
            var dt = Time.deltaTime;
            if (oneShots > 0) oneShots -= dt;
            if (!playing || paused || m_Clip == null) return;
            time += dt;
            if (time < m_Clip.length) return;
            if (m_Loop && m_Clip.length > 0) time %= m_Clip.length;
            else { playing = false; time = 0; }
        }
    }
}
