/*
 * Shared formatting objects: a culture-independent number format whose decimal separator comes
 * from the string table, and UTF-8 encoding.
 */
using System;
using System.Globalization;
using System.Text;

internal static class FormatSettings
{
	public static readonly IFormatProvider NumberFormat = new NumberFormatInfo
	{
		NumberDecimalSeparator = StringTable.Lookup(678439653)
	};

	internal static readonly Encoding Utf8Encoding = Encoding.UTF8;
}
