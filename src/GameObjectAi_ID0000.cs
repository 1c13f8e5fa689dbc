/*
 * Sets up a battle actor with character 1 assets and the battle's attack_ID0001N as its normal
 * attack, and it hides the pointer. CommandInitialize fixes the command at 0. ActionInitialize
 * fills the action matrix with a random pattern for attack or defence, and Action completes on its
 * first call. Each Voice case is empty, so the cues that attacks send produce nothing from this
 * actor.
 */
using System;
using Microsoft.Xna.Framework;

using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using TormeBex;

namespace TormeBex
{
    public class GameObjectAi_ID0000 : GameObjectActor
    {
        public GameObjectAi_ID0000(GameCore gameCore, string name, ActorPosition actorPosition) :
            base(gameCore, name, actorPosition)
        {
            pointerDisp = false;

            // normalAttack refers to the battle's attack_ID0001N object, whose frame counters are
            // fields, so any other actor given the same object shares them.
            normalAttack = gameCore.taskBattle.attack_ID0001N;

            // Every special attack slot is null for this actor.
            specialAttack[(int)AttackAttribute.Left] = null;
            specialAttack[(int)AttackAttribute.Top] = null;
            specialAttack[(int)AttackAttribute.Right] = null;
            specialAttack[(int)AttackAttribute.Bottom] = null;

            cutin = gameCore.textureSpecialAttack_1;

            // Each per-posture array is indexed by the ActorDrawPosture value cast to int: 0
            // Normal, 1 Attack, 2 Damage, 3 Dead.
            model[(int)ActorDrawPosture.Normal] = gameCore.modelCharacter1_0;
            model[(int)ActorDrawPosture.Attack] = gameCore.modelCharacter1_1;
            model[(int)ActorDrawPosture.Damage] = gameCore.modelCharacter1_2;
            model[(int)ActorDrawPosture.Dead] = gameCore.modelCharacter1_3;

            skinning[(int)ActorDrawPosture.Normal] = gameCore.skinningCharacter1_0;
            skinning[(int)ActorDrawPosture.Attack] = gameCore.skinningCharacter1_1;
            skinning[(int)ActorDrawPosture.Damage] = gameCore.skinningCharacter1_2;
            skinning[(int)ActorDrawPosture.Dead] = gameCore.skinningCharacter1_3;

            materialSet[(int)ActorDrawPosture.Normal] = gameCore.materialCharacter1_0;
            materialSet[(int)ActorDrawPosture.Attack] = gameCore.materialCharacter1_1;
            materialSet[(int)ActorDrawPosture.Damage] = gameCore.materialCharacter1_2;
            materialSet[(int)ActorDrawPosture.Dead] = gameCore.materialCharacter1_3;

            animationPlayer[(int)ActorDrawPosture.Normal] = gameCore.animationCharacter1_0;
            animationPlayer[(int)ActorDrawPosture.Attack] = gameCore.animationCharacter1_1;
            animationPlayer[(int)ActorDrawPosture.Damage] = gameCore.animationCharacter1_2;
            animationPlayer[(int)ActorDrawPosture.Dead] = gameCore.animationCharacter1_3;

            // Requested after all four posture arrays are filled, so whatever PostureRequest reads
            // from them is already set.
            PostureRequest(ActorDrawPosture.Normal);
        }

        #region コマンド

        public override void CommandInitialize(GameCore gameCore)
        {
            uiCommand = 0;
        }

        #endregion

        #region 行動

        /// <summary>
        /// Fills actionMatrix with clearValue, then flips exactly setCount random cells to setValue:
        /// attack marks 15 cells with 1, defence leaves 10 cells at 0 among 1s.
        /// </summary>
        public override void ActionInitialize(GameCore gameCore, bool attack)
        {
            int i, setValue, clearValue, index;
            bool set;
            int setCount;

            //攻撃用ビット列
            if (attack == true)
            {
                setValue = 1;
                clearValue = 0;
                setCount = 15;
            }
            //防御用ビット列
            else
            {
                setValue = 0;
                clearValue = 1;
                setCount = 10;
            }

            //0埋め
            for (i = 0; i < actionMatrix.Length; i++)
            {
                // Every cell is reset first, so no value from a previous call survives; the random
                // pick below covers indexes 0 to 24 only, so any cell past 24 would keep
                // clearValue.
                actionMatrix[i] = clearValue;
            }

            //1詰め
            for (i = 0; i < setCount; i++)
            {
                // Retries until the pick lands on a cell still holding clearValue, so duplicates
                // are skipped and exactly setCount distinct cells change; for example, the 15th
                // attack pick succeeds with a chance of 11 in 25 per try.
                set = false;
                do
                {
                    // Picks from 0 to 24; setCount must stay at 25 or less or this loop never
                    // ends.
                    index = gameCore.random.Next(0, 25);
                    if (actionMatrix[index] == clearValue)
                    {
                        actionMatrix[index] = setValue;
                        set = true;
                    }
                } while (set == false);
            }
        }

        /// <summary>
        /// Returns true on every call without changing any state.
        /// </summary>
        public override bool Action(GameCore gameCore)
        {
            return true;
        }

        #endregion

        #region ボイス

        public override void Voice(GameCore gameCore, ActorVoice voiceType)
        {
            switch (voiceType)
            {
                case ActorVoice.Attack:
                    break;

                case ActorVoice.Damage:
                    break;

                case ActorVoice.SpecialAttack:
                    break;
            }
        }
        #endregion
    }
}
