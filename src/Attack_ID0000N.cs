/*
 * Runs one attack as a sequence of steps, one step per Attack call. AttackInitialize sets the
 * length from the attacker's hit count against the defender, and the caller then calls Attack
 * until it returns true. With no hits, the first step makes the side opposite the attacker
 * perfect-guard. Otherwise every tenth step from zero calls Damage with bounds 50 and 150, plays
 * the defender's hit reaction and adds the returned value to the battle score. AttackEffect and
 * DamageEffect take effect objects from the battle's caches and request sounds.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TormeBex
{
    public class Attack_ID0000N : AttackBase
    {
        private Vector3 attackEffectPosition = new Vector3(0.0f, 0.0f, 0.0f);
        private Vector3 attackEffectScaleFrom = new Vector3(0.0f, 0.0f, 0.0f);
        private Vector3 attackEffectScaleTo = new Vector3(75.0f, 200.0f, 75.0f);

        private Vector3 damageEffectPosition = new Vector3(0.0f, 0.0f, 0.0f);
        private Vector3 damageEffectRotation = new Vector3(0.0f, 0.0f, 0.0f);
        private Vector3 damageEffectScaleFrom = new Vector3(48.0f, 0.0f, 0.0f);
        private Vector3 damageEffectScaleTo = new Vector3(0.0f, 128.0f, 0.0f);

        public Attack_ID0000N()
        {
            // No name is set, and all 25 cells of the action matrix, in the 5-by-5 order shown
            // below, are zero for this attack.
            name = null;

            //攻撃順
            //0,   1,  2,  3,  4,
            //5,   6,  7,  8,  9,
            //10, 11, 12, 13, 14,
            //15, 16, 17, 18, 19,
            //20, 21, 22, 23, 24
            actionMatrix[0] = 0;
            actionMatrix[1] = 0;
            actionMatrix[2] = 0;
            actionMatrix[3] = 0;
            actionMatrix[4] = 0;
            actionMatrix[5] = 0;
            actionMatrix[6] = 0;
            actionMatrix[7] = 0;
            actionMatrix[8] = 0;
            actionMatrix[9] = 0;
            actionMatrix[10] = 0;
            actionMatrix[11] = 0;
            actionMatrix[12] = 0;
            actionMatrix[13] = 0;
            actionMatrix[14] = 0;
            actionMatrix[15] = 0;
            actionMatrix[16] = 0;
            actionMatrix[17] = 0;
            actionMatrix[18] = 0;
            actionMatrix[19] = 0;
            actionMatrix[20] = 0;
            actionMatrix[21] = 0;
            actionMatrix[22] = 0;
            actionMatrix[23] = 0;
            actionMatrix[24] = 0;
        }

        #region 攻撃処理

        /// <summary>
        /// frame is the step at which Attack reports completion and frameCnt is the current step;
        /// both live on the instance, so AttackInitialize must reset them and one instance can run
        /// only one sequence at a time.
        /// </summary>
        private int frame;
        private int frameCnt;

        public override void AttackInitialize(GameCore gameCore, GameObjectActor gameObjectAttackFrom, GameObjectActor gameObjectAttackTo)
        {
            int attackHitCount = gameObjectAttackFrom.GetAttackHitCount(gameCore, gameObjectAttackTo);
            // Example: 3 hits give 150, with damage at steps 0, 10 and 20 and completion at step
            // 150; 0 hits give exactly 120, the value Attack reads as a perfect guard.
            frame = attackHitCount * 10 + 120;
            frameCnt = 0;
        }

        public override bool Attack(GameCore gameCore, GameObjectActor gameObjectAttackFrom,
            GameObjectActor gameObjectAttackTo)
        {
            // This fires only on step 0 of a zero-hit sequence; with frame at 120 the damage test
            // below needs frameCnt below 0, so no damage is dealt.
            if (frameCnt == 0 && frame == 120)
            {
                //完全防御
                if (gameObjectAttackFrom.actorPosition == ActorPosition.Left)
                {
                    gameCore.taskBattle.combinationManagerRightSide.PerfectGuard(gameCore);
                }
                else
                {
                    gameCore.taskBattle.combinationManagerLeftSide.PerfectGuard(gameCore);
                }
                PerfectGuardEffect(gameCore, gameObjectAttackTo);
            }
            else if (frameCnt < frame - 120 && frameCnt % 10 == 0)
            {
                //ダメージ
                int damageValue = Damage(gameCore, gameObjectAttackFrom, gameObjectAttackTo, 50, 150);
                // Reached on steps 0, 10, 20 and so on while below hits times 10, so exactly one
                // damage step runs per hit.
                DamageEffect(gameCore, gameObjectAttackTo);
                gameObjectAttackTo.PostureRequest(ActorDrawPosture.Damage);
                gameObjectAttackTo.VibrationRequest(15);
                gameObjectAttackTo.Voice(gameCore, ActorVoice.Damage);

                //スコア追加
                gameCore.taskBattle.battleScore.OnAttack(damageValue);
            }

            // Checked before the increment, so true comes on the call where frameCnt equals frame,
            // which is call frame+1; frameCnt then stops advancing and later calls keep returning
            // true without repeating either branch.
            if (frameCnt == frame)
            {
                return true;
            }
            frameCnt++;
            return false;
        }

        #endregion

        #region エフェクト

        public override void AttackEffect(GameCore gameCore, GameObjectActor gameObjectAttackFrom)
        {
            attackEffectPosition.X = gameObjectAttackFrom.position.X;
            attackEffectPosition.Y = gameObjectAttackFrom.position.Y;
            attackEffectPosition.Z = gameObjectAttackFrom.position.Z;

            // The cast expects the ID0003 cache to hand out GameObjectEffect_ID0003 objects; any
            // other type throws InvalidCastException.
            GameObjectEffect_ID0003 gameObjectAttackEffect = (GameObjectEffect_ID0003)gameCore.taskBattle.gameObjectCacheEffect_ID0003.Get();
            gameObjectAttackEffect.Initialize(
                gameCore,
                attackEffectPosition,
                Vector3.Zero,
                attackEffectScaleFrom,
                attackEffectScaleTo,
                Vector4.One,
                Vector4.Zero,
                60,
                gameCore.texturePillarY);
            gameCore.taskBattle.arrayEffect.Add(gameObjectAttackEffect);

            gameCore.taskBattle.audioManager.RequestPlay("se_attackstart");
        }

        private void DamageEffect(GameCore gameCore, GameObjectActor gameObjectAttackTo)
        {
            GameObjectEffect_ID0001 gameObjectDamageEffect = (GameObjectEffect_ID0001)gameCore.taskBattle.gameObjectCacheEffect_ID0001.Get();
            // X shifts between -25 and 25, Y rises 50 to 100 above the defender, and Z moves 0.1
            // off the defender's own depth; the rotation below takes a random Z angle between 15
            // and 165.
            damageEffectPosition.X = gameObjectAttackTo.position.X + gameCore.random.Next(-25, 25);
            damageEffectPosition.Y = gameObjectAttackTo.position.Y + gameCore.random.Next(50, 100);
            damageEffectPosition.Z = gameObjectAttackTo.position.Z + 0.1f;

            damageEffectRotation.X = 0.0f;
            damageEffectRotation.Y = 0.0f;
            damageEffectRotation.Z = gameCore.random.Next(15, 165);

            // Rewritten on every call so each hit effect receives from-scale (48, 0, 0) and
            // to-scale (0, 128, 0), even though the fields persist between calls.
            damageEffectScaleFrom.X = 48.0f;
            damageEffectScaleFrom.Y = 0.0f;
            damageEffectScaleFrom.Z = 0.0f;
            damageEffectScaleTo.X = 0.0f;
            damageEffectScaleTo.Y = 128.0f;
            damageEffectScaleTo.Z = 0.0f;

            gameObjectDamageEffect.Initialize(
                gameCore,
                damageEffectPosition,
                damageEffectRotation,
                damageEffectScaleFrom,
                damageEffectScaleTo,
                Vector4.One,
                Vector4.One,
                15,
                gameCore.textureEnergyballY);
            gameCore.taskBattle.arrayEffect.Add(gameObjectDamageEffect);

            gameCore.taskBattle.audioManager.RequestPlay("se_attackhit");
        }

        #endregion
    }
}
