// Stand-in for Unity's audio, video, particle and animation modules (not Unity's code): state plus Host.Played lines.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object { public AudioClip(string name) => this.name = name; }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        /// <summary>
        /// volume and loop are never read, so neither changes the Host.Played line, unlike Unity,
        /// which uses them for loudness and repetition.
        /// </summary>
        public float volume = 1;
        public bool loop, playOnAwake = true;
        public bool isPlaying { get; private set; }

        void OnEnable() { if (playOnAwake) Emit(clip, true); }
        void OnDisable() => isPlaying = false;

        public void Play() { if (CanPlay()) Emit(clip, true); }
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip) { if (CanPlay()) Emit(clip, false); }

        bool CanPlay()
        {
            if (!isActiveAndEnabled) Debug.LogWarning("Can not play a disabled audio source");
            return isActiveAndEnabled;
        }

        void Emit(AudioClip c, bool main)
        {
            if (c == null) return;
            Host.Played.Add("audio: " + c.name);
            if (main) isPlaying = true; // until Stop or disable: clips have no length here
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Only the isPlaying flag changes; no particles are simulated or emitted.
        /// </summary>
        public void Play(bool withChildren = true) => Set(true, withChildren);
        public void Stop(bool withChildren = true) => Set(false, withChildren);

        void Set(bool playing, bool withChildren)
        {
            foreach (var ps in withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this }) ps.isPlaying = playing;
        }
    }

    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

    [Serializable]
    public class AnimatorControllerParameter
    {
        public string name;
        public AnimatorControllerParameterType type;
    }

    public class Animator : Behaviour
    {
        // The controller's parameters; the host sets them (Unity reads them from the controller asset).
        public AnimatorControllerParameter[] parameters = new AnimatorControllerParameter[0];
        readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();
        // Stand-in only: the last trigger set, for tests (a real trigger is consumed by a transition).
        public string LastTrigger { get; private set; }

        public void SetBool(string name, bool value) { if (Has(name, AnimatorControllerParameterType.Bool)) _bools[name] = value; }
        public bool GetBool(string name) => Has(name, AnimatorControllerParameterType.Bool) && _bools.TryGetValue(name, out var v) && v;
        public void SetTrigger(string name) { if (Has(name, AnimatorControllerParameterType.Trigger)) LastTrigger = name; }

        bool Has(string name, AnimatorControllerParameterType type)
        {
            if (parameters.Any(p => p.name == name && p.type == type)) return true;
            Debug.LogWarning($"Parameter '{name}' does not exist.");
            return false;
        }
    }
}

namespace UnityEngine.Video
{
    public class VideoClip : Object
    {
        public double length { get; }
        public VideoClip(string name, double length) { this.name = name; this.length = length; }
    }

    public class VideoPlayer : Behaviour
    {
        public VideoClip clip;
        public bool isPlaying { get; private set; }
        public double length => clip != null ? clip.length : 0;

        public void Play()
        {
            if (clip == null) return;
            // isPlaying stays true past the clip's length until Stop or disable, whereas Unity's
            // player stops by itself at the end of a clip that does not loop.
            isPlaying = true;
            Host.Played.Add("video: " + clip.name);
        }
        public void Stop() => isPlaying = false;
        void OnDisable() => isPlaying = false;
    }
}
