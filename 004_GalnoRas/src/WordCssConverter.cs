/*
 * Converts word-processing font and shading formatting into CSS declarations. Underline kind,
 * strike-through flags and underline colour are folded into a single text-decoration property.
 * Hatch shading becomes gradient background images. Percentage, solid and empty fills become one
 * background colour mixed from foreground and background at the texture's coverage fraction. Gray
 * pairs are mixed directly on their 0-255 values, and other colours are mixed in the linear space
 * reached through sRGB decoding and the two static nine-element matrices. AddDeclaration writes a
 * declaration into a target block unless an inherited block already holds an equal, valid one, and
 * also copies it into a collecting block when one is given.
 */
using System;
using System.Drawing;
using ZenbeMex;
using GalnoRas.Editor.HtmlCss.Css;
using GalnoRas.Editor.HtmlCss.Css.DataTypes;
using GalnoRas.Editor.HtmlCss.Css.Properties;
using Font = ZenbeMex.Font;

internal static partial class WordCssConverter
{
	/// <summary>
	/// Row-major 3x3 matrix in nine elements, as Multiply reads it; ToPelvilia applies it to linear
	/// RGB.
	/// </summary>
	private static readonly double[] RgbToPelvilia;

	/// <summary>
	/// Row-major 3x3 matrix that FromPelvilia applies to take a blended PELVILIA triple back to
	/// linear RGB.
	/// </summary>
	private static readonly double[] PelviliaToRgb;

	/// <summary>
	/// Builds a fresh block and fills it through ConvertFontInto, so both entry points yield the
	/// same declarations.
	/// </summary>
	internal static CssDeclarationBlock ConvertFont(Font font)
	{
		CssDeclarationBlock block = new CssDeclarationBlock();
		ConvertFontInto(font, block);
		return block;
	}

	internal static void ConvertFontInto(Font font, CssDeclarationBlock target)
	{
		// Only target is supplied; the other two block arguments are null.
		ConvertFontDeclarations(font, null, target, null);
	}

	/// <summary>
	/// Line types are OR-ed flags, while style and thickness come from the underline kind; heavy
	/// kinds set an explicit pixel thickness. Example: DashHeavy with StrikeThrough gives
	/// Underline|LineThrough, Dashed and 3px.
	/// </summary>
	private static TextDecorationProperty CreateTextDecoration(Font font)
	{
		Underline underline = font.Underline;
		bool hasUnderline = underline != Underline.None;
		// Black counts as no colour, so a default-coloured underline emits no colour and CSS draws
		// it in the text colour.
		bool hasUnderlineColor = !font.UnderlineColor.IsEmpty && font.UnderlineColor != Color.Black;
		TextDecorationStyle2 style = TextDecorationStyle2.Solid;
		CssLength5 thickness = CssLength5.Auto;
		// Underline kinds not listed here keep the solid style and the automatic thickness set
		// above.
		switch (underline)
		{
		case Underline.Single:
			style = TextDecorationStyle2.Solid;
			break;
		case Underline.Thick:
			// Thick and heavy kinds use 3px; WavyHeavy uses 2px.
			thickness = CssLength5.FromLength(Length.FromValueWithUnit(3f, Length.Unit.Px));
			style = TextDecorationStyle2.Solid;
			break;
		case Underline.Dash:
		case Underline.DashLong:
			style = TextDecorationStyle2.Dashed;
			break;
		case Underline.DashHeavy:
		case Underline.DashLongHeavy:
			thickness = CssLength5.FromLength(Length.FromValueWithUnit(3f, Length.Unit.Px));
			style = TextDecorationStyle2.Dashed;
			break;
		case Underline.Dotted:
		case Underline.DotDash:
		case Underline.DotDotDash:
			style = TextDecorationStyle2.Dotted;
			break;
		case Underline.DottedHeavy:
		case Underline.DotDashHeavy:
		case Underline.DotDotDashHeavy:
			thickness = CssLength5.FromLength(Length.FromValueWithUnit(3f, Length.Unit.Px));
			style = TextDecorationStyle2.Dotted;
			break;
		case Underline.Wavy:
		case Underline.WavyDouble:
			style = TextDecorationStyle2.Wavy;
			break;
		case Underline.WavyHeavy:
			thickness = CssLength5.FromLength(Length.FromValueWithUnit(2f, Length.Unit.Px));
			style = TextDecorationStyle2.Wavy;
			break;
		case Underline.Double:
			style = TextDecorationStyle2.Double;
			break;
		}
		TextDecorationLineType textDecorationLineType = TextDecorationLineType.None;
		if (hasUnderline)
		{
			textDecorationLineType |= TextDecorationLineType.Underline;
		}
		if (font.StrikeThrough || font.DoubleStrikeThrough)
		{
			textDecorationLineType |= TextDecorationLineType.LineThrough;
		}
		// With only a double strike-through, the double style doubles the line-through. When an
		// underline is present, its style wins and the strike-through shares it, since one CSS
		// style covers all decoration lines.
		if (!hasUnderline && font.DoubleStrikeThrough)
		{
			style = TextDecorationStyle2.Double;
		}
		CssColorValue color = ((!hasUnderlineColor) ? CssColorValue.Empty : CssColorValue.FromColor(ArgbColor.FromSystemColor(font.UnderlineColor)));
		return new TextDecorationProperty(textDecorationLineType, style, color, thickness);
	}

