/*
 * Builds Shading objects for fills: solid colours, two-colour textures and pattern-based shading.
 * Percent patterns become the matching texture with both colours set. Listed hatch patterns yield
 * a blank Shading, and other patterns keep only the background colour. Gradient stops are not
 * interpreted; only their presence switches CreateFromColors to a 50% texture.
 */
using ZenbeMex;
using ZenbeMex.Drawing;

/// <summary>
/// Создаёт заливку по цветам и узорам.
/// </summary>
internal static class ShadingFactory
{
	internal static Shading CreateFromColors(GradientStopInfo[] stops, ColorValue2 foreground, ColorValue2 background)
	{
		// Without stops, the foreground colour becomes the solid background.
		if (stops == null)
		{
			return CreateSolid(foreground);
		}
		Shading shading = new Shading { Texture = TextureIndex.Texture50Percent };
		shading.SetForegroundPatternColor(foreground);
		shading.SetBackgroundPatternColor(background);
		return shading;
	}

	internal static Shading CreateFromPattern(PatternType pattern, ColorValue2 foreground, ColorValue2 background)
	{
		Shading shading = new Shading();
		switch (pattern)
		{
		case PatternType.Percent10:
		case PatternType.Percent20:
		case PatternType.Percent25:
		case PatternType.Percent30:
		case PatternType.Percent40:
		case PatternType.Percent50:
		case PatternType.Percent5:
		case PatternType.Percent60:
		case PatternType.Percent70:
		case PatternType.Percent75:
		case PatternType.Percent80:
		case PatternType.Percent90:
			shading.Texture = MapTexture(pattern);
			shading.SetForegroundPatternColor(foreground);
			shading.SetBackgroundPatternColor(background);
			break;
		// For these hatch patterns, this method sets no texture or colour.
		case PatternType.DarkDownwardDiagonal:
		case PatternType.DarkHorizontal:
		case PatternType.DarkUpwardDiagonal:
		case PatternType.DarkVertical:
		case PatternType.LargeGrid:
		case PatternType.LightHorizontal:
		case PatternType.LightVertical:
		case PatternType.OutlinedDiamond:
		case PatternType.SmallCheckerBoard:
		case PatternType.Trellis:
		case PatternType.WideDownwardDiagonal:
		case PatternType.WideUpwardDiagonal:
			break;
		// Any pattern not listed above gets only the background colour.
		default:
			shading.SetBackgroundPatternColor(background);
			break;
		}
		return shading;
	}

	internal static Shading CreateSolid(ColorValue2 color)
	{
		Shading shading = new Shading();
		shading.SetBackgroundPatternColor(color);
		return shading;
	}

	/// <summary>
	/// Gives the same result as CreateSolid.
	/// </summary>
	internal static Shading CreateSimple(ColorValue2 color)
	{
		return CreateSolid(color);
	}

	/// <summary>
	/// Returns null, so callers must accept a null Shading for an empty fill.
	/// </summary>
	internal static Shading CreateEmpty()
	{
		return null;
	}

	/// <summary>
	/// Maps each percent pattern to the texture with the same percentage. The default branch is not
	/// reached from CreateFromPattern, which calls this only for percent patterns.
	/// </summary>
	private static TextureIndex MapTexture(PatternType pattern)
	{
		switch (pattern)
		{
		case PatternType.Percent5:
			return TextureIndex.Texture5Percent;
		case PatternType.Percent10:
			return TextureIndex.Texture10Percent;
		case PatternType.Percent20:
			return TextureIndex.Texture20Percent;
		case PatternType.Percent25:
			return TextureIndex.Texture25Percent;
		case PatternType.Percent30:
			return TextureIndex.Texture30Percent;
		case PatternType.Percent40:
			return TextureIndex.Texture40Percent;
		case PatternType.Percent50:
			return TextureIndex.Texture50Percent;
		case PatternType.Percent60:
			return TextureIndex.Texture60Percent;
		case PatternType.Percent70:
			return TextureIndex.Texture70Percent;
		case PatternType.Percent75:
			return TextureIndex.Texture75Percent;
		case PatternType.Percent80:
			return TextureIndex.Texture80Percent;
		case PatternType.Percent90:
			return TextureIndex.Texture90Percent;
		default:
			return TextureIndex.TextureNone;
		}
	}
}
