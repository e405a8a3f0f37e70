/*
 * Numeric helpers for bytes and strings. IsNumericStart checks whether a byte buffer holds a
 * number at an offset, and ParseDouble normalizes the decimal separator, then parses with the
 * invariant culture.
 */
using System;
using System.Globalization;
using System.Text;

internal sealed class NumberParser
{
	public NumberParser()
	{
	}

	public static bool IsNumericStart(byte[] d, int v)
	{
		// 45 is ASCII '-'. A minus sign counts only when another byte follows it and that byte is
		// a digit.
		if (d[v] == 45)
		{
			if (v + 1 <= d.Length - 1)
			{
				return IsDigitByte(d[v + 1]);
			}
		}
		else
		{
			return IsDigitByte(d[v]);
		}
		return false;
	}

	public static string NormalizeDecimal(string d)
	{
		return d.Replace(ResourceCache.Lookup(596694476), CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator).Replace(ResourceCache.Lookup(596711145), CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator);
	}

	public static double ParseDouble(string d)
	{
		double result = double.MinValue;
		double.TryParse(NumberParser.NormalizeDecimal(d.ToString()), NumberStyles.Float, CultureInfo.InvariantCulture, out result);
		return result;
	}

	/// <summary>
	/// A byte counts as a digit when its one-character ASCII string parses as a double.
	/// </summary>
	private static bool IsDigitByte(byte d)
	{
		double result;
		return double.TryParse(Encoding.ASCII.GetString(new byte[1] { d }), out result);
	}
}
