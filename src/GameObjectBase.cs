/*
 * Abstract base for game objects: each keeps a position, rotation and scale plus a world matrix
 * built from them, and is driven through Move, Draw, CollisionCheck and Collision. Move and
 * Collision answer with a bool whether the caller should remove the object; the ring effect, for
 * one, returns true from Move once it has finished and gone back to its cache.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace TormeBex
{
	/// <summary>
	/// ゲームオブジェクトの基底クラス
	/// </summary>
	public abstract class GameObjectBase
	{
		//--------------------------
		// 位置、角度(度)、拡大率
		//--------------------------
		public Vector3 position = new Vector3(0.0f, 0.0f, 0.0f);
		public Vector3 rotation = new Vector3(0.0f, 0.0f, 0.0f);
		public Vector3 scale = new Vector3(1.0f, 1.0f, 1.0f);

		//--------------------------
		// ワールド行列
		//--------------------------
		public Matrix matrixWorld = Matrix.Identity;

		//--------------------------
		// 移動(trueで取り除く)
		//--------------------------
		public abstract bool Move(GameCore gameCore);

		//--------------------------
		// 描画
		//--------------------------
		public abstract void Draw(GraphicsDeviceManager graphics, ContentManager content, GameCore gameCore);

		//--------------------------
		// 当たり判定
		//--------------------------
		public abstract bool CollisionCheck(GameObjectBase gameObject);

		//--------------------------
		// 衝突(trueで取り除く)
		//--------------------------
		public abstract bool Collision(GameCore gameCore, GameObjectBase gameObject);
	}
}
