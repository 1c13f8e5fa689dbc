/*
 * Draws and drives a scrolling list of text items with a framed cursor. select is the cursor's row
 * within the visible window and display is the first visible item, so the chosen item is always
 * select + display. A Size message computes how many rows fit and where the cursor frame's x edges
 * sit. Until that message arrives, displayMax is 0 and Draw shows no rows. Input messages move the
 * cursor or scroll the window, and report confirm, cancel and selection changes to the owner as
 * Command and Sound messages.
 */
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
	/// リスト表示のクラス
	/// </summary>
	public class UserInterfaceList : UserInterfaceBase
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
		
		/// <summary>Sound メッセージの param1 (リストは 1)</summary>
		public enum Sound : int { Active = 1 }
		
		/// <summary>
		/// 文字表示モード
		/// </summary>
		private UserInterfaceList.TextMode textMode;
		
		/// <summary>
		/// 選択中の項目
		/// </summary>
		private int select;
		
		/// <summary>
		/// 表示開始する項目
		/// </summary>
		private int display;

		/// <summary>
		/// 表示項目数 
		/// </summary>
		private int displayMax;

		/// <summary>
		/// 項目
		/// </summary>
		private List<string> item = new List<string>();

		/// <summary>
		/// 枠画像のx座標
		/// </summary>
		private float[] x = new float[4];

		/// <summary>
		/// 枠画像のy座標
		/// </summary>
		private float[] y = new float[4];

		/// <summary>
		/// 枠画像のテクスチャのx座標
		/// </summary>
		private float[] t = new float[4];
		
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public UserInterfaceList() : base()
		{
			// 枠用の画像座標
			this.t[0] = 0f; this.t[1] = 16f; this.t[2] = 48f; this.t[3] = 64f;
		}

		/// <summary>
		/// 更新
		/// </summary>
		/// <param name="gameTime"></param>
		/// <param name="graphics"></param>
		/// <param name="content"></param>
		/// <param name="soundBank"></param>
		/// <param name="gameCore"></param>
		public override void Update(GameTime gameTime, GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore)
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
			
			//表示位置
			int x = this.left + 20;
			
			int y = this.top + 20 + 2;
			// Walks at most displayMax rows starting from display and stops at the end of the
			// items, so a short list draws fewer rows.
			for (int i = this.display; i < this.display + this.displayMax; i++)
			{
				if (i == this.item.Count)
				{
					return;
				}

				//カーソル
				if ((i == this.select + this.display) && ((this.status & UserInterfaceStatus.Active) != 0))
				{
					// 枠の縦位置補正
					this.y[0] = y - 2 - 6;
					this.y[1] = this.y[0] + 16;
					// The cursor box starts 8 above the text y and is 48 tall, 12 more than the
					// 36-pixel row pitch, with bands at offsets 0, 16, 32 and 48 so the top and
					// bottom bands stay 16 tall.
					this.y[2] = this.y[0] + 32 + 4 + 12 - 16;
					this.y[3] = this.y[0] + 32 + 4 + 12;
					
					// 枠表示
					for (int j = 0; j < 3; j++)
					{
						for (int k = 0; k < 3; k++)
						{
							// Draws the cursor as a 3 by 3 grid: each piece maps texture span
							// t[k]..t[k+1] by t[j]..t[j+1] onto screen span x[k]..x[k+1] by
							// y[j]..y[j+1], so the 16-pixel corners of the 0 to 64 texture region
							// keep their size and only the middle pieces stretch.
							gameCore.drawManager.DrawSprite2D
							(
								graphics,
								content,
								gameCore.effectSprite2D,
								gameCore.textureUserinterfaceCursor,
								(int)this.x[k],
								(int)this.y[j],
								(int)this.x[k + 1] - (int)this.x[k],
								(int)this.y[j + 1] - (int)this.y[j],
								(int)this.t[k],
								(int)this.t[j],
								(int)this.t[k + 1] - (int)this.t[k],
								(int)this.t[j + 1] - (int)this.t[j],
								Color.White,
								SpriteAttribute.None
							);
						}
					}
				}

				//表示
				this.DrawLine(graphics, content, gameCore, this.textMode == UserInterfaceList.TextMode.FontDictionary, x, y, item[i]);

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
			bool sound = false;

			base.Message(message, userinterface, param1, param2);
			
			if (message == UserInterfaceMessage.Size)
			{
				// The cursor frame spans the panel width inset by 8 on each side, with 16-pixel
				// end pieces.
				this.x[0] = this.left + 8;
				this.x[1] = this.left + 8 + 16;
				this.x[2] = this.right - 8 - 16;
				this.x[3] = this.right - 8;

				// Rows fit in the height minus 40 of padding at 36 pixels each, rounded down by
				// integer division: a 220-tall panel gives 180 / 36 = 5 rows.
				this.displayMax = (this.bottom - this.top - 40) / (32 + 4);
			}
			else if (message == UserInterfaceMessage.Input)
			{
				// Input code 4 confirms and reports the absolute index select + display as command
				// 0; code 5 cancels; 0 and 1 move up and down; any other code changes nothing.
				if (param1 == 4)
				{
					//決定
					this.SendMessage(UserInterfaceMessage.Command, 0, this.select + this.display);
					this.SendMessage(UserInterfaceMessage.Sound, (int)UserInterfaceList.Sound.Active, (int)UserInterfaceListDraw.SoundParam.Push);
					return;
				}
				else if (param1 == 5)
				{
					//キャンセル
					this.SendMessage(UserInterfaceMessage.Command, 1, 0);
					// Cancel sends command 1 and a sound with param2 1, a value the battle-level
					// task's handler maps to its click cue.
					this.SendMessage(UserInterfaceMessage.Sound, (int)UserInterfaceList.Sound.Active, 1);
					return;
				}

				// When every item fits, the window does not scroll and only select moves, within 0
				// to Count - 1.
				if (this.item.Count <= this.displayMax)
				{
					if (param1 == 0)
					{
						if (this.select > 0)
						{
							this.select--;
							sound = true;
						}
					}
					else if (param1 == 1)
					{
						if (this.select < this.item.Count - 1)
						{
							this.select++;
							sound = true;
						}
					}
				}
				else if (param1 == 0)
				{
					//方向入力 上
					if (this.select > 0)
					{
						// Up moves the cursor first and scrolls the window only when the cursor is
						// already on the top row.
						this.select--;
						sound = true;
					}
					else if (this.display > 0)
					{
						this.display--;
						sound = true;
					}
				}
				else if (param1 == 1)
				{
					//方向入力 下
					if (this.select < this.displayMax - 1)
					{
						// Down moves the cursor to the last visible row, then scrolls until the
						// window ends at the last item: with 8 items and 5 rows, display stops at
						// 3, so the deepest reachable index is 4 + 3 = 7.
						this.select++;
						sound = true;
					}
					else if (this.display < this.item.Count - this.displayMax)
					{
						this.display++;
						sound = true;
					}
				}

				// Any actual move reports the new absolute index as command 2 and plays the change
				// sound; a press at either end changes nothing and sends nothing.
				if (sound)
				{
					//選択アイテムの変更を送信するCommand
					this.SendMessage(UserInterfaceMessage.Command, 2, this.select + this.display);
					
					//文字音声
					this.SendMessage(UserInterfaceMessage.Sound, (int)UserInterfaceList.Sound.Active, (int)UserInterfaceListDraw.SoundParam.Change);
				}
			}
		}
		
		/// <summary>
		/// 項目のクリア
		/// </summary>
		public void Clear()
		{
			// Clearing also resets the cursor and scroll, but keeps displayMax and textMode.
			this.item.Clear();
			this.select = 0;
			this.display = 0;
		}
		
		/// <summary>
		/// 項目の追加
		/// </summary>
		/// <param name="item"></param>
		public void Put(string item)
		{
			// Items are appended without touching the cursor or scroll.
			this.item.Add(item);
		}

		/// <summary>
		/// 文字表示モードの設定
		/// </summary>
		/// <param name="textMode"></param>
		public void SetTextMode(UserInterfaceList.TextMode textMode)
		{
			this.textMode = textMode;
		}

		/// <summary>
		/// 選択した項目の取得
		/// </summary>
		/// <returns></returns>
		public int GetSelect()
		{
			// Returns the absolute item index, the same value sent with the confirm and change
			// commands.
			return this.select + this.display;
		}
	}
}
