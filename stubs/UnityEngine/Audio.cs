// Stand-in for Unity's UnityEngine.AudioSource: plays nothing, keeps clip, volume, pitch, loop and whether it is
// playing (there is no clip length, so a started source plays until stopped or paused).
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        internal AudioClip _clip;
        internal float _volume = 1f;
        internal float _pitch = 1f;
        internal bool _loop;
        internal bool _isPlaying;

        public AudioClip clip { get { return _clip; } set { _clip = value; } }
        public float volume { get { return _volume; } set { _volume = Mathf.Clamp(value, 0f, 1f); } }
        public float pitch { get { return _pitch; } set { _pitch = value; } }
        public bool loop { get { return _loop; } set { _loop = value; } }
        public bool isPlaying { get { return _isPlaying; } }

        public void Play() { _isPlaying = true; }
        public void PlayDelayed(float delay) { _isPlaying = true; }
        public void Stop() { _isPlaying = false; }
        public void Pause() { _isPlaying = false; }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }
}
