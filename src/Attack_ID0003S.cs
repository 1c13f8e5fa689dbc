/*
 * Runs a fixed 360-frame attack in three stages keyed to frameCnt. At frame 0, Attack spawns eight
 * rotating spell effects on the target. At frame 120 it lands the first hit with a cross of energy
 * effects and a growing pillar. At frame 240 it lands the second hit with sixteen randomly placed
 * effects, camera vibration and a longer controller vibration. Each stage has its own DamageEffect
 * method and sound, and AttackEffect separately places four magic circles around the attacker. The
 * Vector3 fields are scratch space shared by all the effect methods, so each method sets the
 * components it relies on before use.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace TormeBex {
public class Attack_ID0003S : AttackBase {

	/// <summary>
	/// Fixed at 360 by AttackInitialize; Attack returns true when frameCnt reaches it.
	/// </summary>
	int frame;
	/// <summary>
	/// Counts Attack calls; the stage checks in Attack compare it with 0, 120 and 240.
	/// </summary>
	int frameCnt;

	/// <summary>
	/// All scratch vectors below start at zero and are filled in by the effect methods before each
	/// use.
	/// </summary>
	Vector3 attackEffectPositionFrom = new Vector3(0.0f, 0.0f, 0.0f);
	Vector3 attackEffectPositionTo = new Vector3(0.0f, 0.0f, 0.0f);
	Vector3 attackEffectRotationFrom = new Vector3(0.0f, 0.0f, 0.0f);
	Vector3 attackEffectRotationTo = new Vector3(0.0f, 0.0f, 0.0f);
	Vector3 attackEffectScale = new Vector3(0.0f, 0.0f, 0.0f);

	Vector3 damageEffectPosition = new Vector3(0.0f, 0.0f, 0.0f);
	Vector3 damageEffectRotationFrom = new Vector3(0.0f, 0.0f, 0.0f);
	Vector3 damageEffectRotationTo = new Vector3(0.0f, 0.0f, 0.0f);
	Vector3 damageEffectScaleFrom = new Vector3(0.0f, 0.0f, 0.0f);
	Vector3 damageEffectScaleTo = new Vector3(0.0f, 0.0f, 0.0f);

	//*********************************************************
	//*	コンストラクタ
	//*********************************************************
	public Attack_ID0003S() {

		//*****************
		//*	アタック情報
		//*****************
		name = "グランドクロスシンフォニー";

		//*****************
		//*	行動パターン
		//*****************

		actionMatrix[0] = 1;
		// The entries set to 1 are indices 0, 4, 6, 8, 12, 16, 18, 20 and 24, nine of 25; read as
		// five rows of five, they lie on both diagonals.
		actionMatrix[1] = 0;
		actionMatrix[2] = 0;
		actionMatrix[3] = 0;
		actionMatrix[4] = 1;
		actionMatrix[5] = 0;
		actionMatrix[6] = 1;
		actionMatrix[7] = 0;
		actionMatrix[8] = 1;
		actionMatrix[9] = 0;
		actionMatrix[10] = 0;
		actionMatrix[11] = 0;
		actionMatrix[12] = 1;
		actionMatrix[13] = 0;
		actionMatrix[14] = 0;
		actionMatrix[15] = 0;
		actionMatrix[16] = 1;
		actionMatrix[17] = 0;
		actionMatrix[18] = 1;
		actionMatrix[19] = 0;
		actionMatrix[20] = 1;
		actionMatrix[21] = 0;
		actionMatrix[22] = 0;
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

		// No randomness here, so every use lasts exactly 361 Attack calls.
		frame = 360;
		frameCnt = 0;
	}

	//*********************************************************
	//*	アタック
	//*********************************************************
	public override bool Attack(
		GameCore gameCore,
		GameObjectActor gameObjectAttackFrom,
		GameObjectActor gameObjectAttackTo) {

		// Each branch matches a single frameCnt value and only one branch can run per call, so
		// each stage runs exactly once per use, provided AttackInitialize has reset frameCnt to 0.
		// The opening stage deals no damage; it only spawns effects.
		if (frameCnt == 0) {
			//*****************
			//*	アタックエフェクト作成
			//*****************
			DamageEffect1(
				gameCore,
				gameObjectAttackTo);
		} else if (frameCnt == 120) {

			// Both hits pass the same pair of values to Damage, so the score receives two separate
			// Damage results, one from each hit.
			int damage = Damage(
				gameCore,
				gameObjectAttackFrom,
				gameObjectAttackTo,
				3500,
				4000);

			//*****************
			//*	ダメージされ状態リクエスト
			//*****************
			gameObjectAttackTo.PostureRequest(ActorDrawPosture.Damage);

			//*****************
			//*	バイブレーションリクエスト
			//*****************
			gameObjectAttackTo.VibrationRequest(15);

			//*****************
			//*	音声再生
			//*****************
			gameObjectAttackTo.Voice(
				gameCore,
				ActorVoice.Damage);

			//*****************
			//*	ダメージ報告
			//*****************
			gameCore.taskBattle.battleScore.OnAttack(damage);

			//*****************
			//*	アタックエフェクト作成
			//*****************
			DamageEffect2(
				gameCore,
				gameObjectAttackTo);

			//*****************
			//*	バイブ
			//*****************
			gameCore.taskBattle.inputManager.Vibration(0.2f, 0.2f, 60);
		} else if (frameCnt == 240) {
			// The second hit repeats the first hit's reaction steps and adds a camera vibration.
			// Its controller vibration call takes 0.75, 0.75, 120, where the first hit's took 0.2,
			// 0.2, 60.
			int damage = Damage(
				gameCore,
				gameObjectAttackFrom,
				gameObjectAttackTo,
				3500,
				4000);

			//*****************
			//*	ダメージされ状態リクエスト
			//*****************
			gameObjectAttackTo.PostureRequest(ActorDrawPosture.Damage);

			//*****************
			//*	バイブレーションリクエスト
			//*****************
			gameObjectAttackTo.VibrationRequest(15);

			//*****************
			//*	音声再生
			//*****************
			gameObjectAttackTo.Voice(
				gameCore,
				ActorVoice.Damage);

			//*****************
			//*	カメラ振動
			//*****************
			gameCore.taskBattle.cameraManager.Vibration(120, 25.0f);

			//*****************
			//*	ダメージ報告
			//*****************
			gameCore.taskBattle.battleScore.OnAttack(damage);

			//*****************
			//*	アタックエフェクト作成
			//*****************
			DamageEffect3(
				gameCore,
				gameObjectAttackTo);

			//*****************
			//*	バイブ
			//*****************
			gameCore.taskBattle.inputManager.Vibration(0.75f, 0.75f, 120);
		}

		// Returns true on the 361st call, 120 frames after the second hit; frameCnt then stays at
		// 360, so later calls also return true.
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
			// Rotation and scale are written on every pass because these fields start at zero. The
			// four resulting effects start just above the attacker and end 0, 100, 200 and 300
			// units higher.
			for (int cnt = 0; cnt < 4; cnt ++) {
				attackEffectPositionFrom.X = gameObjectAttackFrom.position.X;
				attackEffectPositionFrom.Y = gameObjectAttackFrom.position.Y + 1.0f;
				attackEffectPositionFrom.Z = gameObjectAttackFrom.position.Z;
				attackEffectPositionTo.X = gameObjectAttackFrom.position.X;
				attackEffectPositionTo.Y = gameObjectAttackFrom.position.Y + 1.0f + cnt * 100;
				attackEffectPositionTo.Z = gameObjectAttackFrom.position.Z;
				attackEffectRotationFrom.X = 0.0f;
				attackEffectRotationFrom.Y = 0.0f;
				attackEffectRotationFrom.Z = 0.0f;
				attackEffectRotationTo.X = 0.0f;
				attackEffectRotationTo.Y = 360.0f;
				attackEffectRotationTo.Z = 0.0f;
				attackEffectScale.X = 100.0f;
				attackEffectScale.Y = 1.0f;
				attackEffectScale.Z = 100.0f;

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
					gameCore.textureMagiccircleY);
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
	void DamageEffect1(
		GameCore gameCore,
		GameObjectActor gameObjectAttackTo) {

		{
			GameObjectEffect_ID0005 obj;
			for (int cnt = 0; cnt < 4; cnt ++) {
				obj = (GameObjectEffect_ID0005)gameCore.taskBattle.gameObjectCacheEffect_ID0005.Get();
				damageEffectPosition.X = gameObjectAttackTo.position.X;
				// Gives four heights above the target, 0, 75, 150 and 225, with two effects at
				// each height.
				damageEffectPosition.Y = gameObjectAttackTo.position.Y + cnt * 75;
				damageEffectPosition.Z = gameObjectAttackTo.position.Z;
				damageEffectScaleFrom.X = 100.0f;
				damageEffectScaleFrom.Y = 15.0f;
				damageEffectScaleFrom.Z = 100.0f;
				damageEffectRotationFrom.X = 0.0f;
				damageEffectRotationFrom.Y = 0.0f;
				// Resetting Z to 20 on each pass is required, because the second effect of the
				// previous pass left it at -20.
				damageEffectRotationFrom.Z = 20.0f;
				damageEffectRotationTo.X = 0.0f;
				// The Y rotation runs to 1620, which is 4.5 times the 360 used by the magic
				// circles.
				damageEffectRotationTo.Y = 1620.0f;
				damageEffectRotationTo.Z = 20.0f;

				obj.Initialize(
					gameCore,
					damageEffectPosition,
					damageEffectRotationFrom,
					damageEffectRotationTo,
					damageEffectScaleFrom,
					Vector4.One,
					Vector4.Zero,
					540,
					gameCore.textureMagicspellB);
				gameCore.taskBattle.arrayEffect.Add(obj);

				obj = (GameObjectEffect_ID0005)gameCore.taskBattle.gameObjectCacheEffect_ID0005.Get();
				// Only the Z tilt changes for the second effect; position, scale and Y rotation
				// carry over from the first, giving a pair tilted +20 and -20.
				damageEffectRotationFrom.Z = -20.0f;
				damageEffectRotationTo.Z = -20.0f;

				obj.Initialize(
					gameCore,
					damageEffectPosition,
					damageEffectRotationFrom,
					damageEffectRotationTo,
					damageEffectScaleFrom,
					Vector4.One,
					Vector4.Zero,
					540,
					gameCore.textureMagicspellB);
				gameCore.taskBattle.arrayEffect.Add(obj);
			}
		}

		// Each of the three stages requests its own numbered sound, one request per stage.
		gameCore.taskBattle.audioManager.RequestPlay(
			"se_grandcrosssymphony_1");
	}

	//*********************************************************
	//*	ダメージエフェクト
	//*********************************************************
	void DamageEffect2(
		GameCore gameCore,
		GameObjectActor gameObjectAttackTo) {

		GameObjectEffect_ID0001 obj;

		// 横
		obj = (GameObjectEffect_ID0001)gameCore.taskBattle.gameObjectCacheEffect_ID0001.Get();
		// Both cross effects share this position and scale; only the Z rotation differs, 0 for the
		// first and 90 for the second.
		damageEffectPosition.X = gameObjectAttackTo.position.X;
		damageEffectPosition.Y = gameObjectAttackTo.position.Y + 75.0f;
		damageEffectPosition.Z = gameObjectAttackTo.position.Z + 0.1f;
		damageEffectScaleFrom.X = 64.0f;
		damageEffectScaleFrom.Y = 0.0f;
		damageEffectScaleFrom.Z = 0.0f;
		damageEffectScaleTo.X = 0.0f;
		damageEffectScaleTo.Y = 384.0f;
		damageEffectScaleTo.Z = 0.0f;
		damageEffectRotationFrom.X = 0.0f;
		damageEffectRotationFrom.Y = 0.0f;
		damageEffectRotationFrom.Z = 0.0f;

		obj.Initialize(
			gameCore,
			damageEffectPosition,
			damageEffectRotationFrom,
			damageEffectScaleFrom,
			damageEffectScaleTo,
			Vector4.One,
			Vector4.One,
			30,
			gameCore.textureEnergyballR);
		gameCore.taskBattle.arrayEffect.Add(obj);

		// 縦
		obj = (GameObjectEffect_ID0001)gameCore.taskBattle.gameObjectCacheEffect_ID0001.Get();
		damageEffectRotationFrom.X = 0.0f;
		damageEffectRotationFrom.Y = 0.0f;
		damageEffectRotationFrom.Z = 90.0f;

		obj.Initialize(
			gameCore,
			damageEffectPosition,
			damageEffectRotationFrom,
			damageEffectScaleFrom,
			damageEffectScaleTo,
			Vector4.One,
			Vector4.One,
			30,
			gameCore.textureEnergyballR);
		gameCore.taskBattle.arrayEffect.Add(obj);

		// 下
		damageEffectPosition.X = gameObjectAttackTo.position.X;
		damageEffectPosition.Y = gameObjectAttackTo.position.Y;
		damageEffectPosition.Z = gameObjectAttackTo.position.Z;
		damageEffectScaleFrom.X = 50.0f;
		damageEffectScaleFrom.Y = 0.0f;
		damageEffectScaleFrom.Z = 50.0f;
		// Scale keeps 50 on X and Z and changes only on Y, from 0 to 300.
		damageEffectScaleTo.X = 50.0f;
		damageEffectScaleTo.Y = 300.0f;
		damageEffectScaleTo.Z = 50.0f;

		// The pillar uses a third effect type and cache, and it is given a zero rotation directly
		// rather than the shared rotation vector.
		GameObjectEffect_ID0003 pillarEffect = (GameObjectEffect_ID0003)gameCore.taskBattle.gameObjectCacheEffect_ID0003.Get();
		pillarEffect.Initialize(
			gameCore,
			damageEffectPosition,
			Vector3.Zero,
			damageEffectScaleFrom,
			damageEffectScaleTo,
			Vector4.One,
			Vector4.Zero,
			60,
			gameCore.texturePillarB);
		gameCore.taskBattle.arrayEffect.Add(pillarEffect);

		gameCore.taskBattle.audioManager.RequestPlay(
			"se_grandcrosssymphony_2");
	}

	//*********************************************************
	//*	ダメージエフェクト
	//*********************************************************
	void DamageEffect3(
		GameCore gameCore,
		GameObjectActor gameObjectAttackTo) {

		{
			GameObjectEffect_ID0000 obj;
			// Sixteen effects, each placed at a fresh random offset of -40 to 39 on X and 35 to
			// 114 on Y from the target.
			for (int cnt = 0; cnt < 16; cnt ++) {
				obj = (GameObjectEffect_ID0000)gameCore.taskBattle.gameObjectCacheEffect_ID0000.Get();
				damageEffectPosition.X = gameObjectAttackTo.position.X + gameCore.random.Next(-40, 40);
				damageEffectPosition.Y = gameObjectAttackTo.position.Y + gameCore.random.Next(35, 115);
				damageEffectPosition.Z = gameObjectAttackTo.position.Z + 0.1f;
				damageEffectScaleFrom.X = 128.0f;
				damageEffectScaleFrom.Y = 128.0f;
				damageEffectScaleFrom.Z = 1.0f;

				// 360 * cnt / 16 uses integer division, giving 0, 22, 45, 67 and so on up to 337
				// for cnt 15. The next argument is a random value from 0.5 to 0.9995, and the one
				// after it is a random integer from 180 to 239.
				obj.Initialize(
					gameCore,
					damageEffectPosition,
					damageEffectScaleFrom,
					360 * cnt / 16,
					gameCore.random.Next(0, 1000) / 1000.0f * 0.5f + 0.5f,
					gameCore.random.Next(180, 240),
					gameCore.textureVolumeRenderingFlameG);
				gameCore.taskBattle.arrayEffect.Add(obj);
			}
		}

		gameCore.taskBattle.audioManager.RequestPlay(
			"se_grandcrosssymphony_3");
	}
}
}
