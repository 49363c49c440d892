// Stand-in for the Unity engine's AudioSource and AudioClip: holders of the values set on them.
// No sound is made; a source plays from Play() until Pause() or Stop().
namespace UnityEngine
{
    public class AudioClip : Object
    {
        internal AudioClip() { }

        public float length { get; internal set; }
    }

    public class AudioSource : Behaviour
    {
        internal AudioSource() { }

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public float time { get; set; }
        public bool isPlaying { get; private set; }

        // Without a clip there is nothing to play.
        public void Play() { isPlaying = clip != null; }

        public void Pause() { isPlaying = false; }

        public void Stop()
        {
            isPlaying = false;
            time = 0f;
        }
    }
}
