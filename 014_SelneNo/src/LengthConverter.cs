/*
 * Converts length strings into user units. ParseLength splits off a two-character or percent unit,
 * scales the number by device factors captured at construction, and, for percentages or relative
 * requests, multiplies by the width, height or scaled diagonal of the bounds, using the stored
 * page size when the bounds are empty. The shorter overloads funnel into the rectangle form with
 * an area at the origin.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal class LengthConverter
{
	public float GetPageWidth()
	{
		return this.pageWidth;
	}

	public void SetPageWidth(float width)
	{
		this.pageWidth = width;
	}

	public float GetPageHeight()
	{
		return this.pageHeight;
	}

	public void SetPageHeight(float height)
	{
		this.pageHeight = height;
	}

	public static float ParseFloatOrDefault(string text, float defaultValue)
	{
		float result;
		return float.TryParse(text, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
	}

	internal float ParseLength(string value, string propertyName, SvgElement2 element)
	{
		return this.ParseLength(value, propertyName, element, SizeF.Empty, false);
	}

	internal float ParseLength(string value, string propertyName, SvgElement2 element, SizeF size, bool relative)
	{
		return this.ParseLength(value, propertyName, element, new RectangleF(default(PointF), size), relative);
	}

	internal float ParseLength(string value, string propertyName, SvgElement2 element, RectangleF bounds, bool relative)
	{
		// This check runs before the try block, so a null value throws to the caller instead of
		// being reported; one decoded keyword maps straight to 0.
		if (value.Equals(StringDecoder.DecodeString(312815155), StringComparison.OrdinalIgnoreCase))
		{
			return 0f;
		}
		float result;
		try
		{
			string unit = string.Empty;
			string number = value;
			int percentIndex = value.IndexOf(StringDecoder.DecodeString(312693312));
			bool isPercent = percentIndex >= 0;
			bool isFontSize = propertyName == StringDecoder.DecodeString(312699953);
			relative = relative || (isPercent && !isFontSize);
			// A trailing two-character unit is split off when those characters, minus dots, don't
			// parse as a number: 12px gives unit px and number 12, while in 100 the 00 parses and
			// no unit is taken.
			if (value.Length >= 3)
			{
				int unitStart = value.Length - 2;
				string suffix = value.Substring(unitStart, 2).Trim(new char[]
				{
					'.'
				});
				float suffixNumber;
				if (!float.TryParse(suffix, out suffixNumber))
				{
					unit = suffix;
					number = value.Substring(0, unitStart);
				}
			}
			// A percent sign overrides the suffix split: 50% first yields unit 0% and number 5,
			// then becomes unit % and number 50.
			if (isPercent)
			{
				unit = value.Substring(percentIndex, 1);
				number = value.Substring(0, percentIndex);
			}
			decimal parsed;
			// An unparsable number or one decoded keyword returns early, before any unit or bounds
			// scaling, with arts for the isFontSize property or one decoded value, else 0.
			if (number.Equals(StringDecoder.DecodeString(312816073), StringComparison.OrdinalIgnoreCase) || !decimal.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out parsed))
			{
				return (isFontSize || value == StringDecoder.DecodeString(312694573)) ? SvgDocumentRenderer.arts : 0f;
			}
			float length = (float)parsed;
			if (unit != null)
			{
				switch (unit.Length)
				{
				case 2:
					switch (unit[0])
					{
					case 'p':
						if (unit == StringDecoder.DecodeString(312695330))
						{
							break;
						}
						if (unit == StringDecoder.DecodeString(312696286))
						{
							length *= this.unitsPerPoint;
						}
						else if (unit == StringDecoder.DecodeString(312696279))
						{
							length *= this.unitsPerPica;
						}
						break;
					case 'e':
						if (unit == StringDecoder.DecodeString(312695316))
						{
							// The element's stored isFontSize value is parsed recursively and
							// multiplied in, e.g. 2 with a stored 12 gives 24; it stays 1 with no
							// element or no stored value, and when isFontSize itself is parsed,
							// which stops the recursion.
							float fontSize = 1f;
							string fontSizeText;
							if (!isFontSize && element != null && element.Properties.TryGetValue(StringDecoder.DecodeString(312699953), out fontSizeText))
							{
								fontSize = this.ParseLength(fontSizeText, StringDecoder.DecodeString(312699953), element);
							}
							length *= fontSize;
						}
						else if (unit == StringDecoder.DecodeString(312695341))
						{
							length /= 4.30554f;
						}
						break;
					case 'i':
						if (unit == StringDecoder.DecodeString(312696265))
						{
							length *= this.dpiValue;
						}
						break;
					case 'c':
						if (unit == StringDecoder.DecodeString(312695355))
						{
							length *= this.unitsPerCm;
						}
						break;
					case 'm':
						if (unit == StringDecoder.DecodeString(312695344))
						{
							length *= this.unitsPerMm;
						}
						break;
					}
					break;
				case 1:
					if (unit == StringDecoder.DecodeString(312693312))
					{
						if (propertyName == StringDecoder.DecodeString(312699953))
						{
							length *= SvgDocumentRenderer.arts / 100f;
						}
					}
					break;
				}
			}
			// Percentages scale by 0.01 and relative values by 1: 50% on a horizontal property
			// with bounds at X 10 and width 200 gives 50 × 2 + 10 = 110. A name in none of the
			// three lists is left unscaled.
			if (isPercent || (relative && !bounds.IsEmpty))
			{
				RectangleF area = bounds.IsEmpty ? new RectangleF(0f, 0f, this.GetPageWidth(), this.GetPageHeight()) : bounds;
				float scale = isPercent ? 0.01f : 1f;
				if (this.horizontalProperties.Contains(propertyName))
				{
					length *= area.Width * scale;
					length += area.X;
				}
				else if (this.verticalProperties.Contains(propertyName))
				{
					length *= area.Height * scale;
					length += area.Y;
				}
				else if (this.diagonalProperties.Contains(propertyName))
				{
					// The diagonal is divided by √2: a 300 by 400 area gives 500/√2 ≈ 353.6, so
					// 10% yields about 35.4 plus the origin's distance divided by √2.
					length *= (float)(Math.Sqrt((double)(area.Width * area.Width + area.Height * area.Height)) / Math.Sqrt(2.0)) * scale;
					length += (float)(Math.Sqrt((double)(area.X * area.X + area.Y * area.Y)) / Math.Sqrt(2.0));
				}
			}
			result = length;
		}
		catch (Exception ex)
		{
			// Any failure inside the try, including in the recursive call, is reported and turned
			// into 0 instead of propagating.
			ExceptionReporter.ReportFailure(ex);
			result = 0f;
		}
		return result;
	}

	/// <summary>
	/// The percent is on a 0 to 100 scale with no offset added: width 200 and 25 give 50.
	/// </summary>
	internal static float ResolvePercentage(RectangleF bounds, float percent, bool vertical)
	{
		return (vertical ? bounds.Height : bounds.Width) / 100f * percent;
	}

	private readonly List<string> horizontalProperties = new List<string>
	{
		StringDecoder.DecodeString(312641105),
		StringDecoder.DecodeString(312703186),
		StringDecoder.DecodeString(312815108)
	};

	private readonly List<string> verticalProperties = new List<string>
	{
		StringDecoder.DecodeString(312641129),
		StringDecoder.DecodeString(312702268),
		StringDecoder.DecodeString(312815149)
	};

	private readonly List<string> diagonalProperties = new List<string>
	{
		StringDecoder.DecodeString(312514425)
	};

	public static readonly LengthConverter Default = new LengthConverter();

	/// <summary>
	/// With opt-in serialization only these device factors reach JSON, so a deserialized converter
	/// carries the stored factors rather than the current device's.
	/// </summary>
	[JsonProperty]
	private float dpiScalingFactor = DeviceMetrics.DpiScaleY();

	[JsonProperty]
	private float dpiValue = DeviceMetrics.DotsPerInch();

	[JsonProperty]
	private float unitsPerCm = DeviceMetrics.DotsPerCentimeter();

	[JsonProperty]
	private float unitsPerMm = DeviceMetrics.DotsPerMillimeter();

	[JsonProperty]
	private float unitsPerPica = DeviceMetrics.DotsPerPica();

	[JsonProperty]
	private float unitsPerPoint = DeviceMetrics.DotsPerPoint();

	/// <summary>
	/// Not serialized and 0 until set, so a percentage with empty bounds gives 0 before the page
	/// size is assigned.
	/// </summary>
	private float pageWidth;

	private float pageHeight;
}
