/*
 * Draws the battlefield model with the normal-map effect. Draw loads the world, view and
 * projection matrices, a fixed light and eye position, and the field's color and normal textures
 * into the effect, then selects the NormalMap technique and hands the model to the draw manager.
 * Update does nothing, so the world matrix stays the identity.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace TormeBex {
public class Background {
	Matrix matrixWorld;

	//*********************************************************
	//*	レンダリング用
	//*********************************************************
	Vector3 renderLightPosition = new Vector3(100.0f, -100.0f, 100.0f);
	Vector3 renderEyePosition = new Vector3(0.0f, 0.0f, 100.0f);

	//*********************************************************
	//*	コンストラクタ
	//*********************************************************
	public Background() {
		matrixWorld = Matrix.Identity;
	}

	//*********************************************************
	//*	Update処理
	//*********************************************************
	public void Update(GameCore gameCore) {
	}

	//*********************************************************
	//*	Draw処理
	//*********************************************************
	public void Draw(
		GraphicsDeviceManager graphics,
		ContentManager content,
		GameCore gameCore) {

		Texture2D tex0 = gameCore.textureBattlefield;
		Texture2D tex1 = gameCore.textureBattlefieldNormal;
		Effect effect = gameCore.effectNormalMap;

		// These parameter names and the technique name must match those declared in the effect.
		effect.Parameters["matWorld"].SetValue(matrixWorld);
		effect.Parameters["matView"].SetValue(gameCore.taskBattle.matrixView);
		effect.Parameters["matProjection"].SetValue(gameCore.taskBattle.matrixProjection);

		effect.Parameters["fvLightPosition"].SetValue(renderLightPosition);
		effect.Parameters["fvEyePosition"].SetValue(renderEyePosition);

		effect.Parameters["tex0_Tex"].SetValue(tex0);
		effect.Parameters["tex1_Tex"].SetValue(tex1);

		effect.CurrentTechnique = effect.Techniques["NormalMap"];

		gameCore.drawManager.DrawModel(
			graphics,
			content,
			effect,
			gameCore.modelBattlefield);
	}
}
}
