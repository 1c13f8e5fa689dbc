/*
 * Runs the screen shown between battles. Start builds a text panel that reports, depending on
 * battleLevel, the next level and its difficulty, the all-clear result or the game-over result,
 * each with the accumulated score. When the panel sends a command, Message records it. The next
 * Update then either returns to the title for levels above 3 or initializes and queues the next
 * battle, and exits this task. battleScore and battleLevel are not reset by Start, so callers set
 * them through the public methods beforehand.
 */
using System;
using System.Collections.Generic;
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
	/// バトルレベルのタスククラス
	/// </summary>
	public class TaskBattleLevel : TaskBase
	{
		/// <summary>
		/// バトルレベルを終了し、タイトルへ戻る場合はtrue
		/// UIからのcommandメッセージを受信して切り替える
		/// </summary>
		private bool isExit;

		/// <summary>
		/// ゲームコアのインスタンス
		/// SEを再生するためTormeBexのクラスをアクセサなしで直接宣言
		/// </summary>
		public GameCore gameCore;

		/// <summary>
		/// 入力処理のインスタンス
		/// </summary>
		public InputManager inputManager = new InputManager();

		/// <summary>
		/// 音声処理のインスタンス
		/// </summary>
		public AudioManager audioManager = new AudioManager();

		/// <summary>
		/// ユーザーインターフェースから返答された選択肢の値
		/// ユーザーインターフェースの状態遷移を待たずに処理するため
		/// </summary>
		private int uiCommand = -1;

		/// <summary>
		/// 現在のバトルレベル
		/// </summary>
		private int battleLevel;

		/// <summary>
		/// バトルでのスコア累計値
		/// </summary>
		private int battleScore;
		
		/// <summary>
		/// ユーザーインターフェースのリスト
		/// </summary>
		private List<UserInterfaceBase> userinterfaceList = new List<UserInterfaceBase>();
		
		/// <summary>
		/// ユーザーインターフェースのブリッジ
		/// </summary>
		private UserInterfaceBridge uiBridge;
		
		/// <summary>
		/// バトルレベルで表示するテキストのユーザーインターフェース
		/// </summary>
		private UserInterfaceText uiText;
		
		/// <summary>
		/// 開始
		/// </summary>
		/// <param name="graphics"></param>
		/// <param name="content"></param>
		/// <param name="soundBank"></param>
		/// <param name="gameCore"></param>
		public void Start
		(
			GraphicsDeviceManager graphics,
			ContentManager content,
			SoundBank soundBank,
			GameCore gameCore
		)
		{
			// Clearing isExit lets a new visit accept a command again.
			this.isExit = false;
			this.gameCore = gameCore;
			
			this.inputManager.Initialize(gameCore.currentPlayerIndex);

			this.audioManager.Initialize();

			#region ユーザーインターフェース定義

			// The bridge routes interface notifications to Message, which is where uiCommand gets
			// set.
			this.uiBridge = new UserInterfaceBridge(Message);
			
			this.uiText = new UserInterfaceText();
			this.uiText.SetOwner(this.uiBridge);
			this.uiText.SetStatus(UserInterfaceStatus.Show);
			this.uiText.SetRect(704, 268, 1216, 452);
			this.uiText.SetTextMode(UserInterfaceText.TextMode.Normal);
			this.uiText.Clear();
			// Levels 4 and 5 are result screens: 4 for all battles cleared, 5 for game over.
			if(this.battleLevel == 4)
			{
				this.uiText.Put("CONGRATULATION!");
				this.uiText.Put("ALL BATTLE CLEAR");
				this.uiText.Put("");
				this.uiText.Put("BATTLE SCORE ... " + this.battleScore);
			}
			else if(this.battleLevel == 5)
			{
				this.uiText.Put("");
				this.uiText.Put("GAME OVER");
				this.uiText.Put("BATTLE SCORE ... " + this.battleScore);
			}
			else
			{
				string[] DifficultyStepText = new string[]
				{
					"EASY",
					"NORMAL",
					"HARD",
					"ULTIMATE"
				};
				// Levels 0 to 3 are shown one-based with a matching difficulty, so battleLevel 2
				// prints level 3 and HARD; this branch needs battleLevel in 0 to 3 to index the
				// four names.
				this.uiText.Put("BATTLE LEVEL ... " + (this.battleLevel + 1));
				this.uiText.Put("DIFFICULTY   ... " + DifficultyStepText[this.battleLevel]);
				this.uiText.Put("");
				this.uiText.Put("BATTLE SCORE ... " + this.battleScore);
			}
			// Start adds the panel and End clears the list, so each Start needs a matching End to
			// keep a single panel in the list.
			this.userinterfaceList.Add(this.uiText);
			UserInterfaceManager.Active(this.userinterfaceList, this.uiText);

			// Drops any command left from an earlier visit.
			this.uiCommand = -1;

			#endregion
		}
		
		/// <summary>
		/// 終了
		/// </summary>
		/// <param name="graphics"></param>
		/// <param name="content"></param>
		/// <param name="soundBank"></param>
		/// <param name="gameCore"></param>
		public void End
		(
			GraphicsDeviceManager graphics,
			ContentManager content,
			SoundBank soundBank,
			GameCore gameCore
		)
		{
			// Stops sounds through the sound bank, then empties the interface list that Start
			// filled.
			this.audioManager.Stop(soundBank);

			this.userinterfaceList.Clear();
			// Forces a full garbage collection while leaving the screen.
			GC.Collect();
		}
		
		/// <summary>
		/// 更新
		/// </summary>
		/// <param name="gameTime"></param>
		/// <param name="graphics"></param>
		/// <param name="content"></param>
		/// <param name="soundBank"></param>
		/// <param name="gameCore"></param>
		/// <returns></returns>
		public TaskReturnVal Update
		(
			GameTime gameTime,
			GraphicsDeviceManager graphics,
			ContentManager content,
			SoundBank soundBank,
			GameCore gameCore
		)
		{
			//入力処理
			this.inputManager.Update();
			// While the platform guide overlay is open, interface and audio processing are
			// skipped; input has already been updated above.
			if (Guide.IsVisible)
			{
				return TaskReturnVal.None;
			}

			// isExit makes the transition run once: after a command triggers it, later frames skip
			// this block and only keep the interface and audio running.
			if (!this.isExit)
			{
				//ユーザインターフェースから返答されたコマンドに従う
				if (this.uiCommand == 0)
				{
					// ゲームレベル終了
					this.uiCommand = -1;
					// Only command value 0 reaches here; levels above 3 (the result screens) lead
					// back to the title.
					this.isExit = true;

					//ゲームレベル終了 次の処理は入力無効
					if (this.battleLevel > 3)
					{
						// オールクリア
						gameCore.taskManager.SetNextTask(gameCore.taskTitle);
					}
					else
					{
						// Levels 0 to 3 start that battle, with the level passed as text, e.g. "2"
						// for battleLevel 2.
						gameCore.taskBattle.BattleInitialize
						(
							gameCore,
							this.battleLevel.ToString()
						);
						gameCore.taskManager.SetNextTask(gameCore.taskBattle);
					}
					// Returning here skips the interface and audio updates on the transition
					// frame.
					return TaskReturnVal.ExitTask;
				}
			}
			
			//ユーザーインターフェース更新
			UserInterfaceManager.Update
			(
				gameTime,
				graphics,
				content,
				soundBank,
				gameCore,
				this.inputManager,
				this.userinterfaceList
			);

			//音声処理
			this.audioManager.RequestExecute(soundBank);

			return TaskReturnVal.None;
		}
		
		/// <summary>
		/// 描画
		/// </summary>
		/// <param name="gameTime"></param>
		/// <param name="graphics"></param>
		/// <param name="content"></param>
		/// <param name="soundBank"></param>
		/// <param name="gameCore"></param>
		public void Draw
		(
			GameTime gameTime,
			GraphicsDeviceManager graphics,
			ContentManager content,
			SoundBank soundBank,
			GameCore gameCore
		)
		{
			//背景
			gameCore.drawManager.DrawSprite2D
			(
				graphics,
				content,
				gameCore.effectSprite2D,
				gameCore.textureScreenCommon,
				0,
				0,
				1280,
				720,
				0,
				0,
				1024,
				1024,
				Color.White,
				SpriteAttribute.None
			);

			//キャラクター
			gameCore.drawManager.DrawSprite2D
			(
				graphics,
				content,
				gameCore.effectSprite2D,
				gameCore.textureScreenSophia,
				0,
				0,
				720,
				720,
				0,
				0,
				1024,
				1024,
				Color.White,
				SpriteAttribute.None
			);

			//ユーザーインターフェースの表示
			UserInterfaceManager.Draw(gameTime, graphics, content, soundBank, gameCore, this.userinterfaceList);

			//フェードインアウト
			if (gameCore.taskManager.GetStatus() != TaskManagerStatus.None)
			{
				// The fade value is scaled to an alpha byte; the cast truncates, so 0.5 gives 127
				// rather than 128.
				byte fadeParam = (byte)(gameCore.taskManager.GetFadeParam() * 255f);
				// Drawn after the background, character and interface, as a black overlay with
				// that alpha.
				gameCore.drawManager.DrawFade
				(
					graphics,
					content,
					gameCore.effectColor,
					new Color((byte)0, (byte)0, (byte)0, fadeParam)
				);
			}
		}
		
		/// <summary>
		/// タスク終了の前フレーム
		/// </summary>
		public void OnExiting()
		{

		}

		/// <summary>
		/// ユーザーインターフェースからのコールバック関数
		/// </summary>
		/// <param name="message"></param>
		/// <param name="userinterface"></param>
		/// <param name="param1"></param>
		/// <param name="param2"></param>
		private void Message(UserInterfaceMessage message, UserInterfaceBase userinterface, int param1, int param2)
		{
			// Sound notifications only pick a click cue and return, so they never reach the
			// command handling below; every listed event plays the same se_system_click cue.
			if (message == UserInterfaceMessage.Sound)
			{
				if (param1 == (int)UserInterfaceText.Sound.Active)
				{
					if (param2 == (int)UserInterfaceTextDraw.SoundParam.Push1)
					{
						this.audioManager.RequestPlay("se_system_click");
					}
					else if (param2 == (int)UserInterfaceTextDraw.SoundParam.Push2)
					{
						this.audioManager.RequestPlay("se_system_click");
					}
				}
				else if (param1 == (int)UserInterfaceList.Sound.Active)
				{
					if (param2 == (int)UserInterfaceListDraw.SoundParam.Push)
					{
						this.audioManager.RequestPlay("se_system_click");
					}
					else if (param2 == 1)
					{
						// param2 1 is the value UserInterfaceList sends with its cancel command.
						this.audioManager.RequestPlay("se_system_click");
					}
					else if (param2 == (int)UserInterfaceListDraw.SoundParam.Change)
					{
						this.audioManager.RequestPlay("se_system_click");
					}
				}
				return;
			}

			if (userinterface == this.uiText)
			{
				if (message == UserInterfaceMessage.Command)
				{
					if (param1 == 0)
					{
						// Update checks uiCommand before it updates the interface, so a command
						// received during one Update is acted on in the next.
						this.uiCommand = param2;
						return;
					}
				}
			}
		}

		/// <summary>
		/// バトルスコアをリセットする
		/// </summary>
		public void ResetBattleScore()
		{
			this.battleScore = 0;
		}

		/// <summary>
		/// バトルスコアを加算する
		/// </summary>
		/// <param name="battleScore"></param>
		public void IncrementBattleScore(int battleScore)
		{
			// Adds to the total that Start prints; only ResetBattleScore sets it back to 0.
			this.battleScore += battleScore;
		}

		/// <summary>
		/// バトルレベルを設定する
		/// </summary>
		/// <param name="battleLevel"></param>
		public void SetBattleLevel(int battleLevel)
		{
			this.battleLevel = battleLevel;
		}

		/// <summary>
		/// バトルレベルを加算する
		/// </summary>
		public void IncrementBattleLevel()
		{
			// Start reads 4 as the all-clear screen and 5 as game over, and Update returns to the
			// title for any level above 3.
			this.battleLevel++;
		}
	}
}
