/*
 * Maps DrawingML-style fill and texture values to and from their GDI+ counterparts, and resolves
 * theme colors. Preset textures are found from integer codes and turned into names, labels and
 * base colors. Pattern types convert to and from HatchStyle, names and encoded bytes, and grid
 * positions convert to and from texture alignment. Texture and image bytes are read from embedded
 * resources into one static table keyed by the raw name, created on first use. Theme colors
 * resolve against a given theme or a lazily built default theme, and the reverse search repeats
 * that forward resolution for each candidate.
 */
using System;
using System.Drawing.Drawing2D;
using System.IO;
using ZenbeMex.Drawing;
using ZenbeMex.Themes;
using TextureAlignment = ZenbeMex.Drawing.TextureAlignment;

/// <summary>
/// Converts Words DrawingML types to and from equivalent GDI+ types.
/// </summary>
internal static class TextureHelper2
{
	/// <summary>
	/// Default theme for ThemeColorToColor calls that pass no theme; it stays null until
	/// GetDefaultTheme first builds it, and it is then reused for the life of the process.
	/// </summary>
	private static Theme mDefaultTheme;
	/// <summary>
	/// One cache shared by GetCachedTextureBytes and GetCachedImageBytes, keyed only by the name
	/// passed in, so a texture and an image with the same name share one entry. Read it only
	/// through GetTextureImages, since it is null until first use.
	/// </summary>
	private static LookupTable2<byte[]> mTextureImages;
	/// <summary>
	/// Guards only the first creation of mDefaultTheme. Because it is separate from
	/// mTextureImagesLock, building the theme never blocks creation of the image cache.
	/// </summary>
	private static readonly object mDefaultThemeLock = new object();
	/// <summary>
	/// Guards only the first creation of mTextureImages; reads and writes of entries are not done
	/// under this lock.
	/// </summary>
	private static readonly object mTextureImagesLock = new object();

	/// <summary>
	/// Converts a texture name hash code to the preset texture.
	/// </summary>
	internal static PresetTexture PresetTextureFromCode(int texture)
	{
		// Codes not listed here fall to the default and give PresetTexture.None rather than
		// throwing, so callers must check for None.
		switch (texture)
		{
			case 1265578227:
				return PresetTexture.BlueTissuePaper;
			case 435772622:
				return PresetTexture.Bouquet;
			case 1616950334:
				return PresetTexture.BrownMarble;
			case 1956607870:
				return PresetTexture.Canvas;
			case 2106835803:
				return PresetTexture.Cork;
			case 1238806992:
				return PresetTexture.Denim;
			case -994115862:
				return PresetTexture.FishFossil;
			case 1376628040:
				return PresetTexture.Granite;
			case 580622167:
				return PresetTexture.GreenMarble;
			case 117884837:
				return PresetTexture.MediumWood;
			case -138862260:
				return PresetTexture.Newsprint;
			case 1905506180:
				return PresetTexture.Oak;
			case -1407464916:
				return PresetTexture.PaperBag;
			case -2101496606:
				return PresetTexture.Papyrus;
			case -968723007:
				return PresetTexture.Parchment;
			case -444055046:
				return PresetTexture.PinkTissuePaper;
			case 167950425:
				return PresetTexture.PurpleMesh;
			case 1363902298:
				return PresetTexture.RecycledPaper;
			case -1299543104:
				return PresetTexture.Sand;
			case 732990073:
				return PresetTexture.Stationery;
			case -85068313:
				return PresetTexture.Walnut;
			case 2063077389:
				return PresetTexture.WaterDroplets;
			case -1437275498:
				return PresetTexture.WhiteMarble;
			case -644631200:
				return PresetTexture.WovenMat;
			default:
				return PresetTexture.None;
		}
	}

