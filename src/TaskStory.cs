/*
 * Story screen task: it shows a block of intro text over a background, plays the story voice, and
 * moves on to the first battle level when the text element reports command 0. Start builds the
 * text element and routes its events to Message through a UserInterfaceBridge. Update polls input,
 * waits while the system guide is open, and hands control on. Draw paints the background, the UI
 * and the fade, and End stops audio and clears the UI list.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;

namespace TormeBex
{
	public class TaskStory : TaskBase
	{
		public InputManager inputManager = new InputManager();
		public AudioManager audioManager = new AudioManager();

		/// <summary>
		/// Set by Message from the text element's commands; -1 means nothing is pending.
		/// </summary>
		private int uiCommand = -1;
		/// <summary>
		/// Keeps the exit branch in Update from running again after the next task has been
		/// requested.
		/// </summary>
		private bool isExit = false;
		public GameCore gameCore;

		List<UserInterfaceBase> userinterfaceList = new List<UserInterfaceBase>();
		private UserInterfaceBridge uiBridge;
		private UserInterfaceText	uiText;

		public void Start(GraphicsDeviceManager  graphics, ContentManager content, SoundBank soundBank, GameCore gameCore)
		{
			isExit = false;

			this.gameCore = gameCore;

			inputManager.Initialize(gameCore.currentPlayerIndex);
			audioManager.Initialize();

			// Events from uiText reach Message through this bridge.
			uiBridge = new UserInterfaceBridge(Message);
			uiText = new UserInterfaceText();
			uiText.SetOwner(uiBridge);
			uiText.SetStatus(UserInterfaceStatus.Show);
			uiText.SetRect(80, 48, 632, 672);
			uiText.SetTextMode(UserInterfaceText.TextMode.FontDictionary);

			uiText.Clear();
			uiText.Put("魔響曲と呼ばれる不思議な力がある");
			uiText.Put("世界「シンフォニフェストーソ」");
			uiText.Put("この世界にあるヴィエナヴェネト音");
			uiText.Put("楽学院に保管されている");
			uiText.Put("魔響鏡が突如暴走してしまい鏡の騎");
			uiText.Put("士を生み出してしまった。");
			uiText.Put("破壊の限りを尽くす鏡の騎士は");
			uiText.Put("学園内をパニック状態に陥れ占拠し");
			uiText.Put("てしまう。");
			uiText.Put("魔響曲の力を瞬時に呼び出すことが");
			uiText.Put("出来る力を持つ");
			uiText.Put("インテリジェンスタクトを使いこな");
			uiText.Put("せるソフィアは学園を");
			uiText.Put("鏡の騎士から取り戻す為に学園に乗");
			uiText.Put("り込み、鏡の騎士を追いつめた。");

			userinterfaceList.Add(uiText);
			UserInterfaceManager.Active(userinterfaceList, uiText);

			uiCommand			= -1;

			// サウンド発行
			audioManager.RequestPlay("vo_story");
		}

		public void End(GraphicsDeviceManager  graphics, ContentManager content, SoundBank soundBank, GameCore gameCore)
		{
			// サウンド停止
			audioManager.Stop(soundBank);

			// ユーザーインターフェイスクリア
			userinterfaceList.Clear();

			// Clearing the list in End lets the next Start add uiText without the old element
			// remaining.
			GC.Collect();
		}

		public TaskReturnVal Update(GameTime gameTime, GraphicsDeviceManager  graphics, ContentManager content, SoundBank soundBank, GameCore gameCore)
		{
			// 入力状態更新
			inputManager.Update();

			// ガイドが有効ならば
			if (Guide.IsVisible)
			{
				// Returning early while the guide is visible skips UI updates and sound, so
				// nothing advances behind it.
				return TaskReturnVal.None;
			}

			if (isExit == false)
			{
				// 戦闘開始
				if (uiCommand == 0)
				{
					// The command is cleared and isExit set first, so later frames skip this
					// branch. The battle score is reset and level 0 chosen before the level task
					// becomes next.
					uiCommand = -1;
					isExit = true;
					gameCore.taskBattleLevel.ResetBattleScore();
					gameCore.taskBattleLevel.SetBattleLevel(0);
					gameCore.taskManager.SetNextTask(gameCore.taskBattleLevel);
					return TaskReturnVal.ExitTask;
				}
			}

			// ユーザーインタフェース更新
			UserInterfaceManager.Update(gameTime, graphics, content, soundBank, gameCore, inputManager, userinterfaceList);

			// サウンド実行
			audioManager.RequestExecute(soundBank);

			return TaskReturnVal.None;
		}

		public void Draw(GameTime gameTime, GraphicsDeviceManager  graphics, ContentManager content, SoundBank soundBank, GameCore gameCore)
		{
			// 背景描画
			gameCore.drawManager.DrawSprite2D(graphics, content, gameCore.effectSprite2D, gameCore.textureScreenStory, 0, 0, 1280, 720, 0, 0, 1024, 1024, Color.White, SpriteAttribute.None);

			// ユーザーインタフェース描画
			UserInterfaceManager.Draw(gameTime, graphics, content, soundBank, gameCore, userinterfaceList);

			// フェード描画
			if (gameCore.taskManager.GetStatus() != TaskManagerStatus.None)
			{
				// Scales the fade parameter to a byte alpha for the black overlay; 0.5 gives 127.
				byte param = (byte)(gameCore.taskManager.GetFadeParam() * 255);
				gameCore.drawManager.DrawFade(graphics, content, gameCore.effectColor, new Color((byte)0, (byte)0, (byte)0, param));
			}
		}

		public void OnExiting()
		{
		}

		private void Message(UserInterfaceMessage message, UserInterfaceBase userinterface, int param1, int param2)
		{
			if (message == UserInterfaceMessage.Sound)
			{
				if (param1 == (int)UserInterfaceText.Sound.Active)
				{
					if (param2 == (int)UserInterfaceTextDraw.SoundParam.Push1)
					{
						audioManager.RequestPlay("se_system_click");
					}
					else if (param2 == (int)UserInterfaceTextDraw.SoundParam.Push2)
					{
						audioManager.RequestPlay("se_system_click");
					}
				}
				else if (param1 == (int)UserInterfaceList.Sound.Active)
				{
					if (param2 == (int)UserInterfaceListDraw.SoundParam.Push)
					{
						audioManager.RequestPlay("se_system_click");
					}
					else if (param2 == 1)
					{
						audioManager.RequestPlay("se_system_click");
					}
					else if (param2 == (int)UserInterfaceListDraw.SoundParam.Change)
					{
						audioManager.RequestPlay("se_system_click");
					}
				}
				// Sound messages stop here, so they are never read as commands. Every listed
				// button case plays the same click.
				return;
			}

			// コマンド
			if ((userinterface == uiText) && (message == UserInterfaceMessage.Command) && (param1 == 0))
			{
				// Only command messages from uiText with param1 0 are kept, and Update acts when
				// the stored value is 0.
				uiCommand = param2;
			}
		}
	}
}
