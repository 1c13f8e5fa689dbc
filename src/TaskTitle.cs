/*
 * Runs the title screen as a task. A three-entry menu list and a credits text start with only the
 * list shown. Both send messages through one bridge to Message, which stores the picked list row
 * in uiCommand. On a later Update, row 0 moves to the instruction task, row 1 swaps the menu for
 * the credits, and row 2 ends the application. Any command from the credits text brings the menu
 * back. In trial mode, pressing X opens the marketplace for a signed-in current player, and Draw
 * then shows a hint for it.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;

namespace TormeBex
{
    /// <summary>
    /// タイトルクラス
    /// </summary>
	public class TaskTitle : TaskBase
	{
		//--- 各マネージャ ----
		public InputManager inputManager = new InputManager();
		public AudioManager audioManager = new AudioManager();

		bool isExit = false;

        public GameCore gameCore;

		//--- 各ユーザーインターフェース ---
		UserInterfaceBridge uiBridge;       // ブリッジ
		/// <summary>
		/// Menu rows 0, 1 and 2 match the uiCommand values Update acts on.
		/// </summary>
		UserInterfaceList uiList;           // リスト
		/// <summary>
		/// Hidden until the credits entry is picked.
		/// </summary>
		UserInterfaceText uiText;		    // テキスト
		/// <summary>
		/// -1 means nothing pending. Otherwise it holds the list row picked in Message.
		/// </summary>
		int uiCommand = -1;                 // 応答コマンド
		List<UserInterfaceBase> userinterfaceList = new List<UserInterfaceBase>();

		/// <summary>
		/// 初期化処理
		/// </summary>
		public void Start(GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore)
		{
			isExit = false;

            this.gameCore = gameCore;

			//--- 各マネージャを初期化する ---
			inputManager.Initialize(gameCore.currentPlayerIndex);
			audioManager.Initialize();

			//--- 各ユーザーインターフェースを再構築する ---
			uiBridge = new UserInterfaceBridge(Message);

			// リストをつくる
			uiList = new UserInterfaceList();
			uiList.SetOwner(uiBridge);
			uiList.SetStatus(UserInterfaceStatus.Show);
			uiList.SetRect(495, 466, 785, 614);
			uiList.SetTextMode(UserInterfaceList.TextMode.FontDictionary);
			// Row order here fixes the command numbers: start 0, credits 1, exit 2.
			uiList.Clear();
			uiList.Put("ゲームスタート");
			uiList.Put("クレジット");
			uiList.Put("終了");
			userinterfaceList.Add(uiList);

			// テキストをつくる
			uiText = new UserInterfaceText();
			uiText.SetOwner(uiBridge);
			// Status None keeps the credits hidden; Update and Message swap the statuses of the
			// list and the text.
			uiText.SetStatus(UserInterfaceStatus.None);
			uiText.SetRect(190, 88, 1190 - 100, 632);
			uiText.SetTextMode(UserInterfaceText.TextMode.FontDictionary);
			uiText.Clear();
			uiText.Put("■ゲームデザイン・プログラム・音楽");
			uiText.Put("山田太郎");
			uiText.Put("■キャラクターデザイン");
			uiText.Put("ほしの");
			uiText.Put("■キャラクターモーション");
			uiText.Put("まるさん・山田太郎");
			uiText.Put("■キャラクターボイス・ナレーション");
			uiText.Put("森川花子");
			uiText.Put("");
			uiText.Put("■効果音提供");
			uiText.Put("サウンドワークス");
			uiText.Put("");
			uiText.Put("■制作");
			uiText.Put("サンプルスタジオ");
			userinterfaceList.Add(uiText);

			//--- ユーザーインターフェースをアクティブにする ---
			UserInterfaceManager.Active(userinterfaceList, uiList);

			// Drops any command left from an earlier visit to this screen.
			uiCommand = -1;
		}

		/// <summary>
		/// 終了処理
		/// </summary>
		public void End(GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore)
		{
			//--- ユーザーインターフェースをリストアップする ---
			userinterfaceList.Clear();

			// メモリ回収
			System.GC.Collect();
		}

		/// <summary>
		/// 更新処理
		/// </summary>
		public TaskReturnVal Update(GameTime gameTime, GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore)
		{
			//---- 入力マネージャを更新する ---
			inputManager.Update();

			//------------------
			// Guide表示中
			//------------------
			if (Guide.IsVisible)
			{
				return TaskReturnVal.None;
			}

			//----------------------------
			// トライアルモード用の処理
			//----------------------------
			if (Guide.IsTrialMode && inputManager.GetStateDown(InputButton.X))
			{
				// X is handled only in trial mode. When the current player is not signed in,
				// nothing opens, but the rest of the frame is still skipped.
				if (IsSignin(gameCore))
				{
					Guide.ShowMarketplace(gameCore.currentPlayerIndex);
				}
				// This skips the UI update and audio for this frame.
				return TaskReturnVal.None;
			}

			//-------------------
			// 終了
			//-------------------
			if (isExit == false)
			{
				//-------------------------------------
				// ユーザーインターフェース応答
				// コマンド「ゲームスタート」
				//-------------------------------------
				if (uiCommand == 0)
				{
					uiCommand = -1;
					// Keeps this command from running again before the task manager switches
					// tasks.
					isExit = true;

					// 情報画面へ移行
					gameCore.taskManager.SetNextTask(gameCore.taskInstruction);
					// Goes to the instruction screen, whose last page leads on to the battle and
					// the story.
					return TaskReturnVal.ExitTask;
				}

				//-------------------------------------
				// ユーザーインターフェース応答
				// コマンド「クレジット」
				//-------------------------------------
				else if (uiCommand == 1)
				{
					uiCommand = -1;
					// Hides the menu and shows the credits, then moves input focus to the text so
					// the next confirm returns to the menu.
					uiList.SetStatus(UserInterfaceStatus.None);
					uiText.SetStatus(UserInterfaceStatus.Show);

					//--- ユーザーインターフェースをアクティブにする ---
					UserInterfaceManager.Active(userinterfaceList, uiText);
				}

				//-------------------------------------
				// ユーザーインターフェース応答
				// コマンド「ゲーム終了」
				//-------------------------------------
				else if (uiCommand == 2)
				{
					uiCommand = -1;
					isExit = true;

					// 処理を終了してゲームを終了する
					gameCore.taskManager.SetNextTask(null);
					return TaskReturnVal.ExitApp;
				}
			}

			//---- ユーザーインターフェースを更新する ---
			UserInterfaceManager.Update(gameTime, graphics, content, soundBank, gameCore, inputManager, userinterfaceList);

			//--- オーディオをリクエストする ---
			audioManager.RequestExecute(soundBank);

			//--- 処理を続行する ---
			return TaskReturnVal.None;
		}

		/// <summary>
		/// 描画処理
		/// </summary>
		public void Draw(GameTime gameTime, GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore)
		{
			//--- 背景を描画する ---
			gameCore.drawManager.DrawSprite2D(graphics, content,
				gameCore.effectSprite2D, gameCore.textureScreenTitle,
				0, 0, 1280, 720, 0, 0, 1024, 1024, Color.White, SpriteAttribute.None);

			//-------------------
			// ユーザーインターフェースを描画する
			//-------------------
			UserInterfaceManager.Draw(gameTime, graphics, content, soundBank, gameCore, userinterfaceList);

			//--- トライアルモード文字列を描画する ---
			if (Guide.IsTrialMode && IsSignin(gameCore))
			{
				// Shown only when trial mode and sign-in both hold, the same condition under which
				// X opens the marketplace in Update.
				gameCore.drawManager.DrawText(graphics, content,
					gameCore.effectSprite2D, gameCore.textureFont,
					64, 656, 20, 32, -4,
					Color.White, Color.White,
					"X Button : Show Marketplace");
			}
			//--- 暗転を描画する ---
			if (gameCore.taskManager.GetStatus() != TaskManagerStatus.None)
			{
				byte fadeParam = (byte)(gameCore.taskManager.GetFadeParam() * 255.0f);
				gameCore.drawManager.DrawFade(graphics, content,
					gameCore.effectColor, new Color((byte)0, (byte)0, (byte)0, fadeParam));
			}
		}

		/// <summary>
		/// 終了要求時の処理
		/// </summary>
		public void OnExiting()
		{
		}

		//------------------------
		// ユーザーインターフェースブリッジから呼ばれるハンドラ
		//------------------------
		void Message(UserInterfaceMessage message, UserInterfaceBase userinterface, int param1, int param2)
		{
			//-------------------
			// オーディオ再生要求
			//-------------------
			if (message == UserInterfaceMessage.Sound)
			{
				if (param1 == (int)UserInterfaceList.Sound.Active)
				{
					if (param2 == (int)UserInterfaceListDraw.SoundParam.Push)
					{
						audioManager.RequestPlay("se_system_click");
					}
					else if (param2 == (int)UserInterfaceListDraw.SoundParam.Change)
					{
						audioManager.RequestPlay("se_system_click");
					}
				}
				else if (param1 == (int)UserInterfaceText.Sound.Active)
				{
					if (param2 == (int)UserInterfaceTextDraw.SoundParam.Push1)
					{
						audioManager.RequestPlay("se_system_click");
					}
					else if (param2 == (int)UserInterfaceTextDraw.SoundParam.Push2)
					{
						audioManager.RequestPlay("se_system_click");
					}
					else if (param2 == (int)UserInterfaceTextDraw.SoundParam.Single)
					{
						audioManager.RequestPlay("se_system_click");
					}
				}
			}

			//-------------------
			// コマンド応答
			//-------------------
			else if (message == UserInterfaceMessage.Command)
			{
				if (userinterface == uiList)
				{
					if (param1 == 0)
					{
						// param2 is the picked row index. The list is hidden straight away so it
						// cannot be picked again before Update consumes the command.
						uiCommand = param2;
						uiList.SetStatus(UserInterfaceStatus.None);
					}
				}

				else if (userinterface == uiText)
				{
					// Any command from the credits text closes them and gives focus back to the
					// menu.
					if (message == UserInterfaceMessage.Command)
					{
						//--- ユーザーインターフェースをアクティブにする ---
						uiList.SetStatus(UserInterfaceStatus.Show);
						uiText.SetStatus(UserInterfaceStatus.None);
						UserInterfaceManager.Active(userinterfaceList, uiList);
					}
				}
			}
		}

		/// <summary>
		/// トライアルモード用のサインイン状態を確認する
		/// </summary>
		bool IsSignin(GameCore gameCore)
		{
			// True only when a signed-in gamer uses currentPlayerIndex; with nobody signed in, the
			// loop never runs and false is returned.
			bool ret = false;

			foreach (var signinGamer in Gamer.SignedInGamers)
			{
				if (signinGamer.PlayerIndex == gameCore.currentPlayerIndex)
				{
					ret = true;
					break;
				}
			}

			return ret;
		}
	}
}
