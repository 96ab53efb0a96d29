// Stand-in for Unity's audio (AudioClip, AudioSource, AudioListener, UnityEngine.Audio.AudioMixer): no
// sound is made; a source counts as playing for its clip's length in unscaled time (or for ever when it
// loops), and a mixer keeps the parameter values set on it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        AudioClip() { }

        /// <summary>Length in seconds.</summary>
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            if (lengthSamples <= 0 || channels <= 0 || frequency <= 0) throw new ArgumentException("AudioClip.Create needs positive lengthSamples, channels and frequency");
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        [field: SerializeField] public AudioClip clip { get; set; }
        [field: SerializeField] public bool loop { get; set; }

        bool playing;
        float startTime;

        /// <summary>From Play until the clip's length has passed in unscaled time, or for ever when looping.</summary>
        public bool isPlaying => playing && clip != null && isActiveAndEnabled && (loop || Time.unscaledTime - startTime < clip.length);

        /// <summary>Starts the clip from the beginning; a source without a clip, or disabled, does not play.</summary>
        public void Play()
        {
            if (clip == null || !isActiveAndEnabled) return;
            playing = true;
            startTime = Time.unscaledTime;
        }
    }

    public class AudioListener : Behaviour
    {
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        [NonSerialized] readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            parameters[name] = value;
            return true;
        }

        /// <summary>False when the parameter was never set.</summary>
        public bool GetFloat(string name, out float value) => parameters.TryGetValue(name, out value);
    }
}
