using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TormeBex
{
    /// <summary>
    /// Normal attack of opponent 1 (level 2). Same as Attack_ID0001N but with damage from 165 to
    /// 265, a third of the way from its 75-125 to Attack_ID0004N's 350-550; red like both.
    /// </summary>
    public class Attack_ID0002N : Attack_ID0001N
    {
        public Attack_ID0002N()
        {
            damageMin = 165;
            damageMax = 265;
        }
    }
}
