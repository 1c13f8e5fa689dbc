/*
 * Per-actor drawing state: a posture with its frame counters, a vibration flag with counters and
 * an offset, and a move flag with counters and start and end positions.
 */
using Microsoft.Xna.Framework;

using Microsoft.Xna.Framework.Graphics;
using SkinnedModel;

namespace TormeBex
{
    public struct ActorDraw
    {
        public ActorDrawPosture posture;
        public int postureFrame;
        public int postureFrameCnt;

        public bool vibration;
        public int vibrationFrame;
        public int vibrationFrameCnt;
        public Vector3 vibrationOffset;

        public bool move;
        public int moveFrame;
        public int moveFrameCnt;
        public Vector3 positionFrom;
        public Vector3 positionTo;
    }
}
