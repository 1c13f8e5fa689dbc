/*
 * Runs a multi-hit attack one frame per Attack call. AttackInitialize picks a random hit count and
 * sizes the frame budget from it, and it must run first because it resets the counters. Attack
 * then lands a hit every fifth frame until the hits run out, and returns true after a further 120
 * quiet frames. Each hit spawns a randomly placed effect with its sound, puts the target into its
 * damage posture with voice and vibration, and reports the damage to the battle score.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace TormeBex {
public class Attack_ID0002S : AttackBase {

	/// <summary>
	/// Number of hits for one use of the attack, 50 to 59, chosen in AttackInitialize.
	/// </summary>
	int attackTime;
	/// <summary>
	/// Value of frameCnt at which Attack reports completion: five frames per hit plus 120 trailing
	/// frames.
	/// </summary>
	int frame;
	/// <summary>
	/// Counts Attack calls since AttackInitialize and stops advancing once it equals frame.
	/// </summary>
	int frameCnt;

	/// <summary>
	/// Scratch vectors for AttackEffect; only the two positions are rewritten per effect, while
	/// both rotations and the scale keep these initial values.
	/// </summary>
	Vector3 attackEffectPositionFrom = new Vector3(0.0f, 0.0f, 0.0f);
	Vector3 attackEffectPositionTo = new Vector3(0.0f, 0.0f, 0.0f);
	Vector3 attackEffectRotationFrom = new Vector3(0.0f, 0.0f, 0.0f);
	Vector3 attackEffectRotationTo = new Vector3(0.0f, 360.0f, 0.0f);
	Vector3 attackEffectScale = new Vector3(100.0f, 1.0f, 100.0f);

	Vector3 damageEffectPosition = new Vector3(0.0f, 0.0f, 0.0f);
	Vector3 damageEffectRotation = new Vector3(0.0f, 0.0f, 0.0f);
	Vector3 damageEffectScaleFrom = new Vector3(24.0f, 0.0f, 0.0f);
	Vector3 damageEffectScaleTo = new Vector3(0.0f, 256.0f, 0.0f);

	//*********************************************************
	//*	コンストラクタ
	//*********************************************************
	public Attack_ID0002S() {

		//*****************
		//*	アタック情報
		//*****************
		name = "ハーモニースラッシュ";

		//*****************
		//*	行動パターン
		//*****************

		actionMatrix[0] = 1;
		// Entries alternate 1 and 0, so the 13 even indices of the 25 are 1; read as five rows of
		// five, they form a checkerboard.
		actionMatrix[1] = 0;
		actionMatrix[2] = 1;
		actionMatrix[3] = 0;
		actionMatrix[4] = 1;
		actionMatrix[5] = 0;
		actionMatrix[6] = 1;
		actionMatrix[7] = 0;
		actionMatrix[8] = 1;
		actionMatrix[9] = 0;
		actionMatrix[10] = 1;
		actionMatrix[11] = 0;
		actionMatrix[12] = 1;
		actionMatrix[13] = 0;
		actionMatrix[14] = 1;
		actionMatrix[15] = 0;
		actionMatrix[16] = 1;
		actionMatrix[17] = 0;
		actionMatrix[18] = 1;
		actionMatrix[19] = 0;
		actionMatrix[20] = 1;
		actionMatrix[21] = 0;
		actionMatrix[22] = 1;
		actionMatrix[23] = 0;
		actionMatrix[24] = 1;
	}

	//*********************************************************
	//*	初期化
	//*********************************************************
	public override void AttackInitialize(
		GameCore gameCore,
		GameObjectActor gameObjectAttackFrom,
		GameObjectActor gameObjectAttackTo) {

		// Next's upper bound is exclusive, so this yields 50 to 59.
		attackTime = gameCore.random.Next(50, 60);

		// Example: attackTime 55 gives frame 395, and the first 275 of those frames carry hits.
		frame = attackTime * 5 + 120;
		frameCnt = 0;
	}

	//*********************************************************
	//*	アタック
	//*********************************************************
	public override bool Attack(
		GameCore gameCore,
		GameObjectActor gameObjectAttackFrom,
		GameObjectActor gameObjectAttackTo) {

		// frame - 120 equals attackTime * 5, so hits land at frameCnt 0, 5, 10 and so on up to
		// (attackTime - 1) * 5; with attackTime 55 that makes 55 hits, the last at frameCnt 270.
		if (frameCnt < (frame - 120) &&
			(frameCnt % 5) == 0)
			{
			int damage = Damage(
				gameCore,
				gameObjectAttackFrom,
				gameObjectAttackTo,
				50,
				65);

			//*****************
			//*	アタックエフェクト作成
			//*****************
			DamageEffect(
				gameCore,
				gameObjectAttackTo);

			//*****************
			//*	ダメージされ状態リクエスト
			//*****************
			gameObjectAttackTo.PostureRequest(ActorDrawPosture.Damage);

			//*****************
			//*	音声再生
			//*****************
			gameObjectAttackTo.Voice(
				gameCore,
				ActorVoice.Damage);

			//*****************
			//*	バイブレーションリクエスト
			//*****************
			gameObjectAttackTo.VibrationRequest(15);

			//*****************
			//*	ダメージ報告
			//*****************
			gameCore.taskBattle.battleScore.OnAttack(damage);
			}

		// Tested before the increment, so the method returns true on call frame + 1 (call 396 for
		// frame 395), and every later call also returns true because frameCnt no longer moves.
		if (frameCnt == frame) {
			return true;
		}

		frameCnt ++;
		return false;
	}

	//*********************************************************
	//*	アタックエフェクト
	//*********************************************************
	public override void AttackEffect(
		GameCore gameCore,
		GameObjectActor gameObjectAttackFrom) {

		//*****************
		//*	常設エフェクト
		//*****************
		{
			GameObjectEffect_ID0004 obj;
			// The four effects share a start just above the attacker and end 0, 100, 200 and 300
			// units higher, with the Y rotation going from 0 to 360.
			for (int cnt = 0; cnt < 4; cnt ++) {
				attackEffectPositionFrom.X = gameObjectAttackFrom.position.X;
				attackEffectPositionFrom.Y = gameObjectAttackFrom.position.Y + 1.0f;
				attackEffectPositionFrom.Z = gameObjectAttackFrom.position.Z;
				attackEffectPositionTo.X = gameObjectAttackFrom.position.X;
				attackEffectPositionTo.Y = gameObjectAttackFrom.position.Y + 1.0f + cnt * 100;
				attackEffectPositionTo.Z = gameObjectAttackFrom.position.Z;

				obj = (GameObjectEffect_ID0004)gameCore.taskBattle.gameObjectCacheEffect_ID0004.Get();
				obj.Initialize(
					gameCore,
					attackEffectPositionFrom,
					attackEffectPositionTo,
					attackEffectRotationFrom,
					attackEffectRotationTo,
					attackEffectScale,
					Vector4.One,
					Vector4.Zero,
					120,
					gameCore.textureMagiccircleG);
				gameCore.taskBattle.arrayEffect.Add(obj);
			}
		}

		//*****************
		//*	オープニングSE
		//*****************
		gameCore.taskBattle.audioManager.RequestPlay(
			"se_attackstart");
	}

	//*********************************************************
	//*	ダメージエフェクト
	//*********************************************************
	void DamageEffect(
		GameCore gameCore,
		GameObjectActor gameObjectAttackTo) {

		GameObjectEffect_ID0001 obj = (GameObjectEffect_ID0001)gameCore.taskBattle.gameObjectCacheEffect_ID0001.Get();

		// The effect lands 25 units left to 24 right of the target and 50 to 99 units above it,
		// offset by 0.1 on Z.
		damageEffectPosition.X = gameObjectAttackTo.position.X + gameCore.random.Next(-25, 25);
		damageEffectPosition.Y = gameObjectAttackTo.position.Y + gameCore.random.Next(50, 100);
		damageEffectPosition.Z = gameObjectAttackTo.position.Z + 0.1f;

		damageEffectScaleFrom.X = 24.0f;
		damageEffectScaleFrom.Y = 0.0f;
		damageEffectScaleFrom.Z = 0.0f;
		damageEffectScaleTo.X = 0.0f;
		damageEffectScaleTo.Y = 256.0f;
		damageEffectScaleTo.Z = 0.0f;
		damageEffectRotation.X = 0.0f;
		damageEffectRotation.Y = 0.0f;
		damageEffectRotation.Z = 90.0f;

		obj.Initialize(
			gameCore,
			damageEffectPosition,
			damageEffectRotation,
			damageEffectScaleFrom,
			damageEffectScaleTo,
			Vector4.One,
			Vector4.One,
			15,
			gameCore.textureEnergyballG);
		gameCore.taskBattle.arrayEffect.Add(obj);

		// Requested once per hit, so a 55-hit attack requests this sound 55 times.
		gameCore.taskBattle.audioManager.RequestPlay(
			"se_harmonyslash");
	}
}
}
