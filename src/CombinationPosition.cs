/*
 * Two values naming the left or right combination position.
 */
using Microsoft.Xna.Framework;

using Microsoft.Xna.Framework.Graphics;

namespace TormeBex
{
    public enum CombinationPosition
    {
        Left,
        Right
    }
}
