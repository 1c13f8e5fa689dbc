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
	/// テキスト表示のクラス
	/// </summary>
	public class UserInterfaceText : UserInterfaceBase
	{
		/// <summary>
		/// 文字表示モード
		/// 0 : normal
		/// 1 : fontdictionary
		/// </summary>
		public enum TextMode : int
		{
			Normal,
			FontDictionary,
		}

		/// <summary>
		/// Sound メッセージの param1 (テキストは 0)
		/// </summary>
		public enum Sound : int
		{
			Active = 0,
		}

		/// <summary>
		/// 文字表示モード
		/// </summary>
		private UserInterfaceText.TextMode textMode;

		/// <summary>
		/// 行
		/// </summary>
		private List<string> item = new List<string>();

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public UserInterfaceText() : base()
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
		public override void Draw(GameTime gameTime, GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore)
		{
			this.DrawFrame(gameTime, graphics, content, soundBank, gameCore);

			//表示位置 (UserInterfaceList と同じ行送り)
			int x = this.left + 20;

			int y = this.top + 20 + 2;
			for (int i = 0; i < this.item.Count; i++)
			{
				this.DrawLine(graphics, content, gameCore, this.textMode == UserInterfaceText.TextMode.FontDictionary, x, y, item[i]);

				//次の位置
				y += (32 + 4);
			}
		}

		/// <summary>
		/// 通知
		/// </summary>
		/// <param name="message"></param>
		/// <param name="userinterface"></param>
		/// <param name="param1"></param>
		/// <param name="param2"></param>
		public override void Message(UserInterfaceMessage message, UserInterfaceBase userinterface, int param1, int param2)
		{
			base.Message(message, userinterface, param1, param2);

			if (message == UserInterfaceMessage.Input)
			{
				if (param1 == 4)
				{
					//A
					this.SendMessage(UserInterfaceMessage.Command, 0, 0);
					this.SendMessage(UserInterfaceMessage.Sound, (int)UserInterfaceText.Sound.Active, (int)UserInterfaceTextDraw.SoundParam.Push1);
				}
				else if (param1 == 5)
				{
					//B
					this.SendMessage(UserInterfaceMessage.Command, 1, 0);
					this.SendMessage(UserInterfaceMessage.Sound, (int)UserInterfaceText.Sound.Active, (int)UserInterfaceTextDraw.SoundParam.Push2);
				}
			}
		}

		/// <summary>
		/// 行のクリア
		/// </summary>
		public void Clear()
		{
			this.item.Clear();
		}

		/// <summary>
		/// 行の追加
		/// </summary>
		/// <param name="item"></param>
		public void Put(string item)
		{
			this.item.Add(item);
		}

		/// <summary>
		/// 文字表示モードの設定
		/// </summary>
		/// <param name="textMode"></param>
		public void SetTextMode(UserInterfaceText.TextMode textMode)
		{
			this.textMode = textMode;
		}
	}
}
