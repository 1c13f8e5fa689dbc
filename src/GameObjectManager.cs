/*
 * Static helpers for game objects. They build a world matrix from scale, rotation in degrees and
 * position, give a squared distance, and give a heading on the XZ plane. They also run per-frame
 * move, draw and collision passes over ArrayLists of GameObjectBase. In the move and collision
 * passes, an object is removed from its list when its own Move or Collision call returns true.
 * Removals from a list being enumerated wait until after its foreach has finished.
 */
using System;
using System.Collections;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace TormeBex
{
	public class GameObjectManager
	{
		//--------------------------------
		// ゲームオブジェクト＞トランスフォーム
		//--------------------------------
		static public Matrix Transform(GameObjectBase gameObject)
		{
			// With XNA's row-vector order, the vertex is scaled first, then rotated about Y, X and
			// Z in that order, then translated. Swapping the factors changes the result. Rotation
			// fields are in degrees and are converted here.
			Matrix world =
				Matrix.CreateScale(gameObject.scale) *
				Matrix.CreateRotationY(MathHelper.ToRadians(gameObject.rotation.Y)) *
				Matrix.CreateRotationX(MathHelper.ToRadians(gameObject.rotation.X)) *
				Matrix.CreateRotationZ(MathHelper.ToRadians(gameObject.rotation.Z)) *
				Matrix.CreateTranslation(gameObject.position);

			return (world);
		}

		//--------------------------
		// ゲームオブジェクト＞距離
		//--------------------------
		static public float Distance(GameObjectBase gameObject1, GameObjectBase gameObject2)
		{
			float cx = gameObject1.position.X - gameObject2.position.X;
			float cy = gameObject1.position.Y - gameObject2.position.Y;
			float cz = gameObject1.position.Z - gameObject2.position.Z;
			// Returns the squared distance with no square root, so callers must compare it against
			// squared ranges. For example, objects 3 apart on X and 4 apart on Z give 25, not 5.
			return ((cx * cx) + (cy * cy) + (cz * cz));
		}

		//--------------------------
		// 位置から位置の方向
		//--------------------------
		static public float Direction(Vector3 positionFrom, Vector3 positionTo)
		{
			// Returns an angle in degrees on the XZ plane, measured from +X toward +Z, in the
			// range 0 to below 360. It returns -1 when both points share X and Z. Y is ignored.
			float ret;
			float x_diff = positionTo.X - positionFrom.X;
			float z_diff = positionTo.Z - positionFrom.Z;

			if (x_diff == 0.0f && z_diff == 0.0f)
			{
				return (-1.0f);
			}
			else if (x_diff == 0.0f)
			{
				if (z_diff > 0.0f)
				{
					ret = 90.0f;
				}
				else
				{
					ret = 270.0f;
				}
			}
			else if (z_diff == 0.0f)
			{
				if (x_diff > 0.0f)
				{
					ret = 0.0f;
				}
				else
				{
					ret = 180.0f;
				}
			}
			else
			{
				// Atan only returns -90 to 90, so the quadrant is corrected below. For x=-1, z=1:
				// -45 becomes 135. For x=-1, z=-1: 45 becomes 225. For x=1, z=-1: -45 becomes 315.
				// For x>0 and z>0 the value is kept as it is.
				ret = MathHelper.ToDegrees((float)Math.Atan(z_diff / x_diff));
				if (x_diff < 0.0f && z_diff > 0.0f)
				{
					ret = 180.0f + ret;
				}
				else if (x_diff < 0.0f && z_diff < 0.0f)
				{
					ret = 180.0f + ret;
				}
				else if (x_diff > 0.0f && z_diff < 0.0f)
				{
					ret = 360.0f + ret;
				}
			}

			return (ret);
		}

		//--------------------------
		// オブジェクト位置から位置の方向
		//--------------------------
		static public float Direction(GameObjectBase gameObjectFrom, GameObjectBase gameObjectTo)
		{
			return (Direction(gameObjectFrom.position, gameObjectTo.position));
		}

		//-------------------------------
		// ゲームオブジェクト＞すべてのオブジェクトを移動する
		//-------------------------------
		static public void Move(GameCore gameCore, ArrayList arrayGameObject)
		{
			bool isDestroy = false;

			ArrayList deleteArray = new ArrayList();
			deleteArray.Clear();

			// Destroyed objects are gathered in deleteArray and removed after the loop, because
			// removing from an ArrayList inside its own foreach throws InvalidOperationException.
			foreach (GameObjectBase gameObject in arrayGameObject)
			{
				isDestroy = gameObject.Move(gameCore);
				if (isDestroy == true)
				{
					deleteArray.Add(gameObject);
				}
			}

			foreach (GameObjectBase gameObject in deleteArray)
			{
				arrayGameObject.Remove(gameObject);
			}
		}

		//-------------------------------
		// ゲームオブジェクト＞すべてのオブジェクトを描画する
		//-------------------------------
		static public void Draw(GraphicsDeviceManager graphics, ContentManager content, GameCore gameCore, ArrayList arrayGameObject)
		{
			foreach (GameObjectBase gameObject in arrayGameObject)
			{
				gameObject.Draw(graphics, content, gameCore);
			}
		}

		//-------------------------------
		// ゲームオブジェクト＞指定されたオブジェクトと配列クラスの全てのオブジェクトの当たり判定をとる
		//-------------------------------
		static public bool CollisionCheck(GameCore gameCore, GameObjectBase gameObject, ArrayList arrayGameObject)
		{
			bool isCollision = false;

			bool bCollisionSrc = false;
			bool bCollisionDst = false;
			bool isCollisionOpponent = false;

			GameObjectBase collisionObject = null;

			// The test is run both ways, so a hit found by either object's CollisionCheck counts.
			// The loop stops at the first hit, so one call handles at most one partner.
			foreach (GameObjectBase gameObjectDst in arrayGameObject)
			{
				bCollisionSrc = gameObject.CollisionCheck(gameObjectDst);
				bCollisionDst = gameObjectDst.CollisionCheck(gameObject);
				if (bCollisionSrc || bCollisionDst)
				{
					//--- 衝突した ---
					gameObject.Collision(gameCore, gameObjectDst);
					// Only the partner's Collision result decides a removal. The return value of
					// gameObject.Collision is ignored, and the caller must remove gameObject
					// itself if needed.
					isCollisionOpponent = gameObjectDst.Collision(gameCore, gameObject);
					if (isCollisionOpponent)
					{
						collisionObject = gameObjectDst;
					}
					isCollision = true;
					break;
				}
			}

			//--- 衝突したオブジェクトを取り除く ---
			if (collisionObject != null)
			{
				arrayGameObject.Remove(collisionObject);
			}

			// True whenever a hit occurred, even if no object was removed.
			return (isCollision);
		}

		//-------------------------------
		// ゲームオブジェクト＞一つ配列クラスの全てのオブジェクトと、もう一つの配列クラスの全てのオブジェクトの当たり判定をとる
		//-------------------------------
		static public void CollisionCheck(GameCore gameCore, ArrayList arrayGameObject1, ArrayList arrayGameObject2)
		{
			bool bCollisionSrc = false;
			bool bCollisionDst = false;
			bool ret;

			ArrayList deleteArray = new ArrayList();
			deleteArray.Clear();

			GameObjectBase collisionObject = null;

			// Each source object reacts to at most one target per pass, because the inner loop
			// breaks on its first hit.
			foreach (GameObjectBase gameObjectSrc in arrayGameObject1)
			{
				foreach (GameObjectBase gameObjectDst in arrayGameObject2)
				{
					bCollisionSrc = gameObjectSrc.CollisionCheck(gameObjectDst);
					bCollisionDst = gameObjectDst.CollisionCheck(gameObjectSrc);
					if (bCollisionSrc || bCollisionDst)
					{
						//--- 衝突した ---
						ret = gameObjectSrc.Collision(gameCore, gameObjectDst);
						if (ret == true)
						{
							deleteArray.Add(gameObjectSrc);
						}
						ret = gameObjectDst.Collision(gameCore, gameObjectSrc);
						if (ret == true)
						{
							collisionObject = gameObjectDst;
						}
						break;
					}
				}

				if (collisionObject != null)
				{
					// This runs after the inner foreach has ended, so arrayGameObject2 is not
					// being enumerated when it shrinks.
					arrayGameObject2.Remove(collisionObject);
				}
			}

			// Sources are removed only here, because arrayGameObject1 is the collection the outer
			// loop enumerates.
			foreach (GameObjectBase deleteObject in deleteArray)
			{
				arrayGameObject1.Remove(deleteObject);
			}
		}
	}
}
