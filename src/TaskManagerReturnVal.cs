/*
 * Task manager result, with the same two outcomes as GameCoreReturnVal.
 */
using Microsoft.Xna.Framework;

using Microsoft.Xna.Framework.Graphics;

namespace TormeBex
{
    public enum TaskManagerReturnVal
    {
        None,//走行継続
        Exit,//ゲーム終了
    }
}
