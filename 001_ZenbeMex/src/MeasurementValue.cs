using System;

/// <summary>
/// Encapsulates a number with an optional measurement unit.
/// </summary>
/// <remarks>
/// Concrete target measurements are exposed via specialized methods.
/// Each method performs required conversions if the initial measurement is not the target one.
/// </remarks>
internal sealed class MeasurementValue
{
	private readonly string text;

	private readonly double number;

	private readonly bool isValid;

	/// <summary>
	/// Initializes an instance of the MeasurementValue class.
	/// </summary>
	internal MeasurementValue(string s)
		: this(s, string.Empty)
	{
	}

	private readonly string unit = string.Empty;

	/// <summary>
	/// Initializes an instance of the MeasurementValue class 
	/// using the default dimension if the text contains a dimension independent
	/// number.
	/// </summary>
	internal MeasurementValue(string s, string stDefaultDimension)
	{
		text = s;

		// An empty string leaves the number at 0 and the value invalid.
		if (s != string.Empty)
		{
			int i;
			// Scans backwards to the last digit; everything after it is the unit, so in "12.5mm"
			// the number is "12.5" and the unit is "mm".
			for (i = s.Length - 1; i >= 0; i--)
				if (s[i] >= '0' && s[i] <= '9') break;

			String stNum = s.Substring(0, i + 1);
			number = NumberFormatter3.ParseDouble(stNum);
			isValid = !Double.IsNaN(number);

			unit = s.Substring(i + 1, s.Length - i - 1).Trim();
			// The default dimension is used only when the text carries no unit.
			if (!StringHelper.IsValid(unit))
				unit = stDefaultDimension;
		}
	}

	internal bool IsPointsLike()
	{
		return isValid && (unit == StringTable2.Lookup(-2076670295) || unit == StringTable2.Lookup(-2076887042) || IsUnitless());
	}

	internal bool IsAbsoluteLength()
	{
		return isValid && (IsKnownLengthUnit() || IsUnitless() || IsZeroUnitless());
	}

	internal bool IsPixelsLike()
	{
		return isValid && (unit == StringTable2.Lookup(-2076887042) || IsUnitless());
	}

	internal bool IsEmuLike()
	{
		return isValid && (unit == StringTable2.Lookup(-2076896335) || IsZeroUnitless());
	}

	/// <summary>
	/// Returns true if the distance has an empty dimension.
	/// </summary>
	internal bool IsUnitless()
	{
		return unit == string.Empty;
	}

	/// <summary>
	/// Returns the current measure in EMUs.
	/// </summary>
	/// <returns> the distance in EMUs.</returns>
	internal int GetEmus()
	{
		// 12700 EMUs per point, so 2 pt gives 25400.
		return MathUtil.RoundToInt(GetPoints() * 12700d);
	}

	private bool IsZeroUnitless()
	{
		// Zero without a unit counts as both an absolute length and an EMU value.
		return number == 0 && IsUnitless();
	}

	private bool IsNumberUnitless()
	{
		return isValid && IsUnitless();
	}

	private bool IsKnownLengthUnit()
	{
		return unit == StringTable2.Lookup(-2076903662) ||
			unit == StringTable2.Lookup(-2076939424) ||
			unit == StringTable2.Lookup(-2076874063) ||
			unit == StringTable2.Lookup(-2076956484) ||
			unit == StringTable2.Lookup(-2076903653);
	}

	/// <summary>
	/// Returns the current measure in points.
	/// </summary>
	/// <returns> the distance in points.</returns>
	internal double GetPoints()
	{
		if (unit == "")
			return number;

		if (unit == StringTable2.Lookup(-2076939424))
			return UnitConverter.MillimetersToPoints(number);

		if (unit == StringTable2.Lookup(-2076874063))
			return number;

		if (unit == StringTable2.Lookup(-2076903662))
			return UnitConverter.CentimetersToPoints(number);

		if (unit == StringTable2.Lookup(-2076956484))
			return UnitConverter.InchesToPoints(number);

		if (unit == StringTable2.Lookup(-2076903653))
			return UnitConverter.PicasToPoints(number);

		// An unrecognised unit gives 0 points.
		return 0;
	}

	internal BorderLine2 ToDimension()
	{
		return new BorderLine2(UnitConverter.PointsToTwips(GetPoints()), false);
	}

	internal int GetFixed16()
	{
		if (unit == StringTable2.Lookup(-2076670295) || unit == StringTable2.Lookup(-2076887042))
			return MathUtil.RoundToInt(number);

		if (unit == "")
			return MathUtil.RoundToInt(number * (double)65536);

		return 0;
	}

	internal int GetWholeNumber()
	{
		// Returns 0 unless the unit marks EMUs or the value is a unitless zero.
		return IsEmuLike() ? MathUtil.RoundToInt(number) : (int)0;
	}

	internal int GetFixedOrWhole()
	{
		if (IsPixelsLike())
		{
			return IsNumberUnitless() ? MathUtil.RoundToInt(number * 65536d) : MathUtil.RoundToInt(number);
		}

		return 0;
	}
}
