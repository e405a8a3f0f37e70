/*
 * Converts a requested size into a font size that has been corrected by the font's own metrics.
 * The correction factor starts at a default ratio and is replaced by EmHeight divided by a height
 * metric read from the font's TrueTypeFont. Some families are exempt from that step or are shrunk
 * further, depending on fixed name lists.
 */
using System;
using System.Drawing;

[Tag]
internal sealed class FontScaleCalculator
{
	/// <summary>
	/// The size cancels out: the result is 1 / ratio, or 1 / (0.9 × ratio) for the shrunk families;
	/// with the default ratio 1.385 it is about 0.722. An ascentOverride of 0 gives 0/0, which is
	/// NaN.
	/// </summary>
	internal static float ComputeFontScale(FontDescriptor2 fontFamily, double ascentOverride)
	{
		return (float)(ascentOverride / GetFontSizeCorrection(fontFamily, ascentOverride));
	}

	internal static float GetFontSizeCorrection(FontDescriptor2 fontFamily, double size)
	{
		string[] array3 = new string[5]
		{
			StringDecoder.DecodeString(312694089),
			StringDecoder.DecodeString(312694109),
			StringDecoder.DecodeString(312694126),
			StringDecoder.DecodeString(312694115),
			StringDecoder.DecodeString(312694130)
		};
		string[] array2 = new string[3]
		{
			StringDecoder.DecodeString(312694023),
			StringDecoder.DecodeString(312694040),
			StringDecoder.DecodeString(312694060)
		};
		string[] array = new string[1] { StringDecoder.DecodeString(312694078) };
		// A one-unit regular FontSpec is used only to read the font's metrics.
		FontSpec fontSpec = new FontSpec(1f, FontStyle.Regular, fontFamily);
		double num = 1.38504159450531;
		if (Array.IndexOf(array, fontFamily.FamilyName) < 0)
		{
			short num2 = fontSpec.TrueTypeFont.ckeq(StringDecoder.DecodeString(312693967));
			// A non-positive metric, or a family in array2, falls back to EmHeight / CapHeight; if
			// CapHeight is zero, the default ratio is kept.
			if (num2 <= 0 || Array.IndexOf(array2, fontFamily.FamilyName) >= 0)
			{
				if (fontSpec.TrueTypeFont.CapHeight != 0)
				{
					num = (double)fontSpec.TrueTypeFont.EmHeight / (double)fontSpec.TrueTypeFont.CapHeight;
				}
			}
			else
			{
				// Example: EmHeight 2048 and a metric of 1434 give a ratio of about 1.428, so size
				// 10 becomes about 14.28.
				num = (double)fontSpec.TrueTypeFont.EmHeight / (double)num2;
			}
		}
		// Unlike the other lists, this one is matched against the lowercased family name.
		if (Array.IndexOf(array3, fontFamily.FamilyName.ToLower()) >= 0)
		{
			size *= 0.8999999761581421;
		}
		return (float)(size * num);
	}
}
