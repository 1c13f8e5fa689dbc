// Stand-in for the SkinnedModel library that the game was built with, which no package serves.
// Written from the game's callers: the skinning data a model carries in its Tag, its clips by
// name, and the skeleton a player needs (bind pose, inverse bind pose, parent of each bone).
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace SkinnedModel
{
    public class SkinningData
    {
        public SkinningData(Dictionary<string, AnimationClip> animationClips, List<Matrix> bindPose,
            List<Matrix> inverseBindPose, List<int> skeletonHierarchy)
        {
            AnimationClips = animationClips;
            BindPose = bindPose;
            InverseBindPose = inverseBindPose;
            SkeletonHierarchy = skeletonHierarchy;
        }

        public Dictionary<string, AnimationClip> AnimationClips { get; private set; }

        // Each bone's transform relative to its parent at rest.
        public List<Matrix> BindPose { get; private set; }

        // Each bone's inverse rest transform in model space.
        public List<Matrix> InverseBindPose { get; private set; }

        // The parent of each bone, -1 for the root; a parent always comes before its children.
        public List<int> SkeletonHierarchy { get; private set; }
    }

    // Reads SkinningData from a model's Tag: the clips, then the bones.
    public class SkinningDataReader : ContentTypeReader<SkinningData>
    {
        protected override SkinningData Read(ContentReader input, SkinningData existingInstance)
        {
            Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
            int clipCount = input.ReadInt32();
            for (int i = 0; i < clipCount; i++)
            {
                string name = input.ReadString();
                TimeSpan duration = TimeSpan.FromTicks(input.ReadInt64());
                int keyframeCount = input.ReadInt32();
                List<Keyframe> keyframes = new List<Keyframe>(keyframeCount);
                for (int k = 0; k < keyframeCount; k++)
                {
                    int bone = input.ReadInt32();
                    TimeSpan time = TimeSpan.FromTicks(input.ReadInt64());
                    keyframes.Add(new Keyframe(bone, time, input.ReadMatrix()));
                }
                clips.Add(name, new AnimationClip(duration, keyframes));
            }

            int boneCount = input.ReadInt32();
            List<Matrix> bindPose = new List<Matrix>(boneCount);
            List<Matrix> inverseBindPose = new List<Matrix>(boneCount);
            List<int> skeletonHierarchy = new List<int>(boneCount);
            for (int i = 0; i < boneCount; i++)
                bindPose.Add(input.ReadMatrix());
            for (int i = 0; i < boneCount; i++)
                inverseBindPose.Add(input.ReadMatrix());
            for (int i = 0; i < boneCount; i++)
                skeletonHierarchy.Add(input.ReadInt32());

            return new SkinningData(clips, bindPose, inverseBindPose, skeletonHierarchy);
        }
    }
}
