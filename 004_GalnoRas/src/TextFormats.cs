/*
 * Shared settings: a number format that uses a period as the decimal separator, and UTF-8 as the
 * default encoding.
 */
using System;
using System.Globalization;
using System.Text;

internal static class TextFormats
{
	public static readonly IFormatProvider NumberFormat = new NumberFormatInfo
	{
		NumberDecimalSeparator = "."
	};

	internal static readonly Encoding DefaultEncoding = Encoding.UTF8;
}
