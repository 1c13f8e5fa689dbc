/*
 * Item pickup effect: a flat XZ-plane model that travels between two positions while rotating and
 * changing color, then returns itself to the battle task's cache. Initialize stores the from and
 * to values and starts at the from state. Each Move blends position, rotation and color with one
 * eased rate and rebuilds the world matrix. Draw renders modelPlaneXZ with the Lightning
 * technique.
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
	/// アイテム取得エフェクト
	/// </summary>
	public class GameObjectEffect_ID0004 : GameObjectBase
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public GameObjectEffect_ID0004()
		{
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public void Initialize(GameCore gameCore, Vector3 positionFrom, Vector3 positionTo, Vector3 rotationFrom, Vector3 rotationTo, Vector3 scale, Vector4 renderColorFrom, Vector4 renderColorTo, int dispFrame, Texture2D texture)
		{
			// The live position and rotation start at the from values, so the matrix built at the
			// end of Initialize shows the start pose before the first Move.
			this.position.X				= positionFrom.X;
			this.position.Y				= positionFrom.Y;
			this.position.Z				= positionFrom.Z;
			this.rotation.X				= rotationFrom.X;
			this.rotation.Y				= rotationFrom.Y;
			this.rotation.Z				= rotationFrom.Z;
			this.scale.X				= scale.X;
			this.scale.Y				= scale.Y;
			this.scale.Z				= scale.Z;
			this.positionFrom.X			= positionFrom.X;
			this.positionFrom.Y			= positionFrom.Y;
			this.positionFrom.Z			= positionFrom.Z;
			this.positionTo.X			= positionTo.X;
			this.positionTo.Y			= positionTo.Y;
			this.positionTo.Z			= positionTo.Z;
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
			this.dispFrame				= dispFrame;
			this.dispFrameCnt			= 0;
			this.texture				= texture;

			CalculateMatrix(gameCore);
		}

		/// <summary>
		/// 移動処理
		/// </summary>
		public override bool Move(GameCore gameCore)
		{
			// Reaching dispFrame returns the object to the pool, and the true result tells the
			// caller to drop it. With dispFrame 0 this happens on the first call, so the division
			// below never sees zero.
			if (dispFrameCnt == dispFrame)
			{
				gameCore.taskBattle.gameObjectCacheEffect_ID0004.Cache(this);
				return true;
			}

			float rate = (float)dispFrameCnt / (float)dispFrame;
			// Sine easing moves fast at first and slows near the end. With dispFrame 30 and
			// counter 15 the rate is sin(45 degrees), about 0.707, so a move from Y 0 to Y 100 is
			// near 70.7 halfway through.
			rate = (float)Math.Sin(MathHelper.ToRadians(rate * 90f));

			{
				position.X				= (positionTo.X - positionFrom.X) * rate + positionFrom.X;
				position.Y				= (positionTo.Y - positionFrom.Y) * rate + positionFrom.Y;
				position.Z				= (positionTo.Z - positionFrom.Z) * rate + positionFrom.Z;
				// Each rotation component moves directly from its from value to its to value with
				// no wrapping. A change from 0 to 350 therefore passes through every value in
				// between instead of turning 10 the other way.
				rotation.X				= (rotationTo.X - rotationFrom.X) * rate + rotationFrom.X;
				rotation.Y				= (rotationTo.Y - rotationFrom.Y) * rate + rotationFrom.Y;
				rotation.Z				= (rotationTo.Z - rotationFrom.Z) * rate + rotationFrom.Z;

				renderColor.X			= (renderColorTo.X - renderColorFrom.X) * rate + renderColorFrom.X;
				renderColor.Y			= (renderColorTo.Y - renderColorFrom.Y) * rate + renderColorFrom.Y;
				renderColor.Z			= (renderColorTo.Z - renderColorFrom.Z) * rate + renderColorFrom.Z;
				renderColor.W			= (renderColorTo.W - renderColorFrom.W) * rate + renderColorFrom.W;

				// The counter rises after blending, and Move stops before a rate of 1 is computed.
				// With dispFrame 30 the final rate is sin(87 degrees), about 0.9986, so the last
				// frame is just short of the targets.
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
			// Draw reads matrixWorld and renderColor as left by Initialize or the last Move, along
			// with the battle task's view and projection matrices.
			Effect effect = gameCore.effectLightning;
			effect.Parameters["matWorld"].SetValue(matrixWorld);
			effect.Parameters["matView"].SetValue(gameCore.taskBattle.matrixView);
			effect.Parameters["matProjection"].SetValue(gameCore.taskBattle.matrixProjection);
			effect.Parameters["tex0_Tex"].SetValue(texture);
			effect.Parameters["renderColor"].SetValue(renderColor);

			effect.CurrentTechnique = effect.Techniques["Lightning"];

			gameCore.drawManager.DrawModel(graphics, content, effect, gameCore.modelPlaneXZ);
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
			// Built by GameObjectManager.Transform from this object. It is called after every
			// state change, so Draw sees the current pose.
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
		/// 移動元の座標
		/// </summary>
		private Vector3 positionFrom = new Vector3(0, 0, 0);

		/// <summary>
		/// 移動先の座標
		/// </summary>
		private Vector3 positionTo = new Vector3(0, 0, 0);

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
