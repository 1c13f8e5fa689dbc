/*
 * Battle phases: initialization and an opening camera move, then a block of steps for the left
 * side and a matching block for the right, each with wait, command, initialize and control steps,
 * five attack steps and a life check, followed by turn-end camera work and a three-step finish.
 */
using Microsoft.Xna.Framework;

using Microsoft.Xna.Framework.Graphics;

namespace TormeBex
{
    public enum TaskBattleStatus
    {
        Initialize,//初期化

        BattleStartCameraWork,//開始カメラワーク

        LeftSideAttackWait,
        LeftSideAttackCommand,
        LeftSideAttackInitialize,
        LeftSideAttackControl,
        LeftSideAttack1,
        LeftSideAttack2,
        LeftSideAttack3,
        LeftSideAttack4,
        LeftSideAttack5,
        LeftSideAttackLifeCheck,

        RightSideAttackWait,
        RightSideAttackCommand,
        RightSideAttackInitialize,
        RightSideAttackControl,
        RightSideAttack1,
        RightSideAttack2,
        RightSideAttack3,
        RightSideAttack4,
        RightSideAttack5,
        RightSideAttackLifeCheck,

        TurnEndCameraWork,//終了カメラワーク

        BattleFinishCameraWork,//終了カメラワーク
        BattleFinishWait,//終了カメラワーク終了待ち
        BattleFinish,//終了待ち
    }
}
