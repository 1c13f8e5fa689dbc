/*
 * Pillar-model effect that grows from one scale to another while its color changes, keeping a
 * fixed position and rotation. It returns itself to the battle task's cache when its frame count
 * runs out. Initialize sets scale to scaleFrom, so the first matrix shows the start size. Move
 * advances one frame and returns true once the object has been cached. Draw renders modelPillar
 * with the Lightning technique.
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
	/// 土台配置エフェクト
	/// </summary>
	public class GameObjectEffect_ID0003 : GameObjectBase
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public GameObjectEffect_ID0003()
		{
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public void Initialize(GameCore gameCore, Vector3 position, Vector3 rotation, Vector3 scaleFrom, Vector3 scaleTo, Vector4 renderColorFrom, Vector4 renderColorTo, int dispFrame, Texture2D texture)
		{
			this.position.X			= position.X;
			this.position.Y			= position.Y;
			this.position.Z			= position.Z;
			this.rotation.X			= rotation.X;
			this.rotation.Y			= rotation.Y;
			this.rotation.Z			= rotation.Z;
			this.scale.X			= scaleFrom.X;
			this.scale.Y			= scaleFrom.Y;
			this.scale.Z			= scaleFrom.Z;
			this.scaleFrom.X		= scaleFrom.X;
			this.scaleFrom.Y		= scaleFrom.Y;
			this.scaleFrom.Z		= scaleFrom.Z;
			this.scaleTo.X			= scaleTo.X;
			this.scaleTo.Y			= scaleTo.Y;
			this.scaleTo.Z			= scaleTo.Z;
			this.renderColorFrom.X	= renderColorFrom.X;
			this.renderColorFrom.Y	= renderColorFrom.Y;
			this.renderColorFrom.Z	= renderColorFrom.Z;
			this.renderColorFrom.W	= renderColorFrom.W;
			this.renderColorTo.X	= renderColorTo.X;
			this.renderColorTo.Y	= renderColorTo.Y;
			this.renderColorTo.Z	= renderColorTo.Z;
			this.renderColorTo.W	= renderColorTo.W;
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
			// dispFrame 0 ends the effect on the first Move, before the division below could
			// divide by zero. Returning true tells the caller this object is no longer active.
			if (dispFrameCnt == dispFrame)
			{
				gameCore.taskBattle.gameObjectCacheEffect_ID0003.Cache(this);
				return true;
			}

			float rate = (float)dispFrameCnt / (float)dispFrame;
			// Scale follows a sine curve, which is fast at the start and slows near the end. Color
			// below uses 1 - cos, which starts slowly. With dispFrame 30 and counter 15 the linear
			// rate 0.5 becomes about 0.707 for scale and 0.293 for color.
			rate = (float)Math.Sin(MathHelper.ToRadians(rate * 90f));

			{
				scale.X					= (scaleTo.X - scaleFrom.X) * rate + scaleFrom.X;
				scale.Y					= (scaleTo.Y - scaleFrom.Y) * rate + scaleFrom.Y;
				scale.Z					= (scaleTo.Z - scaleFrom.Z) * rate + scaleFrom.Z;

				// rate is recomputed from the counter because the eased scale value has already
				// overwritten it.
				rate = (float)dispFrameCnt / (float)dispFrame;
				rate = 1.0f - (float)Math.Cos(MathHelper.ToRadians(rate * 90));

				renderColor.X			= (renderColorTo.X - renderColorFrom.X) * rate + renderColorFrom.X;
				renderColor.Y			= (renderColorTo.Y - renderColorFrom.Y) * rate + renderColorFrom.Y;
				renderColor.Z			= (renderColorTo.Z - renderColorFrom.Z) * rate + renderColorFrom.Z;
				renderColor.W			= (renderColorTo.W - renderColorFrom.W) * rate + renderColorFrom.W;

				// The counter rises after both blends, so the first frame shows exactly scaleFrom
				// and renderColorFrom. The last frame shown stays one step short of the targets.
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
			Effect effect = gameCore.effectLightning;
			effect.Parameters["matWorld"].SetValue(matrixWorld);
			effect.Parameters["matView"].SetValue(gameCore.taskBattle.matrixView);
			effect.Parameters["matProjection"].SetValue(gameCore.taskBattle.matrixProjection);
			effect.Parameters["tex0_Tex"].SetValue(texture);
			effect.Parameters["renderColor"].SetValue(renderColor);

			effect.CurrentTechnique = effect.Techniques["Lightning"];

			gameCore.drawManager.DrawModel(graphics, content, effect, gameCore.modelPillar);
		}

		/// <summary>
		/// 衝突チェック
		/// </summary>
		public override bool CollisionCheck(GameObjectBase gameObject)
		{
			// Effects take no part in collisions.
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
			// The matrix is built by GameObjectManager.Transform from this object. Initialize and
			// Move rebuild it after changing scale, so Draw sees the current size.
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