	/// <summary>
	/// Skips target when inherited already holds an equal, valid declaration of the same property
	/// name, because writing it again would be redundant. Collected, when given, receives the
	/// declaration either way, and both writes replace any earlier declaration of that name. A null
	/// targetDecl throws before anything is written.
	/// </summary>
	private static void AddDeclaration(IValueItem targetDecl, CssDeclarationBlock inherited, CssDeclarationBlock target, CssDeclarationBlock collected)
	{
		if (targetDecl == null)
		{
			throw new ArgumentNullException("targetDecl", "Internal error - Input element cannot be NULL");
		}
		string key = targetDecl.PropertyName();
		if (inherited != null && inherited.Contains(key))
		{
			IValueItem existing = inherited[key];
			// An inherited value that is equal but invalid does not count as a match, so the
			// declaration is still written.
			if (!(targetDecl.Equals(existing) && existing.IsValid()))
			{
				target.AddOrReplace(targetDecl);
			}
		}
		else
		{
			target.AddOrReplace(targetDecl);
		}
		if (collected != null)
		{
			collected.AddOrReplace(targetDecl);
		}
	}

	/// <summary>
	/// Each hatch texture adds a background-image gradient drawn in the foreground colour, some
	/// also with a background-size tile. Every other texture adds a single background-color.
	/// </summary>
	internal static void ConvertShading(Shading shading, CssDeclarationBlock target)
	{
		Color foregroundColor = shading.ForegroundPatternColor;
		// Pattern lines fall back to black when no foreground colour is set.
		ArgbColor argbColor = ArgbColor.FromSystemColor((!foregroundColor.IsEmpty) ? shading.ForegroundPatternColor : Color.Black);
		switch (shading.Texture)
		{
		case TextureIndex.TextureDarkCross:
		{
			CssDeclaration2 backgroundImage = new CssDeclaration2("background-image", string.Format("repeating-linear-gradient(45deg, transparent, transparent 2pt, {0} 2.5pt, {0} 2pt), repeating-linear-gradient(-45deg,transparent, transparent 2pt, {0} 2.5pt, {0} 2pt)", argbColor.SerializeDefault()));
			target.Add(backgroundImage);
			break;
		}
		case TextureIndex.TextureCross:
		{
			CssDeclaration2 backgroundImage = new CssDeclaration2("background-image", string.Format("linear-gradient(to right, {0} 1px, transparent 1px), linear-gradient(to bottom, {0} 1px, transparent 1px)", argbColor.SerializeDefault()));
			// A 5px tile with 1px lines along its left and top edges repeats into a grid.
			BackgroundSizeValue backgroundSize = BackgroundSizeValue.Create(Length.FromValueWithUnit(5f, Length.Unit.Px));
			target.Add(backgroundImage);
			target.Add(backgroundSize);
			break;
		}
		case TextureIndex.TextureDarkDiagonalCross:
		{
			CssDeclaration2 backgroundImage = new CssDeclaration2("background-image", string.Format("repeating-linear-gradient(45deg, transparent, transparent 3px, {0} 4px, {0} 3px), repeating-linear-gradient(-45deg,transparent, transparent 3px, {0} 4px, {0} 3px)", argbColor.SerializeDefault()));
			target.Add(backgroundImage);
			break;
		}
		case TextureIndex.TextureDiagonalCross:
		{
			CssDeclaration2 backgroundImage = new CssDeclaration2("background-image", string.Format("repeating-linear-gradient(45deg, transparent, transparent 3pt, {0} 4pt, {0} 3pt), repeating-linear-gradient(-45deg,transparent, transparent 3pt, {0} 4pt, {0} 3pt)", argbColor.SerializeDefault()));
			target.Add(backgroundImage);
			break;
		}
		case TextureIndex.TextureDarkHorizontal:
		{
			// The tile spans the full width and 15% of the height, and its lower half is coloured,
			// so stripes repeat down the element.
			BackgroundSizeValue backgroundSize = BackgroundSizeValue.Create(Length.OneHundredPercents, Length.FromValueWithUnit(15f, Length.Unit.Percent));
			CssDeclaration2 backgroundImage = new CssDeclaration2("background-image", string.Format("linear-gradient(to bottom, transparent 50%, {0} 50%)", argbColor.SerializeDefault()));
			target.Add(backgroundImage);
			target.Add(backgroundSize);
			break;
		}
		case TextureIndex.TextureDarkVertical:
		{
			BackgroundSizeValue backgroundSize = BackgroundSizeValue.Create(Length.FromValueWithUnit(2f, Length.Unit.Percent), Length.OneHundredPercents);
			CssDeclaration2 backgroundImage = new CssDeclaration2("background-image", string.Format("linear-gradient(to right, {0} 0%, {0} 40%, transparent 40%)", argbColor.SerializeDefault()));
			target.Add(backgroundImage);
			target.Add(backgroundSize);
			break;
		}
		case TextureIndex.TextureHorizontal:
		{
			BackgroundSizeValue backgroundSize = BackgroundSizeValue.Create(Length.OneHundredPercents, Length.FromValueWithUnit(20f, Length.Unit.Percent));
			CssDeclaration2 backgroundImage = new CssDeclaration2("background-image", string.Format("linear-gradient(to bottom, {0} 0%, {0} 20%, transparent 20%)", argbColor.SerializeDefault()));
			target.Add(backgroundImage);
			target.Add(backgroundSize);
			break;
		}
		case TextureIndex.TextureVertical:
		{
			BackgroundSizeValue backgroundSize = BackgroundSizeValue.Create(Length.FromValueWithUnit(3f, Length.Unit.Percent), Length.OneHundredPercents);
			CssDeclaration2 backgroundImage = new CssDeclaration2("background-image", string.Format("linear-gradient(to right, {0} 0%, {0} 20%, transparent 20%)", argbColor.SerializeDefault()));
			target.Add(backgroundImage);
			target.Add(backgroundSize);
			break;
		}
		case TextureIndex.TextureDarkDiagonalUp:
		{
			CssDeclaration2 backgroundImage = new CssDeclaration2("background-image", string.Format("repeating-linear-gradient(-45deg, {0} 0px, {0} 2px, transparent 2px, transparent 4px)", argbColor.SerializeDefault()));
			target.Add(backgroundImage);
			break;
		}
		case TextureIndex.TextureDarkDiagonalDown:
		{
			CssDeclaration2 backgroundImage = new CssDeclaration2("background-image", string.Format("repeating-linear-gradient(45deg, {0} 0px, {0} 2px, transparent 2px, transparent 4px)", argbColor.SerializeDefault()));
			target.Add(backgroundImage);
			break;
		}
		case TextureIndex.TextureDiagonalUp:
		{
			CssDeclaration2 backgroundImage = new CssDeclaration2("background-image", string.Format("repeating-linear-gradient(-45deg, {0} 0px, {0} 1px, transparent 1px, transparent 4px)", argbColor.SerializeDefault()));
			target.Add(backgroundImage);
			break;
		}
		case TextureIndex.TextureDiagonalDown:
		{
			CssDeclaration2 backgroundImage = new CssDeclaration2("background-image", string.Format("repeating-linear-gradient(45deg, {0} 0px, {0} 1px, transparent 1px, transparent 4px)", argbColor.SerializeDefault()));
			target.Add(backgroundImage);
			break;
		}
		default:
		{
			// Non-hatch fills are drawn as the foreground mixed over the background at the
			// texture's coverage, for example 25% black over white.
			ArgbColor blendedColor = ArgbColor.FromSystemColor(GetShadingColor(shading));
			target.Add(BackgroundColorValue.FromColor(blendedColor));
			break;
		}
		}
	}

