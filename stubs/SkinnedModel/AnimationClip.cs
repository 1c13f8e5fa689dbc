// Stand-in for the SkinnedModel library (see SkinningData.cs): an animation clip and its
// keyframes, each a bone's transform relative to its parent at a time.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace SkinnedModel
{
    public class AnimationClip
    {
        public AnimationClip(TimeSpan duration, List<Keyframe> keyframes)
        {
            Duration = duration;
            Keyframes = keyframes;
        }

        public TimeSpan Duration { get; private set; }

        // Sorted by time.
        public List<Keyframe> Keyframes { get; private set; }
    }

    public class Keyframe
    {
        public Keyframe(int bone, TimeSpan time, Matrix transform)
        {
            Bone = bone;
            Time = time;
            Transform = transform;
        }

        public int Bone { get; private set; }
        public TimeSpan Time { get; private set; }
        public Matrix Transform { get; private set; }
    }
}
