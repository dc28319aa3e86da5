// Stand-in for FMOD's Unity integration (FMODUnity), the audio engine, which cannot be had here: no
// sound is made. An emitter keeps whether it plays and its parameters; every sound started, an
// emitter's (by its object's name) or a one-shot (by its event path), is recorded for the example.
using System.Collections.Generic;
using UnityEngine;

namespace FMODUnity
{
    public class StudioEventEmitter : MonoBehaviour
    {
        private bool playing;
        public readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        /// <summary>With no audio a sound has no length: it plays until Stop.</summary>
        public void Play()
        {
            playing = true;
            RuntimeManager.started.Add(gameObject.name);
        }

        public void Stop() => playing = false;
        public bool IsPlaying() => playing;
        public void SetParameter(string name, float value) => parameters[name] = value;
    }

    public static class RuntimeManager
    {
        public static readonly List<string> started = new List<string>();
        public static void PlayOneShot(string path) => started.Add(path);
    }
}
