/*
 * Startup screen task: it waits until InputManager reports a pad, records that pad as the
 * controlling player, asks the task manager for the title task and exits. It draws the title
 * background, and a black overlay whose alpha follows the task manager's fade while a change is
 * under way.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;

namespace TormeBex
{
	/// <summary>
	/// 起動画面: ボタンを押したパッドを操作プレイヤーにしてタイトルへ進む
	/// </summary>
	public class TaskStartup : TaskBase
	{
		/// <summary>
		/// Once set, this stops a second pad from being taken or the title from being requested
		/// twice while the fade runs.
		/// </summary>
		private bool isExit = false;

		// Start runs inside GameCore.Initialize, before the content and the DrawManager exist.
		public void Start(GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore)
		{
			isExit = false;
		}

		public void End(GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore)
		{
		}

		public TaskReturnVal Update(GameTime gameTime, GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore)
		{
			// ガイドが有効ならば
			if (Guide.IsVisible)
			{
				// No input is read while the Guide overlay is showing.
				return TaskReturnVal.None;
			}

			if (isExit == false)
			{
				// 操作するパッドを決める
				int playerIndex = InputManager.GetControlPlayerIndex();
				// -1 means no pad has been chosen yet, so the task keeps waiting.
				if (playerIndex != -1)
				{
					isExit = true;
					gameCore.currentPlayerIndex = (PlayerIndex)playerIndex;
					gameCore.taskManager.SetNextTask(gameCore.taskTitle);
					return TaskReturnVal.ExitTask;
				}
			}

			// None keeps this task running for another frame.
			return TaskReturnVal.None;
		}

		public void Draw(GameTime gameTime, GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore)
		{
			// 背景描画
			gameCore.drawManager.DrawSprite2D(graphics, content, gameCore.effectSprite2D, gameCore.textureScreenTitle, 0, 0, 1280, 720, 0, 0, 1024, 1024, Color.White, SpriteAttribute.None);

			// フェード描画
			if (gameCore.taskManager.GetStatus() != TaskManagerStatus.None)
			{
				// The fade value runs from 0 to 1 and becomes the alpha byte; 0.5 gives 127.5,
				// which the cast truncates to 127.
				byte param = (byte)(gameCore.taskManager.GetFadeParam() * 255);
				gameCore.drawManager.DrawFade(graphics, content, gameCore.effectColor, new Color((byte)0, (byte)0, (byte)0, param));
			}
		}

		public void OnExiting()
		{
		}
	}
}
