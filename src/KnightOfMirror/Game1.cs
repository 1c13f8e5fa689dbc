using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using TormeBex;

namespace KnightOfMirror
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
        ContentManager content;
        SpriteBatch spriteBatch;

        GameCore gameCore;

        /// <summary>
        /// The engine core is built here and shares this ContentManager and GraphicsDeviceManager
        /// with the game.
        /// </summary>
        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            content = new ContentManager(Services);
            // Sets the root on the base Content property, not on the separate ContentManager
            // passed to the core.
            Content.RootDirectory = "Content";

            gameCore = new GameCore(graphics, content, this);
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            gameCore.Initialize();
            base.Initialize();
        }
        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Content is loaded here because the graphics device exists only from this point on.
            spriteBatch = new SpriteBatch(GraphicsDevice);
            gameCore.LoadGraphicsContent(true);
        }
        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
            gameCore.UnloadGraphicsContent(true);
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            // Allows the game to exit
            GameCoreReturnVal ret = gameCore.Update(gameTime);
            // The core decides when to quit; Exit takes effect after this frame, and OnExiting
            // then lets the core clean up.
            if (ret == GameCoreReturnVal.Exit)
            {
                this.Exit();
            }
            base.Update(gameTime);
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            // Clears before the core draws, so the clear color shows only where the core draws
            // nothing.
            GraphicsDevice.Clear(Color.CornflowerBlue);
            gameCore.Draw(gameTime);
            base.Draw(gameTime);
        }
        protected override void OnExiting(Object sender, ExitingEventArgs args)
        {
            // The core is notified before the base handler runs.
            gameCore.OnExiting(sender, args);
            base.OnExiting(sender, args);
        }
    }
}
