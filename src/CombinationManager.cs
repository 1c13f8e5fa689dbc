/*
 * Shows a combo counter for one side of the battle. Hit accumulates a hit count and total damage,
 * while PerfectGuard zeroes both to show a guard message. Either call restarts a 180-frame display
 * timer. Update counts that timer down once per frame and hides the display when it runs out. Draw
 * renders either the hit and damage lines or the guard text, left-aligned at x 72 or right-aligned
 * against x 1208 depending on the side.
 */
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
	/// コンビネーション表示マネージャクラス
	/// </summary>
	public class CombinationManager
	{
		/// <summary>
		/// コンビネーション表示のアクターポジション
		/// 攻撃位置の逆に表示する
		/// </summary>
		private CombinationPosition combinationPosition;

		/// <summary>
		/// コンビネーション表示中ならtrue
		/// </summary>
		private bool disp;

		/// <summary>
		/// コンビネーション表示残りフレーム数
		/// </summary>
		private int dispFrame;

		/// <summary>
		/// コンビネーション数
		/// </summary>
		private int hitCount;

		/// <summary>
		/// ダメージ累計
		/// </summary>
		private int totalDamage;
		
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="combinationPosition"></param>
		public CombinationManager(CombinationPosition combinationPosition)
		{
			this.combinationPosition = combinationPosition;
		}

		/// <summary>
		/// 更新
		/// </summary>
		/// <param name="gameCore"></param>
		public void Update(GameCore gameCore)
		{
			// With dispFrame set to 180, the display stays for 181 Updates: 180 decrements, then
			// one call that sees 0 and hides it.
			if (this.disp)
			{
				if (this.dispFrame == 0)
				{
					this.disp = false;
				}
				else
				{
					this.dispFrame--;
				}
			}
		}

		/// <summary>
		/// 描画
		/// </summary>
		/// <param name="graphics"></param>
		/// <param name="content"></param>
		/// <param name="gameCore"></param>
		public void Draw
		(
			GraphicsDeviceManager graphics,
			ContentManager content,
			GameCore gameCore
		)
		{
			if (!this.disp)
			{
				return;
			}

			if (this.combinationPosition == CombinationPosition.Left)
			{
				// A hit count of 0 is the state PerfectGuard leaves, so it selects the guard text
				// instead of the totals.
				if (this.hitCount > 0)
				{
					gameCore.drawManager.DrawText
					(
						graphics,
						content,
						gameCore.effectSprite2D,
						gameCore.textureFont,
						72,
						288,
						40,
						72,
						-8,
						Color.White,
						Color.White,
						this.hitCount.ToString() + " Hits"
					);
					gameCore.drawManager.DrawText
					(
						graphics,
						content,
						gameCore.effectSprite2D,
						gameCore.textureFont,
						72,
						364,
						20,
						32,
						-4,
						Color.White,
						Color.White,
						this.totalDamage.ToString() + " DAMAGE"
					);
				}
				else
				{
					gameCore.drawManager.DrawText
					(
						graphics,
						content,
						gameCore.effectSprite2D,
						gameCore.textureFont,
						72,
						364,
						20,
						32,
						-4,
						Color.White,
						Color.White,
						"PERFECT GUARD"
					);
				}
			}
			else
			{
				if (this.hitCount > 0)
				{
					// Right-aligns by subtracting 32 per character from 1208; the string is the
					// digits plus the five characters of " Hits", so 12 hits give 1208 - 7 * 32 =
					// 984.
					gameCore.drawManager.DrawText
					(
						graphics,
						content,
						gameCore.effectSprite2D,
						gameCore.textureFont,
						1208 - (this.hitCount.ToString().Length + 5) * 32,
						288,
						40,
						72,
						-8,
						Color.White,
						Color.White,
						this.hitCount.ToString() + " Hits"
					);
					// Same alignment at 16 per character, with 7 for " DAMAGE": 1234 damage gives
					// 1208 - 11 * 16 = 1032.
					gameCore.drawManager.DrawText
					(
						graphics,
						content,
						gameCore.effectSprite2D,
						gameCore.textureFont,
						1208 - (this.totalDamage.ToString().Length + 7) * 16,
						364,
						20,
						32,
						-4,
						Color.White,
						Color.White,
						this.totalDamage.ToString() + " DAMAGE"
					);
				}
				else
				{
					// The guard text has a fixed length, so its x is a constant.
					gameCore.drawManager.DrawText
					(
						graphics,
						content,
						gameCore.effectSprite2D,
						gameCore.textureFont,
						1000,
						364,
						20,
						32,
						-4,
						Color.White,
						Color.White,
						"PERFECT GUARD"
					);
				}
			}
		}
		
		/// <summary>
		/// リセット
		/// </summary>
		/// <param name="gameCore"></param>
		public void Reset(GameCore gameCore)
		{
			this.disp = false;
			this.dispFrame = 0;
			this.hitCount = 0;
			this.totalDamage = 0;
		}
		/// <summary>
		/// Count and damage keep growing across hits until Reset or PerfectGuard, and the timer
		/// restarts, so the display stays 180 frames after the latest hit.
		/// </summary>
		public void Hit(GameCore gameCore, int damage)
		{
			this.disp = true;
			this.dispFrame = 180;
			this.totalDamage += damage;
			this.hitCount++;
		}

		/// <summary>
		/// Zeroing the running totals is what makes Draw choose the guard message.
		/// </summary>
		public void PerfectGuard(GameCore gameCore)
		{
			this.disp = true;
			this.dispFrame = 180;
			this.totalDamage = 0;
			this.hitCount = 0;
		}
	}
}
