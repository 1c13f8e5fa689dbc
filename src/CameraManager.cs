/*
 * Smoothly animates a look-at camera: MovePosition and MoveLookAt record a start point, a target
 * and a frame count, Update advances each eased move by one step per call, and Vibration adds a
 * decaying shake offset. The three animations keep separate flags and counters, so they can run at
 * the same time, and each ends by clearing its own flag. CreateMatrix builds the view matrix from
 * the current state, so calling it after Update in a frame shows that frame's step.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace TormeBex
{
    public class CameraManager
    {
        /// <summary>
        /// Current eye point and target. While a move is active, Update overwrites them each step,
        /// so a SetPosition or SetLookAt call made mid-move is replaced on the next Update.
        /// </summary>
        Vector3 position = new Vector3(0, 0, 0);
        Vector3 lookat = new Vector3(0, 0, 0);

        Boolean positionMove;
        Vector3 positionFrom = new Vector3(0, 0, 0);
        Vector3 positionTo = new Vector3(0, 0, 0);
        int positionMoveFrame;
        int positionMoveFrameCnt;

        Boolean lookatMove;
        Vector3 lookatFrom = new Vector3(0, 0, 0);
        Vector3 lookatTo = new Vector3(0, 0, 0);
        int lookatMoveFrame;
        int lookatMoveFrameCnt;

        Boolean vibration;
        /// <summary>
        /// Shake displacement added to both eye and target, so the camera shifts without turning. Z
        /// stays zero because no code path gives vibrationOffsetTo a Z value.
        /// </summary>
        Vector3 vibrationOffset = new Vector3(0, 0, 0);
        Vector3 vibrationOffsetFrom = new Vector3(0, 0, 0);
        Vector3 vibrationOffsetTo = new Vector3(0, 0, 0);
        int vibrationFrame;
        int vibrationFrameCnt;
        float vibrationPower;

        public CameraManager()
        {
        }
        public void Update(GameCore gameCore)
        {
            //positionMove , lookatMove, vibration
            float degree, t;
            if (positionMove == true)
            {
                // Maps progress 0..1 to an angle of 180..360 degrees, so (cos + 1) / 2 runs 0..1
                // with a slow start and end. Example: frame 10 and count 5 give 270 degrees, cos 0
                // and t 0.5, so the camera is halfway.
                degree = ((float)positionMoveFrameCnt / (float)positionMoveFrame) * 180f + 180f;
                t = ((float)Math.Cos(MathHelper.ToRadians(degree)) + 1) / 2f;
                position.X = (positionTo.X - positionFrom.X) * t + positionFrom.X;
                position.Y = (positionTo.Y - positionFrom.Y) * t + positionFrom.Y;
                position.Z = (positionTo.Z - positionFrom.Z) * t + positionFrom.Z;
                // The count reaches frame on the last step, where t is exactly 1 and the eye lands
                // on the target before the flag is cleared, so a move of n frames takes n + 1
                // updates.
                if (positionMoveFrame == positionMoveFrameCnt)
                {
                    positionMove = false;
                }
                else
                {
                    positionMoveFrameCnt++;
                }
            }
            if (lookatMove == true)
            {
                // Same easing as the eye move, applied to the target point.
                degree = ((float)lookatMoveFrameCnt / (float)lookatMoveFrame) * 180f + 180f;
                t = ((float)Math.Cos(MathHelper.ToRadians(degree)) + 1) / 2f;
                lookat.X = (lookatTo.X - lookatFrom.X) * t + lookatFrom.X;
                lookat.Y = (lookatTo.Y - lookatFrom.Y) * t + lookatFrom.Y;
                lookat.Z = (lookatTo.Z - lookatFrom.Z) * t + lookatFrom.Z;
                if (lookatMoveFrame == lookatMoveFrameCnt)
                {
                    lookatMove = false;
                }
                else
                {
                    lookatMoveFrameCnt++;
                }
            }
            if (vibration == true)
            {
                // Every fifth frame the current offset becomes the new start and a new corner is
                // chosen, so each segment begins where the last one stopped.
                if ((vibrationFrameCnt % 5) == 0)
                {
                    vibrationOffsetFrom.X = vibrationOffset.X;
                    vibrationOffsetFrom.Y = vibrationOffset.Y;
                    vibrationOffsetFrom.Z = vibrationOffset.Z;
                    // Amplitude falls linearly from full power toward zero over the shake.
                    // Example: frame 20, power 2 and count 5 give t 0.75.
                    t = 1f - ((float)vibrationFrameCnt / (float)vibrationFrame);
                    // j cycles 0, 1, 2, 3 per five-frame segment, picking X and Y signs (-,+),
                    // (+,-), (+,+), (-,-). In the example j is 1, so the target is (1.5, -1.5, 0).
                    int j = (vibrationFrameCnt / 5) % 4;
                    if ((j == 0) || (j == 3))
                    {
                        vibrationOffsetTo.X = -vibrationPower * t;
                    }
                    else
                    {
                        vibrationOffsetTo.X = vibrationPower * t;
                    }
                    if ((j == 0) || (j == 2))
                    {
                        vibrationOffsetTo.Y = vibrationPower * t;
                    }
                    else
                    {
                        vibrationOffsetTo.Y = -vibrationPower * t;
                    }
                }
                // Within a segment t runs 0, 0.2 .. 0.8, and 1 - cos(t * 90 degrees) eases in, so
                // the offset gets only about 69 percent of the way to the corner before the next
                // segment starts from there.
                t = (vibrationFrameCnt % 5) / 5f;
                t = 1f - (float)Math.Cos(t * 90 * MathHelper.Pi / 180);
                vibrationOffset.X = (vibrationOffsetTo.X - vibrationOffsetFrom.X) * t + vibrationOffsetFrom.X;
                vibrationOffset.Y = (vibrationOffsetTo.Y - vibrationOffsetFrom.Y) * t + vibrationOffsetFrom.Y;
                vibrationOffset.Z = (vibrationOffsetTo.Z - vibrationOffsetFrom.Z) * t + vibrationOffsetFrom.Z;
                vibrationFrameCnt++;
                // Ends after frame updates. The last offset stays in place, but CreateMatrix
                // ignores it once the flag is false.
                if (vibrationFrameCnt == vibrationFrame)
                {
                    vibration = false;
                }
            }
        }

        public void SetPosition(Vector3 position)
        {
            this.position.X = position.X;
            this.position.Y = position.Y;
            this.position.Z = position.Z;
        }
        /// <summary>
        /// Starts from wherever the camera is now, so calling this during a move continues from the
        /// current eased point instead of jumping.
        /// </summary>
        public void MovePosition(Vector3 position, int frame)
        {
            positionMove = true;
            positionMoveFrame = frame;
            positionMoveFrameCnt = 0;
            positionFrom.X = this.position.X;
            positionFrom.Y = this.position.Y;
            positionFrom.Z = this.position.Z;
            positionTo.X = position.X;
            positionTo.Y = position.Y;
            positionTo.Z = position.Z;
        }
        public void SetLookAt(Vector3 lookat)
        {
            this.lookat.X = lookat.X;
            this.lookat.Y = lookat.Y;
            this.lookat.Z = lookat.Z;
        }
        public void MoveLookAt(Vector3 lookat, int frame)
        {
            lookatMove = true;
            lookatMoveFrame = frame;
            lookatMoveFrameCnt = 0;
            lookatFrom.X = this.lookat.X;
            lookatFrom.Y = this.lookat.Y;
            lookatFrom.Z = this.lookat.Z;
            lookatTo.X = lookat.X;
            lookatTo.Y = lookat.Y;
            lookatTo.Z = lookat.Z;
        }
        /// <summary>
        /// Zeroes all offsets so a new shake starts from the undisturbed view, even if one was
        /// already running.
        /// </summary>
        public void Vibration(int frame, float power)
        {
            vibration = true;
            vibrationFrame = frame;
            vibrationFrameCnt = 0;
            vibrationPower = power;
            vibrationOffset.X = 0;
            vibrationOffset.Y = 0;
            vibrationOffset.Z = 0;
            vibrationOffsetFrom.X = 0;
            vibrationOffsetFrom.Y = 0;
            vibrationOffsetFrom.Z = 0;
            vibrationOffsetTo.X = 0;
            vibrationOffsetTo.Y = 0;
            vibrationOffsetTo.Z = 0;
        }
        public void VibrationStop()
        {
            vibration = false;
            vibrationFrame = 0;
            vibrationFrameCnt = 0;
            vibrationPower = 0;
            vibrationOffset.X = 0;
            vibrationOffset.Y = 0;
            vibrationOffset.Z = 0;
            vibrationOffsetFrom.X = 0;
            vibrationOffsetFrom.Y = 0;
            vibrationOffsetFrom.Z = 0;
            vibrationOffsetTo.X = 0;
            vibrationOffsetTo.Y = 0;
            vibrationOffsetTo.Z = 0;
        }

        /// <summary>
        /// Reports only the eye and target moves; a running shake does not count.
        /// </summary>
        public Boolean CameraMoveCheck()
        {
            if ((positionMove == true) || (lookatMove == true))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        public Matrix CreateMatrix()
        {
            if (vibration == true)
            {
                return Matrix.CreateLookAt(position + vibrationOffset, lookat + vibrationOffset, Vector3.Up);
            }
            else
            {
                return Matrix.CreateLookAt(position, lookat, Vector3.Up);
            }
        }
    }
}
