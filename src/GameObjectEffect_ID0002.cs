/*
 * Ember particle that drifts from its spawn point, slows, curves and fades, then returns itself to
 * the battle task's cache. Initialize copies the start state, picks a random heading in degrees
 * and builds the first world matrix. Move advances one frame and returns true once the object has
 * been cached and should leave the active set. Draw renders a textured sprite model with the
 * Lightning technique using that matrix.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace TormeBex
{
	/// <summary>
	/// 残り火エフェクト
	/// </summary>
	public class GameObjectEffect_ID0002 : GameObjectBase
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public GameObjectEffect_ID0002()
		{
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public void Initialize(GameCore gameCore, Vector3 position, Vector3 rotation, Vector3 scale, Vector4 renderColorFrom, Vector4 renderColorTo, int dispFrame, Texture2D texture)
		{
			this.position.X			= position.X;
			this.position.Y			= position.Y;
			this.position.Z			= position.Z;
			this.rotation.X			= rotation.X;
			this.rotation.Y			= rotation.Y;
			this.rotation.Z			= rotation.Z;
			this.scale.X			= scale.X;
			this.scale.Y			= scale.Y;
			this.scale.Z			= scale.Z;
			this.renderColorFrom.X	= renderColorFrom.X;
			this.renderColorFrom.Y	= renderColorFrom.Y;
			this.renderColorFrom.Z	= renderColorFrom.Z;
			this.renderColorFrom.W	= renderColorFrom.W;
			this.renderColorTo.X	= renderColorTo.X;
			this.renderColorTo.Y	= renderColorTo.Y;
			this.renderColorTo.Z	= renderColorTo.Z;
			this.renderColorTo.W	= renderColorTo.W;
			// Heading in degrees, taken from gameCore.random.Next(10, 30). Move bends it by 2
			// degrees each frame.
			this.direction			= gameCore.random.Next(10, 30);
			this.dispFrame			= dispFrame;
			this.dispFrameCnt		= 0;
			this.texture			= texture;

			CalculateMatrix(gameCore);
		}

		/// <summary>
		/// 移動処理
		/// </summary>
		public override bool Move(GameCore gameCore)
		{
			// With dispFrame 0 this is true on the first call, so the rate division below never
			// divides by zero.
			if (dispFrameCnt == dispFrame)
			{
				gameCore.taskBattle.gameObjectCacheEffect_ID0002.Cache(this);
				return true;
			}

			// 割合計算
			float rate = (float)dispFrameCnt / (float)dispFrame;

			// 移動
			position.X += (float)(Math.Cos(MathHelper.ToRadians(direction)) * (Math.Cos(MathHelper.ToRadians(rate * 90)) * 4));
			// Speed along the heading is 4 * cos(rate * 90 degrees). That is 4 units on the first
			// frame and about 2.83 at rate 0.5, falling toward 0 at the end.
			position.Y += (float)(Math.Sin(MathHelper.ToRadians(direction)) * (Math.Cos(MathHelper.ToRadians(rate * 90)) * 4));

			// 色の割合計算
			renderColor.X			= (renderColorTo.X - renderColorFrom.X) * rate + renderColorFrom.X;
			// rate never reaches 1, because Move returns before computing it once the counter
			// equals dispFrame. With dispFrame 30 the last rate is 29/30, so the color stops one
			// step short of renderColorTo.
			renderColor.Y			= (renderColorTo.Y - renderColorFrom.Y) * rate + renderColorFrom.Y;
			renderColor.Z			= (renderColorTo.Z - renderColorFrom.Z) * rate + renderColorFrom.Z;
			renderColor.W			= (renderColorTo.W - renderColorFrom.W) * rate + renderColorFrom.W;

			// 方向調整
			if (direction > -75.0f)
			{
				// Turning stops once the heading is at or below -75. A start of 20 steps down to
				// -74, passes the test once more and ends at -76, while a start of 21 ends exactly
				// at -75.
				direction = direction - 2.0f;
			}

			// 表示フレーム加算
			dispFrameCnt++;

			//--------------------------------------------------
			CalculateMatrix(gameCore);

			return false;
		}

		/// <summary>
		/// 描画
		/// </summary>
		public override void Draw(GraphicsDeviceManager graphics, ContentManager content, GameCore gameCore)
		{
			// Draw uses matrixWorld and renderColor as last set by Initialize or Move, plus the
			// battle task's view and projection matrices.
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
		/// 衝突チェック
		/// </summary>
		public override bool CollisionCheck(GameObjectBase gameObject)
		{
			// Effects take no part in collisions; both collision methods return false.
			return false;
		}

		/// <summary>
		/// 衝突
		/// </summary>
		public override bool Collision(GameCore gameCore, GameObjectBase gameObject)
		{
			return false;
		}

		/// <summary>
		/// 行列計算
		/// </summary>
		private void CalculateMatrix(GameCore gameCore)
		{
			// Scale comes first, then rotations about Y, X and Z in degrees. The inverse view
			// matrix then turns the sprite with the camera before the translation to position.
			Matrix matrix	= Matrix.CreateScale(scale) * Matrix.CreateRotationY(MathHelper.ToRadians(rotation.Y)) * Matrix.CreateRotationX(MathHelper.ToRadians(rotation.X)) * Matrix.CreateRotationZ(MathHelper.ToRadians(rotation.Z));

			// 行列計算、カメラ向き -> 平行移動
			matrixWorld = matrix * gameCore.taskBattle.matrixViewInverse * Matrix.CreateTranslation(position);
		}

		/// <summary>
		/// 方向
		/// </summary>
		private float direction;

		/// <summary>
		/// 表示フレーム
		/// </summary>
		private int dispFrame;

		/// <summary>
		/// 表示フレームカウンタ
		/// </summary>
		private int dispFrameCnt;

		/// <summary>
		/// テクスチャ
		/// </summary>
		private Texture2D texture;

		/// <summary>
		/// レンダリングカラー
		/// </summary>
		private Vector4 renderColor = new Vector4(1.0f, 1.0f, 1.0f, 1.0f);

		/// <summary>
		/// 移動元のスケール
		/// </summary>
		private Vector3 scaleFrom = new Vector3(0, 0, 0);

		/// <summary>
		/// 移動先のスケール
		/// </summary>
		private Vector3 scaleTo = new Vector3(0, 0, 0);

		/// <summary>
		/// 移動元のレンダリングカラー
		/// </summary>
		private Vector4 renderColorFrom = new Vector4(0, 0, 0, 0);

		/// <summary>
		/// 移動先のレンダリングカラー
		/// </summary>
		private Vector4 renderColorTo = new Vector4(0, 0, 0, 0);
	}
}
