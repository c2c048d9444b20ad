// Stand-in for the Unity engine (UnityEngine): AudioClip, AudioSource (plays for its clip's length, silently), AudioListener, AudioSettings. Not Unity's code.
using System;

namespace UnityEngine
{
    // A new clip lasts one second at 44100 Hz.
    public class AudioClip : Object
    {
        int sampleCount = 44100, rate = 44100;

        public AudioClip() { name = ""; }

        public float length { get { return rate > 0 ? sampleCount / (float)rate : 0f; } }
        public int samples { get { return sampleCount; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
        {
            return new AudioClip { name = name, sampleCount = lengthSamples, rate = frequency };
        }
    }

    // Plays from Play() for its clip's length in game time (Time.time); disabling or destroying it stops it.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public float maxDistance = 500f;
        [SerializeField] float vol = 1f;
        bool playing;
        float endTime;

        public float volume { get { return vol; } set { vol = Mathf.Clamp01(value); } }
        public bool isPlaying { get { return playing && Time.time < endTime && !destroyed; } }

        public void Play() { Play(0UL); }

        // The delay counts samples at 44100 Hz.
        public void Play(ulong delay)
        {
            playing = clip != null;
            endTime = Time.time + delay / 44100f + (clip != null ? clip.length : 0f);
        }

        public void Stop() { playing = false; }

        // As in Unity: an object "One shot audio" plays the clip there and goes when the clip ends.
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f)
        {
            GameObject go = new GameObject("One shot audio");
            go.transform.position = position;
            AudioSource source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.volume = volume;
            source.Play();
            Destroy(go, clip.length);
        }

        void OnDisable() { playing = false; }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
    }

    public enum AudioSpeakerMode { Raw, Mono, Stereo, Quad, Surround, Mode5point1, Mode7point1, Prologic }

    public static class AudioSettings
    {
        public static AudioSpeakerMode speakerMode = AudioSpeakerMode.Stereo;
    }
}
