/*
 * Builds Shading objects from fill and pattern descriptions. Percent patterns become a matching
 * texture with both colors, other listed patterns yield a Shading this code sets nothing on, and
 * anything else, like the single-color helpers, only passes a color to U. ToTextureIndex maps each
 * percent pattern to its texture and every other value to TextureNone.
 */
using ZenbeMex.Shared;


namespace ZenbeMex
{
	internal static class tUy
	{
		internal static Shading d(XUe[] fills, ue foreColor, ue backColor)
		{
			// With no fills, foreColor alone is passed through c, so it lands in U as the only
			// color, with no texture.
			if (fills == null)
			{
				return tUy.c(foreColor);
			}
			// Any non-null array, even an empty one, gives a 50 percent texture; the array's
			// contents are not read.
			Shading shading = new Shading();
			shading.Texture = TextureIndex.Texture50Percent;
			shading.X(foreColor);
			shading.U(backColor);
			return shading;
		}

		internal static Shading v(ZenbeMex.Drawing.PatternType pattern, ue foreColor, ue backColor)
		{
			Shading shading = new Shading();
			switch (pattern)
			{
			case ZenbeMex.Drawing.PatternType.DarkDownwardDiagonal:
			case ZenbeMex.Drawing.PatternType.DarkHorizontal:
			case ZenbeMex.Drawing.PatternType.DarkUpwardDiagonal:
			case ZenbeMex.Drawing.PatternType.DarkVertical:
			case ZenbeMex.Drawing.PatternType.LargeGrid:
			case ZenbeMex.Drawing.PatternType.LightHorizontal:
			case ZenbeMex.Drawing.PatternType.LightVertical:
			case ZenbeMex.Drawing.PatternType.OutlinedDiamond:
			case ZenbeMex.Drawing.PatternType.SmallCheckerBoard:
			case ZenbeMex.Drawing.PatternType.Trellis:
			case ZenbeMex.Drawing.PatternType.WideDownwardDiagonal:
			case ZenbeMex.Drawing.PatternType.WideUpwardDiagonal:
				// These patterns have no texture mapping here and return a Shading on which this
				// method sets no texture or color.
				break;
			case ZenbeMex.Drawing.PatternType.Percent5:
			case ZenbeMex.Drawing.PatternType.Percent10:
			case ZenbeMex.Drawing.PatternType.Percent20:
			case ZenbeMex.Drawing.PatternType.Percent25:
			case ZenbeMex.Drawing.PatternType.Percent30:
			case ZenbeMex.Drawing.PatternType.Percent40:
			case ZenbeMex.Drawing.PatternType.Percent50:
			case ZenbeMex.Drawing.PatternType.Percent60:
			case ZenbeMex.Drawing.PatternType.Percent70:
			case ZenbeMex.Drawing.PatternType.Percent75:
			case ZenbeMex.Drawing.PatternType.Percent80:
			case ZenbeMex.Drawing.PatternType.Percent90:
				// For example Percent25 maps to Texture25Percent, with foreColor passed to X and
				// backColor to U.
				shading.Texture = tUy.ToTextureIndex(pattern);
				shading.X(foreColor);
				shading.U(backColor);
				break;
			default:
				// Unlisted patterns keep only backColor, passed to U.
				shading.U(backColor);
				break;
			}
			return shading;
		}

		internal static Shading c(ue backColor)
		{
			Shading shading = new Shading();
			shading.U(backColor);
			return shading;
		}

		internal static Shading t(ue backColor)
		{
			// Delegates to c, so both produce identical shadings.
			return tUy.c(backColor);
		}

		internal static Shading n()
		{
			// Returns null rather than an empty Shading.
			return null;
		}

		private static TextureIndex ToTextureIndex(ZenbeMex.Drawing.PatternType pattern)
		{
			switch (pattern)
			{
			case ZenbeMex.Drawing.PatternType.Percent5:
				return TextureIndex.Texture5Percent;
			case ZenbeMex.Drawing.PatternType.Percent10:
				return TextureIndex.Texture10Percent;
			case ZenbeMex.Drawing.PatternType.Percent20:
				return TextureIndex.Texture20Percent;
			case ZenbeMex.Drawing.PatternType.Percent25:
				return TextureIndex.Texture25Percent;
			case ZenbeMex.Drawing.PatternType.Percent30:
				return TextureIndex.Texture30Percent;
			case ZenbeMex.Drawing.PatternType.Percent40:
				return TextureIndex.Texture40Percent;
			case ZenbeMex.Drawing.PatternType.Percent50:
				return TextureIndex.Texture50Percent;
			case ZenbeMex.Drawing.PatternType.Percent60:
				return TextureIndex.Texture60Percent;
			case ZenbeMex.Drawing.PatternType.Percent70:
				return TextureIndex.Texture70Percent;
			case ZenbeMex.Drawing.PatternType.Percent75:
				return TextureIndex.Texture75Percent;
			case ZenbeMex.Drawing.PatternType.Percent80:
				return TextureIndex.Texture80Percent;
			case ZenbeMex.Drawing.PatternType.Percent90:
				return TextureIndex.Texture90Percent;
			// Reached only for non-percent values; v calls this just for its twelve percent cases,
			// so they never fall here.
			default:
				return TextureIndex.TextureNone;
			}
		}
	}
}
