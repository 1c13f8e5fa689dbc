/*
 * Sprite flip modes whose values equal the matching SpriteEffects flags, so a cast converts
 * directly; AllReverse sets both flips.
 */
using Microsoft.Xna.Framework;

using Microsoft.Xna.Framework.Graphics;

namespace TormeBex
{
    public enum SpriteAttribute
    {
        None = SpriteEffects.None,//表示そのまま
        HorizontalReverse = SpriteEffects.FlipHorizontally,//左右反転
        VerticalReverse = SpriteEffects.FlipVertically,//上下反転
        AllReverse = HorizontalReverse | VerticalReverse,//全方位反転
    }
}
