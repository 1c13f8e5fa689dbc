/*
 * Task manager fade state: idle, fading in, or fading out.
 */
using Microsoft.Xna.Framework;

using Microsoft.Xna.Framework.Graphics;

namespace TormeBex
{
    public enum TaskManagerStatus
    {
        None,//なし
        FadeIn,//フェードイン
        FadeOut,//フェードアウト
    }
}
