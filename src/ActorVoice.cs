/*
 * Voice cues passed to an actor's Voice method; attacks send Damage on hits.
 */
using Microsoft.Xna.Framework;

using Microsoft.Xna.Framework.Graphics;

namespace TormeBex
{
    public enum ActorVoice
    {
        Attack,
        Damage,
        SpecialAttack
    }
}
