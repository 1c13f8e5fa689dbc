/*
 * A stack of game objects kept for reuse: Cache pushes one, Get pops the most recently cached one,
 * and Get on an empty cache throws InvalidOperationException.
 */
using System;
using System.Collections.Generic;

namespace TormeBex
{
	/// <summary>
	/// ゲームオブジェクトのキャッシュ
	/// </summary>
	public class GameObjectCache
	{
		private Stack<GameObjectBase> stack = new Stack<GameObjectBase>();

		//--------------------------
		// キャッシュに戻す
		//--------------------------
		public void Cache(GameObjectBase gameObject)
		{
			stack.Push(gameObject);
		}

		//--------------------------
		// キャッシュから取り出す
		//--------------------------
		public GameObjectBase Get()
		{
			return (stack.Pop());
		}
	}
}
