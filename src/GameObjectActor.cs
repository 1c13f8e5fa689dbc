/*
 * Abstract base for a battle combatant. It keeps hit points, a 5x5 grid of attack and defence
 * cells that a 3x3 mask can flip, and the attack chosen from that grid. Each Move call advances
 * the skinned animation of the current posture, an eased slide between two points and a short
 * sideways shake, then rebuilds the world and shadow matrices. Draw, DrawInterface and DrawCutin
 * only read that state. Move reads animationClip, and in this class only PostureRequest assigns
 * it, so a posture must be requested before the first Move.
 */
namespace TormeBex
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;
    using SkinnedModel;
    using System;

    /// <summary>
    /// A subclass supplies the models, skinning data, animation players, material sets and attacks,
    /// and implements the four abstract action, command and voice hooks.
    /// </summary>
    public abstract class GameObjectActor : GameObjectBase
    {
        protected int actionTime;
        protected ActorDraw actorDraw;
        private Matrix matrixShadowScale;
        private Matrix matrixShadowTranslation;
        /// <summary>
        /// Move rebuilds this from the unshaken position each frame, and Draw reads it for the
        /// ground shadow.
        /// </summary>
        private Matrix matrixShadowWorld;
        public int technical = 3;
        public int life = 10000;
        /// <summary>
        /// The 5x5 grid is stored row-major, so index = column + row * 5. A cell of 0 is drawn with
        /// the defence texture and a cell of 1 with the attack texture.
        /// </summary>
        protected int[] actionMatrix = new int[25];
        protected bool pointerDisp;
        /// <summary>
        /// pointerX is the column and pointerY the row of the 3x3 window's centre cell in the grid.
        /// </summary>
        protected int pointerX;
        protected int pointerY;
        /// <summary>
        /// A 3x3 row-major mask laid over the grid around a centre cell. Entries equal to 1 mark
        /// the cells that get flipped and drawn as the pointer.
        /// </summary>
        protected int[] reversePattern = new int[9];
        protected AttackBase currentAttack;
        protected AttackBase normalAttack;
        protected AttackBase[] specialAttack = new AttackBase[4];
        public string name;
        public ActorPosition actorPosition;
        private GameCore gameCore;
        public int uiCommand;
        public UserInterfaceBridge uiBridge;
        public UserInterfaceList uiList;
        protected AnimationClip animationClip;
        /// <summary>
        /// These four arrays are indexed by (int)ActorDrawPosture, so every posture value must be 0
        /// to 3.
        /// </summary>
        protected AnimationPlayer[] animationPlayer = new AnimationPlayer[4];
        protected Texture2D cutin;
        protected MaterialSet[][] materialSet = new MaterialSet[4][];
        protected Model[] model = new Model[4];
        protected SkinningData[] skinning = new SkinningData[4];
        /// <summary>
        /// Half alpha, used for the actor model while the attack grid is on screen.
        /// </summary>
        private Vector4 drawTransparent = new Vector4(1f, 1f, 1f, 0.5f);
        private Vector3 actionmatrixPosition;

        /// <summary>
        /// The actor starts 200 units left or right of the origin in the Normal posture, with no
        /// move or shake running. gameCore.taskBattle must already exist, because the command list
        /// is registered there.
        /// </summary>
        public GameObjectActor(GameCore gameCore, string name, ActorPosition actorPosition)
        {
            for (int i = 0; i < this.actionMatrix.Length; i++)
            {
                this.actionMatrix[i] = 0;
            }
            for (int i = 0; i < this.reversePattern.Length; i++)
            {
                this.reversePattern[i] = 0;
            }
            this.name = name;
            this.actorPosition = actorPosition;
            // Scale starts at 1.5 on all axes, but CalculateMatrix overwrites the Z component with
            // +1 or -1 on every frame.
            this.position.X = (actorPosition == ActorPosition.Left) ? -200f : 200f;
            this.position.Y = 0f;
            this.position.Z = 0f;
            this.rotation.X = 0f;
            this.rotation.Y = 0f;
            this.rotation.Z = 0f;
            this.scale.X = 1.5f;
            this.scale.Y = 1.5f;
            this.scale.Z = 1.5f;
            this.actorDraw.posture = ActorDrawPosture.Normal;
            this.actorDraw.postureFrame = 0;
            this.actorDraw.postureFrameCnt = 0;
            this.actorDraw.vibration = false;
            this.actorDraw.vibrationFrame = 0;
            this.actorDraw.vibrationFrameCnt = 0;
            this.actorDraw.vibrationOffset = new Vector3(0f, 0f, 0f);
            this.actorDraw.move = false;
            this.actorDraw.moveFrame = 0;
            this.actorDraw.moveFrameCnt = 0;
            this.actorDraw.positionFrom = new Vector3(0f, 0f, 0f);
            this.actorDraw.positionTo = new Vector3(0f, 0f, 0f);
            this.actionmatrixPosition = new Vector3(0f, 0f, 0f);
            // Interface events come back through this bridge into Message. That is why gameCore is
            // stored at the end: Message has no gameCore parameter.
            this.uiBridge = new UserInterfaceBridge(new UserInterfaceBridge.MessageBridge(this.Message));
            this.uiList = new UserInterfaceList();
            this.uiList.SetOwner(this.uiBridge);
            this.uiList.SetStatus(UserInterfaceStatus.None);
            this.uiList.SetRect(128, 414, 584, 562);
            this.uiList.SetTextMode(UserInterfaceList.TextMode.FontDictionary);
            gameCore.taskBattle.userinterfaceList.Add(this.uiList);
            // Flattens the shared XZ plane model into a 50 by 50 shadow disc.
            this.matrixShadowScale = Matrix.CreateScale(new Vector3(50f, 1f, 50f));
            this.gameCore = gameCore;
        }

        public abstract void ActionInitialize(GameCore gameCore, bool attack);

        public abstract bool Action(GameCore gameCore);

        public abstract void CommandInitialize(GameCore gameCore);

        public abstract void Voice(GameCore gameCore, ActorVoice voiceType);

        public override bool CollisionCheck(GameObjectBase gameObject)
        {
            return false;
        }

        public override bool Collision(GameCore gameCore, GameObjectBase gameObject)
        {
            return false;
        }

        /// <summary>
        /// Only a life of exactly 0 counts as dead. The posture check requests Dead only once, so
        /// the death clip is not restarted on every call.
        /// </summary>
        public bool LifeCheck()
        {
            if ((this.life == 0) && (this.actorDraw.posture != ActorDrawPosture.Dead))
            {
                this.PostureRequest(ActorDrawPosture.Dead);
            }
            if (this.life == 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The posture frame counter runs from 0 up to postureFrame. When it reaches the end, a
        /// Dead posture resets its counter and replays, while any other posture, Normal included,
        /// restarts as Normal through PostureRequest.
        /// </summary>
        public override bool Move(GameCore gameCore)
        {
            float time;
            if (this.actorDraw.postureFrameCnt == this.actorDraw.postureFrame)
            {
                if (this.actorDraw.posture == ActorDrawPosture.Dead)
                {
                    this.actorDraw.postureFrameCnt = 0;
                }
                else
                {
                    this.PostureRequest(ActorDrawPosture.Normal);
                }
            }
            else
            {
                this.actorDraw.postureFrameCnt++;
            }
            // The clip position is the fraction of frames done, times the clip length. For
            // example, frame 30 of 60 in a 1000 ms clip gives 0.5, which is 500 ms. When the count
            // equals postureFrame, time is 0 and the clip start is shown.
            if (this.actorDraw.postureFrameCnt == this.actorDraw.postureFrame)
            {
                time = 0f;
            }
            else
            {
                time = ((float) this.actorDraw.postureFrameCnt) / this.actorDraw.postureFrame;
            }
            // The player of the current posture is given an absolute clip time, because
            // relativeToCurrentTime is false.
            this.animationPlayer[(int) this.actorDraw.posture].Update(TimeSpan.FromMilliseconds(time * this.animationClip.Duration.TotalMilliseconds), false, Matrix.Identity);
            float unshakenX = 0f;
            bool vibration = this.actorDraw.vibration;
            if (this.actorDraw.move)
            {
                // Maps progress 0 to 1 onto 180 to 360 degrees, so (cos + 1) / 2 rises smoothly
                // from 0 to 1. Halfway, cos 270 is 0, which gives an ease of 0.5.
                float degrees = (((float) this.actorDraw.moveFrameCnt) / this.actorDraw.moveFrame) * 180f;
                degrees += 180f;
                float ease = (((float) Math.Cos(MathHelper.ToRadians(degrees))) + 1f) / 2f;
                this.position.X = (((this.actorDraw.positionTo.X - this.actorDraw.positionFrom.X) * ease) + this.actorDraw.positionFrom.X);
                this.position.Y = (((this.actorDraw.positionTo.Y - this.actorDraw.positionFrom.Y) * ease) + this.actorDraw.positionFrom.Y);
                this.position.Z = (((this.actorDraw.positionTo.Z - this.actorDraw.positionFrom.Z) * ease) + this.actorDraw.positionFrom.Z);
                // The position is set before the end is tested, so the last step lands exactly on
                // positionTo (ease 1) and only then clears the move.
                if (this.actorDraw.moveFrame == this.actorDraw.moveFrameCnt)
                {
                    this.actorDraw.move = false;
                }
                else
                {
                    this.actorDraw.moveFrameCnt++;
                }
            }
            if (this.actorDraw.vibration)
            {
                // A new offset is drawn every 4 frames. The groups alternate between Next(-4, 0),
                // which gives -4 to -1 on frames 0 to 3, and Next(0, 4), which gives 0 to 3 on
                // frames 4 to 7.
                if ((this.actorDraw.vibrationFrameCnt % 4) == 0)
                {
                    if (((this.actorDraw.vibrationFrameCnt / 4) % 2) == 0)
                    {
                        this.actorDraw.vibrationOffset.X = gameCore.random.Next(-4, 0);
                    }
                    else
                    {
                        this.actorDraw.vibrationOffset.X = gameCore.random.Next(0, 4);
                    }
                }
                // The shake offset goes into position.X only while CalculateMatrix runs, so the
                // model jitters but position itself stays unshaken.
                unshakenX = this.position.X;
                this.position.X += this.actorDraw.vibrationOffset.X;
                this.actorDraw.vibrationFrameCnt++;
                if (this.actorDraw.vibrationFrameCnt == this.actorDraw.vibrationFrame)
                {
                    this.actorDraw.vibration = false;
                }
            }
            this.CalculateMatrix(gameCore);
            // The restore also runs on the shake's last frame, so no offset is left behind.
            if (vibration)
            {
                this.position.X = unshakenX;
            }
            // This uses the restored position, so the shadow does not shake with the model.
            this.matrixShadowTranslation = Matrix.CreateTranslation(this.position);
            this.matrixShadowWorld = this.matrixShadowScale * this.matrixShadowTranslation;
            return false;
        }

        public override void Draw(GraphicsDeviceManager graphics, ContentManager content, GameCore gameCore)
        {
            Matrix[] skinTransforms;
            Texture2D shadowCircle;
            Effect effectShadow;
            Effect effectMotionSprite;
            TaskBattleStatus battleStatus = gameCore.taskBattle.battleStatus;
            // While either side controls an attack, the grid and pointer are drawn instead of the
            // shadow, and the model is drawn at half alpha.
            if ((battleStatus == TaskBattleStatus.LeftSideAttackControl) || (battleStatus == TaskBattleStatus.RightSideAttackControl))
            {
                this.DrawActionMatrix(graphics, content, gameCore);
                if (this.pointerDisp)
                {
                    this.DrawPointer(graphics, content, gameCore);
                }
            }
            else
            {
                shadowCircle = gameCore.textureShadowCircle;
                effectShadow = gameCore.effectShadow;
                effectShadow.Parameters["matWorld"].SetValue(this.matrixShadowWorld);
                effectShadow.Parameters["matView"].SetValue(gameCore.taskBattle.matrixView);
                effectShadow.Parameters["matProjection"].SetValue(gameCore.taskBattle.matrixProjection);
                effectShadow.Parameters["tex0_Tex"].SetValue(shadowCircle);
                effectShadow.Parameters["renderColor"].SetValue(Vector4.One);
                gameCore.drawManager.DrawModel(graphics, content, effectShadow, gameCore.modelPlaneXZ);
            }
            // The bone matrices come from the same posture player that Move updated, so model,
            // material set and pose all follow actorDraw.posture.
            skinTransforms = this.animationPlayer[(int) this.actorDraw.posture].GetSkinTransforms();
            effectMotionSprite = gameCore.effectMotionSprite;
            effectMotionSprite.Parameters["matWorld"].SetValue(this.matrixWorld);
            effectMotionSprite.Parameters["matView"].SetValue(gameCore.taskBattle.matrixView);
            effectMotionSprite.Parameters["matProjection"].SetValue(gameCore.taskBattle.matrixProjection);
            effectMotionSprite.Parameters["matBones"].SetValue(skinTransforms);
            if ((battleStatus == TaskBattleStatus.LeftSideAttackControl) || (battleStatus == TaskBattleStatus.RightSideAttackControl))
            {
                effectMotionSprite.Parameters["renderColor"].SetValue(this.drawTransparent);
            }
            else
            {
                effectMotionSprite.Parameters["renderColor"].SetValue(Vector4.One);
            }
            effectMotionSprite.CurrentTechnique = effectMotionSprite.Techniques["MotionSpriteTechnique"];
            gameCore.drawManager.DrawModel(graphics, content, this.model[(int) this.actorDraw.posture], this.materialSet[(int) this.actorDraw.posture]);
        }

        private void DrawActionMatrix(GraphicsDeviceManager graphics, ContentManager content, GameCore gameCore)
        {
            for (int i = 0; i < this.actionMatrix.Length; i++)
            {
                int offsetX;
                int offsetZ;
                Effect effectTextureMap = gameCore.effectTextureMap;
                Texture2D texture = null;
                if (this.actionMatrix[i] == 0)
                {
                    texture = gameCore.textureActionmatrixDefence;
                }
                else
                {
                    texture = gameCore.textureActionmatrixAttack;
                }
                // Column i % 5 and row i / 5 are centred on the actor, 50 units apart. For
                // example, i = 7 is column 2, row 1, which is drawn at X = position.X and Z =
                // position.Z - 50. Y = 1 lifts each tile just off the ground plane.
                offsetX = -((i % 5) - 2);
                offsetZ = -((i / 5) - 2);
                this.actionmatrixPosition.X = this.position.X - (offsetX * 50);
                this.actionmatrixPosition.Y = 1f;
                this.actionmatrixPosition.Z = this.position.Z - (offsetZ * 50);
                Matrix matWorld = Matrix.CreateScale(25f) * Matrix.CreateTranslation(this.actionmatrixPosition);
                effectTextureMap.Parameters["matWorld"].SetValue(matWorld);
                effectTextureMap.Parameters["matView"].SetValue(gameCore.taskBattle.matrixView);
                effectTextureMap.Parameters["matProjection"].SetValue(gameCore.taskBattle.matrixProjection);
                effectTextureMap.Parameters["tex0_Tex"].SetValue(texture);
                effectTextureMap.Parameters["renderColor"].SetValue(Vector4.One);
                gameCore.drawManager.DrawModel(graphics, content, gameCore.effectTextureMap, gameCore.modelPlaneXZ);
            }
        }

        private void DrawPointer(GraphicsDeviceManager graphics, ContentManager content, GameCore gameCore)
        {
            Vector3 position = new Vector3();
            if (this.pointerDisp)
            {
                int patternIndex = 0;
                // The 3x3 window around the pointer is walked row by row. Cells off the 5x5 grid
                // are skipped but still advance patternIndex, so the mask stays aligned with its
                // 3x3 layout.
                for (int i = this.pointerY - 1; i <= (this.pointerY + 1); i++)
                {
                    for (int j = this.pointerX - 1; j <= (this.pointerX + 1); j++)
                    {
                        if (((0 <= j) && (j <= 4)) && ((0 <= i) && (i <= 4)))
                        {
                            int offsetX = -(j - 2);
                            int offsetZ = -(i - 2);
                            position.X = this.position.X - (offsetX * 50);
                            position.Y = 1f;
                            position.Z = this.position.Z - (offsetZ * 50);
                            Matrix matWorld = Matrix.CreateScale(25f) * Matrix.CreateTranslation(position);
                            Effect effectTextureMap = gameCore.effectTextureMap;
                            effectTextureMap.Parameters["matWorld"].SetValue(matWorld);
                            effectTextureMap.Parameters["matView"].SetValue(gameCore.taskBattle.matrixView);
                            effectTextureMap.Parameters["matProjection"].SetValue(gameCore.taskBattle.matrixProjection);
                            effectTextureMap.Parameters["tex0_Tex"].SetValue(gameCore.textureActionmatrixPointer);
                            effectTextureMap.Parameters["renderColor"].SetValue(Vector4.One);
                            if (this.reversePattern[patternIndex] == 1)
                            {
                                gameCore.drawManager.DrawModel(graphics, content, gameCore.effectTextureMap, gameCore.modelPlaneXZ);
                            }
                        }
                        // patternIndex equals (i - pointerY + 1) * 3 + (j - pointerX + 1).
                        patternIndex++;
                    }
                }
            }
        }

        private void CalculateMatrix(GameCore gameCore)
        {
            // Facing is set again on every call, so rotation.Y and scale.Z set elsewhere are
            // replaced. The left actor is turned 180 degrees, and the right one is mirrored by a Z
            // scale of -1.
            if (this.actorPosition == ActorPosition.Left)
            {
                this.rotation.Y = 180f;
                this.scale.Z = 1f;
            }
            else
            {
                this.rotation.Y = 0f;
                this.scale.Z = -1f;
            }
            // Scale is applied first, then the Y, X and Z rotations. The inverse view matrix comes
            // before the final translation to the actor position.
            Matrix scaleRotation = Matrix.CreateScale(this.scale) * Matrix.CreateRotationY(MathHelper.ToRadians(this.rotation.Y)) * Matrix.CreateRotationX(MathHelper.ToRadians(this.rotation.X)) * Matrix.CreateRotationZ(MathHelper.ToRadians(this.rotation.Z));
            this.matrixWorld = scaleRotation * gameCore.taskBattle.matrixViewInverse * Matrix.CreateTranslation(this.position);
        }

        /// <summary>
        /// The start point is the current position, so a request made during a running move
        /// replaces it and slides on from wherever the actor is now. The slide takes `frame` steps
        /// of Move.
        /// </summary>
        public void MoveRequest(int frame, Vector3 moveTo)
        {
            this.actorDraw.move = true;
            this.actorDraw.moveFrame = frame;
            this.actorDraw.moveFrameCnt = 0;
            this.actorDraw.positionFrom.X = this.position.X;
            this.actorDraw.positionFrom.Y = this.position.Y;
            this.actorDraw.positionFrom.Z = this.position.Z;
            this.actorDraw.positionTo.X = moveTo.X;
            this.actorDraw.positionTo.Y = moveTo.Y;
            this.actorDraw.positionTo.Z = moveTo.Z;
        }

        public void PostureRequest(ActorDrawPosture actorDrawPosture)
        {
            // Each posture's skinning data must hold a clip named "motion". The shared
            // animationClip field is switched here, so the duration Move uses always belongs to
            // the current posture.
            this.animationClip = this.skinning[(int) actorDrawPosture].AnimationClips["motion"];
            this.animationPlayer[(int) actorDrawPosture].StartClip(this.animationClip);
            this.actorDraw.posture = actorDrawPosture;
            // The clip length is converted to frames at 60 per second, truncated. A 1500 ms clip
            // gives 90 frames.
            this.actorDraw.postureFrame = (int) ((((float) this.animationClip.Duration.TotalMilliseconds) * 60f) / 1000f);
            this.actorDraw.postureFrameCnt = 0;
        }

        /// <summary>
        /// For a positive frame, the shake lasts that many Move calls and then stops by itself. A
        /// new request restarts the count.
        /// </summary>
        public void VibrationRequest(int frame)
        {
            this.actorDraw.vibration = true;
            this.actorDraw.vibrationFrame = frame;
            this.actorDraw.vibrationFrameCnt = 0;
        }

        /// <summary>
        /// Uses the same window walk as DrawPointer. Each on-grid cell whose mask entry is 1 is
        /// toggled between 0 and 1 by XOR. With x = 0, y = 0 and a full mask, only cells 0, 1, 5
        /// and 6 flip, using mask entries 4, 5, 7 and 8.
        /// </summary>
        public void ActionMatrixReverse(int x, int y)
        {
            int patternIndex = 0;
            for (int row = y - 1; row <= (y + 1); row++)
            {
                for (int column = x - 1; column <= (x + 1); column++)
                {
                    if ((((0 <= column) && (column <= 4)) && ((0 <= row) && (row <= 4))) && (this.reversePattern[patternIndex] == 1))
                    {
                        this.actionMatrix[column + (row * 5)] ^= 1;
                    }
                    patternIndex++;
                }
            }
        }

        public int GetAttackHitCount(GameCore gameCore, GameObjectActor gameObjectAttackTo)
        {
            int hitCount = 0;
            // A hit is a cell that holds 1 in both this actor's grid and the target's grid at the
            // same index. Two grids that share three attack cells score 3.
            for (int i = 0; i < this.actionMatrix.Length; i++)
            {
                if ((this.actionMatrix[i] == 1) && (gameObjectAttackTo.actionMatrix[i] == 1))
                {
                    hitCount++;
                }
            }
            return hitCount;
        }

        public bool AttackInitialize(GameCore gameCore, GameObjectActor gameObjectAttackTo)
        {
            bool special = false;
            // The specials are tried in slot order and null slots are skipped. The first one whose
            // CheckActionMatrix accepts the grid wins.
            for (int i = 0; i < this.specialAttack.Length; i++)
            {
                if ((this.specialAttack[i] != null) && this.specialAttack[i].CheckActionMatrix(ref this.actionMatrix))
                {
                    this.currentAttack = this.specialAttack[i];
                    special = true;
                    break;
                }
            }
            // The normal attack is used only when no attack is pending. An unfinished
            // currentAttack is kept. The return value is true only when a special matched in this
            // call.
            if (this.currentAttack == null)
            {
                this.currentAttack = this.normalAttack;
            }
            this.currentAttack.AttackInitialize(gameCore, this, gameObjectAttackTo);
            return special;
        }

        public void AttackEffect(GameCore gameCore)
        {
            this.currentAttack.AttackEffect(gameCore, this);
        }

        /// <summary>
        /// Clearing currentAttack when it finishes lets the next AttackInitialize pick again and
        /// removes the attack banner from DrawInterface.
        /// </summary>
        public bool Attack(GameCore gameCore, GameObjectActor gameObjectAttackTo)
        {
            bool finished = this.currentAttack.Attack(gameCore, this, gameObjectAttackTo);
            if (finished)
            {
                this.currentAttack = null;
            }
            return finished;
        }

        public virtual void DrawInterface(GraphicsDeviceManager graphics, ContentManager content, GameCore gameCore, TaskBattleStatus battleStatus)
        {
            if (this.actorPosition == ActorPosition.Left)
            {
                // The gauge fill is life / 10000. For example, 2500 fills a quarter.
                gameCore.drawManager.DrawGauge(graphics, content, gameCore.effectColor, 72, 648, 512, 16, this.life / 10000f, Color.Red, Color.DarkRed, Color.White, Color.Gray, GaugeAttribute.Left);
                // D5 pads the life to five digits, so 980 shows as "HP 00980/10000".
                gameCore.drawManager.DrawText(graphics, content, gameCore.effectSprite2D, gameCore.textureFont, 72, 608, 20, 32, -4, Color.White, Color.White, "HP " + this.life.ToString("D5") + "/10000");
                gameCore.drawManager.DrawText(graphics, content, gameCore.effectSprite2D, gameCore.textureFontJpSet, gameCore.fontDictionary, 72, 568, 32, 32, 0, Color.White, Color.White, this.name);
            }
            else
            {
                gameCore.drawManager.DrawGauge(graphics, content, gameCore.effectColor, 696, 648, 512, 16, this.life / 10000f, Color.Red, Color.DarkRed, Color.White, Color.Gray, GaugeAttribute.Right);
                gameCore.drawManager.DrawText(graphics, content, gameCore.effectSprite2D, gameCore.textureFont, 984, 608, 20, 32, -4, Color.White, Color.White, "HP " + this.life.ToString("D5") + "/10000");
                // The right-side name is right-aligned to x = 1208 using 32 pixels per
                // character. A 4-character name starts at x = 1080.
                gameCore.drawManager.DrawText(graphics, content, gameCore.effectSprite2D, gameCore.textureFontJpSet, gameCore.fontDictionary, 1208 - (this.name.Length * 32), 568, 32, 32, 0, Color.White, Color.White, this.name);
            }
            // The banner depends on the attack having a name, not on whether it was chosen as a
            // special.
            if ((this.currentAttack != null) && (this.currentAttack.name != null))
            {
                gameCore.drawManager.DrawText(graphics, content, gameCore.effectSprite2D, gameCore.textureFont, 528, 40, 20, 32, -4, Color.White, Color.White, "SPECIAL ATTACK");
                // The name is centred on x = 640 at 32 pixels per character, so a 6-character name
                // starts at x = 544.
                gameCore.drawManager.DrawText(graphics, content, gameCore.effectSprite2D, gameCore.textureFontJpSet, gameCore.fontDictionary, 640 - ((this.currentAttack.name.Length * 32) / 2), 80, 32, 32, 0, Color.White, Color.White, this.currentAttack.name);
            }
        }

        public virtual void DrawCutin(GraphicsDeviceManager graphics, ContentManager content, GameCore gameCore, float t)
        {
            if (this.cutin != null)
            {
                // t is split into three phases: it opens until 1/6, holds full until 2/3, and
                // closes over the last third.
                float openEnd = 0.16666667f;
                float holdEnd = 0.6666667f;
                if (t < openEnd)
                {
                    t /= openEnd;
                    t = (float) Math.Sin(MathHelper.ToRadians(t * 90f));
                    // t is rescaled to 0 to 1 and eased with sin. The strip then grows out from
                    // screen y = 300 and source y = 256, reaching the 320-pixel held band at t =
                    // 1. At t = 0.5 the eased value is about 0.707, which gives a strip about 226
                    // pixels high starting at y = 187.
                    gameCore.drawManager.DrawSprite2D(graphics, content, gameCore.effectSprite2D, this.cutin, 0, 300 - ((int) (t * 160f)), 1280, ((int) (t * 160f)) * 2, 0, 256 - ((int) (t * 256f)), 2048, (int) (t * 512f), Color.White, SpriteAttribute.None);
                }
                else if (t < holdEnd)
                {
                    gameCore.drawManager.DrawSprite2D(graphics, content, gameCore.effectSprite2D, this.cutin, 0, 140, 1280, 320, 0, 0, 2048, 512, Color.White, SpriteAttribute.None);
                }
                else
                {
                    // The last third is mapped to 0 to 1 and eased. The source rectangle shrinks
                    // toward its centre, which enlarges the picture, while alpha falls to 0. At t
                    // = 1 the source is the central 1024 by 256 area.
                    t = (t - holdEnd) / 0.33333334f;
                    t = (float) Math.Sin(MathHelper.ToRadians(t * 90f));
                    gameCore.drawManager.DrawSprite2D(graphics, content, gameCore.effectSprite2D, this.cutin, 0, 140, 1280, 320, (int) (t * 512f), (int) (t * 128f), 2048 - (((int) (t * 512f)) * 2), 512 - (((int) (t * 128f)) * 2), new Color(new Vector4(1f, 1f, 1f, 1f - t)), SpriteAttribute.None);
                }
            }
        }

        /// <summary>
        /// Receives callbacks through uiBridge. Recognised sound notices from the text or list
        /// widgets play the click effect, and other messages are ignored.
        /// </summary>
        private void Message(UserInterfaceMessage message, UserInterfaceBase userinterface, int param1, int param2)
        {
            if (message == UserInterfaceMessage.Sound)
            {
                if (param1 == (int)UserInterfaceText.Sound.Active)
                {
                    if (param2 == (int)UserInterfaceTextDraw.SoundParam.Push1)
                    {
                        this.gameCore.taskBattle.audioManager.RequestPlay("se_system_click");
                    }
                    else if (param2 == (int)UserInterfaceTextDraw.SoundParam.Push2)
                    {
                        this.gameCore.taskBattle.audioManager.RequestPlay("se_system_click");
                    }
                }
                else if (param1 == (int)UserInterfaceList.Sound.Active)
                {
                    if (param2 == (int)UserInterfaceListDraw.SoundParam.Push)
                    {
                        this.gameCore.taskBattle.audioManager.RequestPlay("se_system_click");
                    }
                    else if (param2 == 1)
                    {
                        this.gameCore.taskBattle.audioManager.RequestPlay("se_system_click");
                    }
                    else if (param2 == (int)UserInterfaceListDraw.SoundParam.Change)
                    {
                        this.gameCore.taskBattle.audioManager.RequestPlay("se_system_click");
                    }
                }
            }
            else if (((userinterface == this.uiList) && (message == UserInterfaceMessage.Command)) && (param1 == 0))
            {
                // A command from this actor's list, with param1 0, stores the chosen item in
                // uiCommand and hides the list by setting its status to None.
                this.uiCommand = param2;
                this.uiList.SetStatus(UserInterfaceStatus.None);
            }
        }
    }
}
