// Stand-in for UnityEngine's AudioSource and AudioListener. No sound is made and clips have no length: an
// AudioSource only keeps its play state (playing from Play, or UnPause after Pause, until Pause/Stop or until
// it is disabled; never while its object is inactive) and the clip it was last given for a one-shot.
namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_audioClip;
        [SerializeField] private bool m_PlayOnAwake = true;
        [SerializeField] private bool m_Loop;
        private bool m_Playing;
        private bool m_Paused;

        public AudioClip clip
        {
            get => m_audioClip;
            set => m_audioClip = value;
        }

        public bool playOnAwake
        {
            get => m_PlayOnAwake;
            set => m_PlayOnAwake = value;
        }

        public bool loop
        {
            get => m_Loop;
            set => m_Loop = value;
        }

        public bool isPlaying => m_Playing && enabled && gameObject.activeInHierarchy;

        // Stand-in member: the clip last passed to PlayOneShot.
        public AudioClip lastOneShot { get; private set; }

        void OnEnable()
        {
            if (m_PlayOnAwake && m_audioClip != null)
                Play();
        }

        void OnDisable() => Stop();

        public void Play()
        {
            m_Playing = true;
            m_Paused = false;
        }

        public void Pause()
        {
            m_Paused = m_Playing || m_Paused;
            m_Playing = false;
        }

        public void UnPause()
        {
            m_Playing = m_Playing || m_Paused;
            m_Paused = false;
        }

        public void Stop()
        {
            m_Playing = false;
            m_Paused = false;
        }

        public void PlayOneShot(AudioClip clip) => lastOneShot = clip;
    }

    public sealed class AudioListener : Behaviour
    {
    }
}
