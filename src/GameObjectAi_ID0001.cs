using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace TormeBex {
/// <summary>
/// Archer AI; it matches GameObjectAi_ID0002 except that its normal attack is attack_ID0002N.
/// </summary>
public class GameObjectAi_ID0001 : GameObjectActor {

	//*********************************************************
	//*	コンストラクタ
	//*********************************************************
	public GameObjectAi_ID0001(
		GameCore gameCore,
		string name,
		ActorPosition actorPosition) : base(gameCore, name, actorPosition) {

		pointerDisp = false;

		// All four special attack slots are null, so this fighter uses only its normal attack.
		normalAttack = gameCore.taskBattle.attack_ID0002N;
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

		// 15 slots become 1 when attacking; otherwise 10 slots become 0 among 1s.
		if (attack) {
			tureNo = 1;
			falseNo = 0;
			num = 15;
		} else {
			tureNo = 0;
			falseNo = 1;
			num = 10;
		}

		for (no = 0; no < actionMatrix.Length; no ++) {
			actionMatrix[no] = falseNo;
		}

		// The retry loop ends only while enough unflipped slots remain among indices 0 to 24, so
		// num must not exceed 25.
		for (cnt = 0; cnt < num; cnt ++) {
		    tureFlag = false;
			do {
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

		// Completes at once; the AI has no per-frame action.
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
