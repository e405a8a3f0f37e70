/*
 * Converts length strings into numbers scaled by per-unit factors from DpiHelper. Each string is a
 * number with an optional two-character unit or a trailing percent sign. Results that depend only
 * on the string are cached per instance, while font-relative and percent results are recomputed on
 * every call. Percentages of width, height or diagonal attributes resolve against the viewport
 * passed in, or against the page size when that viewport is zero.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

internal sealed class UnitConverter6
{
	private float pageWidth;

	private float pageHeight;

	/// <summary>
	/// Maps a raw input string to its converted value, and lookups ignore the attribute name, node
	/// and viewport.
	/// </summary>
	private readonly Dictionary<string, double> parseUnitsCache = new Dictionary<string, double>();

	private readonly List<string> widthAttributes = new List<string>(new string[2] { "x", "width" });

	private readonly List<string> heightAttributes = new List<string>(new string[2] { "y", "height" });

	private readonly List<string> diagonalAttributes = new List<string>(new string[1] { "diagonal" });

	/// <summary>
	/// The unit factors are read once, when the converter is constructed.
	/// </summary>
	private float pixelsPerInch = DpiHelper.GetPixelsPerInch();

	private float pixelsPerCentimeter = DpiHelper.GetPixelsPerCentimeter();

	private float pixelsPerMillimeter = DpiHelper.GetPixelsPerMillimeter();

	private float pixelsPerPica = DpiHelper.GetPixelsPerPica();

	private float pixelsPerPoint = DpiHelper.GetPixelsPerPoint();

	public float GetPageWidth()
	{
		return pageWidth;
	}

	public void SetPageWidth(float value)
	{
		pageWidth = value;
	}

	public float GetPageHeight()
	{
		return pageHeight;
	}

	public void SetPageHeight(float value)
	{
		pageHeight = value;
	}

	internal double ToPoints(string value, string attributeName, ConfigNode2 node)
	{
		return ToPoints(value, attributeName, node, FloatPoint.Empty);
	}

	/// <summary>
	/// Any exception, including a null value failing the dictionary lookup, is caught and yields 0.
	/// </summary>
	internal double ToPoints(string value, string attributeName, ConfigNode2 node, FloatPoint viewport)
	{
		try
		{
			if (parseUnitsCache.ContainsKey(value))
			{
				return parseUnitsCache[value];
			}
			string unit = string.Empty;
			string text = value;
			// A trailing pair of characters that does not parse as a number is split off as the
			// unit. For example, "12ab" gives unit "ab" and text "12", while "12.5" keeps no unit
			// because ".5" trims to "5" and parses.
			if (value.Length >= 3)
			{
				double parsedSuffix;
				if (!double.TryParse(value.Substring(value.Length - 2, 2).Trim('.'), out parsedSuffix))
				{
					unit = value.Substring(value.Length - 2, 2);
					text = value.Substring(0, value.Length - 2);
				}
			}
			// A percent sign overrides the two-character split: "50%" first yields unit "0%" and
			// text "5", then becomes unit "%" and text "50".
			if (value.EndsWith("%"))
			{
				unit = value.Substring(value.Length - 1, 1);
				text = value.Substring(0, value.Length - 1);
			}
			// Commas are read as decimal points under the invariant culture, so "1,5" gives 1.5;
			// text that cannot be parsed returns 0 and is not cached.
			if (!decimal.TryParse(text.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out var parsedNumber))
			{
				return 0.0;
			}
			double result = (double)parsedNumber;
			bool cacheable = true;
			string fontSizeName = ResourceStrings2.GetString(-923519617);
			if (unit == ResourceStrings2.GetString(-923524059))
			{
				double fontSize = 1.0;
				// Skipping this lookup when converting the font-size attribute itself stops the
				// recursion after one level. Without a node or that attribute, the multiplier
				// stays 1.
				if (attributeName != fontSizeName && node != null && node.GetAttributes().ContainsKey(fontSizeName))
				{
					fontSize = ToPoints(node.GetAttributes()[fontSizeName].ToString(), fontSizeName, node);
				}
				result *= fontSize;
				// Font-relative results depend on the node's font size, so they are not cached.
				cacheable = false;
			}
			else if (unit == ResourceStrings2.GetString(-923300936))
			{
				result /= 4.305540084838867;
			}
			else if (unit == "%")
			{
				if (attributeName == fontSizeName)
				{
					result *= DiagramImporter.DefaultFontSize / 100f;
				}
				cacheable = false;
			}
			else if (unit == ResourceStrings2.GetString(-923276934))
			{
				result *= pixelsPerInch;
			}
			else if (unit == ResourceStrings2.GetString(-923276871))
			{
				result *= pixelsPerCentimeter;
			}
			else if (unit == ResourceStrings2.GetString(-923276928))
			{
				result *= pixelsPerMillimeter;
			}
			else if (unit == ResourceStrings2.GetString(-923457138))
			{
				result *= pixelsPerPica;
			}
			else if (unit == ResourceStrings2.GetString(-923457174))
			{
				result *= pixelsPerPoint;
			}
			if (cacheable)
			{
				parseUnitsCache.Add(value, result);
			}
			// A zero viewport, as passed by the three-argument overload, falls back to the stored
			// page width and height, so those must be set before page-relative percentages are
			// converted.
			FloatPoint size = (viewport.IsZero() ? new FloatPoint(pageWidth, pageHeight) : viewport);
			// Here the number becomes a fraction of the chosen size, so "25%" on "width" with a
			// width of 400 gives 100. An attribute in none of the three lists keeps the bare
			// percentage number.
			if (value.EndsWith("%"))
			{
				if (widthAttributes.Contains(attributeName))
				{
					result *= size.GetX() / 100f;
				}
				if (heightAttributes.Contains(attributeName))
				{
					result *= size.GetY() / 100f;
				}
				if (diagonalAttributes.Contains(attributeName))
				{
					// The diagonal is the normalized length sqrt(w²+h²)/sqrt(2). For 300 by 400
					// that is 500/1.414 ≈ 353.6, so "10%" gives about 35.4.
					result *= (float)(Math.Sqrt((double)(size.GetX() * size.GetX() + size.GetY() * size.GetY())) / Math.Sqrt(2.0)) / 100f;
				}
			}
			return result;
		}
		catch (Exception)
		{
		}
		// Reached only when an exception was caught above.
		return 0.0;
	}

	internal float ScaleByPercent(FloatRect bounds, float percent, bool useHeight)
	{
		// Uses the height when useHeight is true and the width otherwise; a 200-wide box at 25
		// percent gives 50.
		return ((!useHeight) ? bounds.GetWidth() : bounds.GetHeight()) / 100f * percent;
	}
}
