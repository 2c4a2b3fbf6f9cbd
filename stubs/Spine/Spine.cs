// Stand-in for the Spine runtime (not Spine's code): AnimationState that records the animation set on each track,
// and the SkeletonAnimation / SkeletonGraphic components that hold one.
using System.Collections.Generic;

namespace Spine
{
    public class Animation
    {
        public Animation(string name) { Name = name; }
        public string Name { get; }
    }

    public class TrackEntry
    {
        public Animation Animation { get; internal set; }
        public bool Loop { get; set; }
    }

    public class AnimationState
    {
        readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

        // Replaces whatever the track was playing.
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop) =>
            tracks[trackIndex] = new TrackEntry { Animation = new Animation(animationName), Loop = loop };

        public TrackEntry GetCurrent(int trackIndex) => tracks.TryGetValue(trackIndex, out var e) ? e : null;
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : UnityEngine.MonoBehaviour
    {
        public Spine.AnimationState state { get; } = new Spine.AnimationState();
        public Spine.AnimationState AnimationState => state;
    }

    public class SkeletonGraphic : UnityEngine.UI.MaskableGraphic
    {
        public Spine.AnimationState AnimationState { get; } = new Spine.AnimationState();
    }
}
