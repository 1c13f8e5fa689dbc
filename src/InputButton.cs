/*
 * One bit per button or direction, so InputManager can OR held buttons into one int and test any
 * button with a single AND.
 */
using Microsoft.Xna.Framework;

using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace TormeBex
{
    public enum InputButton
    {
        Up = 1 << 0,
        Down = 1 << 1,
        Left = 1 << 2,
        Right = 1 << 3,
        A = 1 << 4,
        B = 1 << 5,
        X = 1 << 6,
        Y = 1 << 7,
        LeftShoulder = 1 << 8,
        RightShoulder = 1 << 9,
        LeftStick = 1 << 10,
        RightStick = 1 << 11,
        Start = 1 << 12,
        Back = 1 << 13,
    }
}
