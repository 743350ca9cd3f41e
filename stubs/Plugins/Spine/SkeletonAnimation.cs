// Stand-in for spine-unity's SkeletonAnimation and the Spine runtime (Spine.Animation, AnimationState): blank skeletons whose tracks run on the frame loop.
using System.Collections.Generic;
using UnityEngine;

public class SkeletonAnimation : MonoBehaviour
{
    public Spine.Skeleton skeleton;
    public Spine.AnimationState state;

    void Awake() { Reset(); }

    /// <summary>A fresh skeleton and animation state: nothing plays, and no handler is attached.</summary>
    public void Reset()
    {
        skeleton = new Spine.Skeleton();
        state = new Spine.AnimationState();
    }

    void Update() { state.Update(Time.deltaTime); }
}

namespace Spine
{
    public class Animation
    {
        public string Name { get; private set; }
        public float Duration { get; private set; }
        public Animation(string name, float duration) { Name = name; Duration = duration; }
    }

    /// <summary>The skeleton data is a placeholder (the art is missing): it has a one-second animation of any name asked for.</summary>
    public class SkeletonData
    {
        const float PlaceholderDuration = 1f;
        readonly Dictionary<string, Animation> mAnimations = new Dictionary<string, Animation>();

        public Animation FindAnimation(string animationName)
        {
            Animation a;
            if (!mAnimations.TryGetValue(animationName, out a)) mAnimations[animationName] = a = new Animation(animationName, PlaceholderDuration);
            return a;
        }
    }

    public class Skeleton
    {
        public SkeletonData data = new SkeletonData();
    }

    public class TrackEntry
    {
        internal Animation mAnimation;
        internal bool mLoop;
        internal float mTime;
    }

    /// <summary>One animation per track; End is raised when a track's animation is replaced, or ends without looping.</summary>
    public class AnimationState
    {
        public delegate void StartEndDelegate(AnimationState state, int trackIndex);
        public event StartEndDelegate End;

        readonly Dictionary<int, TrackEntry> mTracks = new Dictionary<int, TrackEntry>();

        public TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop)
        {
            if (mTracks.ContainsKey(trackIndex)) ClearTrack(trackIndex);
            TrackEntry entry = new TrackEntry { mAnimation = animation, mLoop = loop };
            mTracks[trackIndex] = entry;
            return entry;
        }

        internal void Update(float delta)
        {
            foreach (KeyValuePair<int, TrackEntry> kv in new List<KeyValuePair<int, TrackEntry>>(mTracks))
            {
                kv.Value.mTime += delta;
                if (!kv.Value.mLoop && kv.Value.mTime >= kv.Value.mAnimation.Duration) ClearTrack(kv.Key);
            }
        }

        void ClearTrack(int trackIndex)
        {
            mTracks.Remove(trackIndex);
            if (End != null) End(this, trackIndex);
        }
    }
}
