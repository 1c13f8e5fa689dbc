/*
 * Holds one material's lighting colors, specular power, up to eight textures and an effect as a
 * value type. Initialize sets every color to (1, 1, 1, 1) and the power to 1, and clears all
 * textures and the effect; a default MaterialSet instead has all-zero colors and power.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace TormeBex {
/// <summary>
/// As a struct, assigning a MaterialSet copies its fields, so Initialize must be called on the
/// stored element itself.
/// </summary>
public struct MaterialSet {
	public Vector4 mtlDiffuse;
	public Vector4 mtlAmbient;
	public Vector4 mtlSpecular;
	public Vector4 mtlEmissive;
	public float mtlPower;
	public Texture2D tex0;
	public Texture2D tex1;
	public Texture2D tex2;
	public Texture2D tex3;
	public Texture2D tex4;
	public Texture2D tex5;
	public Texture2D tex6;
	public Texture2D tex7;
	public Effect effect;

	//*********************************************************
	//*	初期化
	//*********************************************************
	public void Initialize() {
		mtlDiffuse.X = 1.0f;
		mtlDiffuse.Y = 1.0f;
		mtlDiffuse.Z = 1.0f;
		mtlDiffuse.W = 1.0f;
		mtlAmbient.X = 1.0f;
		mtlAmbient.Y = 1.0f;
		mtlAmbient.Z = 1.0f;
		mtlAmbient.W = 1.0f;
		mtlSpecular.X = 1.0f;
		mtlSpecular.Y = 1.0f;
		mtlSpecular.Z = 1.0f;
		mtlSpecular.W = 1.0f;
		mtlEmissive.X = 1.0f;
		mtlEmissive.Y = 1.0f;
		mtlEmissive.Z = 1.0f;
		mtlEmissive.W = 1.0f;
		mtlPower = 1.0f;
		tex0 = null;
		tex1 = null;
		tex2 = null;
		tex3 = null;
		tex4 = null;
		tex5 = null;
		tex6 = null;
		tex7 = null;
		effect = null;
	}
}
}
