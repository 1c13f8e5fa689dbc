/*
 * Runs one normal attack as a per-frame sequence. AttackInitialize asks the attacker how many hits
 * land and sizes the sequence from that count. Attack is then called once per frame. At ten-frame
 * steps it applies damage, spawns a damage effect and plays the target's damage reaction. When no
 * hit lands, it instead raises the perfect-guard display on the opposite side's combination
 * manager. AttackEffect spawns the opening pillar effect at the attacker, and AttackInitialize
 * must run before Attack because frame and frameCnt are only set there.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using SkinnedModel;

namespace TormeBex
{
	/// <summary>
	/// 通常攻撃のクラス
	/// </summary>
	public class Attack_ID0004N : AttackBase
	{
		/// <summary>
		/// 攻撃のフレーム数
		/// </summary>
		private int frame;

		/// <summary>
		/// こうげき開始からのフレームカウンタ
		/// </summary>
		private int frameCnt;
		
		/// <summary>
		/// 攻撃エフェクトの位置
		/// </summary>
		private Vector3 attackEffectPosition = new Vector3(0f, 0f, 0f);

		/// <summary>
		/// 攻撃エフェクトの初期サイズ
		/// </summary>
		private Vector3 attackEffectScaleFrom = new Vector3(0f, 0f, 0f);

		/// <summary>
		/// 攻撃エフェクトの目標サイズ
		/// </summary>
		private Vector3 attackEffectScaleTo = new Vector3(75f, 200f, 75f);

		/// <summary>
		/// ダメージエフェクトの位置
		/// </summary>
		private Vector3 damageEffectPosition = new Vector3(0f, 0f, 0f);

		/// <summary>
		/// ダメージエフェクトの角度
		/// </summary>
		private Vector3 damageEffectRotation = new Vector3(0f, 0f, 0f);

		/// <summary>
		/// ダメージエフェクトの初期サイズ
		/// </summary>
		private Vector3 damageEffectScaleFrom = new Vector3(48f, 0f, 0f);

		/// <summary>
		/// ダメージエフェクトの目標サイズ
		/// </summary>
		private Vector3 damageEffectScaleTo = new Vector3(0f, 128f, 0f);

		/// <summary>
		/// ダメージ幅(Attack_ID0003Nが変える)
		/// </summary>
		protected int damageMin = 350;
		protected int damageMax = 550;
		
		/// <summary>
		/// Starts with no name and all 25 action-matrix entries set to 0.
		/// </summary>
		public Attack_ID0004N() : base()
		{	
			this.name = null;
			
			this.actionMatrix[ 0] = 0;
			this.actionMatrix[ 1] = 0;
			this.actionMatrix[ 2] = 0;
			this.actionMatrix[ 3] = 0;
			this.actionMatrix[ 4] = 0;
			this.actionMatrix[ 5] = 0;
			this.actionMatrix[ 6] = 0;
			this.actionMatrix[ 7] = 0;
			this.actionMatrix[ 8] = 0;
			this.actionMatrix[ 9] = 0;
			this.actionMatrix[10] = 0;
			this.actionMatrix[11] = 0;
			this.actionMatrix[12] = 0;
			this.actionMatrix[13] = 0;
			this.actionMatrix[14] = 0;
			this.actionMatrix[15] = 0;
			this.actionMatrix[16] = 0;
			this.actionMatrix[17] = 0;
			this.actionMatrix[18] = 0;
			this.actionMatrix[19] = 0;
			this.actionMatrix[20] = 0;
			this.actionMatrix[21] = 0;
			this.actionMatrix[22] = 0;
			this.actionMatrix[23] = 0;
			this.actionMatrix[24] = 0;
		}

		/// <summary>
		/// 攻撃開始時の初期化
		/// </summary>
		/// <param name="gameCore"></param>
		/// <param name="gameObjectAttackFrom"></param>
		/// <param name="gameObjectAttackTo"></param>
		public override void AttackInitialize
		(
			GameCore gameCore,
			GameObjectActor gameObjectAttackFrom,
			GameObjectActor gameObjectAttackTo
		)
		{
			int hitCount = gameObjectAttackFrom.GetAttackHitCount(gameCore, gameObjectAttackTo);
			
			// Ten frames per hit plus a fixed 120-frame tail: 3 hits give frame = 150, so Attack
			// deals hits at frameCnt 0, 10 and 20 and finishes at 150; 0 hits give exactly 120,
			// which is how Attack recognises a full guard.
			this.frame = hitCount * 10 + 120;
			this.frameCnt = 0;

			// A full guard is scored once here, at setup, while its on-screen display is raised by
			// Attack on the first frame.
			if (hitCount == 0)
			{
				gameCore.taskBattle.battleScore.OnPerfectGuard();
			}
		}
		
		/// <summary>
		/// 攻撃時の更新
		/// </summary>
		/// <param name="gameCore"></param>
		/// <param name="gameObjectAttackFrom"></param>
		/// <param name="gameObjectAttackTo"></param>
		/// <returns></returns>
		public override bool Attack(GameCore gameCore, GameObjectActor gameObjectAttackFrom, GameObjectActor gameObjectAttackTo)
		{
			// frame equals 120 only when hitCount was 0, so this branch fires once, on the first
			// call of a fully guarded attack.
			if ((this.frameCnt == 0) && (this.frame == 120))
			{
				// The guard is shown on the defender's side: a left attacker updates the
				// right-side manager and vice versa.
				if (gameObjectAttackFrom.actorPosition == ActorPosition.Left)
				{
					gameCore.taskBattle.combinationManagerRightSide.PerfectGuard(gameCore);
				}
				else
				{
					gameCore.taskBattle.combinationManagerLeftSide.PerfectGuard(gameCore);
				}
				PerfectGuardEffect(gameCore, gameObjectAttackTo);
			}
			else if ((this.frameCnt < (this.frame - 120)) && ((this.frameCnt % 10) == 0))
			{
				// Hit frames are multiples of 10 below frame - 120, which equals hitCount * 10, so
				// exactly hitCount hits happen; with 0 hits this range is empty.
				Damage(gameCore, gameObjectAttackFrom, gameObjectAttackTo, this.damageMin, this.damageMax);
				DamageEffect(gameCore, gameObjectAttackTo);
				gameObjectAttackTo.PostureRequest(ActorDrawPosture.Damage);
				gameObjectAttackTo.VibrationRequest(15);
				gameObjectAttackTo.Voice(gameCore, ActorVoice.Damage);
			}
			// Returns true on the call where frameCnt reaches frame, that is after frame + 1
			// calls; frameCnt is not advanced past frame, so any further call keeps returning
			// true.
			if (this.frameCnt == this.frame)
			{
				return true;
			}
			this.frameCnt++;
			return false;
		}

		/// <summary>
		/// 攻撃時の演出表示
		/// </summary>
		/// <param name="gameCore"></param>
		/// <param name="gameObjectAttackFrom"></param>
		public override void AttackEffect(GameCore gameCore, GameObjectActor gameObjectAttackFrom)
		{
			// The position is copied into a reused field; Vector3 is a struct, so Initialize
			// receives its own copy of the value.
			this.attackEffectPosition.X = gameObjectAttackFrom.position.X;
			this.attackEffectPosition.Y = gameObjectAttackFrom.position.Y;
			this.attackEffectPosition.Z = gameObjectAttackFrom.position.Z;
			
			// The effect object is taken from a cache held by the battle task and then added to
			// the battle task's effect list.
			GameObjectEffect_ID0003 gameObjectEffect = (GameObjectEffect_ID0003)gameCore.taskBattle.gameObjectCacheEffect_ID0003.Get();
			// Grows from zero to (75, 200, 75) with no rotation while its colour goes from
			// Vector4.One to Vector4.Zero.
			gameObjectEffect.Initialize
			(
				gameCore,
				this.attackEffectPosition,
				Vector3.Zero,
				this.attackEffectScaleFrom,
				this.attackEffectScaleTo,
				Vector4.One,
				Vector4.Zero,
				60,
				gameCore.texturePillarR
			);
			gameCore.taskBattle.arrayEffect.Add(gameObjectEffect);

			gameCore.taskBattle.audioManager.RequestPlay("se_attackstart");
		}
		
		/// <summary>
		/// ダメージエフェクトを表示する
		/// </summary>
		/// <param name="gameCore"></param>
		/// <param name="gameObjectAttackTo"></param>
		private void DamageEffect(GameCore gameCore, GameObjectActor gameObjectAttackTo)
		{
			GameObjectEffect_ID0001 gameObjectEffect = (GameObjectEffect_ID0001)gameCore.taskBattle.gameObjectCacheEffect_ID0001.Get();
			
			// Jitters the effect around the target with an exclusive upper bound, so X moves by
			// -25 to 24 and Y rises by 50 to 99; Z is offset by 0.1.
			this.damageEffectPosition.X = gameObjectAttackTo.position.X + gameCore.random.Next(-25, 25); 
			this.damageEffectPosition.Y = gameObjectAttackTo.position.Y + gameCore.random.Next(50, 100);
			this.damageEffectPosition.Z = gameObjectAttackTo.position.Z + 0.1f;
			
			this.damageEffectRotation.X = 0f;
			this.damageEffectRotation.Y = 0f;
			// Tilts each damage effect by a random 15 to 164 around Z.
			this.damageEffectRotation.Z = gameCore.random.Next(15, 165);
			
			// The scale fields are rewritten to their initial values on every call, so each damage
			// effect starts from the same 48-to-128 shape.
			this.damageEffectScaleFrom.X = 48f;
			this.damageEffectScaleFrom.Y = 0f;
			this.damageEffectScaleFrom.Z = 0f;
			
			this.damageEffectScaleTo.X = 0f;
			this.damageEffectScaleTo.Y = 128f;
			this.damageEffectScaleTo.Z = 0f;
			
			gameObjectEffect.Initialize
			(
				gameCore,
				this.damageEffectPosition,
				this.damageEffectRotation,
				this.damageEffectScaleFrom,
				this.damageEffectScaleTo,
				Vector4.One,
				Vector4.One,
				15,
				gameCore.textureEnergyballR
			);
			gameCore.taskBattle.arrayEffect.Add(gameObjectEffect);
			
			gameCore.taskBattle.audioManager.RequestPlay("se_attackhit");
		}
	}
}
