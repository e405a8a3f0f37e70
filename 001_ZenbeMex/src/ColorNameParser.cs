/*
 * Maps the color spec inside one section of a number format string to a ColorValue2. The
 * two-argument ParseColor splits the format on semicolons, picks the section for the value's sign
 * and passes it to the one-argument ParseColor. That method takes the first bracketed token with a
 * regex, strips whatever AxisLayoutHelper.cehh matches, and looks the result up in a static name
 * table that the static constructor fills once. A name that is not found yields ColorValue2.Auto.
 */
using System.Text.RegularExpressions;

/// <summary>
/// Parses color names in number format strings.
/// </summary>
internal sealed class ColorNameParser
{
	//This regex enables to pattern match and group for color definition
	private static readonly Regex colorPattern = new Regex("\\[[^\\[\\]]+\\]|^[^\\[\\]]+$");

	/// <summary>
	/// Static field initializers run before this body, so colorTable already exists here even
	/// though it is declared at the end of the class. Several names map to the same predefined
	/// color; dhwv, dibu and dhwx each appear more than once.
	/// </summary>
	static ColorNameParser()
	{
		colorTable.cpse(StringTable2.Lookup(-2076911372), ColorValue2.dhwv);
		colorTable.cpse(StringTable2.Lookup(-2076798458), ColorValue2.dhym);
		colorTable.cpse(StringTable2.Lookup(-2076798414), ColorValue2.dibu);
		colorTable.cpse(StringTable2.Lookup(-2076798418), ColorValue2.dhwx);
		colorTable.cpse(StringTable2.Lookup(-2076798373), ColorValue2.dhzp);
		colorTable.cpse(StringTable2.Lookup(-2076798379), ColorValue2.dibw);
		colorTable.cpse(StringTable2.Lookup(-2076798400), ColorValue2.dhxi);
		colorTable.cpse(StringTable2.Lookup(-2076798339), ColorValue2.diax);
		colorTable.cpse(StringTable2.Lookup(-2076798357), ColorValue2.dhwv);
		colorTable.cpse(StringTable2.Lookup(-2076798362), ColorValue2.dibu);
		colorTable.cpse(StringTable2.Lookup(-2076798319), ColorValue2.diax);
		colorTable.cpse(StringTable2.Lookup(-2076798324), ColorValue2.dhzm);
		colorTable.cpse(StringTable2.Lookup(-2076798273), ColorValue2.dhwx);
		colorTable.cpse(StringTable2.Lookup(-2076798294), ColorValue2.dibw);
		colorTable.cpse(StringTable2.Lookup(-2076798299), ColorValue2.dhzp);
		colorTable.cpse(StringTable2.Lookup(-2076798256), ColorValue2.dhxi);
		colorTable.cpse(StringTable2.Lookup(-2076798269), ColorValue2.dhzq);
		colorTable.cpse(StringTable2.Lookup(-2076798210), ColorValue2.dhym);
		colorTable.cpse(StringTable2.Lookup(-2076798232), ColorValue2.diaf);
		colorTable.cpse(StringTable2.Lookup(-2076797670), ColorValue2.diah);
		colorTable.cpse(StringTable2.Lookup(-2076797676), ColorValue2.diaw);
		colorTable.cpse(StringTable2.Lookup(-2076797690), ColorValue2.dibo);
		colorTable.cpse(StringTable2.Lookup(-2076797648), ColorValue2.dibg);
		colorTable.cpse(StringTable2.Lookup(-2076797662), ColorValue2.dhyl);
		// Most entries from here use a new ColorValue2 built from an int instead of a shared
		// predefined value, apart from a short run of predefined ones further down.
		colorTable.cpse(StringTable2.Lookup(-2076797604), new ColorValue2(-6710785));
		colorTable.cpse(StringTable2.Lookup(-2076797618), new ColorValue2(-6737050));
		colorTable.cpse(StringTable2.Lookup(-2076797576), new ColorValue2(-52));
		colorTable.cpse(StringTable2.Lookup(-2076797590), new ColorValue2(-3342337));
		colorTable.cpse(StringTable2.Lookup(-2076797596), new ColorValue2(-10092442));
		colorTable.cpse(StringTable2.Lookup(-2076797546), new ColorValue2(-32640));
		colorTable.cpse(StringTable2.Lookup(-2076797568), new ColorValue2(-16750900));
		colorTable.cpse(StringTable2.Lookup(-2076797518), new ColorValue2(-3355393));
		colorTable.cpse(StringTable2.Lookup(-2076797524), new ColorValue2(-16777088));
		colorTable.cpse(StringTable2.Lookup(-2076797474), ColorValue2.dhzp);
		colorTable.cpse(StringTable2.Lookup(-2076797496), ColorValue2.dibw);
		colorTable.cpse(StringTable2.Lookup(-2076797446), ColorValue2.dhxi);
		colorTable.cpse(StringTable2.Lookup(-2076797452), ColorValue2.diaw);
		colorTable.cpse(StringTable2.Lookup(-2076797466), ColorValue2.dhzq);
		colorTable.cpse(StringTable2.Lookup(-2076797936), ColorValue2.dibo);
		colorTable.cpse(StringTable2.Lookup(-2076797950), ColorValue2.dhwx);
		colorTable.cpse(StringTable2.Lookup(-2076797892), new ColorValue2(-16724737));
		colorTable.cpse(StringTable2.Lookup(-2076797906), new ColorValue2(-3342337));
		colorTable.cpse(StringTable2.Lookup(-2076797864), new ColorValue2(-3342388));
		colorTable.cpse(StringTable2.Lookup(-2076797878), new ColorValue2(-103));
		colorTable.cpse(StringTable2.Lookup(-2076797884), new ColorValue2(-6697729));
		colorTable.cpse(StringTable2.Lookup(-2076797834), new ColorValue2(-26164));
		colorTable.cpse(StringTable2.Lookup(-2076797856), new ColorValue2(-3368449));
		colorTable.cpse(StringTable2.Lookup(-2076797806), new ColorValue2(-13159));
		colorTable.cpse(StringTable2.Lookup(-2076797812), new ColorValue2(-13408513));
		colorTable.cpse(StringTable2.Lookup(-2076797762), new ColorValue2(-13382452));
		colorTable.cpse(StringTable2.Lookup(-2076797784), new ColorValue2(-6697984));
		colorTable.cpse(StringTable2.Lookup(-2076797734), new ColorValue2(-13312));
		colorTable.cpse(StringTable2.Lookup(-2076797740), new ColorValue2(-26368));
		colorTable.cpse(StringTable2.Lookup(-2076797754), new ColorValue2(-39424));
		colorTable.cpse(StringTable2.Lookup(-2076797712), new ColorValue2(-10066279));
		colorTable.cpse(StringTable2.Lookup(-2076797726), new ColorValue2(-6908266));
		colorTable.cpse(StringTable2.Lookup(-2076797156), new ColorValue2(-16764058));
		colorTable.cpse(StringTable2.Lookup(-2076797170), new ColorValue2(-13395610));
		colorTable.cpse(StringTable2.Lookup(-2076797128), new ColorValue2(-16764160));
		colorTable.cpse(StringTable2.Lookup(-2076797142), new ColorValue2(-13421824));
		colorTable.cpse(StringTable2.Lookup(-2076797148), new ColorValue2(-6737152));
		colorTable.cpse(StringTable2.Lookup(-2076797098), new ColorValue2(-6737050));
		colorTable.cpse(StringTable2.Lookup(-2076797120), new ColorValue2(-13421671));
		colorTable.cpse(StringTable2.Lookup(-2076797070), new ColorValue2(-13421773));
	}

