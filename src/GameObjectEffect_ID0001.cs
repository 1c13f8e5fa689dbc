/*
 * Animates one pooled lightning sprite: Initialize fixes its placement and the start and end of
 * its scale and color, Move interpolates both linearly by frame count, and Draw passes the current
 * color to the lightning shader on the shared sprite model. When its frames are used up, Move
 * returns the object to the battle task's cache for this type and returns true.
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
    public class GameObjectEffect_ID0001 : GameObjectBase
    {
        private int dispFrame;
        private int dispFrameCnt;
        /// <summary>
        /// Not set by Initialize, so it holds its previous value (white on a fresh object) until
        /// the first Move.
        /// </summary>
        private Vector4 renderColor = new Vector4(1, 1, 1, 1);
        private Texture2D texture;

        Vector3 scaleFrom = new Vector3(0, 0, 0);
        Vector3 scaleTo = new Vector3(0, 0, 0);
        Vector4 renderColorFrom = new Vector4(0, 0, 0, 0);
        Vector4 renderColorTo = new Vector4(0, 0, 0, 0);

        public GameObjectEffect_ID0001()
        {
        }
        public void Initialize(
            GameCore gameCore,
            Vector3 position, Vector3 rotation,
            Vector3 scaleFrom, Vector3 scaleTo,
            Vector4 renderColorFrom, Vector4 renderColorTo,
            int dispFrame,
            Texture2D texture
            )
        {
            this.position.X = position.X;
            this.position.Y = position.Y;
            this.position.Z = position.Z;
            this.rotation.X = rotation.X;
            this.rotation.Y = rotation.Y;
            this.rotation.Z = rotation.Z;
            // The starting scale is applied now so that the matrix built at the end of Initialize
            // matches the first frame.
            this.scale.X = scaleFrom.X;
            this.scale.Y = scaleFrom.Y;
            this.scale.Z = scaleFrom.Z;
            this.scaleFrom.X = scaleFrom.X;
            this.scaleFrom.Y = scaleFrom.Y;
            this.scaleFrom.Z = scaleFrom.Z;
            this.scaleTo.X = scaleTo.X;
            this.scaleTo.Y = scaleTo.Y;
            this.scaleTo.Z = scaleTo.Z;
            this.renderColorFrom.X = renderColorFrom.X;
            this.renderColorFrom.Y = renderColorFrom.Y;
            this.renderColorFrom.Z = renderColorFrom.Z;
            this.renderColorFrom.W = renderColorFrom.W;
            this.renderColorTo.X = renderColorTo.X;
            this.renderColorTo.Y = renderColorTo.Y;
            this.renderColorTo.Z = renderColorTo.Z;
            this.renderColorTo.W = renderColorTo.W;
            this.dispFrame = dispFrame;
            this.dispFrameCnt = 0;
            this.texture = texture;
            CalculateMatrix(gameCore);
        }
        public override Boolean Move(GameCore gameCore)
        {
            // This is tested before the division below, so a dispFrame of 0 caches the object on
            // the first Move without dividing by zero.
            if (dispFrameCnt == dispFrame)
            {
                gameCore.taskBattle.gameObjectCacheEffect_ID0001.Cache(this);
                return true;
            }
            // t is taken before the count increments, so it runs 0, 1/n .. (n-1)/n and the end
            // values are never reached exactly. Example: a dispFrame of 4 gives t values of 0,
            // 0.25, 0.5 and 0.75, and then the fifth Move caches the object.
            float t = (float)dispFrameCnt / (float)dispFrame;
            scale.X = (scaleTo.X - scaleFrom.X) * t + scaleFrom.X;
            scale.Y = (scaleTo.Y - scaleFrom.Y) * t + scaleFrom.Y;
            scale.Z = (scaleTo.Z - scaleFrom.Z) * t + scaleFrom.Z;
            // All four channels, W included, are interpolated independently, so a caller can
            // change one channel while keeping the others fixed.
            renderColor.X = (renderColorTo.X - renderColorFrom.X) * t + renderColorFrom.X;
            renderColor.Y = (renderColorTo.Y - renderColorFrom.Y) * t + renderColorFrom.Y;
            renderColor.Z = (renderColorTo.Z - renderColorFrom.Z) * t + renderColorFrom.Z;
            renderColor.W = (renderColorTo.W - renderColorFrom.W) * t + renderColorFrom.W;
            dispFrameCnt++;
            CalculateMatrix(gameCore);
            return false;
        }
        public override void Draw(GraphicsDeviceManager graphics, ContentManager content, GameCore gameCore)
        {
            Effect effect = gameCore.effectLightning;

            effect.Parameters["matWorld"].SetValue(matrixWorld);
            effect.Parameters["matView"].SetValue(gameCore.taskBattle.matrixView);
            effect.Parameters["matProjection"].SetValue(gameCore.taskBattle.matrixProjection);
            effect.Parameters["tex0_Tex"].SetValue(texture);
            effect.Parameters["renderColor"].SetValue(renderColor);
            effect.CurrentTechnique = effect.Techniques["Lightning"];
            gameCore.drawManager.DrawModel(graphics, content, effect, gameCore.modelSprite3D);
        }

        /// <summary>
        /// Never takes part in collisions.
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

            // Scale and the Y, X and Z rotations from Initialize are applied first, then the
            // battle task's inverse view matrix, then the translation to position.
            matrixWorld = matrixScale * matrixRotationY * matrixRotationX * matrixRotationZ * gameCore.taskBattle.matrixViewInverse * Matrix.CreateTranslation(position);
        }
    }
}
