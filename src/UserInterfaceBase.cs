using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace TormeBex
{
	/// <summary>
	/// ユーザーインターフェースの基底クラス
	/// </summary>
	public abstract class UserInterfaceBase
	{
		/// <summary>
		/// 状態 (Active と Show をビットとして使う)
		/// </summary>
		public UserInterfaceStatus status;

		/// <summary>
		/// 表示範囲
		/// </summary>
		public int left;
		public int top;
		public int right;
		public int bottom;

		/// <summary>
		/// メッセージの送り先
		/// </summary>
		protected UserInterfaceBridge owner;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public UserInterfaceBase()
		{
		}

		/// <summary>
		/// 送り先の設定
		/// </summary>
		/// <param name="owner"></param>
		public void SetOwner(UserInterfaceBridge owner)
		{
			this.owner = owner;
		}

		/// <summary>
		/// 状態の設定
		/// </summary>
		/// <param name="status"></param>
		public void SetStatus(UserInterfaceStatus status)
		{
			this.status = status;
		}

		/// <summary>
		/// 表示範囲の設定 (Size を通知する)
		/// </summary>
		/// <param name="left"></param>
		/// <param name="top"></param>
		/// <param name="right"></param>
		/// <param name="bottom"></param>
		public void SetRect(int left, int top, int right, int bottom)
		{
			this.left = left;
			this.top = top;
			this.right = right;
			this.bottom = bottom;
			this.SendMessage(UserInterfaceMessage.Size, 0, 0);
		}

		/// <summary>
		/// 通知の送信 (自分の Message のあと送り先へ)
		/// </summary>
		/// <param name="message"></param>
		/// <param name="param1"></param>
		/// <param name="param2"></param>
		public void SendMessage(UserInterfaceMessage message, int param1, int param2)
		{
			this.Message(message, this, param1, param2);
			this.owner.SendMessage(message, this, param1, param2);
		}

		/// <summary>
		/// 通知
		/// </summary>
		/// <param name="message"></param>
		/// <param name="userinterface"></param>
		/// <param name="param1"></param>
		/// <param name="param2"></param>
		public virtual void Message(UserInterfaceMessage message, UserInterfaceBase userinterface, int param1, int param2)
		{
			if (message == UserInterfaceMessage.Active)
			{
				// param1 1 : 入力を受ける, 0 : 受けない
				if (param1 == 1)
				{
					this.status |= UserInterfaceStatus.Active;
				}
				else
				{
					this.status &= ~UserInterfaceStatus.Active;
				}
			}
		}

		/// <summary>
		/// 更新
		/// </summary>
		/// <param name="gameTime"></param>
		/// <param name="graphics"></param>
		/// <param name="content"></param>
		/// <param name="soundBank"></param>
		/// <param name="gameCore"></param>
		public virtual void Update(GameTime gameTime, GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore)
		{
		}

		/// <summary>
		/// 描画
		/// </summary>
		/// <param name="gameTime"></param>
		/// <param name="graphics"></param>
		/// <param name="content"></param>
		/// <param name="soundBank"></param>
		/// <param name="gameCore"></param>
		public virtual void Draw(GameTime gameTime, GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore)
		{
		}

		/// <summary>
		/// 枠の描画 (角 16 ドットの 3x3 分割)
		/// </summary>
		/// <param name="gameTime"></param>
		/// <param name="graphics"></param>
		/// <param name="content"></param>
		/// <param name="soundBank"></param>
		/// <param name="gameCore"></param>
		public void DrawFrame(GameTime gameTime, GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore)
		{
			int[] x = new int[] { this.left, this.left + 16, this.right - 16, this.right };
			int[] y = new int[] { this.top, this.top + 16, this.bottom - 16, this.bottom };
			// テクスチャ座標 (カーソルと同じ 64 ドット四方、角 16 ドット)
			int[] t = new int[] { 0, 16, 48, 64 };

			for (int j = 0; j < 3; j++)
			{
				for (int k = 0; k < 3; k++)
				{
					gameCore.drawManager.DrawSprite2D
					(
						graphics,
						content,
						gameCore.effectSprite2D,
						gameCore.textureUserinterfaceFrame,
						x[k],
						y[j],
						x[k + 1] - x[k],
						y[j + 1] - y[j],
						t[k],
						t[j],
						t[k + 1] - t[k],
						t[j + 1] - t[j],
						Color.White,
						SpriteAttribute.None
					);
				}
			}
		}

		/// <summary>
		/// 1行の文字表示 (UserInterfaceList と UserInterfaceText の行)
		/// </summary>
		/// <param name="graphics"></param>
		/// <param name="content"></param>
		/// <param name="gameCore"></param>
		/// <param name="useFontDictionary">true なら日本語フォント、false なら ASCII フォント</param>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <param name="text"></param>
		protected void DrawLine(GraphicsDeviceManager graphics, ContentManager content, GameCore gameCore, bool useFontDictionary, int x, int y, string text)
		{
			if (!useFontDictionary)
			{
				gameCore.drawManager.DrawText
				(
					graphics,
					content,
					gameCore.effectSprite2D,
					gameCore.textureFont,
					x,
					y,
					20,
					32,
					-4,
					Color.White,
					Color.White,
					text
				);
			}
			else
			{
				gameCore.drawManager.DrawText
				(
					graphics,
					content,
					gameCore.effectSprite2D,
					gameCore.textureFontJpSet,
					gameCore.fontDictionary,
					x,
					y,
					32,
					32,
					0,
					Color.White,
					Color.White,
					text
				);
			}
		}
	}
}
