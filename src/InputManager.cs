/*
 * Turns one gamepad's state into an int mask of InputButton bits each time Update runs, and
 * compares it with the mask from the previous Update to find buttons just pressed or just
 * released. Initialize binds the player index and clears all state, and the query methods only
 * read what the latest Update stored. Update also counts down the rumble duration that Vibration
 * sets. GetControlPlayerIndex is static and scans all four controllers on its own.
 */
using Microsoft.Xna.Framework;

using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace TormeBex
{
    public class InputManager
    {
        /// <summary>
        /// statePressed and statePressedOld hold the current and previous masks, stateDown and
        /// stateUp hold the edges derived from them, and vibrationTime holds the Update calls left
        /// before the motors are stopped.
        /// </summary>
        private PlayerIndex playerIndex;
        private int statePressed; //ボタン押しっぱなし
        private int statePressedOld;
        private int stateDown; //ボタン押した瞬間
        private int stateUp; //ボタン離した瞬間
        private int vibrationTime;

        public void
        Initialize(PlayerIndex playerIndex)
        {
            this.playerIndex = playerIndex;
            statePressed = 0;
            statePressedOld = 0;
            stateDown = 0;
            stateUp = 0;
            vibrationTime = 0;
        }

        /// <summary>
        /// The previous mask must be saved before the new one is cleared and rebuilt, or every held
        /// button would count as newly pressed. Down bits are those that changed and are now set,
        /// and up bits are those that changed and are now clear; for example, old 0011 and new 0110
        /// give down 0100 and up 0001.
        /// </summary>
        public void Update()
        {
            //前回の入力状態を保存
            statePressedOld = statePressed;
            //今回の入力状態をリセット

            statePressed = 0;

            //ジョイパッド
            //Buttons_DPadUp
            if (GamePad.GetState(playerIndex).DPad.Up == ButtonState.Pressed)
            {
                // Each test calls GamePad.GetState again, and each call reads the pad anew, so one
                // mask can mix samples taken moments apart.
                statePressed |= (int)InputButton.Up;//1;
            }
            if (GamePad.GetState(playerIndex).DPad.Down == ButtonState.Pressed)
            {
                statePressed |= (int)InputButton.Down;  //2;
            }
            if (GamePad.GetState(playerIndex).DPad.Left == ButtonState.Pressed)
            {
                statePressed |= (int)InputButton.Left;  //4;
            }
            if (GamePad.GetState(playerIndex).DPad.Right == ButtonState.Pressed)
            {
                statePressed |= (int)InputButton.Right; //8;
            }
            // The left stick feeds the same four direction bits as the D-pad once an axis reaches
            // 0.1 either way, so callers cannot tell them apart; for example, a stick X of -0.3
            // sets Left, and positive Y is up.
            if (GamePad.GetState(playerIndex).ThumbSticks.Left.Y >= 1.0f * 0.1f)
            {
                statePressed |= (int)InputButton.Up;//1;
            }
            if (GamePad.GetState(playerIndex).ThumbSticks.Left.Y <= -1.0f * 0.1f)
            {
                statePressed |= (int)InputButton.Down;  //2;
            }
            if (GamePad.GetState(playerIndex).ThumbSticks.Left.X <= -1.0f * 0.1f)
            {
                statePressed |= (int)InputButton.Left;  //4;
            }
            if (GamePad.GetState(playerIndex).ThumbSticks.Left.X >= 1.0f * 0.1f)
            {
                statePressed |= (int)InputButton.Right; //8;
            }
            if (GamePad.GetState(playerIndex).Buttons.A == ButtonState.Pressed)
            {
                statePressed |= (int)InputButton.A; //16;
            }
            if (GamePad.GetState(playerIndex).Buttons.B == ButtonState.Pressed)
            {
                statePressed |= (int)InputButton.B; //32;
            }
            if (GamePad.GetState(playerIndex).Buttons.X == ButtonState.Pressed)
            {
                statePressed |= (int)InputButton.X; //64;
            }
            if (GamePad.GetState(playerIndex).Buttons.Y == ButtonState.Pressed)
            {
                statePressed |= (int)InputButton.Y; //128;
            }
            if (GamePad.GetState(playerIndex).Buttons.LeftShoulder == ButtonState.Pressed)
            {
                statePressed |= (int)InputButton.LeftShoulder;  //256;
            }
            if (GamePad.GetState(playerIndex).Buttons.RightShoulder == ButtonState.Pressed)
            {
                statePressed |= (int)InputButton.RightShoulder; //512;
            }
            if (GamePad.GetState(playerIndex).Buttons.LeftStick == ButtonState.Pressed)
            {
                statePressed |= (int)InputButton.LeftStick; //1024;
            }
            if (GamePad.GetState(playerIndex).Buttons.RightStick == ButtonState.Pressed)
            {
                statePressed |= (int)InputButton.RightStick;    //2048;
            }
            if (GamePad.GetState(playerIndex).Buttons.Start == ButtonState.Pressed)
            {
                statePressed |= (int)InputButton.Start; //4096;
            }
            if (GamePad.GetState(playerIndex).Buttons.Back == ButtonState.Pressed)
            {
                statePressed |= (int)InputButton.Back;  //8192;
            }

            //押した瞬間
            stateDown = (statePressed ^ statePressedOld) & statePressed;
            //離した瞬間
            stateUp = (statePressed ^ statePressedOld) & ~statePressed;

            //ジョイパッド振動
            if (vibrationTime > 0)
            {
                // Motors are stopped only on the Update where the count reaches 0, so a duration
                // of 0 or less from Vibration never schedules a stop.
                vibrationTime--;
                if (vibrationTime == 0)
                {
                    GamePad.SetVibration(playerIndex, 0.0f, 0.0f);
                }
            }
        }

        //ボタン押しっぱなし
        public int GetStatePressed()
        {
            return statePressed;
        }

        /// <summary>
        /// Tests the flag as a mask, so a combined value such as Up | A returns true when either
        /// button is held, and 0 always returns false.
        /// </summary>
        public bool GetStatePressed(InputButton inputButton)
        {
            if ((statePressed & ((int)inputButton)) != 0)
            {
                return true;
            }
            return false;
        }

        //ボタン押した瞬間
        public int GetStateDown()
        {
            return stateDown;
        }

        /// <summary>
        /// True only for the Update in which the button went from released to pressed.
        /// </summary>
        public bool GetStateDown(InputButton inputButton)
        {
            if ((stateDown & ((int)inputButton)) != 0)
            {
                return true;
            }
            return false;
        }

        //ボタン離した瞬間
        public int GetStateUp()
        {
            return stateUp;
        }

        /// <summary>
        /// True only for the Update in which the button went from pressed to released.
        /// </summary>
        public bool GetStateUp(InputButton inputButton)
        {
            if ((stateUp & ((int)inputButton)) != 0)
            {
                return true;
            }
            return false;
        }

        //ジョイパッド振動
        public void Vibration(float leftMotor, float rightMotor, int vibrationTime)
        {
            // Motors start at once; for example, a duration of 30 stops them on the 30th following
            // Update.
            GamePad.SetVibration(playerIndex, leftMotor, rightMotor);
            this.vibrationTime = vibrationTime;
        }

        /// <summary>
        /// Returns the first index from 0 to 3 whose pad shows a trigger at 0.1 or more, or any
        /// face, shoulder, stick-click, Start or Back button pressed, or -1 if none; D-pad and
        /// stick movement do not count.
        /// </summary>
        public static int GetControlPlayerIndex()
        {
            for (int i = 0; i <= 3; i++)
            {
                PlayerIndex playerIndex = (PlayerIndex)i;
                if (GamePad.GetState(playerIndex).Triggers.Left >= 1.0f * 0.1f ||
                    GamePad.GetState(playerIndex).Triggers.Right >= 1.0f * 0.1f ||
                    GamePad.GetState(playerIndex).Buttons.A == ButtonState.Pressed ||
                    GamePad.GetState(playerIndex).Buttons.B == ButtonState.Pressed ||
                    GamePad.GetState(playerIndex).Buttons.X == ButtonState.Pressed ||
                    GamePad.GetState(playerIndex).Buttons.Y == ButtonState.Pressed ||
                    GamePad.GetState(playerIndex).Buttons.LeftShoulder == ButtonState.Pressed ||
                    GamePad.GetState(playerIndex).Buttons.RightShoulder == ButtonState.Pressed ||
                    GamePad.GetState(playerIndex).Buttons.LeftStick == ButtonState.Pressed ||
                    GamePad.GetState(playerIndex).Buttons.RightStick == ButtonState.Pressed ||
                    GamePad.GetState(playerIndex).Buttons.Start == ButtonState.Pressed ||
                    GamePad.GetState(playerIndex).Buttons.Back == ButtonState.Pressed)
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
