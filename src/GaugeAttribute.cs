/*
 * Two values naming the left or right gauge.
 */
using Microsoft.Xna.Framework;

using Microsoft.Xna.Framework.Graphics;

namespace TormeBex
{
    public enum GaugeAttribute
    {
        Left,
        Right
    }
}