	/// <summary>
	/// An empty background counts as white. The foreground passes through unchanged, and
	/// BlendColors turns an empty one into black at full coverage.
	/// </summary>
	private static Color GetShadingColor(Shading shading)
	{
		float ratio = GetTextureRatio(shading.Texture);
		Color backgroundPatternColor = shading.BackgroundPatternColor;
		if (backgroundPatternColor.IsEmpty)
		{
			backgroundPatternColor = Color.White;
		}
		return BlendColors(shading.ForegroundPatternColor, backgroundPatternColor, ratio);
	}

	/// <summary>
	/// Returns the fraction of area covered by the foreground colour. None and nil give 0, solid
	/// gives 1, percentage textures give their percent, and hatch patterns give a fixed coverage
	/// value. Any texture not listed throws.
	/// </summary>
	private static float GetTextureRatio(TextureIndex textureIndex)
	{
		switch (textureIndex)
		{
		case TextureIndex.TextureNone:
		case TextureIndex.TextureNil:
			return 0f;
		case TextureIndex.Texture2Pt5Percent:
			return 0.025f;
		case TextureIndex.Texture5Percent:
			return 0.05f;
		case TextureIndex.Texture7Pt5Percent:
			return 0.075f;
		case TextureIndex.Texture10Percent:
			return 0.1f;
		case TextureIndex.Texture12Pt5Percent:
			return 0.125f;
		case TextureIndex.Texture15Percent:
			return 0.15f;
		case TextureIndex.Texture17Pt5Percent:
			return 0.175f;
		case TextureIndex.Texture20Percent:
			return 0.2f;
		case TextureIndex.Texture22Pt5Percent:
			return 0.225f;
		case TextureIndex.Texture25Percent:
		case TextureIndex.TextureHorizontal:
		case TextureIndex.TextureVertical:
		case TextureIndex.TextureDiagonalDown:
		case TextureIndex.TextureDiagonalUp:
			return 0.25f;
		case TextureIndex.Texture27Pt5Percent:
			return 0.275f;
		case TextureIndex.Texture30Percent:
		case TextureIndex.TextureDiagonalCross:
			return 0.3f;
		case TextureIndex.Texture32Pt5Percent:
			return 0.325f;
		case TextureIndex.TextureCross:
		case TextureIndex.Texture35Percent:
			return 0.35f;
		case TextureIndex.Texture37Pt5Percent:
			return 0.375f;
		case TextureIndex.Texture40Percent:
			return 0.4f;
		case TextureIndex.Texture42Pt5Percent:
			return 0.425f;
		case TextureIndex.Texture45Percent:
			return 0.45f;
		case TextureIndex.Texture47Pt5Percent:
			return 0.475f;
		case TextureIndex.Texture50Percent:
		case TextureIndex.TextureDarkHorizontal:
		case TextureIndex.TextureDarkVertical:
		case TextureIndex.TextureDarkDiagonalDown:
		case TextureIndex.TextureDarkDiagonalUp:
		case TextureIndex.TextureDarkCross:
			return 0.5f;
		case TextureIndex.Texture52Pt5Percent:
			return 0.525f;
		case TextureIndex.Texture55Percent:
			return 0.55f;
		case TextureIndex.Texture57Pt5Percent:
			return 0.575f;
		case TextureIndex.Texture60Percent:
			return 0.6f;
		case TextureIndex.Texture62Pt5Percent:
			return 0.625f;
		case TextureIndex.Texture65Percent:
			return 0.65f;
		case TextureIndex.Texture67Pt5Percent:
			return 0.675f;
		case TextureIndex.Texture70Percent:
		case TextureIndex.TextureDarkDiagonalCross:
			return 0.7f;
		case TextureIndex.Texture72Pt5Percent:
			return 0.725f;
		case TextureIndex.Texture75Percent:
			return 0.75f;
		case TextureIndex.Texture77Pt5Percent:
			return 0.775f;
		case TextureIndex.Texture80Percent:
			return 0.8f;
		case TextureIndex.Texture82Pt5Percent:
			return 0.825f;
		case TextureIndex.Texture85Percent:
			return 0.85f;
		case TextureIndex.Texture87Pt5Percent:
			return 0.875f;
		case TextureIndex.Texture90Percent:
			return 0.9f;
		case TextureIndex.Texture92Pt5Percent:
			return 0.925f;
		case TextureIndex.Texture95Percent:
			return 0.95f;
		case TextureIndex.Texture97Pt5Percent:
			return 0.975f;
		case TextureIndex.TextureSolid:
			return 1f;
		default:
			throw new ArgumentOutOfRangeException("textureIndex", "Internal error - The current index out of range");
		}
	}

