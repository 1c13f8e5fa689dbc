/*
 * Routes input and drawing for a stack of interface panels: the last list entry is the top panel,
 * and only it receives key input, while every shown panel is updated and drawn in list order.
 * Active reorders the stack so that a given panel becomes the top one.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace TormeBex
{
    public class UserInterfaceManager
    {
        public static void Update(GameTime gameTime, GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore, InputManager inputManager, List<UserInterfaceBase> listUserInterface)
        {
            // Only one key is sent per update. The first pressed button in the order Up, Down,
            // Left, Right, A, B, X, Y wins, coded 0 to 7.
            int key = -1;
            if ((inputManager.GetStateDown() & (int)InputButton.Up) != 0)
            {
                key = 0;
            }
            else if ((inputManager.GetStateDown() & (int)InputButton.Down) != 0)
            {
                key = 1;
            }
            else if ((inputManager.GetStateDown() & (int)InputButton.Left) != 0)
            {
                key = 2;
            }
            else if ((inputManager.GetStateDown() & (int)InputButton.Right) != 0)
            {
                key = 3;
            }
            else if ((inputManager.GetStateDown() & (int)InputButton.A) != 0)
            {
                key = 4;
            }
            else if ((inputManager.GetStateDown() & (int)InputButton.B) != 0)
            {
                key = 5;
            }
            else if ((inputManager.GetStateDown() & (int)InputButton.X) != 0)
            {
                key = 6;
            }
            else if ((inputManager.GetStateDown() & (int)InputButton.Y) != 0)
            {
                key = 7;
            }

            if (key != -1)
            {
                // The list must not be empty whenever a key is pressed, because an empty list
                // makes this index throw. The top panel gets the key only if its Active flag is
                // set.
                UserInterfaceBase ui = listUserInterface[listUserInterface.Count - 1];
                if ((ui.status & UserInterfaceStatus.Active) != 0)
                {
                    ui.SendMessage(UserInterfaceMessage.Input, key, 0);
                }
            }

            foreach (UserInterfaceBase ui in listUserInterface)
            {
                if ((ui.status & UserInterfaceStatus.Show) != 0)
                {
                    ui.Update(gameTime, graphics, content, soundBank, gameCore);
                }
            }
        }
        public static void Draw(GameTime gameTime, GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore, List<UserInterfaceBase> listUserInterface)
        {
            // List order is drawing order, so the top panel is drawn last, over the others.
            foreach (UserInterfaceBase ui in listUserInterface)
            {
                if ((ui.status & UserInterfaceStatus.Show) != 0)
                {
                    ui.Draw(gameTime, graphics, content, soundBank, gameCore);
                }
            }
        }
        public static void Active(List<UserInterfaceBase> listUserInterface, UserInterfaceBase active)
        {
            // Every panel whose Active flag is set, including the new one, is sent Active with 0
            // before the move.
            foreach (UserInterfaceBase ui in listUserInterface)
            {
                if ((ui.status & UserInterfaceStatus.Active) != 0)
                {
                    ui.SendMessage(UserInterfaceMessage.Active, 0, 0);
                }
            }
            // Remove followed by Add moves the panel to the end, and a panel not yet in the list
            // is simply appended. It then receives Active with 1.
            listUserInterface.Remove(active);
            listUserInterface.Add(active);
            active.SendMessage(UserInterfaceMessage.Active, 1, 0);
        }
    }
}
