// Stand-in for Unity's audio: clips and sources keep what would be heard as readable state.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool isPlaying { get; private set; }

        public static readonly List<(AudioClip clip, Vector3 position, float volume)> playedAtPoint = new List<(AudioClip clip, Vector3 position, float volume)>();

        /// <summary>
        /// Stays playing until Pause or Stop; Unity stops when a non-looping clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Pause() { isPlaying = false; }
        public void Stop() { isPlaying = false; }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f)
        {
            playedAtPoint.Add((clip, position, volume));
        }
    }
}
