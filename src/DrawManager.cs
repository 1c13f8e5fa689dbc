using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace TormeBex
{
	/// <summary>
	/// Every draw call of the game. 2D calls take pixels on the 1280x720 screen; a colour pair is
	/// (top edge, bottom edge), blended down the rectangle. Blending is non-premultiplied alpha.
	/// </summary>
	public class DrawManager
	{
		private Matrix matrixScreen = Matrix.CreateOrthographicOffCenter(0, 1280, 720, 0, 0, 1);
		private VertexPositionColorTexture[] vertexSprite = new VertexPositionColorTexture[4];
		private VertexPositionColor[] vertexColor = new VertexPositionColor[4];

		public DrawManager(GraphicsDeviceManager graphics)
		{
		}

		//*********************************************************
		//*	2D
		//*********************************************************
		/// <summary>
		/// Draws the source rectangle of the texture (pixels) onto the screen rectangle.
		/// </summary>
		public void DrawSprite2D(GraphicsDeviceManager graphics, ContentManager content, Effect effect, Texture2D texture, int x, int y, int width, int height, int srcX, int srcY, int srcWidth, int srcHeight, Color color, SpriteAttribute attribute)
		{
			Begin2D(graphics, effect, texture);
			DrawQuad(graphics, effect, texture, x, y, width, height, srcX, srcY, srcWidth, srcHeight, color, color, attribute);
		}

		/// <summary>
		/// ASCII text: the font texture is a 16x16 grid of the 256 codes, code c in column c % 16
		/// and row c / 16. Each glyph advances glyphWidth + spacing.
		/// </summary>
		public void DrawText(GraphicsDeviceManager graphics, ContentManager content, Effect effect, Texture2D font, int x, int y, int glyphWidth, int glyphHeight, int spacing, Color colorTop, Color colorBottom, string text)
		{
			int cellWidth = font.Width / 16;
			int cellHeight = font.Height / 16;

			Begin2D(graphics, effect, font);
			for (int i = 0; i < text.Length; i++)
			{
				int code = text[i];
				DrawQuad(graphics, effect, font, x, y, glyphWidth, glyphHeight, (code % 16) * cellWidth, (code / 16) * cellHeight, cellWidth, cellHeight, colorTop, colorBottom, SpriteAttribute.None);
				x += glyphWidth + spacing;
			}
		}

		/// <summary>
		/// Text whose glyphs the dictionary places on one of the pages; a glyph is glyphWidth x
		/// glyphHeight pixels on its page. A character the dictionary lacks draws nothing.
		/// </summary>
		public void DrawText(GraphicsDeviceManager graphics, ContentManager content, Effect effect, Texture2D[] pages, FontDictionary fontDictionary, int x, int y, int glyphWidth, int glyphHeight, int spacing, Color colorTop, Color colorBottom, string text)
		{
			FontDictionaryData data;

			for (int i = 0; i < text.Length; i++)
			{
				if (fontDictionary.TryGetValue(text[i], out data))
				{
					Texture2D page = pages[data.textureID];
					Begin2D(graphics, effect, page);
					DrawQuad(graphics, effect, page, x, y, glyphWidth, glyphHeight, data.textureU, data.textureV, glyphWidth, glyphHeight, colorTop, colorBottom, SpriteAttribute.None);
				}
				x += glyphWidth + spacing;
			}
		}

		/// <summary>
		/// A gauge filled to rate (0 to 1). The filled part is colorTop to colorBottom, the rest
		/// emptyTop to emptyBottom. Left fills from the left end, Right from the right end.
		/// </summary>
		public void DrawGauge(GraphicsDeviceManager graphics, ContentManager content, Effect effect, int x, int y, int width, int height, float rate, Color colorTop, Color colorBottom, Color emptyTop, Color emptyBottom, GaugeAttribute attribute)
		{
			float fill = width * rate;

			Begin2DColor(graphics, effect);
			if (attribute == GaugeAttribute.Left)
			{
				DrawColorQuad(graphics, effect, x, y, fill, height, colorTop, colorBottom);
				DrawColorQuad(graphics, effect, x + fill, y, width - fill, height, emptyTop, emptyBottom);
			}
			else
			{
				DrawColorQuad(graphics, effect, x, y, width - fill, height, emptyTop, emptyBottom);
				DrawColorQuad(graphics, effect, x + width - fill, y, fill, height, colorTop, colorBottom);
			}
		}

		public void DrawRect(GraphicsDeviceManager graphics, ContentManager content, Effect effect, int x, int y, int width, int height, Color colorTop, Color colorBottom)
		{
			Begin2DColor(graphics, effect);
			DrawColorQuad(graphics, effect, x, y, width, height, colorTop, colorBottom);
		}

		/// <summary>
		/// Covers the whole screen with the colour.
		/// </summary>
		public void DrawFade(GraphicsDeviceManager graphics, ContentManager content, Effect effect, Color color)
		{
			Begin2DColor(graphics, effect);
			DrawColorQuad(graphics, effect, 0, 0, 1280, 720, color, color);
		}

		//*********************************************************
		//*	3D
		//*********************************************************
		/// <summary>
		/// Every mesh part with the effect's current technique; the caller has set its parameters.
		/// </summary>
		public void DrawModel(GraphicsDeviceManager graphics, ContentManager content, Effect effect, Model model)
		{
			Begin3D(graphics);
			foreach (ModelMesh mesh in model.Meshes)
			{
				foreach (ModelMeshPart part in mesh.MeshParts)
				{
					DrawPart(graphics, effect, part);
				}
			}
		}

		/// <summary>
		/// Mesh part i, counted over all meshes in order, draws with materialSet[i]: its tex0 goes
		/// to tex0_Tex of its effect, then the effect's current technique draws.
		/// </summary>
		public void DrawModel(GraphicsDeviceManager graphics, ContentManager content, Model model, MaterialSet[] materialSet)
		{
			int i = 0;

			Begin3D(graphics);
			foreach (ModelMesh mesh in model.Meshes)
			{
				foreach (ModelMeshPart part in mesh.MeshParts)
				{
					materialSet[i].effect.Parameters["tex0_Tex"].SetValue(materialSet[i].tex0);
					DrawPart(graphics, materialSet[i].effect, part);
					i++;
				}
			}
		}

		//*********************************************************
		//*	内部処理
		//*********************************************************
		private void Begin2D(GraphicsDeviceManager graphics, Effect effect, Texture2D texture)
		{
			SetState2D(graphics);
			effect.Parameters["matProjection"].SetValue(matrixScreen);
			effect.Parameters["tex0_Tex"].SetValue(texture);
		}

		private void Begin2DColor(GraphicsDeviceManager graphics, Effect effect)
		{
			SetState2D(graphics);
			effect.Parameters["matProjection"].SetValue(matrixScreen);
		}

		private void SetState2D(GraphicsDeviceManager graphics)
		{
			graphics.GraphicsDevice.BlendState = BlendState.NonPremultiplied;
			graphics.GraphicsDevice.DepthStencilState = DepthStencilState.None;
			graphics.GraphicsDevice.RasterizerState = RasterizerState.CullNone;
		}

		private void Begin3D(GraphicsDeviceManager graphics)
		{
			graphics.GraphicsDevice.BlendState = BlendState.NonPremultiplied;
			graphics.GraphicsDevice.DepthStencilState = DepthStencilState.Default;
			graphics.GraphicsDevice.RasterizerState = RasterizerState.CullNone;
		}

		// A strip of four vertices: top left, top right, bottom left, bottom right.
		private void DrawQuad(GraphicsDeviceManager graphics, Effect effect, Texture2D texture, float x, float y, float width, float height, int srcX, int srcY, int srcWidth, int srcHeight, Color colorTop, Color colorBottom, SpriteAttribute attribute)
		{
			float u0 = (float)srcX / texture.Width;
			float v0 = (float)srcY / texture.Height;
			float u1 = (float)(srcX + srcWidth) / texture.Width;
			float v1 = (float)(srcY + srcHeight) / texture.Height;
			float swap;

			if ((attribute & SpriteAttribute.HorizontalReverse) != 0)
			{
				swap = u0; u0 = u1; u1 = swap;
			}
			if ((attribute & SpriteAttribute.VerticalReverse) != 0)
			{
				swap = v0; v0 = v1; v1 = swap;
			}

			vertexSprite[0] = new VertexPositionColorTexture(new Vector3(x, y, 0), colorTop, new Vector2(u0, v0));
			vertexSprite[1] = new VertexPositionColorTexture(new Vector3(x + width, y, 0), colorTop, new Vector2(u1, v0));
			vertexSprite[2] = new VertexPositionColorTexture(new Vector3(x, y + height, 0), colorBottom, new Vector2(u0, v1));
			vertexSprite[3] = new VertexPositionColorTexture(new Vector3(x + width, y + height, 0), colorBottom, new Vector2(u1, v1));

			foreach (EffectPass pass in effect.CurrentTechnique.Passes)
			{
				pass.Apply();
				graphics.GraphicsDevice.DrawUserPrimitives(PrimitiveType.TriangleStrip, vertexSprite, 0, 2);
			}
		}

		private void DrawColorQuad(GraphicsDeviceManager graphics, Effect effect, float x, float y, float width, float height, Color colorTop, Color colorBottom)
		{
			vertexColor[0] = new VertexPositionColor(new Vector3(x, y, 0), colorTop);
			vertexColor[1] = new VertexPositionColor(new Vector3(x + width, y, 0), colorTop);
			vertexColor[2] = new VertexPositionColor(new Vector3(x, y + height, 0), colorBottom);
			vertexColor[3] = new VertexPositionColor(new Vector3(x + width, y + height, 0), colorBottom);

			foreach (EffectPass pass in effect.CurrentTechnique.Passes)
			{
				pass.Apply();
				graphics.GraphicsDevice.DrawUserPrimitives(PrimitiveType.TriangleStrip, vertexColor, 0, 2);
			}
		}

		private void DrawPart(GraphicsDeviceManager graphics, Effect effect, ModelMeshPart part)
		{
			graphics.GraphicsDevice.SetVertexBuffer(part.VertexBuffer);
			graphics.GraphicsDevice.Indices = part.IndexBuffer;
			foreach (EffectPass pass in effect.CurrentTechnique.Passes)
			{
				pass.Apply();
				graphics.GraphicsDevice.DrawIndexedPrimitives(PrimitiveType.TriangleList, part.VertexOffset, part.StartIndex, part.PrimitiveCount);
			}
		}
	}
}
