/*
 * Runs the instruction screen as a task with six text pages, 0 to 5. Start builds one text UI
 * object connected through a bridge to Message, shows page 0 and starts the background music.
 * Message turns command notifications into uiCommand, and Update reads it on a later frame: 0
 * moves to the next page and 1 to the previous one. On the last page, 0 instead initializes the
 * battle and hands control to the story task. Draw paints the background, a picture chosen by
 * page, the UI, and a black fade while the task manager is switching tasks.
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
    /// 操作説明クラス
    /// </summary>
	public class TaskInstruction : TaskBase
	{
		//--- 各マネージャ ----
		public InputManager inputManager = new InputManager();
		/// <summary>
		/// Sounds are only queued by RequestPlay; they are issued once per Update by
		/// RequestExecute, and not while the Guide is visible.
		/// </summary>
		public AudioManager audioManager = new AudioManager();

		/// <summary>
		/// Once set, Update stops acting on commands, so the exit path cannot run twice.
		/// </summary>
		bool isExit = false;

        public GameCore gameCore;

		/// <summary>
		/// Kept in 0 to 5 by Update. SetupText and Draw both choose their content from it.
		/// </summary>
		int instructionPage;				// 操作説明ページ

		//--- 各ユーザーインターフェース ---
		UserInterfaceBridge uiBridge;       // ブリッジ
		UserInterfaceText uiText;			// テキスト
		/// <summary>
		/// -1 means no pending command; 0 means next and 1 means back. Update consumes it and
		/// resets it to -1.
		/// </summary>
		int uiCommand = -1;					// 応答コマンド
		List<UserInterfaceBase> userinterfaceList = new List<UserInterfaceBase>();

		/// <summary>
		/// 初期化処理
		/// </summary>
		public void Start(GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore)
		{
			isExit = false;

            // Kept so other members can use the core after Start returns.
            this.gameCore = gameCore;

			//--- 各マネージャを初期化する ---
			inputManager.Initialize(gameCore.currentPlayerIndex);
			audioManager.Initialize();

			//--- 操作説明カウントを初期化する ---
			instructionPage = 0;

			//--- 各ユーザーインターフェースを再構築する ---
			uiBridge = new UserInterfaceBridge(Message);

			// テキストをつくる
			uiText = new UserInterfaceText();
			uiText.SetOwner(uiBridge);
			uiText.SetStatus(UserInterfaceStatus.Show);
			uiText.SetRect(80, 48, 632, 672);
			uiText.SetTextMode(UserInterfaceText.TextMode.FontDictionary);
			// Only this one object is in the list, so it is the one that receives input when made
			// active.
			userinterfaceList.Add(uiText);

			// Needs uiText to exist already, since it writes the page into it.
			SetupText();

			//--- ユーザーインターフェースをアクティブにする ---
			UserInterfaceManager.Active(userinterfaceList, uiText);

			//--- 各ユーザーインターフェースの応答を初期化する ---
			uiCommand = -1;

			//---- BGMを再生する ---
			audioManager.RequestPlay("bgm_instruction");
		}

		/// <summary>
		/// 終了処理
		/// </summary>
		public void End(GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore)
		{
			//---- BGMを停止する ---
			audioManager.Stop(soundBank);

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
				// While the Guide is visible, input is polled but no command, UI update or audio
				// runs, so a pending uiCommand waits until the Guide closes.
				return TaskReturnVal.None;
			}

			//-------------------
			// 終了
			//-------------------
			if (isExit == false)
			{
				//-------------------------------------
				// ユーザーインターフェース応答
				// コマンド「はい」
				//-------------------------------------
				if (uiCommand == 0)
				{
					// Cleared before acting so one command moves only one page.
					uiCommand = -1;

					// Page 5 is the last page, so "next" on it leaves the screen.
					if (instructionPage == 5)
					{
						isExit = true;

						// バトルタスクの初期化
						gameCore.taskBattle.BattleInitialize(gameCore, null);

						// 処理を終了してストーリーへ移行する
						gameCore.taskManager.SetNextTask(gameCore.taskStory);
						// Tells the caller this task is finished; the task manager already holds
						// the story task as the next one.
						return TaskReturnVal.ExitTask;
					}
					else
					{
						instructionPage++;
						SetupText();
					}
				}

				//-------------------------------------
				// ユーザーインターフェース応答
				// コマンド「いいえ」
				//-------------------------------------
				else if (uiCommand == 1)
				{
					uiCommand = -1;
					// "Back" on page 0 is consumed but does nothing.
					if (instructionPage > 0)
					{
						instructionPage--;
						SetupText();
					}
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
			//------------------
			// 背景を描画する
			//------------------
			gameCore.drawManager.DrawSprite2D(graphics, content, gameCore.effectSprite2D, gameCore.textureScreenCommon, 0, 0, 1280, 720, 0, 0, 1024, 1024, Color.White, SpriteAttribute.None);
			// Page 3 shows the attack picture and page 5 the defence picture; every other page
			// shows the screen texture at 560.
			if (instructionPage == 3)
			{
				gameCore.drawManager.DrawSprite2D(graphics, content, gameCore.effectSprite2D, gameCore.textureInstructionAttack, 704, 0, 512, 720, 0, 0, 512, 512, Color.White, SpriteAttribute.None);
			}
			else if (instructionPage == 5)
			{
				gameCore.drawManager.DrawSprite2D(graphics, content, gameCore.effectSprite2D, gameCore.textureInstructionDefence, 704, 0, 512, 720, 0, 0, 512, 512, Color.White, SpriteAttribute.None);
			}
			else
			{
				gameCore.drawManager.DrawSprite2D(graphics, content, gameCore.effectSprite2D, gameCore.textureScreenGarnet, 560, 0, 720, 720, 0, 0, 1024, 1024, Color.White, SpriteAttribute.None);
			}

			//-------------------
			// ユーザーインターフェースを描画する
			//-------------------
			UserInterfaceManager.Draw(gameTime, graphics, content, soundBank, gameCore, userinterfaceList);

			//-------------------
			// 暗転を描画する
			//-------------------
			if (gameCore.taskManager.GetStatus() != TaskManagerStatus.None)
			{
				// The fade value is scaled to an alpha byte; 0.5 gives 127 after the cast cuts off
				// 127.5.
				byte fadeParam = (byte)(gameCore.taskManager.GetFadeParam() * 255.0f);
				gameCore.drawManager.DrawFade(graphics, content, gameCore.effectColor, new Color((byte)0, (byte)0, (byte)0, fadeParam));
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
				// Every push and cursor-change notice from a list or a text plays the same click
				// sound.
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
				// Only commands from uiText count. param1 0 means next and 1 means back; any other
				// value leaves uiCommand unchanged.
				if (userinterface == uiText)
				{
					if (message == UserInterfaceMessage.Command)
					{
						if (param1 == 0)
						{
							uiCommand = 0;
						}
						else if (param1 == 1)
						{
							uiCommand = 1;
						}
					}
				}
			}
		}

		/// <summary>
		/// テキスト設定処理
		/// </summary>
		void SetupText()
		{
			// Clears the text, then writes the page for instructionPage. Every page has 16 lines,
			// padded with empty ones, so the key hint always falls on the last line. Page 0 shows
			// only "next", because "back" does nothing there.
			uiText.Clear();
			if (instructionPage == 0)
			{
				uiText.Put("■基本ルール");
				uiText.Put("このゲームはアクションマトリクス");
				uiText.Put("と呼ばれる５×５マスで構成された");
				uiText.Put("パネルを使って戦うゲームなの。");
				uiText.Put("相手のＨＰを０にすれば勝ちで自分");
				uiText.Put("のＨＰが０になったら負けよ。単純");
				uiText.Put("でしょ？");
				uiText.Put("");
				uiText.Put("");
				uiText.Put("");
				uiText.Put("");
				uiText.Put("");
				uiText.Put("");
				uiText.Put("");
				uiText.Put("");
			uiText.Put("　　　　　　　　　　　　Ａ：次へ");
			}
			else if (instructionPage == 1)
			{
				uiText.Put("■基本操作");
				uiText.Put("このゲームで使うボタンは十字キー");
				uiText.Put("か左アナログスティックとＡボタン");
				uiText.Put("だけよ。");
				uiText.Put("十字キーか左アナログスティックで");
				uiText.Put("カーソルを移動してＡボタンでカー");
				uiText.Put("ソル位置のアクションマトリクスを");
				uiText.Put("反転させるの。");
				uiText.Put("");
				uiText.Put("");
				uiText.Put("");
				uiText.Put("");
				uiText.Put("");
				uiText.Put("");
				uiText.Put("");
				uiText.Put("　　　　　　　Ａ：次へ　Ｂ：戻る");
			}
			else if (instructionPage == 2)
			{
				uiText.Put("■攻撃方法の決定");
				uiText.Put("ターンの最初に攻撃方法を決めるの");
				uiText.Put("通常攻撃やその時に使えるスペシャ");
				uiText.Put("ルアタックがが表示されるからよく");
				uiText.Put("考えて攻撃方法を選択してね。");
				uiText.Put("");
				uiText.Put("");
				uiText.Put("");
                uiText.Put("");
                uiText.Put("");
                uiText.Put("");
                uiText.Put("");
                uiText.Put("");
                uiText.Put("");
                uiText.Put("");
				uiText.Put("　　　　　　　Ａ：次へ　Ｂ：戻る");
			}
			else if (instructionPage == 3)
			{
				uiText.Put("■アタックフェイズ");
				uiText.Put("自分のアクションマトリクスで赤い");
				uiText.Put("剣のマークになっている部分が攻撃");
				uiText.Put("可能なマスよ。");
				uiText.Put("だけど、相手のアクションマトリク");
				uiText.Put("スの同じ位置のマスが青い盾のマー");
				uiText.Put("クになっていると攻撃は防がれてし");
				uiText.Put("まうの。");
				uiText.Put("アクションマトリクスはカーソルを");
				uiText.Put("移動してＡボタンを押すとカーソル");
				uiText.Put("があるマスのパネルを画面左上のＡ");
				uiText.Put("Ｔの数だけ反転することができるわ");
				uiText.Put("これを使ってより多くの攻撃が当た");
				uiText.Put("るようにアクションマトリクスを変");
				uiText.Put("化させてね。");
				uiText.Put("　　　　　　　Ａ：次へ　Ｂ：戻る");
			}
			else if (instructionPage == 4)
			{
				uiText.Put("■スペシャルアタック");
				uiText.Put("アクションマトリクスをある決めら");
				uiText.Put("れた状態にすると強力な攻撃をする");
				uiText.Put("ことができるわ。");
				uiText.Put("最初に決定した攻撃方法がスペシャ");
				uiText.Put("ルアタックの場合、スペシャルアタ");
				uiText.Put("ックが発動する数手前の状態にアク");
				uiText.Put("ションマトリクスが配置されるのよ");
				uiText.Put("それと、スペシャルアタック発動で");
				uiText.Put("相手のアクションマトリクスは無効");
				uiText.Put("になるわ。");
				uiText.Put("");
				uiText.Put("");
				uiText.Put("");
                uiText.Put("");
				uiText.Put("　　　　　　　Ａ：次へ　Ｂ：戻る");
			}
			else if (instructionPage == 5)
			{
				uiText.Put("■ディフェンスフェイズ");
				uiText.Put("アタックフェイズとは逆で相手の攻");
				uiText.Put("撃を防ぐフェイズよ。");
				uiText.Put("自分のアクションマトリクスで青い");
				uiText.Put("盾のマークになっている部分が防御");
				uiText.Put("可能なマスよ。");
				uiText.Put("アクションマトリクスはカーソルを");
				uiText.Put("移動してＡボタンを押すとカーソル");
				uiText.Put("があるマスのパネルを画面左上のＡ");
				uiText.Put("Ｔの数だけ反転することができるわ");
				uiText.Put("これを使って相手の攻撃を多く防げ");
				uiText.Put("るようにアクションマトリクスを変");
				uiText.Put("化させてね。");
				uiText.Put("");
				uiText.Put("");
				uiText.Put("　　　　　　　Ａ：次へ　Ｂ：戻る");
			}
		}
	}
}
