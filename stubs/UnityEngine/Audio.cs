// Plain stand-in for Unity's audio: sources keep their play state, nothing is heard.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;
        // Host API: a silent clip of a length in seconds.
        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        bool playing;
        float startTime;

        public void Play() { PlayDelayed(0); }

        public void PlayDelayed(float delay)
        {
            playing = true;
            startTime = Time.time + delay;
        }

        public void Stop() { playing = false; }

        // Playing from Play until Stop, or without loop until the clip has run its length.
        public bool isPlaying
        {
            get { return playing && (loop || clip != null && Time.time < startTime + clip.length); }
        }
    }
}
