// Stand-in for the engine's audio (AudioSource, AudioClip): nothing is heard; a source knows its clip, volume and
// loop, and plays for the clip's length (read from the .wav header) or, looping, until stopped.
using System.Text;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; internal set; }

        internal static AudioClip FromWav(string file)
        {
            byte[] b = File.ReadAllBytes(file);
            var clip = new AudioClip { name = Path.GetFileNameWithoutExtension(file) };
            // A file too short for a header, or not starting with RIFF, gives a clip of length 0,
            // so a non-looping Play of it never counts as playing.
            if (b.Length < 44 || Encoding.ASCII.GetString(b, 0, 4) != "RIFF") return clip;
            int byteRate = BitConverter.ToInt32(b, 28);
            for (int i = 12; i + 8 <= b.Length;)
            {
                int size = BitConverter.ToInt32(b, i + 4);
                if (Encoding.ASCII.GetString(b, i, 4) == "data") { clip.length = byteRate > 0 ? size / (float)byteRate : 0; break; }
                i += 8 + size + (size & 1);
            }
            return clip;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        public bool playOnAwake = true;
        [NonSerialized] float started = -1, oneShotsEnd;

        public bool isPlaying => enabled && (started >= 0 && clip != null && (loop || Time.time - started < clip.length) || Time.time < oneShotsEnd);

        public void Play()
        {
            if (clip != null) started = Time.time;
        }

        public void Stop()
        {
            started = -1;
            oneShotsEnd = 0;
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip == null) { Debug.LogWarning("PlayOneShot was called with a null AudioClip."); return; }
            oneShotsEnd = Math.Max(oneShotsEnd, Time.time + clip.length);
        }

        void OnEnable()
        {
            if (playOnAwake) Play();
        }

        void OnDisable() => Stop();
    }
}
