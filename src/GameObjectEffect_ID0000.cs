/*
 * Drives one pooled explosion sprite: Initialize sets its placement, size, heading and lifetime in
 * frames, Move advances it one frame and drifts it, and Draw feeds the explosion shader with the
 * elapsed and total time. When the lifetime is used up, Move hands the object to the battle task's
 * cache for this effect type and returns true.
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
    public class GameObjectEffect_ID0000 : GameObjectBase
    {
        private float direction;
        private float speed;
        private int dispFrame;
        private int dispFrameCnt;

        /// <summary>
        /// Lifetime and elapsed time in seconds, derived from frame counts at 60 frames per second.
        /// </summary>
        private float effectTime;
        private float effectTimeCnt;

        private Texture2D texture;

        public GameObjectEffect_ID0000()
        {
        }
        public void Initialize(GameCore gameCore, Vector3 position, Vector3 scale, float direction, float speed, int dispFrame, Texture2D texture)
        {
            this.position.X = position.X;
            this.position.Y = position.Y;
            this.position.Z = position.Z;
            this.rotation.X = 0;
            this.rotation.Y = 0;
            this.rotation.Z = 0;
            this.scale.X = scale.X;
            this.scale.Y = scale.Y;
            this.scale.Z = scale.Z;
            this.direction = direction;
            this.speed = speed;
            this.dispFrame = dispFrame;
            this.dispFrameCnt = 0;
            // Example: a dispFrame of 30 gives an effectTime of 0.5. After 15 Moves effectTimeCnt
            // is 0.25, so the shader sees the effect half done.
            this.effectTime = (float)dispFrame / 60f;
            this.effectTimeCnt = 0;
            this.texture = texture;
            CalculateMatrix(gameCore);
        }
        public override Boolean Move(GameCore gameCore)
        {
            // This is checked before counting, so dispFrame Moves animate the effect and the next
            // one caches it. With a dispFrame of 0, the first Move caches it at once.
            if (dispFrameCnt == dispFrame)
            {
                gameCore.taskBattle.gameObjectCacheEffect_ID0000.Cache(this);
                return true;
            }
            dispFrameCnt++;
            effectTimeCnt = (float)dispFrameCnt / 60f;
            // direction is in degrees in the XY plane: direction 90 with speed 2 adds 2 to Y each
            // frame. A speed of zero or less leaves the effect in place.
            if (speed > 0)
            {
                position.X = position.X + (float)Math.Cos(MathHelper.ToRadians(direction)) * speed;
                position.Y = position.Y + (float)Math.Sin(MathHelper.ToRadians(direction)) * speed;
            }
            CalculateMatrix(gameCore);
            return false;
        }
        public override void Draw(GraphicsDeviceManager graphics, ContentManager content, GameCore gameCore)
        {
            Effect effect = gameCore.effectExplosion;
            effect.Parameters["matWorld"].SetValue(matrixWorld);
            effect.Parameters["matView"].SetValue(gameCore.taskBattle.matrixView);
            effect.Parameters["matProjection"].SetValue(gameCore.taskBattle.matrixProjection);
            effect.Parameters["tex0_Tex"].SetValue(texture);
            effect.Parameters["tex1_Tex"].SetValue(gameCore.textureExplosionMask);
            effect.Parameters["Noise_Tex"].SetValue(gameCore.textureVolumeRenderingNoise);
            effect.Parameters["effectTime"].SetValue(effectTime);
            effect.Parameters["time_0_X"].SetValue(effectTimeCnt);
            effect.CurrentTechnique = effect.Techniques["Explosion"];
            gameCore.drawManager.DrawModel(graphics, content, effect, gameCore.modelVolumeRendering);
        }

        /// <summary>
        /// Effects never report collisions.
        /// </summary>
        public override Boolean CollisionCheck(GameObjectBase gameObject)
        {
            return false;
        }
        public override Boolean Collision(GameCore gameCore, GameObjectBase gameObject)
        {
            return false;
        }
        private void CalculateMatrix(GameCore gameCore)
        {
            Matrix matrixScale = Matrix.CreateScale(scale);
            Matrix matrixRotationY = Matrix.CreateRotationY(MathHelper.ToRadians(rotation.Y));
            Matrix matrixRotationX = Matrix.CreateRotationX(MathHelper.ToRadians(rotation.X));
            Matrix matrixRotationZ = Matrix.CreateRotationZ(MathHelper.ToRadians(rotation.Z));

            // Composed as scale, then rotations about Y, X and Z, then the battle task's inverse
            // view matrix, then translation. Initialize zeroes rotation, so the rotations here are
            // identity.
            matrixWorld = matrixScale * matrixRotationY * matrixRotationX * matrixRotationZ * gameCore.taskBattle.matrixViewInverse * Matrix.CreateTranslation(position);
        }
    }
}
