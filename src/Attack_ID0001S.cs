/*
 * Defines one attack that spawns four rings rising above the attacker and, frame by frame, lands
 * repeated hits on the target. AttackInitialize resets a 270-frame counter, then the caller
 * invokes Attack once per update until it returns true. During the first 150 frames, every tenth
 * frame deals damage, spawns a randomly offset damage effect through DamageEffect and reports the
 * damage to the battle score. The Vector3 fields are scratch values that both effect methods
 * rewrite before each use.
 */
using Microsoft.Xna.Framework;

namespace TormeBex
{
	/// <summary>
	/// 必殺技
	/// </summary>
	public class Attack_ID0001S : AttackBase
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public Attack_ID0001S()
		{
			// 名前を指定する
			name = "アイスフレアノクターン";

			// アクションマトリクスかどうか
			actionMatrix[0] = 0;
			// Together with index 0 above, every index from 0 to 24 is written as 0, so all 25
			// entries of this attack's matrix are cleared.
			actionMatrix[1] = 0;
			actionMatrix[2] = 0;
			actionMatrix[3] = 0;
			actionMatrix[4] = 0;
			actionMatrix[5] = 0;
			actionMatrix[6] = 0;
			actionMatrix[7] = 0;
			actionMatrix[8] = 0;
			actionMatrix[9] = 0;
			actionMatrix[10] = 0;
			actionMatrix[11] = 0;
			actionMatrix[12] = 0;
			actionMatrix[13] = 0;
			actionMatrix[14] = 0;
			actionMatrix[15] = 0;
			actionMatrix[16] = 0;
			actionMatrix[17] = 0;
			actionMatrix[18] = 0;
			actionMatrix[19] = 0;
			actionMatrix[20] = 0;
			actionMatrix[21] = 0;
			actionMatrix[22] = 0;
			actionMatrix[23] = 0;
			actionMatrix[24] = 0;
		}

		/// <summary>
		/// フレームを取得する
		/// </summary>
		int frame;

		/// <summary>
		/// フレームカウンターを取得する
		/// </summary>
		int frameCnt;

		/// <summary>
		/// 攻撃のエフェクトの始点位置を取得する
		/// </summary>
		Vector3 attackEffectPositionFrom = new Vector3(0.0f, 0.0f, 0.0f);

		/// <summary>
		/// 攻撃のエフェクトの終点位置を取得する
		/// </summary>
		Vector3 attackEffectPositionTo = new Vector3(0.0f, 0.0f, 0.0f);

		/// <summary>
		/// 攻撃のエフェクトの始点回転を取得する
		/// </summary>
		Vector3 attackEffectRotationFrom = new Vector3(0.0f, 0.0f, 0.0f);

		/// <summary>
		/// 攻撃のエフェクトの終点回転を取得する
		/// </summary>
		Vector3 attackEffectRotationTo = new Vector3(0.0f, 360.0f, 0.0f);

		/// <summary>
		/// 攻撃のエフェクトの拡大率を取得する
		/// </summary>
		Vector3 attackEffectScale = new Vector3(100.0f, 1.0f, 100.0f);

		/// <summary>
		/// ダメージのエフェクトの位置を取得する
		/// </summary>
		Vector3 damageEffectPosition = new Vector3(0.0f, 0.0f, 0.0f);

		/// <summary>
		/// ダメージのエフェクトの拡大率を取得する
		/// </summary>
		Vector3 damageEffectScale = new Vector3(128.0f, 128.0f, 0.0f);

		/// <summary>
		/// 攻撃
		/// </summary>
		public override void AttackInitialize(GameCore gameCore, GameObjectActor gameObjectAttackFrom, GameObjectActor gameObjectAttackTo)
		{
			// フレームを作成する
			frame = 270;
			// Resetting the counter here lets the same instance run again for a later attack,
			// since frameCnt otherwise keeps its final value of 270.
			frameCnt = 0;
		}

