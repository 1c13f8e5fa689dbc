/*
 * Runs one attack as a frame-driven sequence. AttackInitialize resets a 360-frame counter, and
 * Attack, called once per frame, lands a hit every 60 frames while fewer than 240 frames have
 * passed, then reports completion when the counter reaches 360. Each hit computes damage through
 * the base class and spawns a randomly placed damage effect with its sound. It also requests the
 * target's damage posture, shaking and voice, plus camera and controller vibration and a score
 * update. AttackEffect separately spawns four rising magic-circle effects and a start sound, and
 * the effect vectors are fields reused on every call rather than allocated each time.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TormeBex
{
    /// <summary>
    /// Player 攻撃：バーストビート
    /// </summary>
    public class Attack_ID0000S : AttackBase
    {
        /// <summary>
        /// Total length of the sequence in frames, set in AttackInitialize.
        /// </summary>
        int frame;                          // 1行動フレーム数
        /// <summary>
        /// Frames elapsed since AttackInitialize, advanced once by each Attack call that does not
        /// finish.
        /// </summary>
        int frameCnt;                       // 1行動フレームカウンタ

        // 攻撃エフェクト
        Vector3 attackEffectPositionFrom = new Vector3(0.0f, 0.0f, 0.0f);
        /// <summary>
        /// Rewritten for every circle in AttackEffect, so each circle starts at the attacker and
        /// ends i * 100 units higher.
        /// </summary>
        Vector3 attackEffectPositionTo = new Vector3(0.0f, 0.0f, 0.0f);
        Vector3 attackEffectRotationFrom = new Vector3(0.0f, 0.0f, 0.0f);
        /// <summary>
        /// Initialize receives 0 and 360 about Y as the start and end rotation of each circle.
        /// </summary>
        Vector3 attackEffectRotationTo = new Vector3(0.0f, 360.0f, 0.0f);
        Vector3 attackEffectScale = new Vector3(100.0f, 1.0f, 100.0f);

        // ダメージエフェクト
        /// <summary>
        /// The random offsets in DamageEffect spread these effects around the target.
        /// </summary>
        Vector3 damageEffectPosition = new Vector3(0.0f, 0.0f, 0.0f);
        Vector3 damageEffectScale = new Vector3(128.0f, 128.0f, 0.0f);

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public Attack_ID0000S()
        {
            // 攻撃名を決定：バーストビート
            name = "バーストビート";

            // 攻撃行動「有効」を設定
            // Entries 0 to 24 are all set, so every one of the 25 slots has this attack enabled.
            actionMatrix[ 0] = 1;
            actionMatrix[ 1] = 1;
            actionMatrix[ 2] = 1;
            actionMatrix[ 3] = 1;
            actionMatrix[ 4] = 1;
            actionMatrix[ 5] = 1;
            actionMatrix[ 6] = 1;
            actionMatrix[ 7] = 1;
            actionMatrix[ 8] = 1;
            actionMatrix[ 9] = 1;
            actionMatrix[10] = 1;
            actionMatrix[11] = 1;
            actionMatrix[12] = 1;
            actionMatrix[13] = 1;
            actionMatrix[14] = 1;
            actionMatrix[15] = 1;
            actionMatrix[16] = 1;
            actionMatrix[17] = 1;
            actionMatrix[18] = 1;
            actionMatrix[19] = 1;
            actionMatrix[20] = 1;
            actionMatrix[21] = 1;
            actionMatrix[22] = 1;
            actionMatrix[23] = 1;
            actionMatrix[24] = 1;
        }


        /// <summary>
        /// 攻撃を初期化する
        /// </summary>
        /// <param name="gameCore">GameCore</param>
        /// <param name="gameObjectAttackFrom">攻撃元ゲームオブジェクト(Player)</param>
        /// <param name="gameObjectAttackTo">攻撃先ゲームオブジェクト(Enemy)</param>
        public override void AttackInitialize(GameCore gameCore, GameObjectActor gameObjectAttackFrom, GameObjectActor gameObjectAttackTo)
        {
            // With 360 frames, hits land at counts 0, 60, 120 and 180, and the remaining frames
            // pass without hits before Attack returns true.
            frame = 360;                                            // 演出時間
            frameCnt = 0;                                           // 演出カウント、初期化
        }


        /// <summary>
        /// 攻撃と演出を行う
        /// </summary>
        /// <param name="gameCore">GameCore</param>
        /// <param name="gameObjectAttackFrom">攻撃元ゲームオブジェクト(Player)</param>
        /// <param name="gameObjectAttackTo">攻撃先ゲームオブジェクト(Enemy)</param>
        /// <returns>true:終了 false:継続</returns>
        public override bool Attack(GameCore gameCore, GameObjectActor gameObjectAttackFrom, GameObjectActor gameObjectAttackTo)
        {
            // The hit window is counts below 240 (frame - 120), and together with % 60 that gives
            // exactly four hits, at 0, 60, 120 and 180, the first on the very first call.
            if (frameCnt < (frame - 120) && (frameCnt % 60) == 0)
            {
                // ダメージ計算
                int damage = Damage(gameCore, gameObjectAttackFrom, gameObjectAttackTo, 500, 625);

                // ダメージエフェクト
                DamageEffect(gameCore, gameObjectAttackTo);

                // ダメージ演出
                gameObjectAttackTo.PostureRequest(ActorDrawPosture.Damage);

                // 振動
                gameObjectAttackTo.VibrationRequest(15);

                // ボイス
                gameObjectAttackTo.Voice(gameCore, ActorVoice.Damage);

                // カメラの揺れを設定
                gameCore.taskBattle.cameraManager.Vibration(120, 12.5f);

                // スコア計算
                gameCore.taskBattle.battleScore.OnAttack(damage);

                // コントローラの振動を設定
                gameCore.taskBattle.inputManager.Vibration(0.4f, 0.4f, 60);
            }

            // Checked before the increment, so the call that sees 360 returns true and leaves the
            // counter there; counting the first call at 0, a full run takes 361 calls.
            if (frameCnt == frame)
            {
                return true;
            }

            // 演出カウント
            frameCnt++;

            return false;
        }


        /// <summary>
        /// 攻撃エフェクトを表示する
        /// </summary>
        /// <param name="gameCore">GameCore</param>
        /// <param name="gameObjectAttackFrom">攻撃元ゲームオブジェクト(Player)</param>
        public override void AttackEffect(GameCore gameCore, GameObjectActor gameObjectAttackFrom)
        {
            // 魔法陣(赤)
            for (int i = 0; i < 4; i++)
            {
                attackEffectPositionFrom.X = gameObjectAttackFrom.position.X;
                attackEffectPositionFrom.Y = gameObjectAttackFrom.position.Y + 1.0f;
                attackEffectPositionFrom.Z = gameObjectAttackFrom.position.Z;
                attackEffectPositionTo.X = gameObjectAttackFrom.position.X;
                // For i = 0 to 3 the end heights are 1, 101, 201 and 301 above the attacker, so
                // the four circles start together and spread upward.
                attackEffectPositionTo.Y = gameObjectAttackFrom.position.Y + 1.0f + (i * 100);
                attackEffectPositionTo.Z = gameObjectAttackFrom.position.Z;
                // Effects are taken from the battle's cache rather than constructed, then added to
                // arrayEffect.
                GameObjectEffect_ID0004 gameObjectEffect_ID0004 = (GameObjectEffect_ID0004)gameCore.taskBattle.gameObjectCacheEffect_ID0004.Get();
                gameObjectEffect_ID0004.Initialize(gameCore, attackEffectPositionFrom, attackEffectPositionTo, attackEffectRotationFrom, attackEffectRotationTo, attackEffectScale, Vector4.One, Vector4.Zero, 120, gameCore.textureMagiccircleR);
                gameCore.taskBattle.arrayEffect.Add(gameObjectEffect_ID0004);
            }

            // 音
            gameCore.taskBattle.audioManager.RequestPlay("se_attackstart");
        }


        /// <summary>
        /// ダメージエフェクトを表示する
        /// </summary>
        /// <param name="gameCore">GameCore</param>
        /// <param name="gameObjectAttackTo">攻撃先ゲームオブジェクト(Enemy)</param>
        private void DamageEffect(GameCore gameCore, GameObjectActor gameObjectAttackTo)
        {
            // Called once per hit from Attack, so se_burstbeat is requested four times per attack,
            // and AudioManager keeps only one pending request per name until its next
            // RequestExecute.
            GameObjectEffect_ID0000 gameObjectEffect_ID0000 = (GameObjectEffect_ID0000)gameCore.taskBattle.gameObjectCacheEffect_ID0000.Get();
            // Random.Next excludes its upper bound, so X is offset by -40 to 39 and Y by 35 to 114
            // from the target.
            damageEffectPosition.X = gameObjectAttackTo.position.X + gameCore.random.Next(-40, 40);
            damageEffectPosition.Y = gameObjectAttackTo.position.Y + gameCore.random.Next(35 ,115);
            damageEffectPosition.Z = gameObjectAttackTo.position.Z + 0.1f;
            gameObjectEffect_ID0000.Initialize(gameCore, damageEffectPosition, damageEffectScale, 0.0f, 0.0f, 120, gameCore.textureVolumeRenderingFlameR);
            gameCore.taskBattle.arrayEffect.Add(gameObjectEffect_ID0000);

            // 音
            gameCore.taskBattle.audioManager.RequestPlay("se_burstbeat");
        }
    }
}
