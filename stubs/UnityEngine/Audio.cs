// Stand-in for the Unity engine: AudioSource and AudioClip; nothing is heard, a clip plays for its length.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        bool _playing;
        float _end;

        public AudioClip clip;
        public bool loop;

        public bool isPlaying { get { return _playing && (loop || Time.realtimeSinceStartup < _end); } }

        public void Play()
        {
            _playing = true;
            _end = Time.realtimeSinceStartup + (clip != null ? clip.length : 0f);
        }

        public void Stop()
        {
            _playing = false;
        }
    }

    public class AudioClip : Object
    {
        public float length;
    }
}
