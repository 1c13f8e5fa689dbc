/*
 * Actor's battle side; attacks use it to pick the opposing combination manager.
 */
using Microsoft.Xna.Framework;

using Microsoft.Xna.Framework.Graphics;

namespace TormeBex
{
    public enum ActorPosition
    {
        Left,
        Right
    }
}
