using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace TormeBex {
/// <summary>
/// Computer-controlled fighter with only a normal attack; all four special attack slots are null.
/// </summary>
public class GameObjectAi_ID0002 : GameObjectActor {

	//*********************************************************
	//*	コンストラクタ
	//*********************************************************
	public GameObjectAi_ID0002(
		GameCore gameCore,
		string name,
		ActorPosition actorPosition) : base(gameCore, name, actorPosition) {

		pointerDisp = false;

		// The model, skinning, material and animation sets below are the same Character1 assets
		// that GameObjectAi_ID0001 uses.
		normalAttack = gameCore.taskBattle.attack_ID0003N;
		specialAttack[0] = null;
		specialAttack[1] = null;
		specialAttack[2] = null;
		specialAttack[3] = null;

		cutin = gameCore.textureSpecialAttack_1;

		//********************
		//*	モデル設定
		//********************
		model[0] = gameCore.modelCharacter1_0;
		model[1] = gameCore.modelCharacter1_1;
		model[2] = gameCore.modelCharacter1_2;
		model[3] = gameCore.modelCharacter1_3;

		//********************
		//*	スキニング
		//********************
		skinning[0] = gameCore.skinningCharacter1_0;
		skinning[1] = gameCore.skinningCharacter1_1;
		skinning[2] = gameCore.skinningCharacter1_2;
		skinning[3] = gameCore.skinningCharacter1_3;

		//********************
		//*	マテリアル設定
		//********************
		materialSet[0] = gameCore.materialCharacter1_0;
		materialSet[1] = gameCore.materialCharacter1_1;
		materialSet[2] = gameCore.materialCharacter1_2;
		materialSet[3] = gameCore.materialCharacter1_3;

		animationPlayer[0] = gameCore.animationCharacter1_0;
		animationPlayer[1] = gameCore.animationCharacter1_1;
		animationPlayer[2] = gameCore.animationCharacter1_2;
		animationPlayer[3] = gameCore.animationCharacter1_3;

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
		int tureNo;
		int falseNo;
		int cnt;
		bool tureFlag;
		int num;
		int target;

		// When attacking, 15 slots are set to 1 on a background of 0; otherwise 10 slots are set
		// to 0 on a background of 1.
		if (attack) {
			tureNo = 1;
			falseNo = 0;
			num = 15;
		} else {
			tureNo = 0;
			falseNo = 1;
			num = 10;
		}

		// Every slot of actionMatrix is filled first; any of them can be drawn below.
		for (no = 0; no < actionMatrix.Length; no ++) {
			actionMatrix[no] = falseNo;
		}

		// Each pass keeps retrying until it finds a slot not yet flipped, so num must stay at or
		// below 25 or the loop never ends.
		for (cnt = 0; cnt < num; cnt ++) {
		    tureFlag = false;
			do {
			    // Next(0, 25) gives 0 to 24.
			    target = gameCore.random.Next(0, 25);
				if (actionMatrix[target] == falseNo) {
					actionMatrix[target] = tureNo;
					tureFlag = true;
				}
			} while (!tureFlag);
		}
	}

	//*********************************************************
	//*	アクション
	//*********************************************************
	public override bool Action(
		GameCore gameCore) {

		// Completes immediately, so the AI takes no per-frame action.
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
