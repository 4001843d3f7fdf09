// Stand-in for Unity's AudioClip and AudioSource: clips have a length, sources "play" in real time, no sound.
// Not Unity's code: written from how the game's scripts use it.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }
        public AudioClip() { }
        // Stand-in only: a silent clip of the given length in seconds.
        public AudioClip(string name, float length = 0f) { this.name = name; this.length = length; }
    }

    public class AudioSource : Behaviour
    {
        [System.NonSerialized] float startTime;
        [System.NonSerialized] AudioClip playing;
        public AudioClip clip { get; set; }
        // Stand-in only: the clip passed to the latest PlayOneShot.
        public AudioClip lastOneShot { get; private set; }

        // True until the playing clip's length has passed in real (unscaled) time, whatever Time.timeScale is.
        public bool isPlaying => playing != null && Time.unscaledNow - startTime < playing.length;

        /// <summary>
        /// Only the start time is recorded; unlike Unity, no sound is played.
        /// </summary>
        public void Play() { playing = clip; startTime = Time.unscaledNow; }
        public void Stop() => playing = null;
        public void PlayOneShot(AudioClip clip)
        {
            if (clip == null) return;
            lastOneShot = clip;
            playing = clip;
            startTime = Time.unscaledNow;
        }
    }
}