	/// <summary>
	/// Parses a number format section to find the color spec and convert it into a color.
	/// </summary>
	/// <param name="formatType">The number format section.</param>
	/// <returns>The color found, or the default color.</returns>
	internal static ColorValue2 ParseColor(string formatType)
	{
		// Only the first match counts. It is either the first bracketed token, or the whole
		// section when the section has no brackets at all. For "[abc]0.00" the match is "[abc]",
		// and for "0.00" it is "0.00". A section with a stray bracket but no closed pair matches
		// nothing.
		Match fileTypeString = colorPattern.Match(formatType);
		// With no match the name is empty; otherwise the outer brackets are trimmed, so "[abc]"
		// becomes "abc".
		string strClr = fileTypeString.Length == 0
							  ? string.Empty
							  : fileTypeString.Value.TrimStart(new[] { '[' }).TrimEnd(new[] { ']' });

		strClr = AxisLayoutHelper.cehh.Replace(strClr, string.Empty);
		var result = colorTable[strClr];
		// A null lookup result is replaced by Auto, so this method never returns null.
		return result != null ? result : ColorValue2.Auto;
	}

	/// <summary>
	/// Selects the number format section that applies to the value and finds its color.
	/// </summary>
	/// <param name="nValue">The value being formatted.</param>
	/// <param name="fileType">The number format.</param>
	/// <returns>The color of the applicable section.</returns>
	internal static ColorValue2 ParseColor(double nValue, string fileType)
	{
		// Sections are read as positive;negative;zero, and a null format throws here. For
		// "[a]0;[b]-0;[c]0", a value of -3 uses "[b]-0", 5 uses "[a]0" and the zero case uses
		// "[c]0".
		string[] fileTypeWStr = fileType.Split(new[] { ';' });

		//Zero.
		if (MathUtil.efpr(nValue))
		{
			// A format with fewer than three sections falls back to the first section in the zero
			// case, so "[a]0;[b]-0" colors zero with "[a]".
			return fileTypeWStr.Length > 2 ? ParseColor(fileTypeWStr[2]) : ParseColor(fileTypeWStr[0]);
		}

		//Positive
		if (nValue > 0)
		{
			// Values caught by neither test fall to the negative rule below. With only one
			// section, the whole format is passed, which equals that section because it contains
			// no semicolon.
			return ParseColor(fileTypeWStr[0]);
		}

		//Negative
		return fileTypeWStr.Length > 1 ? ParseColor(fileTypeWStr[1]) : ParseColor(fileType);
	}

	/// <summary>
	/// Maps color names to colors.
	/// </summary>
	private static readonly LookupTable2<ColorValue2> colorTable = new LookupTable2<ColorValue2>(false);
}
