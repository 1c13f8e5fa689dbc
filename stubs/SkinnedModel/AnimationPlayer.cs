// Stand-in for the SkinnedModel library (see SkinningData.cs): plays a clip on a skeleton and
// gives the skin transforms that the motion effect's matBones takes.
using System;
using Microsoft.Xna.Framework;

namespace SkinnedModel
{
    public class AnimationPlayer
    {
        SkinningData skinningData;
        AnimationClip currentClip;
        TimeSpan currentTime;
        int currentKeyframe;

        Matrix[] boneTransforms;
        Matrix[] worldTransforms;
        Matrix[] skinTransforms;

        public AnimationPlayer(SkinningData skinningData)
        {
            this.skinningData = skinningData;
            boneTransforms = new Matrix[skinningData.BindPose.Count];
            worldTransforms = new Matrix[skinningData.BindPose.Count];
            skinTransforms = new Matrix[skinningData.BindPose.Count];
        }

        public void StartClip(AnimationClip clip)
        {
            currentClip = clip;
            currentTime = TimeSpan.Zero;
            currentKeyframe = 0;
            skinningData.BindPose.CopyTo(boneTransforms, 0);
        }

        public void Update(TimeSpan time, bool relativeToCurrentTime, Matrix rootTransform)
        {
            if (relativeToCurrentTime)
            {
                time += currentTime;
                while (time >= currentClip.Duration)
                    time -= currentClip.Duration;
            }

            // Going back in time replays the clip from its start.
            if (time < currentTime)
            {
                currentKeyframe = 0;
                skinningData.BindPose.CopyTo(boneTransforms, 0);
            }
            currentTime = time;

            // Every keyframe up to the given time sets its bone's local transform.
            while (currentKeyframe < currentClip.Keyframes.Count)
            {
                Keyframe keyframe = currentClip.Keyframes[currentKeyframe];
                if (keyframe.Time > currentTime)
                    break;
                boneTransforms[keyframe.Bone] = keyframe.Transform;
                currentKeyframe++;
            }

            // Each bone in model space: its local transform times its parent's.
            worldTransforms[0] = boneTransforms[0] * rootTransform;
            for (int bone = 1; bone < worldTransforms.Length; bone++)
            {
                int parent = skinningData.SkeletonHierarchy[bone];
                worldTransforms[bone] = boneTransforms[bone] * worldTransforms[parent];
            }

            for (int bone = 0; bone < skinTransforms.Length; bone++)
                skinTransforms[bone] = skinningData.InverseBindPose[bone] * worldTransforms[bone];
        }

        public Matrix[] GetSkinTransforms()
        {
            return skinTransforms;
        }
    }
}
