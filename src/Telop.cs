/*
 * Scrolling caption bar. SetString sets the text and restarts the scroll, Update moves it one
 * pixel left per call, and Draw fills a half-transparent band across the top and tiles the text
 * over it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;

namespace TormeBex
{
	public class Telop
	{
		public Telop()
		{
		}

		public void SetString(string telop)
		{
			this.telop = telop;
			scroll = 0;
		}

		public void Update(GameCore gameCore)
		{
			if (telop == null)
			{
				return;
			}

			scroll--;

			// Each character counts as 32 pixels, so a 10-character string wraps back to 0 once
			// scroll passes -320.
			if (scroll < -(telop.Length * 32))
			{
				scroll = 0;
			}
		}

		public void Draw(GraphicsDeviceManager  graphics, ContentManager content, GameCore gameCore)
		{
			// Empty text must stop here: its width is 0, so the loop below would never advance x.
			if (string.IsNullOrEmpty(telop))
			{
				return;
			}

			gameCore.drawManager.DrawRect(graphics, content, gameCore.effectColor, 0, 0, 1280, 76, new Color(new Vector4(0, 0, 0, 0.5f)), new Color(new Vector4(0, 0, 0, 0.5f)));

			int x = scroll;
			do
			{
				gameCore.drawManager.DrawText(graphics, content, gameCore.effectSprite2D, gameCore.textureFontJpSet, gameCore.fontDictionary, x, 40, 32, 32, 0, Color.White, Color.White, telop);
				// The string is repeated back to back until the 1280-pixel-wide band is filled.
				x = x + telop.Length * 32;
			}
			while (x < 1280);
		}

		private string telop;
		private int scroll;
	}
}
