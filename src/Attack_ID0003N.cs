using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TormeBex
{
	/// <summary>
	/// 通常攻撃のクラス
	/// Opponent 2 (level 3). Same as Attack_ID0004N but with damage from 260 to 410, two thirds of
	/// the way from Attack_ID0001N's 75-125 to its 350-550; red like both.
	/// </summary>
	public class Attack_ID0003N : Attack_ID0004N
	{
		public Attack_ID0003N() : base()
		{
			this.damageMin = 260;
			this.damageMax = 410;
		}
	}
}
