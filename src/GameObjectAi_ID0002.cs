/*
 * Defines an actor whose only attack is the normal attack attack_ID0003N; all four special attacks
 * are empty. It uses the same character-1 models, skinning, materials, animations and cut-in
 * texture as GameObjectAi_ID0001, and the same random action-pattern logic. ActionInitialize marks
 * a random set of slots in actionMatrix, Action finishes at once, and Voice plays nothing, so hits
 * on this actor make no voice sound.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace TormeBex {
public class GameObjectAi_ID0002 : GameObjectActor {

	//*********************************************************
	//*	コンストラクタ
	//*********************************************************
	public GameObjectAi_ID0002(
		GameCore gameCore,
		string name,
		ActorPosition actorPosition) : base(gameCore, name, actorPosition) {

		pointerDisp = false;

		// The normal attack is the only binding that differs from GameObjectAi_ID0001; the object
		// comes from taskBattle and is shared by any actor that assigns it.
		normalAttack = gameCore.taskBattle.attack_ID0003N;
		specialAttack[(int)AttackAttribute.Left] = null;
		specialAttack[(int)AttackAttribute.Top] = null;
		specialAttack[(int)AttackAttribute.Right] = null;
		specialAttack[(int)AttackAttribute.Bottom] = null;

		cutin = gameCore.textureSpecialAttack_1;

		//********************
		//*	モデル設定
		//********************
		model[(int)ActorDrawPosture.Normal] = gameCore.modelCharacter1_0;
		model[(int)ActorDrawPosture.Attack] = gameCore.modelCharacter1_1;
		model[(int)ActorDrawPosture.Damage] = gameCore.modelCharacter1_2;
		model[(int)ActorDrawPosture.Dead] = gameCore.modelCharacter1_3;

		//********************
		//*	スキニング
		//********************
		skinning[(int)ActorDrawPosture.Normal] = gameCore.skinningCharacter1_0;
		skinning[(int)ActorDrawPosture.Attack] = gameCore.skinningCharacter1_1;
		skinning[(int)ActorDrawPosture.Damage] = gameCore.skinningCharacter1_2;
		skinning[(int)ActorDrawPosture.Dead] = gameCore.skinningCharacter1_3;

		//********************
		//*	マテリアル設定
		//********************
		materialSet[(int)ActorDrawPosture.Normal] = gameCore.materialCharacter1_0;
		materialSet[(int)ActorDrawPosture.Attack] = gameCore.materialCharacter1_1;
		materialSet[(int)ActorDrawPosture.Damage] = gameCore.materialCharacter1_2;
		materialSet[(int)ActorDrawPosture.Dead] = gameCore.materialCharacter1_3;

		animationPlayer[(int)ActorDrawPosture.Normal] = gameCore.animationCharacter1_0;
		animationPlayer[(int)ActorDrawPosture.Attack] = gameCore.animationCharacter1_1;
		animationPlayer[(int)ActorDrawPosture.Damage] = gameCore.animationCharacter1_2;
		animationPlayer[(int)ActorDrawPosture.Dead] = gameCore.animationCharacter1_3;

		// Selects the Normal posture only after all four posture arrays are filled.
		PostureRequest(ActorDrawPosture.Normal);
	}

	//*********************************************************
	//*	行動入力初期化
	//*********************************************************
	public override void CommandInitialize(
		GameCore gameCore) {

		uiCommand = 0;
	}

	//*********************************************************
	//*	アクション初期化
	//*********************************************************
	public override void ActionInitialize(
		GameCore gameCore,
		bool attack) {

		int no;
		int setValue;
		int clearValue;
		int cnt;
		bool set;
		int setCount;
		int index;

		// Both branches end with 15 ones and 10 zeros among indices 0 to 24: an attack sets 15 of
		// 25 zeros to 1, and otherwise 10 of 25 ones are cleared to 0.
		if (attack) {
			setValue = 1;
			clearValue = 0;
			setCount = 15;
		} else {
			setValue = 0;
			clearValue = 1;
			setCount = 10;
		}

		// Every slot of actionMatrix is filled first; any of them can be drawn below.
		for (no = 0; no < actionMatrix.Length; no ++) {
			actionMatrix[no] = clearValue;
		}

		// Each pass keeps retrying until it finds a slot not yet flipped, so setCount must stay at
		// or below 25 or the loop never ends.
		for (cnt = 0; cnt < setCount; cnt ++) {
		    set = false;
			do {
			    // Next(0, 25) gives 0 to 24.
			    index = gameCore.random.Next(0, 25);
				if (actionMatrix[index] == clearValue) {
					actionMatrix[index] = setValue;
					set = true;
				}
			} while (!set);
		}
	}

	//*********************************************************
	//*	アクション
	//*********************************************************
	public override bool Action(
		GameCore gameCore) {

		// Returns true on the first call and does no per-frame work.
		return true;
	}

	//*********************************************************
	//*	音声再生
	//*********************************************************
	public override void Voice(
		GameCore gameCore,
		ActorVoice voiceType) {
	}
}
}
