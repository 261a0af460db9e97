/*
 * Drives a custom blending shader that tints a texture with a colour and an opacity. SetMaterial
 * installs the material on an Image or a Renderer and sets neutral defaults. The Set and Get
 * methods read and write the shader's named properties on the material of a Renderer, an Image, or
 * a Material passed directly.
 */
using UnityEngine;
using UnityEngine.UI;

public class XShaderTextureColorBlender
{
	/// <summary>
	/// This is a shared template, loaded once for the type. Images get a fresh Material built from
	/// its shader, while Renderers are assigned this shared instance directly.
	/// </summary>
	private static Material newMaterialWithTextureColorBlender = new Material(Shader.Find("XLibrary/XShaderTextureColorBlending"));

	private static Material GetMaterial()
	{
		return newMaterialWithTextureColorBlender;
	}

	public static Material GetMaterial(Renderer renderer)
	{
		return renderer.material;
	}

	public static void SetMaterial(Image image)
	{
		// Each Image gets its own Material, so a tint set on one Image does not change the others.
		image.material = new Material(GetMaterial().shader);
		SetBlendingColor(image.material, 1f, 1f, 1f, 0f);
		SetOpacity(image.material, 1f);
	}

	public static void SetMaterial(Renderer renderer)
	{
		// In Unity, reading renderer.material afterwards returns a per-renderer instance, so the
		// default values below go to that copy rather than to the shared template.
		renderer.material = GetMaterial();
		SetBlendingColor(renderer.material, 1f, 1f, 1f, 0f);
		SetOpacity(renderer.material, 1f);
	}

	public static void SetBlendingColor(Material materialOfTextureColorBlender, float r, float g, float b, float a)
	{
		Color color = XColorHelper.Create(r, g, b, a);
		materialOfTextureColorBlender.SetColor("_Color", color);
		// Alpha controls the mix: the premultiplied colour is the whole colour, alpha included,
		// scaled by a, and the texture weight is 1 - a. With (1,0,0,0.25) that gives
		// (0.25,0,0,0.0625) and a weight of 0.75. The default a = 0 leaves the texture at full
		// weight.
		materialOfTextureColorBlender.SetColor("_PremultipliedBlendingColor", color * a);
		materialOfTextureColorBlender.SetFloat("_OpacityForTexture", 1f - a);
	}

	public static void SetBlendingColor(Renderer rendererWithMaterialOfTextureColorBlender, float r, float g, float b, float a)
	{
		SetBlendingColor(rendererWithMaterialOfTextureColorBlender.material, r, g, b, a);
	}

	public static void SetBlendingColor(Renderer renderer, Color color)
	{
		SetBlendingColor(renderer, color.r, color.g, color.b, color.a);
	}

	//---

	public static void SetBlendingColor(Image image, float r, float g, float b, float a)
	{
		SetBlendingColor(image.material, r, g, b, a);
	}

	//==

	public static Color GetBlendingColor(Renderer renderer)
	{
		return GetBlendingColor(renderer.material);
	}

	public static Color GetBlendingColor(Material materialOfTextureColorBlender)
	{
		return materialOfTextureColorBlender.GetColor("_Color");
	}

	public static Color GetBlendingColor(Image image)
	{
		return image.material.GetColor("_Color");
	}

	//---

	public static void SetOpacity(Material materialOfTextureColorBlender, float opacity)
	{
		materialOfTextureColorBlender.SetFloat("_Opacity", opacity);
	}

	public static void SetOpacity(Image image, float opacity)
	{
		SetOpacity(image.material, opacity);
	}

	//==

	public static float GetOpacity(Renderer rendererWithMaterialOfTextureColorBlender)
	{
		return GetOpacity(rendererWithMaterialOfTextureColorBlender.material);
	}

	public static float GetOpacity(Material materialOfTextureColorBlender)
	{
		return materialOfTextureColorBlender.GetFloat("_Opacity");
	}
}
