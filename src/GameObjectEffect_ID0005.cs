/*
 * A ring effect that turns and changes colour linearly from its From values to its To values over
 * a set number of frames, then returns itself to the battle task's cache. Initialize overwrites
 * every piece of per-use state, so an instance taken from that cache starts fresh. Move advances
 * the interpolation and rebuilds the world matrix; Draw hands matrices, texture and colour to the
 * shared Lightning effect and draws the ring model. It never collides with anything.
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
	/// 呪文リングエフェクト
	/// </summary>
	public class GameObjectEffect_ID0005 : GameObjectBase
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public GameObjectEffect_ID0005()
		{
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public void Initialize(GameCore gameCore, Vector3 position, Vector3 rotationFrom, Vector3 rotationTo, Vector3 scale, Vector4 renderColorFrom, Vector4 renderColorTo, int dispFrame, Texture2D texture)
		{
			this.position.X				= position.X;
			this.position.Y				= position.Y;
			this.position.Z				= position.Z;
			this.rotation.X				= rotationFrom.X;
			this.rotation.Y				= rotationFrom.Y;
			this.rotation.Z				= rotationFrom.Z;
			this.scale.X				= scale.X;
			this.scale.Y				= scale.Y;
			this.scale.Z				= scale.Z;
			this.rotationFrom.X			= rotationFrom.X;
			this.rotationFrom.Y			= rotationFrom.Y;
			this.rotationFrom.Z			= rotationFrom.Z;
			this.rotationTo.X			= rotationTo.X;
			this.rotationTo.Y			= rotationTo.Y;
			this.rotationTo.Z			= rotationTo.Z;
			this.renderColorFrom.X		= renderColorFrom.X;
			this.renderColorFrom.Y		= renderColorFrom.Y;
			this.renderColorFrom.Z		= renderColorFrom.Z;
			this.renderColorFrom.W		= renderColorFrom.W;
			this.renderColorTo.X		= renderColorTo.X;
			this.renderColorTo.Y		= renderColorTo.Y;
			this.renderColorTo.Z		= renderColorTo.Z;
			this.renderColorTo.W		= renderColorTo.W;
			// The current colour, like the current rotation above, starts at its From value, so a
			// reused object shows nothing left over from its last run.
			this.renderColor.X			= renderColorFrom.X;
			this.renderColor.Y			= renderColorFrom.Y;
			this.renderColor.Z			= renderColorFrom.Z;
			this.renderColor.W			= renderColorFrom.W;
			this.dispFrame				= dispFrame;
			// The counter must go back to zero here, or a cached object would finish at once or
			// never.
			this.dispFrameCnt			= 0;
			this.texture				= texture;

			// The matrix is built now so that a Draw before the first Move already uses the new
			// position and rotation.
			CalculateMatrix(gameCore);
		}

		/// <summary>
		/// 移動処理
		/// </summary>
		public override bool Move(GameCore gameCore)
		{
			// The end test comes before the division, so a dispFrame of 0 finishes on the first
			// Move without dividing by zero. With dispFrame 30, counts 0 to 29 give rates 0 to
			// 29/30, and the 31st call removes the object.
			if (dispFrameCnt == dispFrame)
			{
				// The object puts itself back into the cache, so the caller only has to drop it
				// from its list when Move returns true.
				gameCore.taskBattle.gameObjectCacheEffect_ID0005.Cache(this);
				return true;
			}

			// The ring turns at a steady speed and fades linearly.
			float rate = (float)dispFrameCnt / (float)dispFrame;

			{
				// Example: rotationFrom.Z 0, rotationTo.Z 360 and dispFrame 30 give, at count 15,
				// a rate of 0.5 and a Z of 180.
				rotation.X				= (rotationTo.X - rotationFrom.X) * rate + rotationFrom.X;
				rotation.Y				= (rotationTo.Y - rotationFrom.Y) * rate + rotationFrom.Y;
				rotation.Z				= (rotationTo.Z - rotationFrom.Z) * rate + rotationFrom.Z;

				renderColor.X			= (renderColorTo.X - renderColorFrom.X) * rate + renderColorFrom.X;
				renderColor.Y			= (renderColorTo.Y - renderColorFrom.Y) * rate + renderColorFrom.Y;
				renderColor.Z			= (renderColorTo.Z - renderColorFrom.Z) * rate + renderColorFrom.Z;
				renderColor.W			= (renderColorTo.W - renderColorFrom.W) * rate + renderColorFrom.W;

				// The counter goes up after it is used, so the first Move draws the From values at
				// rate 0.
				dispFrameCnt++;
			}

			//--------------------------------------------------
			CalculateMatrix(gameCore);

			return false;
		}

		/// <summary>
		/// 描画
		/// </summary>
		public override void Draw(GraphicsDeviceManager graphics, ContentManager content, GameCore gameCore)
		{
			// The effect object is shared through GameCore, so all of these parameters are set
			// again on every draw.
			Effect effect = gameCore.effectLightning;
			effect.Parameters["matWorld"].SetValue(matrixWorld);
			effect.Parameters["matView"].SetValue(gameCore.taskBattle.matrixView);
			effect.Parameters["matProjection"].SetValue(gameCore.taskBattle.matrixProjection);
			effect.Parameters["tex0_Tex"].SetValue(texture);
			effect.Parameters["renderColor"].SetValue(renderColor);

			// DrawModel draws with the effect's current technique, so the technique has to be
			// chosen first.
			effect.CurrentTechnique = effect.Techniques["Lightning"];

			gameCore.drawManager.DrawModel(graphics, content, effect, gameCore.modelRing);
		}

		/// <summary>
		/// 衝突チェック
		/// </summary>
		public override bool CollisionCheck(GameObjectBase gameObject)
		{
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
			// Rebuilt from the current position, rotation and scale whenever they change.
			matrixWorld		= GameObjectManager.Transform(this);
		}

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
		/// 移動元の回転
		/// </summary>
		private Vector3 rotationFrom = new Vector3(0, 0, 0);

		/// <summary>
		/// 移動先の回転
		/// </summary>
		private Vector3 rotationTo = new Vector3(0, 0, 0);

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