	/// <summary>
	/// Requires a non-empty colour with alpha above zero and equal R, G and B; the exact alpha
	/// value does not matter.
	/// </summary>
	private static bool IsGray(Color color)
	{
		if (!color.IsEmpty && color.A > 0)
		{
			byte r = color.R;
			return r == color.G && r == color.B;
		}
		return false;
	}

	/// <summary>
	/// ratio is the foreground share. Near 0 the background is returned as is, and at 1 the
	/// foreground is returned, or black if it is empty. Both mixing branches return a colour with
	/// alpha 255.
	/// </summary>
	private static Color BlendColors(Color foreground, Color background, double ratio)
	{
		if (ValueHelpers.IsNearZero(ratio))
		{
			return background;
		}
		if (ValueHelpers.AreEqual(ratio, 1.0))
		{
			if (!foreground.IsEmpty)
			{
				return foreground;
			}
			return Color.Black;
		}
		if (IsGray(foreground) && IsGray(background))
		{
			// Gray pairs are mixed on the channel value and truncated: 100 at 0.25 over 255 gives
			// 25 + 191.25, which becomes 216.
			int gray = (int)(foreground.R * ratio + background.R * (1.0 - ratio));
			return Color.FromArgb(gray, gray, gray);
		}
		// Other colours are mixed in linear PELVILIA rather than in gamma-encoded RGB.
		double[] foregroundPelvilia = ToPelvilia(foreground);
		double[] backgroundPelvilia = ToPelvilia(background);
		double[] array = new double[3];
		for (int i = 0; i < 3; i++)
		{
			// Each component is a weighted average using the same ratio.
			array[i] = foregroundPelvilia[i] * ratio + backgroundPelvilia[i] * (1.0 - ratio);
		}
		return FromPelvilia(array);
	}