	/// <summary>
	/// Returns the name string for a preset texture from StringTable2. Unlike
	/// PresetTextureFromCode, an unlisted value, including None, throws instead of returning a
	/// fallback.
	/// </summary>
	internal static string PresetTextureName(PresetTexture texture)
	{
		switch (texture)
		{
			case PresetTexture.BlueTissuePaper:
				return StringTable2.Lookup(-2076793765);
			case PresetTexture.Bouquet:
				return StringTable2.Lookup(-2076793779);
			case PresetTexture.BrownMarble:
				return StringTable2.Lookup(-2076793729);
			case PresetTexture.Canvas:
				return StringTable2.Lookup(-2076707972);
			case PresetTexture.Cork:
				return StringTable2.Lookup(-2076793747);
			case PresetTexture.Denim:
				return StringTable2.Lookup(-2076793702);
			case PresetTexture.FishFossil:
				return StringTable2.Lookup(-2076793706);
			case PresetTexture.Granite:
				return StringTable2.Lookup(-2076793723);
			case PresetTexture.GreenMarble:
				return StringTable2.Lookup(-2076793673);
			case PresetTexture.MediumWood:
				return StringTable2.Lookup(-2076793691);
			case PresetTexture.Newsprint:
				return StringTable2.Lookup(-2076793644);
			case PresetTexture.Oak:
				return StringTable2.Lookup(-2076793660);
			case PresetTexture.PaperBag:
				return StringTable2.Lookup(-2076793614);
			case PresetTexture.Papyrus:
				return StringTable2.Lookup(-2076793629);
			case PresetTexture.Parchment:
				return StringTable2.Lookup(-2076793059);
			case PresetTexture.PinkTissuePaper:
				return StringTable2.Lookup(-2076793075);
			case PresetTexture.PurpleMesh:
				return StringTable2.Lookup(-2076793033);
			case PresetTexture.RecycledPaper:
				return StringTable2.Lookup(-2076793050);
			case PresetTexture.Sand:
				return StringTable2.Lookup(-2076793014);
			case PresetTexture.Stationery:
				return StringTable2.Lookup(-2076793017);
			case PresetTexture.Walnut:
				return StringTable2.Lookup(-2076792970);
			case PresetTexture.WaterDroplets:
				return StringTable2.Lookup(-2076792991);
			case PresetTexture.WhiteMarble:
				return StringTable2.Lookup(-2076792939);
			case PresetTexture.WovenMat:
				return StringTable2.Lookup(-2076792901);
			default:
				// None and any value not listed above end here, so guard against None before
				// calling.
				throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076792908), StringTable2.Lookup(-2076776197));
		}
	}

	/// <summary>
	/// Converts from PatternType to pattern name.
	/// </summary>
	internal static string PatternTypeName(PatternType pattern)
	{
		// Each listed pattern has its own lookup key. None and any value not listed reach the
		// default branch and throw.
		switch (pattern)
		{
			case PatternType.Percent5:
				return StringTable2.Lookup(-2076792927);
			case PatternType.Percent10:
				return StringTable2.Lookup(-2076792878);
			case PatternType.Percent20:
				return StringTable2.Lookup(-2076792894);
			case PatternType.Percent25:
				return StringTable2.Lookup(-2076792846);
			case PatternType.Percent30:
				return StringTable2.Lookup(-2076792862);
			case PatternType.Percent40:
				return StringTable2.Lookup(-2076793326);
			case PatternType.Percent50:
				return StringTable2.Lookup(-2076793342);
			case PatternType.Percent60:
				return StringTable2.Lookup(-2076793294);
			case PatternType.Percent70:
				return StringTable2.Lookup(-2076793310);
			case PatternType.Percent75:
				return StringTable2.Lookup(-2076793262);
			case PatternType.Percent80:
				return StringTable2.Lookup(-2076793278);
			case PatternType.Percent90:
				return StringTable2.Lookup(-2076793230);
			case PatternType.Cross:
				return StringTable2.Lookup(-2076793246);
			case PatternType.DarkDownwardDiagonal:
				return StringTable2.Lookup(-2076793186);
			case PatternType.DarkHorizontal:
				return StringTable2.Lookup(-2076793157);
			case PatternType.DarkUpwardDiagonal:
				return StringTable2.Lookup(-2076793170);
			case PatternType.DarkVertical:
				return StringTable2.Lookup(-2076793131);
			case PatternType.DashedDownwardDiagonal:
				return StringTable2.Lookup(-2076793094);
			case PatternType.DashedHorizontal:
				return StringTable2.Lookup(-2076793115);
			case PatternType.DashedUpwardDiagonal:
				return StringTable2.Lookup(-2076813042);
			case PatternType.DashedVertical:
				return StringTable2.Lookup(-2076813013);
			case PatternType.DiagonalBrick:
				return StringTable2.Lookup(-2076812962);
			case PatternType.DiagonalCross:
				return StringTable2.Lookup(-2076812990);
			case PatternType.Divot:
				return StringTable2.Lookup(-2076812938);
			case PatternType.DottedDiamond:
				return StringTable2.Lookup(-2076812958);
			case PatternType.DottedGrid:
				return StringTable2.Lookup(-2076812906);
			case PatternType.DownwardDiagonal:
				return StringTable2.Lookup(-2076812923);
			case PatternType.Horizontal:
				return StringTable2.Lookup(-2076812882);
			case PatternType.HorizontalBrick:
				return StringTable2.Lookup(-2076812835);
			case PatternType.LargeCheckerBoard:
				return StringTable2.Lookup(-2076812857);
			case PatternType.LargeConfetti:
				return StringTable2.Lookup(-2076812817);
			case PatternType.LargeGrid:
				return StringTable2.Lookup(-2076813293);
			case PatternType.LightDownwardDiagonal:
				return StringTable2.Lookup(-2076813309);
			case PatternType.LightHorizontal:
				return StringTable2.Lookup(-2076813265);
			case PatternType.LightUpwardDiagonal:
				return StringTable2.Lookup(-2076813231);
			case PatternType.LightVertical:
				return StringTable2.Lookup(-2076813185);
			case PatternType.NarrowHorizontal:
				return StringTable2.Lookup(-2076813213);
			case PatternType.NarrowVertical:
				return StringTable2.Lookup(-2076813164);
			case PatternType.OutlinedDiamond:
				return StringTable2.Lookup(-2076813121);
			case PatternType.Plaid:
				return StringTable2.Lookup(-2076813151);
			case PatternType.Shingle:
				return StringTable2.Lookup(-2076813091);
			case PatternType.SmallCheckerBoard:
				return StringTable2.Lookup(-2076813105);
			case PatternType.SmallConfetti:
				return StringTable2.Lookup(-2076813065);
			case PatternType.SmallGrid:
				return StringTable2.Lookup(-2076812517);
			case PatternType.SolidDiamond:
				return StringTable2.Lookup(-2076812533);
			case PatternType.Sphere:
				return StringTable2.Lookup(-2076812488);
			case PatternType.Trellis:
				return StringTable2.Lookup(-2076812501);
			case PatternType.UpwardDiagonal:
				return StringTable2.Lookup(-2076812507);
			case PatternType.Vertical:
				return StringTable2.Lookup(-2076812472);
			case PatternType.Wave:
				return StringTable2.Lookup(-2076812423);
			case PatternType.Weave:
				return StringTable2.Lookup(-2076812426);
			case PatternType.WideDownwardDiagonal:
				return StringTable2.Lookup(-2076812446);
			case PatternType.WideUpwardDiagonal:
				return StringTable2.Lookup(-2076812401);
			case PatternType.ZigZag:
				return StringTable2.Lookup(-2076812362);
			default:
				throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076812383), StringTable2.Lookup(-2076812322));
		}
	}

	/// <summary>
	/// Decodes pattern bytes first to a HatchStyle and, for five basic hatches, uses a hash of the
	/// bytes to choose the pattern type.
	/// </summary>
	internal static PatternType PatternTypeFromBytes(byte[] prstDash)
	{
		// The decoded hatch decides which of the two paths below is taken.
		HatchStyle hatch = EnumTextMapper2.DecodeHatchStyle(prstDash);

		// Any hatch other than these five is mapped directly by PatternTypeFromHatch; for example
		// a decoded HatchStyle.Cross becomes PatternType.LargeGrid there and never reaches the
		// hash switch.
		if (hatch != HatchStyle.Horizontal && hatch != HatchStyle.Vertical &&
		    hatch != HatchStyle.BackwardDiagonal &&
		    hatch != HatchStyle.ForwardDiagonal &&
		    hatch != HatchStyle.DiagonalCross)
			return PatternTypeFromHatch(hatch);

		// For the five basic hatches the decoded hatch itself is not returned; instead the hash
		// code of the key that BlobHasher computes from the same bytes must match one of five
		// fixed values.
		switch (BlobHasher.ComputeKey(prstDash).GetHashCode())
		{
			case -1036026683:
				return PatternType.DownwardDiagonal;
			case 337800898:
				return PatternType.UpwardDiagonal;
			case -1517391564:
				return PatternType.Horizontal;
			case -2040599672:
				return PatternType.Vertical;
			case 599498664:
				return PatternType.DiagonalCross;
			// If the hash matches none of the five cases, the result is None even though the
			// decoder returned a basic hatch.
			default:
				return PatternType.None;
		}
	}

	/// <summary>
	/// Converts from texture to its label.
	/// </summary>
	internal static string PresetTextureLabel(PresetTexture texture)
	{
		// Many textures, such as Bouquet, Canvas, Cork and Oak, use the same lookup key as in
		// PresetTextureName, so for them the label and the name are the same string; the others
		// use their own keys.
		switch (texture)
		{
			case PresetTexture.BlueTissuePaper:
				return StringTable2.Lookup(-2076812311);
			case PresetTexture.Bouquet:
				return StringTable2.Lookup(-2076793779);
			case PresetTexture.BrownMarble:
				return StringTable2.Lookup(-2076812783);
			case PresetTexture.Canvas:
				return StringTable2.Lookup(-2076707972);
			case PresetTexture.Cork:
				return StringTable2.Lookup(-2076793747);
			case PresetTexture.Denim:
				return StringTable2.Lookup(-2076793702);
			case PresetTexture.FishFossil:
				return StringTable2.Lookup(-2076812794);
			case PresetTexture.Granite:
				return StringTable2.Lookup(-2076793723);
			case PresetTexture.GreenMarble:
				return StringTable2.Lookup(-2076812748);
			case PresetTexture.MediumWood:
				return StringTable2.Lookup(-2076812711);
			case PresetTexture.Newsprint:
				return StringTable2.Lookup(-2076793644);
			case PresetTexture.Oak:
				return StringTable2.Lookup(-2076793660);
			case PresetTexture.PaperBag:
				return StringTable2.Lookup(-2076812721);
			case PresetTexture.Papyrus:
				return StringTable2.Lookup(-2076793629);
			case PresetTexture.Parchment:
				return StringTable2.Lookup(-2076793059);
			case PresetTexture.PinkTissuePaper:
				return StringTable2.Lookup(-2076812673);
			case PresetTexture.PurpleMesh:
				return StringTable2.Lookup(-2076812697);
			case PresetTexture.RecycledPaper:
				return StringTable2.Lookup(-2076812651);
			case PresetTexture.Sand:
				return StringTable2.Lookup(-2076793014);
			case PresetTexture.Stationery:
				return StringTable2.Lookup(-2076793017);
			case PresetTexture.Walnut:
				return StringTable2.Lookup(-2076792970);
			case PresetTexture.WaterDroplets:
				return StringTable2.Lookup(-2076812616);
			case PresetTexture.WhiteMarble:
				return StringTable2.Lookup(-2076812637);
			case PresetTexture.WovenMat:
				return StringTable2.Lookup(-2076812592);
			default:
				// As in PresetTextureName, None and unlisted values throw here.
				throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076812608), StringTable2.Lookup(-2076776197));
		}
	}

	/// <summary>
	/// Retrieves the base color of a texture.
	/// </summary>
	/// <remarks>
	/// Returns null for RecycledPaper and WhiteMarble textures.
	/// </remarks>
	internal static ColorValue2 PresetTextureColor(PresetTexture texture)
	{
		// Returns a color built from fixed RGB bytes. Unlike the name and label methods, unknown
		// values return null instead of throwing.
		switch (texture)
		{
			case PresetTexture.BlueTissuePaper:
				return ColorValue2.FromRgb(0xCC, 0xEC, 0xFF);
			case PresetTexture.Bouquet:
				return ColorValue2.FromRgb(0xCC, 0xCC, 0xFF);
			case PresetTexture.BrownMarble:
				return ColorValue2.FromRgb(0x66, 0x33, 0x00);
			case PresetTexture.Canvas:
				return ColorValue2.FromRgb(0xFF, 0xFF, 0xCC);
			case PresetTexture.Cork:
				return ColorValue2.FromRgb(0x99, 0x66, 0x00);
			case PresetTexture.Denim:
				return ColorValue2.FromRgb(0x66, 0x99, 0xFF);
			// These four textures share one base color, so mapping a color back cannot tell them
			// apart.
			case PresetTexture.FishFossil:
			case PresetTexture.Oak:
			case PresetTexture.PaperBag:
			case PresetTexture.Papyrus:
				return ColorValue2.FromRgb(0xff, 0xCC, 0x99);
			case PresetTexture.Granite:
				return ColorValue2.FromRgb(0xDD, 0xDD, 0xDD);
			case PresetTexture.GreenMarble:
				return ColorValue2.FromRgb(0x00, 0x66, 0x00);
			case PresetTexture.MediumWood:
				return ColorValue2.FromRgb(0x99, 0x66, 0x33);
			case PresetTexture.Newsprint:
				return ColorValue2.FromRgb(0xf8, 0xf8, 0xf8);
			case PresetTexture.Parchment:
				return ColorValue2.FromRgb(0xFF, 0xFF, 0xCC);
			case PresetTexture.PinkTissuePaper:
				return ColorValue2.FromRgb(0xFF, 0xCC, 0xCC);
			case PresetTexture.PurpleMesh:
				return ColorValue2.FromRgb(0x99, 0x00, 0xCC);
			// No base color is given for these two, so callers must handle a null result.
			case PresetTexture.RecycledPaper:
			case PresetTexture.WhiteMarble:
				return null;
			case PresetTexture.Sand:
				// Sand is the only texture whose color comes from a named ColorValue2 member
				// rather than inline RGB bytes.
				return ColorValue2.SandTextureColor;
			case PresetTexture.Stationery:
				return ColorValue2.FromRgb(0xFF, 0xFF, 0xCC);
			case PresetTexture.Walnut:
				return ColorValue2.FromRgb(0x66, 0x33, 0x00);
			case PresetTexture.WaterDroplets:
				return ColorValue2.FromRgb(0xCC, 0xFF, 0xFF);
			case PresetTexture.WovenMat:
				return ColorValue2.FromRgb(0xFF, 0xCC, 0x66);
			default:
				return null;
		}
	}

	/// <summary>
	/// Converts from texture name to byte image.
	/// </summary>
	internal static byte[] GetCachedTextureBytes(string texture)
	{
		// A missing entry and an empty array are both treated as a miss, so the resource is read
		// again in either case.
		byte[] image = GetTextureImages()[texture];
		if (image == null || image.Length == 0)
		{
			// The texture name is placed into a format string from StringTable2 to build the
			// resource name.
			image = TryReadResource(string.Format(StringTable2.Lookup(-2076812547), texture));
			// The result is stored even when it is empty; because empty counts as a miss above, a
			// resource that fails to load is read again on every call.
			GetTextureImages()[texture] = image;
		}

		return image;
	}

	/// <summary>
	/// Converts from image name to byte image.
	/// </summary>
	internal static byte[] GetCachedImageBytes(string name)
	{
		// Works like GetCachedTextureBytes but with a different resource format string; both store
		// into the same table under the bare name.
		byte[] image = GetTextureImages()[name];
		if (image == null || image.Length == 0)
		{
			// The image name fills a different format string than the texture one, yet the cache
			// key is still the bare name.
			image = TryReadResource(string.Format(StringTable2.Lookup(-2076812032), name));
			GetTextureImages()[name] = image;
		}

		return image;
	}

	/// <summary>
	/// Converts fill pattern types from GDI to Words representation.
	/// </summary>
	internal static PatternType PatternTypeFromHatch(HatchStyle type)
	{
		// Inverse of HatchStyleFromPattern for most values. Any hatch not listed gives
		// PatternType.None.
		switch (type)
		{
			case HatchStyle.BackwardDiagonal:
				return PatternType.DownwardDiagonal;
			case HatchStyle.ForwardDiagonal:
				return PatternType.UpwardDiagonal;
			// GDI+ Cross maps to LargeGrid, not to PatternType.Cross, so PatternType.Cross turned
			// into a hatch and back comes out as LargeGrid.
			case HatchStyle.Cross:
				return PatternType.LargeGrid;
			case HatchStyle.Horizontal:
				return PatternType.Horizontal;
			case HatchStyle.Vertical:
				return PatternType.Vertical;
			case HatchStyle.DiagonalCross:
				return PatternType.DiagonalCross;
			case HatchStyle.Percent05:
				return PatternType.Percent5;
			case HatchStyle.Percent10:
				return PatternType.Percent10;
			case HatchStyle.Percent20:
				return PatternType.Percent20;
			case HatchStyle.Percent25:
				return PatternType.Percent25;
			case HatchStyle.Percent30:
				return PatternType.Percent30;
			case HatchStyle.Percent40:
				return PatternType.Percent40;
			case HatchStyle.Percent50:
				return PatternType.Percent50;
			case HatchStyle.Percent60:
				return PatternType.Percent60;
			case HatchStyle.Percent70:
				return PatternType.Percent70;
			case HatchStyle.Percent75:
				return PatternType.Percent75;
			case HatchStyle.Percent80:
				return PatternType.Percent80;
			case HatchStyle.Percent90:
				return PatternType.Percent90;
			case HatchStyle.LightDownwardDiagonal:
				return PatternType.LightDownwardDiagonal;
			case HatchStyle.LightUpwardDiagonal:
				return PatternType.LightUpwardDiagonal;
			case HatchStyle.DarkDownwardDiagonal:
				return PatternType.DarkDownwardDiagonal;
			case HatchStyle.DarkUpwardDiagonal:
				return PatternType.DarkUpwardDiagonal;
			case HatchStyle.WideDownwardDiagonal:
				return PatternType.WideDownwardDiagonal;
			case HatchStyle.WideUpwardDiagonal:
				return PatternType.WideUpwardDiagonal;
			case HatchStyle.LightVertical:
				return PatternType.LightVertical;
			case HatchStyle.LightHorizontal:
				return PatternType.LightHorizontal;
			case HatchStyle.NarrowVertical:
				return PatternType.NarrowVertical;
			case HatchStyle.NarrowHorizontal:
				return PatternType.NarrowHorizontal;
			case HatchStyle.DarkVertical:
				return PatternType.DarkVertical;
			case HatchStyle.DarkHorizontal:
				return PatternType.DarkHorizontal;
			case HatchStyle.DashedDownwardDiagonal:
				return PatternType.DashedDownwardDiagonal;
			case HatchStyle.DashedUpwardDiagonal:
				return PatternType.DashedUpwardDiagonal;
			case HatchStyle.DashedHorizontal:
				return PatternType.DashedHorizontal;
			case HatchStyle.DashedVertical:
				return PatternType.DashedVertical;
			case HatchStyle.SmallConfetti:
				return PatternType.SmallConfetti;
			case HatchStyle.LargeConfetti:
				return PatternType.LargeConfetti;
			case HatchStyle.ZigZag:
				return PatternType.ZigZag;
			case HatchStyle.Wave:
				return PatternType.Wave;
			case HatchStyle.DiagonalBrick:
				return PatternType.DiagonalBrick;
			case HatchStyle.HorizontalBrick:
				return PatternType.HorizontalBrick;
			case HatchStyle.Weave:
				return PatternType.Weave;
			case HatchStyle.Plaid:
				return PatternType.Plaid;
			case HatchStyle.Divot:
				return PatternType.Divot;
			case HatchStyle.DottedGrid:
				return PatternType.DottedGrid;
			case HatchStyle.DottedDiamond:
				return PatternType.DottedDiamond;
			case HatchStyle.Shingle:
				return PatternType.Shingle;
			case HatchStyle.Trellis:
				return PatternType.Trellis;
			case HatchStyle.Sphere:
				return PatternType.Sphere;
			case HatchStyle.SmallGrid:
				return PatternType.SmallGrid;
			case HatchStyle.SmallCheckerBoard:
				return PatternType.SmallCheckerBoard;
			case HatchStyle.LargeCheckerBoard:
				return PatternType.LargeCheckerBoard;
			case HatchStyle.OutlinedDiamond:
				return PatternType.OutlinedDiamond;
			case HatchStyle.SolidDiamond:
				return PatternType.SolidDiamond;
			default:
				return PatternType.None;
		}
	}

	/// <summary>
	/// Converts from word fill pattern to GDI hatch style.
	/// </summary>
	internal static HatchStyle HatchStyleFromPattern(PatternType type)
	{
		// Maps every listed pattern type to a GDI+ hatch; both LargeGrid and Cross map to
		// HatchStyle.Cross.
		switch (type)
		{
			case PatternType.DownwardDiagonal:
				return HatchStyle.BackwardDiagonal;
			case PatternType.UpwardDiagonal:
				return HatchStyle.ForwardDiagonal;
			case PatternType.LargeGrid:
				return HatchStyle.Cross;
			case PatternType.Horizontal:
				return HatchStyle.Horizontal;
			case PatternType.Vertical:
				return HatchStyle.Vertical;
			case PatternType.DiagonalCross:
				return HatchStyle.DiagonalCross;
			case PatternType.Percent5:
				return HatchStyle.Percent05;
			case PatternType.Percent10:
				return HatchStyle.Percent10;
			case PatternType.Percent20:
				return HatchStyle.Percent20;
			case PatternType.Percent25:
				return HatchStyle.Percent25;
			case PatternType.Percent30:
				return HatchStyle.Percent30;
			case PatternType.Percent40:
				return HatchStyle.Percent40;
			case PatternType.Percent50:
				return HatchStyle.Percent50;
			case PatternType.Percent60:
				return HatchStyle.Percent60;
			case PatternType.Percent70:
				return HatchStyle.Percent70;
			case PatternType.Percent75:
				return HatchStyle.Percent75;
			case PatternType.Percent80:
				return HatchStyle.Percent80;
			case PatternType.Percent90:
				return HatchStyle.Percent90;
			case PatternType.LightDownwardDiagonal:
				return HatchStyle.LightDownwardDiagonal;
			case PatternType.LightUpwardDiagonal:
				return HatchStyle.LightUpwardDiagonal;
			case PatternType.DarkDownwardDiagonal:
				return HatchStyle.DarkDownwardDiagonal;
			case PatternType.DarkUpwardDiagonal:
				return HatchStyle.DarkUpwardDiagonal;
			case PatternType.WideDownwardDiagonal:
				return HatchStyle.WideDownwardDiagonal;
			case PatternType.WideUpwardDiagonal:
				return HatchStyle.WideUpwardDiagonal;
			case PatternType.LightVertical:
				return HatchStyle.LightVertical;
			case PatternType.LightHorizontal:
				return HatchStyle.LightHorizontal;
			case PatternType.NarrowVertical:
				return HatchStyle.NarrowVertical;
			case PatternType.NarrowHorizontal:
				return HatchStyle.NarrowHorizontal;
			case PatternType.DarkVertical:
				return HatchStyle.DarkVertical;
			case PatternType.DarkHorizontal:
				return HatchStyle.DarkHorizontal;
			case PatternType.DashedDownwardDiagonal:
				return HatchStyle.DashedDownwardDiagonal;
			case PatternType.DashedUpwardDiagonal:
				return HatchStyle.DashedUpwardDiagonal;
			case PatternType.DashedHorizontal:
				return HatchStyle.DashedHorizontal;
			case PatternType.DashedVertical:
				return HatchStyle.DashedVertical;
			case PatternType.SmallConfetti:
				return HatchStyle.SmallConfetti;
			case PatternType.LargeConfetti:
				return HatchStyle.LargeConfetti;
			case PatternType.ZigZag:
				return HatchStyle.ZigZag;
			case PatternType.Wave:
				return HatchStyle.Wave;
			case PatternType.DiagonalBrick:
				return HatchStyle.DiagonalBrick;
			case PatternType.HorizontalBrick:
				return HatchStyle.HorizontalBrick;
			case PatternType.Weave:
				return HatchStyle.Weave;
			case PatternType.Plaid:
				return HatchStyle.Plaid;
			case PatternType.Divot:
				return HatchStyle.Divot;
			case PatternType.DottedGrid:
				return HatchStyle.DottedGrid;
			case PatternType.DottedDiamond:
				return HatchStyle.DottedDiamond;
			case PatternType.Shingle:
				return HatchStyle.Shingle;
			case PatternType.Trellis:
				return HatchStyle.Trellis;
			case PatternType.Sphere:
				return HatchStyle.Sphere;
			case PatternType.SmallGrid:
				return HatchStyle.SmallGrid;
			case PatternType.SmallCheckerBoard:
				return HatchStyle.SmallCheckerBoard;
			case PatternType.LargeCheckerBoard:
				return HatchStyle.LargeCheckerBoard;
			case PatternType.OutlinedDiamond:
				return HatchStyle.OutlinedDiamond;
			case PatternType.SolidDiamond:
				return HatchStyle.SolidDiamond;
			// Cross is handled here for one direction only; PatternTypeFromHatch sends
			// HatchStyle.Cross back to LargeGrid.
			case PatternType.Cross:
				return HatchStyle.Cross;
			// None and unlisted patterns fall back to Horizontal, so the result is always a usable
			// hatch even when no pattern is set.
			default:
				return HatchStyle.Horizontal;
		}
	}

	/// <summary>
	/// Converts from grid position to texture alignment.
	/// </summary>
	internal static TextureAlignment TextureAlignmentFromCode(GridPosition alignment)
	{
		// The nine grid positions map one to one; any other value, including GridPosition.None,
		// gives TextureAlignment.None.
		switch (alignment)
		{
			case GridPosition.TopLeft:
				return TextureAlignment.TopLeft;
			case GridPosition.Top:
				return TextureAlignment.Top;
			case GridPosition.TopRight:
				return TextureAlignment.TopRight;
			case GridPosition.Left:
				return TextureAlignment.Left;
			case GridPosition.Center:
				return TextureAlignment.Center;
			case GridPosition.Right:
				return TextureAlignment.Right;
			case GridPosition.BottomLeft:
				return TextureAlignment.BottomLeft;
			case GridPosition.Bottom:
				return TextureAlignment.Bottom;
			case GridPosition.BottomRight:
				return TextureAlignment.BottomRight;
			default:
				return TextureAlignment.None;
		}
	}

	/// <summary>
	/// Converts from texture alignment to grid position.
	/// </summary>
	internal static GridPosition TextureAlignmentToCode(TextureAlignment alignment)
	{
		// Exact inverse of TextureAlignmentFromCode for the nine positions; anything else gives
		// GridPosition.None.
		switch (alignment)
		{
			case TextureAlignment.TopLeft:
				return GridPosition.TopLeft;
			case TextureAlignment.Top:
				return GridPosition.Top;
			case TextureAlignment.TopRight:
				return GridPosition.TopRight;
			case TextureAlignment.Left:
				return GridPosition.Left;
			case TextureAlignment.Center:
				return GridPosition.Center;
			case TextureAlignment.Right:
				return GridPosition.Right;
			case TextureAlignment.BottomLeft:
				return GridPosition.BottomLeft;
			case TextureAlignment.Bottom:
				return GridPosition.Bottom;
			case TextureAlignment.BottomRight:
				return GridPosition.BottomRight;
			default:
				return GridPosition.None;
		}
	}

	/// <summary>
	/// Resolves a theme color against the specified theme or the default one.
	/// </summary>
	internal static ColorValue2 ThemeColorToColor(ThemeColor themeColor, Theme theme)
	{
		// None returns at once, before any theme is needed, so the default theme is not built for
		// it.
		if (themeColor == ThemeColor.None)
			return ColorValue2.Empty;

		// The theme color is wrapped in a TextSpan2, which is then resolved through its
		// ColorConverter4 view.
		TextSpan2 span = new TextSpan2(themeColor);
		// A null theme is replaced by the shared default theme, which is built on the first such
		// call.
		if (theme == null)
			theme = GetDefaultTheme();

		// TextSpan2 is assignable to ColorConverter4, and ResolveColor is called on that variable
		// with the theme and a null second argument.
		ColorConverter4 converter = span;
		return converter.ResolveColor(theme, null);
	}

	/// <summary>
	/// Finds the theme color that resolves to the specified color.
	/// </summary>
	internal static ThemeColor ColorToThemeColor(ColorValue2 color, Theme theme)
	{
		// Candidates are tried in this fixed order and the first match wins; for example, if Dark1
		// and Text1 resolve to the same color, Dark1 is returned because it comes first. The array
		// is built again on every call.
		ThemeColor[] themeColors = new ThemeColor[]
		{
			ThemeColor.Accent1, ThemeColor.Accent2, ThemeColor.Accent3, ThemeColor.Accent4,
			ThemeColor.Accent5, ThemeColor.Accent6, ThemeColor.Light1, ThemeColor.Light2,
			ThemeColor.Dark1, ThemeColor.Dark2, ThemeColor.Text1, ThemeColor.Text2,
			ThemeColor.Background1, ThemeColor.Background2, ThemeColor.FollowedHyperlink, ThemeColor.Hyperlink
		};

		// A null color returns None without resolving any theme colors.
		if (color == null)
			return ThemeColor.None;

		// Each candidate is fully resolved through ThemeColorToColor, so one call can perform up
		// to sixteen resolutions; with a null theme all of them use the default theme.
		foreach (ThemeColor themeColor in themeColors)
		{
			if (ThemeColorToColor(themeColor, theme).Equals(color))
				return themeColor;
		}

		return ThemeColor.None;
	}

	/// <summary>
	/// Converts relative value to a byte value.
	/// </summary>
	internal static int AlphaToByte(double value)
	{
		// The sign of the input is dropped, so 0.25 and -0.25 both give 255 × 0.75 = 191.25,
		// rounded to 191; 0.5 gives 127.5, rounded away from zero to 128. Inputs above 1 in
		// magnitude give negative results.
		return Round(255d * (1d - Math.Abs(value)));
	}

	/// <summary>
	/// Makes the specified color more bright by combining it with white color using specified percent.
	/// </summary>
	internal static ColorValue2 LightenColor(ColorValue2 color, int brightness)
	{
		// Mix fraction toward white: brightness 255 gives 0 (color unchanged) and brightness 0
		// gives 1 (pure white).
		double percent = 1d - brightness / 255d;
		// Each channel moves toward 255 by that fraction; a red of 100 with brightness 128 gives
		// 100 + 155 × 0.498 ≈ 177.2, rounded to 177.
		return ColorValue2.FromRgb(Round(color.GetRed() + (255 - color.GetRed()) * percent),
		                           Round(color.GetGreen() + (255 - color.GetGreen()) * percent),
		                           Round(color.GetBlue() + (255 - color.GetBlue()) * percent));
	}

	/// <summary>
	/// Makes the specified color more darker by combining it with black color using specified percent.
	/// </summary>
	internal static ColorValue2 DarkenColor(ColorValue2 color, int brightness)
	{
		// Same fraction as LightenColor, so 1 - percent below is simply brightness / 255.
		double percent = 1d - brightness / 255d;
		// Channels are scaled toward black and truncated rather than rounded; a red of 100 with
		// brightness 128 gives 100 × 0.502 ≈ 50.2, which becomes 50. Brightness 255 keeps the
		// color and 0 gives black.
		return ColorValue2.FromRgb((int)(color.GetRed() * (1 - percent)),
		                           (int)(color.GetGreen() * (1 - percent)),
		                           (int)(color.GetBlue() * (1 - percent)));
	}

	/// <summary>
	/// Shared rounding for AlphaToByte and LightenColor; DarkenColor truncates instead.
	/// </summary>
	private static int Round(double value)
	{
		// Midpoints round away from zero, so 2.5 becomes 3 and 127.5 becomes 128, unlike the
		// default banker's rounding, which would give 2 and 128.
		return (int)Math.Round(value, 0, MidpointRounding.AwayFromZero);
	}

	/// <summary>
	/// Attempts to read embedded resource data.
	/// </summary>
	private static byte[] TryReadResource(string resourceName)
	{
		// Any failure to open or read the resource is caught below.
		try
		{
			// The using block disposes the stream after all bytes are read, including when reading
			// throws.
			using (Stream stream = ResourceLoader4.OpenResourceStream(resourceName))
				return StreamUtil.ReadAllBytes(stream);
		}
		catch
		{
			// Failure is reported as an empty array rather than null, which the cache methods then
			// treat as a miss on the next call.
			return new byte[] { };
		}
	}

	/// <summary>
	/// Gets the image cache, created on first access.
	/// </summary>
	private static LookupTable2<byte[]> GetTextureImages()
	{
		// The first check skips the lock once the table exists; the second check inside the lock
		// stops two threads that both saw null from each creating a table.
		if (mTextureImages == null)
		{
			lock (mTextureImagesLock)
			{
				if (mTextureImages == null)
					mTextureImages = new LookupTable2<byte[]>();
			}
		}
		return mTextureImages;
	}

	/// <summary>
	/// Builds the default theme only once through the same two-check pattern, using a writer from
	/// DocumentLoaderFactory to create it.
	/// </summary>
	private static Theme GetDefaultTheme()
	{
		if (mDefaultTheme == null)
		{
			lock (mDefaultThemeLock)
			{
				// Only the first caller that gets the lock while the field is still null creates
				// the theme; every later caller gets that same instance.
				if (mDefaultTheme == null)
					mDefaultTheme = DocumentLoaderFactory.CreateOwkWriter().CreateTheme();
			}
		}
		return mDefaultTheme;
	}
}
