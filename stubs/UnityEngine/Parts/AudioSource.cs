// Stand-in for UnityEngine's AudioSource and AudioClip: no sound is made; Play says on stdout which
// clip would play (a null clip does not play), and isPlaying lasts the clip's length (loop: until
// Stop), counted in unscaled time as audio is.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        float m_fLeft;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            System.Console.WriteLine(clip == null ? "audio: " + name + " has no clip to play" : "audio: " + name + " plays " + clip.name);
            isPlaying = clip != null && enabled && gameObject.activeInHierarchy;
            m_fLeft = clip == null ? 0f : clip.length;
        }

        public void Stop() { isPlaying = false; }

        void OnDisable() { isPlaying = false; }

        protected internal override void EngineTick()
        {
            if (isPlaying && !loop && (m_fLeft -= Time.unscaledDeltaTime) <= 0f) isPlaying = false;
        }
    }

    public class AudioClip : Object
    {
        public float length { get; internal set; }
    }
}
