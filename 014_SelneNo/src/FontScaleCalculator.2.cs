/*
 * Derives a scale factor for a font from its metrics. ComputeFontScale multiplies the size by a
 * ratio of EmSize to a metric, and ComputeScale divides the size by that product.
 */
using System;
using System.Drawing;

[Label]
internal sealed class FontScaleCalculator {
		internal static float ComputeScale(FontMetrics2 font, double size) {
			// The size cancels out, so the result is 1 / val, or 1 / (0.9 × val) for families in
			// the five-name list.
			return (float)(size / ComputeFontScale(font, size));
		}

		internal static float ComputeFontScale(FontMetrics2 font, double size) {
			string[] otherFMs3 = new string[5]
			{
				StringTable.GetString(1522928045),
				StringTable.GetString(1522928017),
				StringTable.GetString(1522928004),
				StringTable.GetString(1522928011),
				StringTable.GetString(1522927736)
			};
			string[] otherFMs2 = new string[3]
			{
				StringTable.GetString(1522927727),
				StringTable.GetString(1522927698),
				StringTable.GetString(1522927686)
			};
			string[] otherFMs1 = new string[1]
			{
				StringTable.GetString(1522927668)
			};
			TextFont fnt = new TextFont(1f, FontStyle.Regular, font);
			double val = 1.38504159450531;
			// The fallback ratio stays for the one-name list. Otherwise EmSize / level is used
			// when level is positive and the family is not in the three-name list, else EmSize /
			// LineGap when LineGap is nonzero.
			if (Array.IndexOf(otherFMs1, font.FontFamily()) < 0)
			{
				short level = fnt.akeb().GetMaxLevel(StringTable.GetString(1522927655));
				if (level > 0 && Array.IndexOf(otherFMs2, font.FontFamily()) < 0)
				{
					val = (double)fnt.akeb().EmSize() / (double)level;
				}
				else if (fnt.akeb().LineGap() != 0)
				{
					val = (double)fnt.akeb().EmSize() / (double)fnt.akeb().LineGap();
				}
			}
			// Only this list is matched against the lower-cased family name.
			if (Array.IndexOf(otherFMs3, font.FontFamily().ToLower()) >= 0)
			{
				size *= 0.8999999761581421;
			}
			return (float)(size * val);
		}
	}
