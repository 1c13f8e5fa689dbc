using Microsoft.Xna.Framework;

using Microsoft.Xna.Framework.Graphics;

namespace TormeBex
{
    /// <summary>
    /// Index of a fighter's four special-attack slots.
    /// </summary>
    public enum AttackAttribute
    {
        Left,
        Top,
        Right,
        Bottom
    }
}