		/// <summary>
		/// 攻撃の更新
		/// </summary>
		/// <returns>処理を終了すればtrueを返す</returns>
		public override bool Attack(GameCore gameCore, GameObjectActor gameObjectAttackFrom, GameObjectActor gameObjectAttackTo)
		{
			// フレームが短い時間でダメージを与える
			if (frameCnt < frame - 120 && frameCnt % 10 == 0)
			{
				// ダメージを与える
				int damage = Damage(gameCore, gameObjectAttackFrom, gameObjectAttackTo, 170, 200);

				// ダメージエフェクトを作成する
				DamageEffect(gameCore, gameObjectAttackTo);

				// 被弾状態を代入する
				gameObjectAttackTo.PostureRequest(ActorDrawPosture.Damage);

				// 振動通知を代入する
				gameObjectAttackTo.VibrationRequest(15);

				// 声を変更する
				gameObjectAttackTo.Voice(gameCore, ActorVoice.Damage);

				// ダメージ処理
				gameCore.taskBattle.battleScore.OnAttack(damage);
			}

			// フレーム数が終了で分岐する
			if (frameCnt == frame)
			{
				// The counter is not advanced on this path, so with frame 270 only the 271st call
				// after AttackInitialize, the one that sees frameCnt 270, returns true.
				return true;
			}

			// フレームを更新する
			frameCnt++;

			// False makes the caller call again on the next update; hits land when frameCnt is
			// below 150 and a multiple of 10, that is at 0, 10, ..., 140, giving 15 hits.
			return false;
		}

		/// <summary>
		/// 攻撃エフェクトを作成する
		/// </summary>
		public override void AttackEffect(GameCore gameCore, GameObjectActor gameObjectAttackFrom)
		{
			// 攻撃基準位置数の数だけエフェクトを作成する
			for (int i = 0; i < 4; i++)
			{
				// 位置を作成する
				attackEffectPositionFrom.X = gameObjectAttackFrom.position.X;
				// Every ring starts 1 unit above the attacker; start and end share X and Z, and
				// only the end height varies.
				attackEffectPositionFrom.Y = gameObjectAttackFrom.position.Y + 1.0f;
				attackEffectPositionFrom.Z = gameObjectAttackFrom.position.Z;
				attackEffectPositionTo.X = gameObjectAttackFrom.position.X;
				// The end height climbs by 100 per ring: i = 0 ends at the start height itself,
				// while i = 3 ends at Y + 301.
				attackEffectPositionTo.Y = gameObjectAttackFrom.position.Y + 1.0f + (i * 100);
				// Vector3 is a value type passed without ref, so Initialize receives copies, and
				// rewriting these fields on the next pass leaves rings already created unchanged.
				attackEffectPositionTo.Z = gameObjectAttackFrom.position.Z;

				// ゲームオブジェクトエフェクト_ID0004を作成する
				GameObjectEffect_ID0004 gameObjectEffect_ID0004 = (GameObjectEffect_ID0004)(gameCore.taskBattle.gameObjectCacheEffect_ID0004.Get());

				// 始点位置,終点位置,角度,色,表示時間,テクスチャアドレスを渡して初期化を行う
				gameObjectEffect_ID0004.Initialize(gameCore, attackEffectPositionFrom, attackEffectPositionTo, attackEffectRotationFrom, attackEffectRotationTo, attackEffectScale, Vector4.One, Vector4.Zero, 120, gameCore.textureMagiccircleB);

				// ゲームオブジェクトエフェクト_ID0004をエフェクト管理用の配列に追加する
				gameCore.taskBattle.arrayEffect.Add(gameObjectEffect_ID0004);
			}

			// 音を再生する
			gameCore.taskBattle.audioManager.RequestPlay("se_attackstart");
		}

		/// <summary>
		/// ダメージエフェクトを作成する
		/// </summary>
		void DamageEffect(GameCore gameCore, GameObjectActor gameObjectAttackTo)
		{
			// ゲームオブジェクトエフェクト_ID0000を作成する
			GameObjectEffect_ID0000 gameObjectEffect_ID0000 = (GameObjectEffect_ID0000)(gameCore.taskBattle.gameObjectCacheEffect_ID0000.Get());

			// エフェクトを表示する位置を作る
			damageEffectPosition.X = gameObjectAttackTo.position.X + gameCore.random.Next(-40, 40);
			// Random.Next excludes its upper bound, so the X offset runs from -40 to 39 and the Y
			// offset from 35 to 114 around the target.
			damageEffectPosition.Y = gameObjectAttackTo.position.Y + gameCore.random.Next(35, 115);
			// The 0.1 Z offset keeps the effect from sharing the target's exact Z.
			damageEffectPosition.Z = gameObjectAttackTo.position.Z + 0.1f;

			// 初期化を行う
			gameObjectEffect_ID0000.Initialize(gameCore, damageEffectPosition, damageEffectScale, 0.0f, 0.0f, 120, gameCore.textureVolumeRenderingFlameB);

			// ゲームオブジェクトエフェクト_ID0000をエフェクト管理用の配列に追加する
			gameCore.taskBattle.arrayEffect.Add(gameObjectEffect_ID0000);

			// 音を再生する
			gameCore.taskBattle.audioManager.RequestPlay("se_iceflarenocturne");
		}
	}
}
