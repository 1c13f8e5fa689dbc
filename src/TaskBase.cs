/*
 * Contract for a game task: Start and End take the graphics manager, content manager, sound bank
 * and game core. Update also takes the GameTime and returns a TaskReturnVal to carry on, end the
 * task or exit the app, and Draw takes the same arguments as Update.
 */
using Microsoft.Xna.Framework;

using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;

namespace TormeBex
{
    public interface TaskBase
    {
        void Start(GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore);

        void End(GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore);

        TaskReturnVal Update(GameTime gameTime, GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore);
        void Draw(GameTime gameTime, GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore);

        void OnExiting();
    }
}
