/*
 * AttackBase is the abstract base for attacks: a subclass fills the 25-entry action pattern and
 * implements AttackInitialize, Attack (called until it returns true) and AttackEffect. Its shared
 * helpers do the rest. Damage rolls a hit, lowers the defender's life and counts the hit for the
 * defending side. PerfectGuardEffect spawns a burst of cached effects around the defender.
 * CheckActionMatrix and GetActionMatrix compare a matrix against the pattern or copy the pattern
 * out.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TormeBex
{
	/// <summary>
	/// 攻撃の基底クラス
	/// </summary>
	public abstract class AttackBase
	{
		/// <summary>
		/// 攻撃名(通常攻撃はnull)
		/// </summary>
		public string name;

		/// <summary>
		/// 攻撃のアクションマトリクス(5x5)
		/// </summary>
		protected int[] actionMatrix = new int[25];

		/// <summary>
		/// 完全防御エフェクトの位置
		/// </summary>
		private Vector3 perfectGuardEffectPosition = new Vector3(0f, 0f, 0f);

		/// <summary>
		/// 完全防御エフェクトのサイズ
		/// </summary>
		private Vector3 perfectGuardEffectScale = new Vector3(32f, 32f, 1f);

		/// <summary>
		/// 攻撃開始時の初期化
		/// </summary>
		public abstract void AttackInitialize(GameCore gameCore, GameObjectActor gameObjectAttackFrom, GameObjectActor gameObjectAttackTo);

		/// <summary>
		/// 攻撃時の更新(trueで終了)
		/// </summary>
		public abstract bool Attack(GameCore gameCore, GameObjectActor gameObjectAttackFrom, GameObjectActor gameObjectAttackTo);

		/// <summary>
		/// 攻撃時の演出表示
		/// </summary>
		public abstract void AttackEffect(GameCore gameCore, GameObjectActor gameObjectAttackFrom);

		/// <summary>
		/// min以上max以下のダメージを与え、防御側のコンビネーションに数える
		/// </summary>
		/// <returns>ダメージ量</returns>
		public int Damage(GameCore gameCore, GameObjectActor gameObjectAttackFrom, GameObjectActor gameObjectAttackTo, int min, int max)
		{
			// Next excludes its upper bound, so max + 1 lets max itself be rolled; min 75 and max
			// 125 give 75 to 125 inclusive.
			int damage = gameCore.random.Next(min, max + 1);

			// LifeCheck ends the battle only at exactly 0, so life stops there.
			gameObjectAttackTo.life -= damage;
			if (gameObjectAttackTo.life < 0)
			{
				gameObjectAttackTo.life = 0;
			}

			// The hit is shown on the side opposite the attacker, as PerfectGuard is.
			if (gameObjectAttackFrom.actorPosition == ActorPosition.Left)
			{
				gameCore.taskBattle.combinationManagerRightSide.Hit(gameCore, damage);
			}
			else
			{
				gameCore.taskBattle.combinationManagerLeftSide.Hit(gameCore, damage);
			}

			// The rolled amount is returned, not the life actually removed: a defender with 40
			// life hit for 100 drops to 0, yet 100 is returned and counted.
			return damage;
		}

		/// <summary>
		/// 完全防御エフェクトを表示する(残り火)
		/// </summary>
		public void PerfectGuardEffect(GameCore gameCore, GameObjectActor gameObjectAttackTo)
		{
			for (int i = 0; i < 16; i++)
			{
				// Each of the 16 passes takes an effect from the cache, initializes it and adds it
				// to arrayEffect.
				GameObjectEffect_ID0002 gameObjectEffect = (GameObjectEffect_ID0002)gameCore.taskBattle.gameObjectCacheEffect_ID0002.Get();

				// The one position field is overwritten on every pass; Vector3 is a struct passed
				// without ref, so each effect keeps its own spot: X within -40..39 of the
				// defender, Y 10..109 up, Z nudged by 0.1.
				this.perfectGuardEffectPosition.X = gameObjectAttackTo.position.X + gameCore.random.Next(-40, 40);
				this.perfectGuardEffectPosition.Y = gameObjectAttackTo.position.Y + gameCore.random.Next(10, 110);
				this.perfectGuardEffectPosition.Z = gameObjectAttackTo.position.Z + 0.1f;

				gameObjectEffect.Initialize
				(
					gameCore,
					this.perfectGuardEffectPosition,
					Vector3.Zero,
					this.perfectGuardEffectScale,
					Vector4.One,
					Vector4.Zero,
					gameCore.random.Next(45, 75),
					gameCore.textureEnergyballY
				);
				gameCore.taskBattle.arrayEffect.Add(gameObjectEffect);
			}
		}

		/// <summary>
		/// アクションマトリクスが攻撃のパターンと一致すればtrue
		/// </summary>
		public bool CheckActionMatrix(ref int[] actionMatrix)
		{
			// Only the first 25 entries of the passed array are read, so it needs at least that
			// many; the first mismatch returns false.
			for (int i = 0; i < this.actionMatrix.Length; i++)
			{
				if (actionMatrix[i] != this.actionMatrix[i])
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// 攻撃のパターンをアクションマトリクスに写す
		/// </summary>
		public void GetActionMatrix(ref int[] actionMatrix)
		{
			// Writes into the caller's existing array, which must hold at least 25 entries;
			// entries past 25 are left as they were.
			for (int i = 0; i < this.actionMatrix.Length; i++)
			{
				actionMatrix[i] = this.actionMatrix[i];
			}
		}
	}
}
