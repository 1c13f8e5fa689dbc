/*
 * Sets up an AI-controlled actor and fills its action matrix for each battle phase. The
 * constructor registers one normal attack, leaves every special-attack slot empty, sets a cut-in
 * texture, and loads the character-1 model, skinning, material and animation for each draw posture
 * before requesting the Normal posture. ActionInitialize first fills the action matrix with a
 * background value, then turns a set number of distinct random cells to the opposite value.
 * CommandInitialize always picks command 0, Action returns true straight away, and Voice does
 * nothing.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace TormeBex
{
	/// <summary>
	/// ゲームオブジェクトクラス
	/// エネミー＞キャラクター＞クリスタ
	/// </summary>
	public class GameObjectAi_ID0003 : GameObjectActor
	{
		public GameObjectAi_ID0003(GameCore gameCore, string name, ActorPosition actorPosition)
			: base(gameCore, name, actorPosition)
		{
			//--- pointerDispを無効にする ---
			pointerDisp = false;

			//--- 通常攻撃の登録処理 ---
			normalAttack = gameCore.taskBattle.attack_ID0004N;

			//--- 必殺技の登録処理 ---
			specialAttack[(int)AttackAttribute.Left] = null;
			// With Left above, all four direction slots are null, so this actor has no special
			// attack to choose.
			specialAttack[(int)AttackAttribute.Top] = null;
			specialAttack[(int)AttackAttribute.Right] = null;
			specialAttack[(int)AttackAttribute.Bottom] = null;

			cutin = gameCore.textureSpecialAttack_1;

			//---【モデル】キャラクター1のモデルをセットする ---
			model[(int)ActorDrawPosture.Normal] = gameCore.modelCharacter1_0;
			// Each resource array is indexed by the same ActorDrawPosture value, so the model,
			// skinning, material and animation for one posture must sit at the same index in all
			// four arrays.
			model[(int)ActorDrawPosture.Attack] = gameCore.modelCharacter1_1;
			model[(int)ActorDrawPosture.Damage] = gameCore.modelCharacter1_2;
			model[(int)ActorDrawPosture.Dead] = gameCore.modelCharacter1_3;
			// スキニング情報をメモリからバッファに読み込む
			skinning[(int)ActorDrawPosture.Normal] = gameCore.skinningCharacter1_0;
			skinning[(int)ActorDrawPosture.Attack] = gameCore.skinningCharacter1_1;
			skinning[(int)ActorDrawPosture.Damage] = gameCore.skinningCharacter1_2;
			skinning[(int)ActorDrawPosture.Dead] = gameCore.skinningCharacter1_3;
			// マテリアル情報をメモリからバッファに読み込む
			materialSet[(int)ActorDrawPosture.Normal] = gameCore.materialCharacter1_0;
			materialSet[(int)ActorDrawPosture.Attack] = gameCore.materialCharacter1_1;
			materialSet[(int)ActorDrawPosture.Damage] = gameCore.materialCharacter1_2;
			materialSet[(int)ActorDrawPosture.Dead] = gameCore.materialCharacter1_3;
			// アニメーション情報をメモリからバッファに読み込む
			animationPlayer[(int)ActorDrawPosture.Normal] = gameCore.animationCharacter1_0;
			animationPlayer[(int)ActorDrawPosture.Attack] = gameCore.animationCharacter1_1;
			animationPlayer[(int)ActorDrawPosture.Damage] = gameCore.animationCharacter1_2;
			animationPlayer[(int)ActorDrawPosture.Dead] = gameCore.animationCharacter1_3;

			//--- 表情を初期化する ---
			PostureRequest(ActorDrawPosture.Normal);
		}
		public override void CommandInitialize(GameCore gameCore)
		{
			// Command 0 is selected every time, with no choice made from the battle state.
			uiCommand = 0;
		}
		public override void ActionInitialize(GameCore gameCore, bool attack)
		{
			int ii;
			int bitPattern;
			int setPattern;
			bool setEnable;
			int loopCount;

			// Attack phase: background 0, and 15 cells are set to 1. Defence phase: background 1,
			// and 10 cells are flipped to 0. On a 25-cell matrix, an attack init leaves exactly 15
			// cells at 1 and 10 at 0.
			if (attack == true)
			{
				//--- 攻撃フェイズの時 ---
				setPattern = 1;
				bitPattern = 0;
				loopCount = 15;
			}
			else
			{
				//--- 防御フェイズの時 ---
				setPattern = 0;
				bitPattern = 1;
				loopCount = 10;
			}

			//--- bitPatternでクリアする ---
			for (ii = 0; ii < actionMatrix.Length; ii++)
			{
				actionMatrix[ii] = bitPattern;
			}

			//--- 指定位置をセットする ---
			for (ii = 0; ii < loopCount; ii++)
			{
				setEnable = false;
				// A cell already turned is rejected and a new index is drawn, so every pass turns
				// a different cell. The loop ends only while loopCount is no more than the number
				// of background cells in 0 to 24.
				do
				{
					// The upper bound of Next is exclusive, so indexes 0 to 24 are picked.
					int index = gameCore.random.Next(0, 25);
					if (actionMatrix[index] == bitPattern)
					{
						actionMatrix[index] = setPattern;
						setEnable = true;
					}
				}
				while (setEnable == false);
			}
		}
		public override bool Action(GameCore gameCore)
		{
			// Reports the action as finished in the same call, so this actor takes no
			// frame-by-frame steps.
			return true;
		}
		public override void Voice(GameCore gameCore, ActorVoice voiceType)
		{
		}
	}
}
