/*
 * Helpers for reading numbers: a digit test at a byte position that accepts a leading minus,
 * separator normalization to the invariant decimal point, and lenient double parsing.
 */
using System;
using System.Globalization;
using System.Text;

internal sealed class NumericStringParser
{
	public static bool IsNumericAt(byte[] data, int index)
	{
		// Byte 45 is ASCII '-'; a minus at the last index is not numeric.
		if (data[index] == 45)
		{
			if (index + 1 <= data.Length - 1)
			{
				return IsDigitByte(data[index + 1]);
			}
			return false;
		}
		return IsDigitByte(data[index]);
	}

	public static string NormalizeDecimalSeparators(string value)
	{
		string text = value.Replace(StringDecoder.DecodeString(312690100), CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator);
		return text.Replace(StringDecoder.DecodeString(312692183), CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator);
	}

	public static double ParseDouble(string value)
	{
		double result = double.MinValue;
		// A failed parse returns 0, because TryParse overwrites the initial value.
		double.TryParse(NormalizeDecimalSeparators(value.ToString()), NumberStyles.Float, CultureInfo.InvariantCulture, out result);
		return result;
	}

	private static bool IsDigitByte(byte value)
	{
		string s = Encoding.ASCII.GetString(new byte[1] { value });
		return double.TryParse(s, out var _);
	}
}
