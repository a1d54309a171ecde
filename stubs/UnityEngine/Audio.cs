// Stands in for the Unity engine: AudioSource and AudioClip (no sound is played).
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        [NonSerialized] private bool playing, paused;

        public bool isPlaying { get { return playing; } }
        public void Play() { playing = true; paused = false; }
        public void Pause() { paused = playing; playing = false; }
        public void UnPause() { if (paused) playing = true; paused = false; }
        public void Stop() { playing = paused = false; }
        /// <summary>
        /// This does nothing here, whereas Unity plays the clip.
        /// </summary>
        public void PlayOneShot(AudioClip clip) {}
    }
}
