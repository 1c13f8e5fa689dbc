/*
 * Result a game core reports: keep running or end the game.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TormeBex
{
    public enum GameCoreReturnVal
    {
        None,//走行継続
        Exit,//ゲーム終了
    }
}
