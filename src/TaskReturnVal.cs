/*
 * Value TaskBase.Update returns to request nothing, app exit, or task end.
 */
using Microsoft.Xna.Framework;

using Microsoft.Xna.Framework.Graphics;

namespace TormeBex
{
    public enum TaskReturnVal
    {
        None,//何もしない
        ExitApp,//アプリ終了
        ExitTask//タスク終了
    }
}
