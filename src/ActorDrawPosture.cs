/*
 * Drawing postures; GameObjectAi_ID0000 casts them to int to index its asset arrays.
 */
using Microsoft.Xna.Framework;

using Microsoft.Xna.Framework.Graphics;
using SkinnedModel;

namespace TormeBex
{
    public enum ActorDrawPosture
    {
        Normal,
        Attack,
        Damage,
        Dead
    }
}
