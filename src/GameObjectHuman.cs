/*
 * Gives a gamepad-controlled player character its assets, command menu and grid input.
 * CommandInitialize fills the command list with normal attack plus whichever special attacks the
 * current life and technical values allow. ActionInitialize builds the 25-cell action matrix,
 * spends technical points for a chosen special attack and sets how many presses the player gets.
 * Action is then called per frame to move a pointer over a 5 by 5 grid and reverse cells until
 * those presses are used up. DrawInterface shows the remaining press count, and Voice picks a
 * voice cue from the attack in use.
 */
using System;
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
	/// 人間のゲームオブジェクトクラス
	/// </summary>
	public class GameObjectHuman : GameObjectActor
	{
		/// <summary>
		/// 人間を操作するゲームパッドのプレイヤー番号
		/// </summary>
		PlayerIndex playerIndex;
		
		/// <summary>
		/// 操作前のX位置
		/// 入力差取りはUpdate内で1フレーム1回行うので
		/// 再計算しないためのキャッシングがいる
		/// </summary>
		private int pointerBeforeX;

		/// <summary>
		/// 操作前のY位置
		/// 入力差取りはUpdate内で1フレーム1回行うので
		/// 再計算しないためのキャッシングがいる
		/// </summary>
		private int pointerBeforeY;
		
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="gameCore"></param>
		/// <param name="name"></param>
		/// <param name="actorPosition"></param>
		/// <param name="playerIndex"></param>
		public GameObjectHuman(GameCore gameCore, string name, ActorPosition actorPosition, PlayerIndex playerIndex) : base(gameCore, name, actorPosition)
		{
			this.playerIndex						= playerIndex;
			
			this.pointerDisp						= true;
			// The pointer starts at the grid centre, (2, 2) in a 0 to 4 range.
			this.pointerX							= 2;
			this.pointerY							= 2;

			this.cutin								= gameCore.textureSpecialAttack_0;

			// Each posture index gets its own model, skinning data, material set and animation
			// player, all from the character0 assets.
			this.model[(int)ActorDrawPosture.Normal] = gameCore.modelCharacter0_0;
			this.model[(int)ActorDrawPosture.Damage] = gameCore.modelCharacter0_1;
			this.model[(int)ActorDrawPosture.Attack] = gameCore.modelCharacter0_2;
			this.model[(int)ActorDrawPosture.Dead] = gameCore.modelCharacter0_3;
			this.skinning[(int)ActorDrawPosture.Normal] = gameCore.skinningCharacter0_0;
			this.skinning[(int)ActorDrawPosture.Damage] = gameCore.skinningCharacter0_1;
			this.skinning[(int)ActorDrawPosture.Attack] = gameCore.skinningCharacter0_2;
			this.skinning[(int)ActorDrawPosture.Dead] = gameCore.skinningCharacter0_3;
			this.materialSet[(int)ActorDrawPosture.Normal] = gameCore.materialCharacter0_0;
			this.materialSet[(int)ActorDrawPosture.Damage] = gameCore.materialCharacter0_1;
			this.materialSet[(int)ActorDrawPosture.Attack] = gameCore.materialCharacter0_2;
			this.materialSet[(int)ActorDrawPosture.Dead] = gameCore.materialCharacter0_3;
			this.animationPlayer[(int)ActorDrawPosture.Normal] = gameCore.animationCharacter0_0;
			this.animationPlayer[(int)ActorDrawPosture.Damage] = gameCore.animationCharacter0_1;
			this.animationPlayer[(int)ActorDrawPosture.Attack] = gameCore.animationCharacter0_2;
			this.animationPlayer[(int)ActorDrawPosture.Dead] = gameCore.animationCharacter0_3;
			this.reversePattern[0] = 0;
			this.reversePattern[1] = 1;
			this.reversePattern[2] = 0;
			this.reversePattern[3] = 1;
			this.reversePattern[4] = 0;
			this.reversePattern[5] = 1;
			this.reversePattern[6] = 0;
			this.reversePattern[7] = 1;
			this.reversePattern[8] = 0;

			// Special slots 0 to 3 are the ones ActionInitialize selects with uiCommand 1 to 4 and
			// the ones Voice matches against.
			this.normalAttack						= gameCore.taskBattle.attack_ID0000N;
			this.specialAttack[0]					= gameCore.taskBattle.attack_ID0000S;
			this.specialAttack[1]					= gameCore.taskBattle.attack_ID0001S;
			this.specialAttack[2]					= gameCore.taskBattle.attack_ID0002S;
			this.specialAttack[3]					= gameCore.taskBattle.attack_ID0003S;

			// Seeding the movement cache with the starting pointer keeps Action from playing a
			// move sound on its first frame.
			this.pointerBeforeX						= this.pointerX;
			this.pointerBeforeY						= this.pointerY;
			this.PostureRequest(ActorDrawPosture.Normal);
		}
		
		/// <summary>
		/// 行動選択開始時の初期化
		/// </summary>
		/// <param name="gameCore"></param>
		public override void CommandInitialize(GameCore gameCore)
		{
			// リストの初期化
			this.uiCommand = -1;
			this.uiList.SetStatus(UserInterfaceStatus.Show);
			this.uiList.Clear();

			//選択肢を入れる
			this.uiList.Put("通常攻撃");
			// Each option's condition implies all earlier ones (a lower life bound and an equal or
			// higher technical requirement), so options always take list positions 1 to 4 in this
			// order, the same numbers ActionInitialize tests uiCommand against; for example, life
			// 4000 with technical 2 lists normal attack and the first three specials.
			if((this.life < 9000) && (this.technical >= 1))
			{
				this.uiList.Put("バーストビート");
			}
			if((this.life < 8000) && (this.technical >= 1))
			{
				this.uiList.Put("アイスフレアノクターン");
			}
			if((this.life < 5000) && (this.technical >= 2))
			{
				this.uiList.Put("ハーモニースラッシュ");
			}
			if((this.life < 2000) && (this.technical >= 3))
			{
				this.uiList.Put("グランドクロスシンフォニー");
			}

			UserInterfaceManager.Active
			(
				gameCore.taskBattle.userinterfaceList,
				this.uiList
			);

			gameCore.taskBattle.audioManager.RequestPlay("se_controlstart");
		}

		/// <summary>
		/// 行動入力開始時の初期化
		/// </summary>
		/// <param name="gameCore"></param>
		/// <param name="attack"></param>
		public override void ActionInitialize(GameCore gameCore, bool attack)
		{
			int setValue;
			int clearValue;
			int i;
			
			// An attack run sets cells to 1 on a grid cleared to 0; otherwise the roles swap,
			// giving a grid of 1s with ten cells set to 0.
			if(attack)
			{
				setValue = 1;
				clearValue = 0;
			}
			else
			{
				setValue = 0;
				clearValue = 1;
			}

			// 行動回数の決定(2, 3)
			this.actionTime = gameCore.random.Next(2, 4);

			// 操作行列の初期化
			for (i = 0; i < this.actionMatrix.Length; i++)
			{
				// Every cell starts at clearValue so the loop below can tell which cells it has
				// already set; the random indices below assume at least 25 cells.
				this.actionMatrix[i] = clearValue;
			}

			//10個立つような行列を作る
			for (i = 0; i < 10; i++)
			{
				int index = 0;
				bool set = false;
				do
				{
					// Any of the 25 cells can be chosen. The retry loop ensures 10 separate cells
					// get flipped.
					index = gameCore.random.Next(0, 25);
					if (this.actionMatrix[index] == clearValue)
					{
						this.actionMatrix[index] = setValue;
						set = true;
					}
				} while (!set);
			}

			//通常攻撃時、必殺技選択時は必殺技が表示する操作行列にする
			if (attack)
			{
				int skillIndex = -1;
				// Only uiCommand 1 to 4 pick a special attack, and 0 or -1 keep the random matrix;
				// the deductions 1, 1, 2 and 3 match the technical thresholds CommandInitialize
				// checks before listing each option.
				if (this.uiCommand == 1)
				{
					skillIndex = 0;
					this.technical--;
				}
				else if (this.uiCommand == 2)
				{
					skillIndex = 1;
					this.technical--;
				}
				else if (this.uiCommand == 3)
				{
					skillIndex = 2;
					this.technical -= 2;
				}
				else if (this.uiCommand == 4)
				{
					skillIndex = 3;
					this.technical -= 3;
				}
				
				if (skillIndex != -1)
				{
					if(specialAttack[skillIndex] != null)
					{
						// The matrix is passed by ref, so the attack can write its own pattern
						// into it.
						specialAttack[skillIndex].GetActionMatrix(ref this.actionMatrix);
					}
					
					// Scrambles the pattern with as many random reversals as the player will get
					// presses in Action; the exclusive upper bound gives coordinates 0 to 3.
					for (i = 0; i < this.actionTime; i++)
					{
						ActionMatrixReverse(gameCore.random.Next(0, 4), gameCore.random.Next(0, 4));
					}
				}
			}
			else
			{
				// A defence run plays the control-start cue here; attack runs play none at this
				// point.
				gameCore.taskBattle.audioManager.RequestPlay("se_controlstart");
			}
		}

		/// <summary>
		/// 行動入力更新
		/// </summary>
		public override bool Action(GameCore gameCore)
		{
			#region ポインターの操作処理
			
			//カーソルの移動
			if (gameCore.taskBattle.inputManager.GetStateDown(InputButton.Up))
			{
				// The else-if chain takes at most one direction per frame, checked in the order
				// up, down, left, right.
				this.pointerY--;
			}
			else if (gameCore.taskBattle.inputManager.GetStateDown(InputButton.Down))
			{
				this.pointerY++;
			}
			else if (gameCore.taskBattle.inputManager.GetStateDown(InputButton.Left))
			{
				this.pointerX--;
			}
			else if (gameCore.taskBattle.inputManager.GetStateDown(InputButton.Right))
			{
				this.pointerX++;
			}
			
			// Clamping keeps the pointer inside the 0 to 4 grid; a move pushed past an edge is
			// undone here, so the pointer still equals the cache below and no sound plays.
			if (this.pointerX < 0)
			{
				this.pointerX = 0;
			}
			if (this.pointerX > 4)
			{
				this.pointerX = 4;
			}
			if (this.pointerY < 0)
			{
				this.pointerY = 0;
			}
			if (this.pointerY > 4)
			{
				this.pointerY = 4;
			}

			//決定ボタン
			if (gameCore.taskBattle.inputManager.GetStateDown(InputButton.A))
			{
				// Each confirm reverses cells at the pointer and uses up one press.
				this.ActionMatrixReverse(this.pointerX, this.pointerY);
				
				this.actionTime--;
				
				gameCore.taskBattle.audioManager.RequestPlay("se_keyclick");
			}

			//位置が移動している
			if ((this.pointerX != this.pointerBeforeX) || (this.pointerY != this.pointerBeforeY))
			{
				// The cache is updated only when the pointer moved, so the move sound plays once
				// per actual step.
				this.pointerBeforeX = this.pointerX;
				this.pointerBeforeY = this.pointerY;
				
				gameCore.taskBattle.audioManager.RequestPlay("se_keyclick");
			}

			//行動回数が無い
			if (this.actionTime == 0)
			{
				// Completion is reported on the frame the last press is spent; every earlier frame
				// returns false.
				return true;
			}
			
			#endregion
			return false;
		}
		
		/// <summary>
		/// インターフェースの描画
		/// </summary>
		/// <param name="graphics"></param>
		/// <param name="content"></param>
		/// <param name="gameCore"></param>
		/// <param name="battleStatus"></param>
		public override void DrawInterface
		(
			GraphicsDeviceManager graphics,
			ContentManager content,
			GameCore gameCore,
			TaskBattleStatus battleStatus
		)
		{
			// Draws the shared actor interface before adding the press counter.
			base.DrawInterface(graphics, content, gameCore, battleStatus);

			// textureAtNumber is indexed by the remaining press count, which is at most 3 after
			// ActionInitialize; nothing is drawn at 0.
			if (this.actionTime > 0)
			{
				gameCore.drawManager.DrawSprite2D
				(
					graphics,
					content,
					gameCore.effectSprite2D,
					gameCore.textureAtNumber[this.actionTime],
					72,
					84,
					128,
					256,
					0,
					0,
					128,
					256,
					Color.White,
					SpriteAttribute.None
				);
			}
		}
		
		/// <summary>
		/// 音声再生
		/// </summary>
		/// <param name="gameCore"></param>
		/// <param name="voiceType"></param>
		public override void Voice(GameCore gameCore, ActorVoice voiceType)
		{
			// The attack cue is chosen by comparing currentAttack with == against the normal
			// attack and the four special slots; an attack matching none of them plays nothing.
			if (voiceType == ActorVoice.Attack)
			{
				if (this.currentAttack == this.normalAttack)
				{
					gameCore.taskBattle.audioManager.RequestPlay("vo_attack");
				}
				else if (this.currentAttack == this.specialAttack[0])
				{
					gameCore.taskBattle.audioManager.RequestPlay("vo_sattack1");
				}
				else if (this.currentAttack == this.specialAttack[1])
				{
					gameCore.taskBattle.audioManager.RequestPlay("vo_sattack2");
				}
				else if (this.currentAttack == this.specialAttack[2])
				{
					gameCore.taskBattle.audioManager.RequestPlay("vo_sattack3");
				}
				else if (this.currentAttack == this.specialAttack[3])
				{
					gameCore.taskBattle.audioManager.RequestPlay("vo_sattack4");
				}
			}
			else if (voiceType == ActorVoice.Damage)
			{
				gameCore.taskBattle.audioManager.RequestPlay("vo_damage");
			}
			else if (voiceType == ActorVoice.SpecialAttack)
			{
				gameCore.taskBattle.audioManager.RequestPlay("vo_sattack");
			}
		}
	}
}
