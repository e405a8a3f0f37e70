/*
 * Copies string-keyed entries from a property bag onto a ParagraphFormat, one key at a time,
 * applying each only when the bag supplies a value. String entries are kept only when dwlf accepts
 * them and are converted through CharClass. Two keys are tried as numbers first and fall back to
 * parsing the string when adyr flags the number. The last four numeric keys are clamped so
 * negatives become 0.
 */
using System;
using ZenbeMex;
using ZenbeMex.Drawing;

internal sealed class ParagraphFormatReader
{
	internal static void ApplyParagraphFormat(PropertyBag2 properties, ParagraphFormat format)
	{
		string value = properties.byxv(StringTable.cgza(1247612937));
		if (StringHelper.dwlf(value))
		{
			format.fhni(CharClass.camu(value));
		}
		value = properties.byxv(StringTable.cgza(1247614962));
		RelativeVerticalPosition verticalAnchor;
		// The anchor is applied only when caml succeeds in converting the string.
		if (StringHelper.dwlf(value) && CharClass.caml(value, out verticalAnchor))
		{
			format.fhni(verticalAnchor);
		}
		value = properties.byxv(StringTable.cgza(1247614928));
		if (StringHelper.dwlf(value))
		{
			format.fhni(CharClass.camv(value));
		}
		value = properties.byxv(StringTable.cgza(1247614900));
		if (StringHelper.dwlf(value))
		{
			format.fhni(CharClass.camw(value));
		}
		value = properties.byxv(StringTable.cgza(1247614878));
		// Compared after lowering case, so any capitalisation of the table value sets the flag.
		if (value.ToLowerInvariant() == StringTable.cgza(1247598511))
		{
			format.fhnl(true);
		}
		// A usable number wins; only when adyr flags it is the same key read as a string and
		// converted by camy.
		double number = properties.byxt(StringTable.cgza(1247614840));
		if (!MathUtil.adyr(number))
		{
			format.fhnl(number);
		}
		else
		{
			value = properties.byxv(StringTable.cgza(1247614840));
			if (StringHelper.dwlf(value))
			{
				format.fhni(CharClass.camy(value));
			}
		}
		number = properties.byxt(StringTable.cgza(1247614818));
		if (!MathUtil.adyr(number))
		{
			format.fhnk(number);
		}
		else
		{
			value = properties.byxv(StringTable.cgza(1247614818));
			if (StringHelper.dwlf(value))
			{
				format.fhni(CharClass.camx(value));
			}
		}
		number = properties.byxt(StringTable.cgza(1247614795));
		if (!MathUtil.adyr(number))
		{
			// Negative values clamp to zero, so -3 becomes 0 while 12.5 stays 12.5.
			format.fhni(Math.Max(0d, number));
		}
		number = properties.byxt(StringTable.cgza(1247614781));
		if (!MathUtil.adyr(number))
		{
			format.fhnj(Math.Max(0d, number));
		}
		number = properties.byxt(StringTable.cgza(1247614758));
		if (!MathUtil.adyr(number))
		{
			format.fhnw(Math.Max(0d, number));
		}
		number = properties.byxt(StringTable.cgza(1247614727));
		if (!MathUtil.adyr(number))
		{
			format.fhoc(Math.Max(0d, number));
		}
	}
}
