/*
 * Collects statistics over one battle and turns them into a score. OnBattleStart clears the
 * counters and records the start tick. During play, OnTurn, OnWin and OnPerfectGuard add to the
 * counters, and OnAttackStart, OnAttack and OnAttackEnd bracket each attack. OnBattleEnd stores
 * the remaining hit points, converts time to elapsed seconds and runs CalculateScore, whose result
 * GetScore and Draw report.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace TormeBex
{
	public class BattleScore
	{
		public BattleScore()
		{
		}

		public void Draw(GraphicsDeviceManager  graphics, ContentManager content, GameCore gameCore)
		{
			// Rows are 48 pixels apart starting at y = 32 + 150 + 48 = 230. The score row uses
			// multiplier 9, which leaves two empty rows below hit point.
			int height = 48;
			int offset = 750;
			int offsetY = 150;
			gameCore.drawManager.DrawText(graphics, content, gameCore.effectSprite2D, gameCore.textureFont, offset, 32 + offsetY + height, 20, 32, -4, Color.White, Color.White, "TURN           " + turn.ToString());
			gameCore.drawManager.DrawText(graphics, content, gameCore.effectSprite2D, gameCore.textureFont, offset, 32 + offsetY + height * 2, 20, 32, -4, Color.White, Color.White, "TIME           " + time.ToString() + "sec");
			gameCore.drawManager.DrawText(graphics, content, gameCore.effectSprite2D, gameCore.textureFont, offset, 32 + offsetY + height * 3, 20, 32, -4, Color.White, Color.White, "MAX HIT        " + maxHit.ToString());
			gameCore.drawManager.DrawText(graphics, content, gameCore.effectSprite2D, gameCore.textureFont, offset, 32 + offsetY + height * 4, 20, 32, -4, Color.White, Color.White, "MAX DAMAGE     " + maxDamage.ToString());
			gameCore.drawManager.DrawText(graphics, content, gameCore.effectSprite2D, gameCore.textureFont, offset, 32 + offsetY + height * 5, 20, 32, -4, Color.White, Color.White, "PERFECT GUARD  " + perfectGuard.ToString());
			gameCore.drawManager.DrawText(graphics, content, gameCore.effectSprite2D, gameCore.textureFont, offset, 32 + offsetY + height * 6, 20, 32, -4, Color.White, Color.White, "HIT POINT      " + hitpoint.ToString());
			gameCore.drawManager.DrawText(graphics, content, gameCore.effectSprite2D, gameCore.textureFont, offset, 32 + offsetY + height * 9, 20, 32, -4, Color.White, Color.White, "BATTLE SCORE   " + score.ToString());
		}

		public int GetScore()
		{
			return score;
		}

		public void OnBattleStart()
		{
			Reset();

			// time holds the raw start tick until OnBattleEnd turns it into elapsed seconds.
			time = Environment.TickCount;
		}

		public void OnBattleEnd(int hitpoint)
		{
			this.hitpoint = hitpoint;

			// Environment.TickCount counts milliseconds, so integer division gives whole seconds:
			// 95,800 ms elapsed becomes 95.
			time = (Environment.TickCount - time) / 1000;
			CalculateScore();
		}

		public void OnWin()
		{
			this.win = 1;
		}

		public void OnTurn()
		{
			this.turn++;
		}

		public void OnAttackStart()
		{
			// Each attack's hit count and damage total start from zero here, and OnAttackEnd keeps
			// only the largest values seen across attacks.
			tmpHit = 0;
			tmpDamage = 0;
		}

		public void OnAttackEnd()
		{
			if (maxHit < tmpHit)
			{
				maxHit = tmpHit;
			}

			if (maxDamage < tmpDamage)
			{
				maxDamage = tmpDamage;
			}
		}

		public void OnAttack(int damage)
		{
			tmpHit++;
			tmpDamage += damage;
		}

		public void OnPerfectGuard()
		{
			perfectGuard++;
		}

		/// <summary>
		/// score, tmpHit and tmpDamage are not cleared here. CalculateScore rewrites score, and
		/// OnAttackStart clears the two temporaries.
		/// </summary>
		private void Reset()
		{
			win = 0;
			turn = 0;
			time = 0;
			maxHit = 0;
			maxDamage = 0;
			perfectGuard = 0;
			hitpoint = 0;
		}

		private void CalculateScore()
		{
			score = 0;

			// 勝利していたら勝利点
			if (win == 1)
			{
				score += 200000;
			}

			// ターンが少なかったらターン点
			if (turn < 5)
			{
				score += 100000;
			}
			else if (turn < 15)
			{
				// Turns 5 to 14 lose 10,000 per turn: turn 5 gives 100,000, turn 8 gives (10 - 3)
				// * 10000 = 70,000 and turn 14 gives 10,000. Fifteen or more turns give nothing.
				score += (10 - (turn - 5)) * 10000;
			}

			// 時間が短かったら時間内点
			if (time < 120)
			{
				score += 100000;
			}
			else if (time < 300)
			{
				int length = 480;
				// Multiplying before dividing keeps integer precision: 180 seconds gives (480 -
				// 60) * 100000 / 480 = 87,500. At 300 seconds or more nothing is added.
				score += (length - (time - 120)) * 100000 / length;
			}

			// 攻撃チェインが多かったら攻撃チェーン点
			score += maxHit * 6666;

			// 攻撃力が高かったら攻撃力点
			score += maxDamage * 100;

			// パーフェクトガードしていたらパーフェクト点
			score += perfectGuard * 200000;

			// 体力・NPの残りが多かったら体力・NP点
			score += hitpoint * 50;
		}

		private int score;
		private int win;
		private int turn;
		private int time;
		private int maxHit;
		private int maxDamage;
		private int perfectGuard;
		private int hitpoint;

		private int tmpHit;
		private int tmpDamage;
	}
}
