/*
 * User interface display state: none, active, or showing a notification.
 */
using Microsoft.Xna.Framework;

using Microsoft.Xna.Framework.Graphics;

namespace TormeBex
{
    public enum UserInterfaceStatus
    {
        None,//なし
        Active,//表示
        Show,//表示通知中
    }
}