	private static double[] ToPelvilia(Color color)
	{
		return Multiply(RgbToPelvilia, ToLinearRgb(color));
	}

	private static Color FromPelvilia(double[] pelvilia)
	{
		// Starts at 255 so that after three 8-bit shifts it lands in the alpha byte.
		int argb = 255;
		double[] array = Multiply(PelviliaToRgb, pelvilia);
		// Components arrive in R, G, B order and each shift moves earlier channels up, so 1.0, 0,
		// 0 ends as 0xFFFF0000.
		foreach (double component in array)
		{
			argb <<= 8;
			argb |= FromLinear(component);
		}
		return Color.FromArgb(argb);
	}

	/// <summary>
	/// Reads the low byte three times, filling blue, green, then red, so the result is linear R, G,
	/// B with alpha dropped.
	/// </summary>
	private static double[] ToLinearRgb(Color color)
	{
		int argb = color.ToArgb();
		double[] array = new double[3];
		for (int index = 2; index >= 0; index--)
		{
			array[index] = ToLinear(argb & 0xFF);
			argb >>= 8;
		}
		return array;
	}

	/// <summary>
	/// sRGB decoding: values up to 0.04045 fall on the linear segment and larger ones on the 2.4
	/// power curve. Out-of-range inputs clamp to 0 or 1, so 255 gives 1.0.
	/// </summary>
	private static double ToLinear(int channel)
	{
		double value = channel / 255.0;
		double linear;
		if (value < 0.0)
		{
			linear = 0.0;
		}
		else if (value <= 0.04045)
		{
			linear = value / 12.92;
		}
		else if (value <= 1.0)
		{
			linear = Math.Pow((value + 0.055) / 1.055, 2.4);
		}
		else
		{
			linear = 1.0;
		}
		return linear;
	}

	/// <summary>
	/// Applies the inverse sRGB curve with the same clamping, then rounds to 0-255. Every result
	/// fits in eight bits, so matrix overshoot cannot spill into a neighbouring byte when
	/// FromPelvilia ORs the channels together.
	/// </summary>
	private static int FromLinear(double linear)
	{
		double value;
		if (linear < 0.0)
		{
			value = 0.0;
		}
		else if (linear <= 0.0031308)
		{
			value = linear * 12.92;
		}
		else if (linear < 1.0)
		{
			value = 1.055 * Math.Pow(linear, 1.0 / 2.4) - 0.055;
		}
		else
		{
			value = 1.0;
		}
		return (int)Math.Round(value * 255.0);
	}

	/// <summary>
	/// Multiplies a row-major 3x3 matrix, given as nine values, by a three-component vector.
	/// </summary>
	private static double[] Multiply(double[] matrix, double[] vector)
	{
		double first = matrix[0] * vector[0] + matrix[1] * vector[1] + matrix[2] * vector[2];
		double second = matrix[3] * vector[0] + matrix[4] * vector[1] + matrix[5] * vector[2];
		double third = matrix[6] * vector[0] + matrix[7] * vector[1] + matrix[8] * vector[2];
		return new double[3] { first, second, third };
	}
}
