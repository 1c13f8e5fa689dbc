using Microsoft.Xna.Framework;

using Microsoft.Xna.Framework.Graphics;

namespace TormeBex
{
    /// <summary>
    /// Kinds of message sent to UI parts.
    /// </summary>
    public enum UserInterfaceMessage
    {
        None,//何もなし
        Command,//コマンド選択
        Active,//表示状態
        Input,//キーボード入力
        Sound,//サウンド再生
        Size,//サイズ
        Status,//ステータス
    }
}
