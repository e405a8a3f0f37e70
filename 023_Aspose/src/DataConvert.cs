using System;
using System.Globalization;

/// <summary>
/// Utility methods for converting between text and dates, numbers and booleans.
/// </summary>
internal static class DataConvert
{
	public static string FormatDateIso(DateTime date)
	{
		return date.ToString(ResourceStrings.GetString(-1405741323), CultureInfo.InvariantCulture);
	}

	public static string FormatDateAlt(DateTime date)
	{
		return date.ToString(ResourceStrings.GetString(-1405741560), CultureInfo.InvariantCulture);
	}

	public static string FormatDateCompact(DateTime date)
	{
		return date.ToString(ResourceStrings.GetString(-1405741522), CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Parses a date using the invariant culture and adjusts it to UTC.
	/// </summary>
	public static DateTime ParseDate(string date)
	{
		return Parse(date, CultureInfo.InvariantCulture);
	}

	public static string FormatTimeNoColon(DateTime date)
	{
		string d = date.ToString(ResourceStrings.GetString(-1405741512), DateTimeFormatInfo.InvariantInfo);
		// Removes only the last colon in the formatted text, so earlier colons stay; a result
		// without a colon makes LastIndexOf return -1 and Remove throw.
		return d.Remove(d.LastIndexOf(':'), 1);
	}

	public static DateTime ParseDateExact(string date)
	{
		// Uses the same format string as FormatTimeNoColon, which is not the text that method
		// returns once the colon is gone.
		return DateTime.ParseExact(date, ResourceStrings.GetString(-1405741512), DateTimeFormatInfo.InvariantInfo);
	}

	public static string IntToText(int date)
	{
		return IntToInvariant(date);
	}

	/// <summary>
	/// Parse a string to an int, going through a double.
	/// </summary>
	public static int ParseIntLenient(string data)
	{
		// Input that cannot be parsed becomes 0 here, never int.MinValue, unlike
		// ParseIntegerOrMin.
		return DataUtils.TruncateToInt(ParseDoubleOrZero(data));
	}

	/// <summary>
	/// Parse a string to a double
	/// </summary>
	/// <param name="data">A string to parse</param>
	/// <returns>A double that represents the parsed string, or 0 if it cannot be parsed.</returns>
	public static double ParseDoubleOrZero(string data)
	{
		double val = ParseDoubleOrNaN(data);

		// NaN is the failure marker from ParseDoubleOrNaN, so unparsable text and a literal "NaN"
		// both give 0.
		if (!double.IsNaN(val))
			return val;
		else
			return 0;
	}

	/// <summary>
	/// Parse a double from a string.  Uses
	/// Invariant numeric format regardless of culture 
	/// </summary>
	public static double ParseDoubleOrNaN(string source)
	{
		double parsed;

		if (double.TryParse(source, NumberStyles.Float, CultureInfo.InvariantCulture, out parsed))
			return parsed;
		else
			return double.NaN;
	}

	/// <summary>
	/// Parse a double from a string using the current culture numeric format.
	/// </summary>
	public static double ParseDoubleCurrentCulture(string source)
	{
		double parsed;

		if (double.TryParse(source, NumberStyles.Float, CultureInfo.CurrentCulture, out parsed))
			return parsed;
		else
			return double.NaN;
	}

	/// <summary>
	/// Checks whether a string is a plain number without sign, separators or spaces.
	/// Uses Invariant numeric format regardless of culture
	/// </summary>
	public static bool IsPlainNumber(string source)
	{
		double parsed;

		// NumberStyles.None allows digits only, so "-1", "1.5", " 1" and "1,000" are all rejected.
		return double.TryParse(source, NumberStyles.None, CultureInfo.InvariantCulture, out parsed);
	}

	/// <summary>
	/// Parse an integer from a string.  This method uses the Invariant numeric
	/// format regardless of culture
	/// </summary>
	/// <returns>The parsed value, or int.MinValue if it cannot be parsed</returns>
	public static int ParseIntegerOrMin(string source)
	{
		double parsed;

		// Parsing into a double lets integer text beyond the int range still succeed before
		// truncation.
		if (double.TryParse(source, NumberStyles.Integer, CultureInfo.InvariantCulture, out parsed))
			return DataUtils.TruncateToInt(parsed);
		else
			return int.MinValue;
	}

	public static bool TryParseHex (string s, out int result)
	{
		result = 0;
		// The prefix is stripped only when text follows it; a bare prefix returns false.
		if (s.StartsWith (ResourceStrings.GetString(-1405741472)) || s.StartsWith (ResourceStrings.GetString(-1405741463))) {
			if (s.Length < 3) {
				return false;
			}

			s = s.Substring (2);
		}

		long v;
		// Parsing as long accepts up to 16 hex digits, and the cast to int keeps only the low 32
		// bits, so "1FFFFFFFF" gives -1.
		if (!long.TryParse (s, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out v))
			return false;

		result = (int) v;
		return true;
	}

	/// <summary>
	/// Find and parse the first integer encountered in the given string
	/// </summary>
	/// <remarks>This will trim the end of the string until a number is found</remarks>
	/// <returns>The integer encountered if any, and int.MinValue otherwise</returns>
	public static int ParseLeadingInt (string source)
	{
		int result = int.MinValue;

		// Drops one trailing character per pass, so "12ab" tries "12ab", "12a", then "12" and
		// returns 12; an empty string returns int.MinValue at once.
		while (source.Length > 0) {
			// Only the tail is trimmed, so text that starts with a non-digit never parses.
			result = ParseIntegerOrMin (source);
			// A string that really holds int.MinValue cannot be told apart from failure and keeps
			// being trimmed.
			if (result != int.MinValue)
				break;

			source = source.Substring (0, source.Length - 1);
		}

		return result;
	}

	/// <summary>
	/// Parse a double representing currency from a string, using 
	/// the current culture numeric format.
	/// </summary>
	public static double ParseCurrency (string source)
	{
		double parsed;

		if (double.TryParse(source, NumberStyles.Currency, CultureInfo.CurrentCulture, out parsed))
			return parsed;
		else
			return double.NaN;
	}

	/// <summary>
	/// Parses a date from a string using the current culture.
	/// </summary>
	public static DateTime ParseLocalDate (string source)
	{
		return Parse(source, CultureInfo.CurrentCulture);
	}

	/// <summary>
	/// Parses a date from a string with the passed culture
	/// and adjusts the time stamp to reflect UTC
	/// </summary>
	/// <returns>The parsed date, or DateTime.MinValue if it cannot be parsed</returns>
	private static DateTime Parse (string source, CultureInfo provider)
	{
		DateTime date;
		// AdjustToUniversal converts a parsed time with an offset or zone to UTC; failure gives
		// DateTime.MinValue, not an exception.
		if (!DateTime.TryParse (source, provider, DateTimeStyles.AdjustToUniversal, out date))
			return DateTime.MinValue;
		else
			return date;
	}

	public static int ParseIntStrict(string source)
	{
		return int.Parse(source, NumberStyles.Integer, CultureInfo.InvariantCulture);
	}

	public static long ParseLong(string source)
	{
		return long.Parse(source, NumberStyles.Integer, CultureInfo.InvariantCulture);
	}

	public static int ParseHex(string source)
	{
		return int.Parse(source, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
	}

	public static int ParseHexOrMin(string source)
	{
		int parsed;

		if (int.TryParse(source, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out parsed))
			return parsed;
		else
			return int.MinValue;
	}

	public static bool ParseBool(string source)
	{
		// Throws on anything bool.Parse rejects, including null.
		return bool.Parse(source);
	}

	public static string BoolToText(bool source)
	{
		if (!source)
		{
			return ResourceStrings.GetString(-1405741442);
		}
		else
		{
			return ResourceStrings.GetString(-1405741182);
		}
	}

	/// <summary>
	/// Converts an integer to a string using the invariant culture
	/// </summary>
	public static string IntToInvariant (int source)
	{
		return source.ToString (CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Converts a long integer to a string using the invariant culture
	/// </summary>
	public static string LongToInvariant (long source)
	{
		return source.ToString (CultureInfo.InvariantCulture);
	}

	public static string FormatIntCode (int source)
	{
		return source.ToString (ResourceStrings.GetString(-1405741175), CultureInfo.InvariantCulture);
	}

	public static string FormatIntAltT (int source)
	{
		return source.ToString (ResourceStrings.GetString(-1405741154), CultureInfo.InvariantCulture);
	}

	public static string FormatIntAltN (int source)
	{
		return source.ToString (ResourceStrings.GetString(-1405741145), CultureInfo.InvariantCulture);
	}

	public static string FormatIntAltB (int source)
	{
		return source.ToString (ResourceStrings.GetString(-1405741140), CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Converts an integer to a string using invariant culture, or an empty string for zero
	/// </summary>
	public static string IntToTextOrEmpty(int source)
	{
		// Zero maps to an empty string so callers can leave the value out.
		if (source != 0)
		{
			return IntToInvariant(source);
		}
		else
		{
			return string.Empty;
		}
	}

	public static string FormatIntAltM( int source )
	{
		return source.ToString(ResourceStrings.GetString(-1405730988), CultureInfo.InvariantCulture);
	}

	public static string FormatIntAltO(int source)
	{
		return source.ToString(ResourceStrings.GetString(-1405732476), CultureInfo.InvariantCulture);
	}

	public static string FormatIntAltU(int source)
	{
		return source.ToString(ResourceStrings.GetString(-1405741134), CultureInfo.InvariantCulture);
	}

	public static string FormatIntAltG( int source)
	{
		return source.ToString(ResourceStrings.GetString(-1405741125), CultureInfo.InvariantCulture);
	}

	public static string FormatIntAltE(int source)
	{
		return source.ToString(ResourceStrings.GetString(-1405741120), CultureInfo.InvariantCulture);
	}

	public static string FormatIntAltNUpper (int number)
	{
		return number.ToString(ResourceStrings.GetString(-1405741111), CultureInfo.InvariantCulture);
	}

	public static string FormatIntAltY(int source)
	{
		return source.ToString(ResourceStrings.GetString(-1405738026), CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Converts a double to a string using the invariant culture
	/// </summary>
	public static string DoubleToInvariant (double source)
	{
		return source.ToString( CultureInfo.InvariantCulture);
	}

	public static string FormatDoubleAltV (double source)
	{
		return source.ToString(ResourceStrings.GetString(-1405741090), CultureInfo.InvariantCulture);
	}

	public static string FormatDoubleAltC (double source)
	{
		return source.ToString(ResourceStrings.GetString(-1405741078), CultureInfo.InvariantCulture);
	}

	public static string FormatDoubleAltT (double source)
	{
		return source.ToString(ResourceStrings.GetString(-1405741071), CultureInfo.InvariantCulture);
	}

	public static string FloatToInvariant(float source)
	{
		// Widening to double before formatting applies the double format to the float value.
		return ((double)source).ToString (ResourceStrings.GetString(-1405741297), CultureInfo.InvariantCulture);
	}

	public static string FormatFloatAltV(float source)
	{
		return ((double)source).ToString (ResourceStrings.GetString(-1405741071), CultureInfo.InvariantCulture);
	}

	public static string FormatFloatAltC(float source)
	{
		return ((double)source).ToString (ResourceStrings.GetString(-1405741284), CultureInfo.InvariantCulture);
	}

	public static string FormatDoubleWithFlags(double source, bool useRedundant, bool useD099)
	{
		string format;
		if (useRedundant)
		{
			format = ResourceStrings.GetString(-1405732636);
		}
		else if (useD099)
		{
			format = ResourceStrings.GetString(-1405741271);
		}
		else
		{
			format = ResourceStrings.GetString(-1405741243);
		}

		// These patterns format with the current culture, unlike the invariant formatters above.
		return source.ToString(format, CultureInfo.CurrentCulture);
	}

	public static string FormatDoubleWithPattern(double source, string excelFormat, bool use1904)
	{
		// The pattern is rewritten to invariant symbols first, so that ToString with the current
		// culture reads it correctly.
		string format = ConvertSubformat(excelFormat);

		// The replacement happens only when the first marker is present, the second is absent and
		// use1904 is false.
		if (format.IndexOf(ResourceStrings.GetString(-1405741227)) >= 0 && format.IndexOf(ResourceStrings.GetString(-1405741219)) < 0 && !use1904)
		{
			format = format.Replace(ResourceStrings.GetString(-1405741227), ResourceStrings.GetString(-1405741219));
		}

		return source.ToString(format, CultureInfo.CurrentCulture);
	}

	/// <summary>
	/// Replaces the current culture's separators and symbols with
	/// their invariant format characters
	/// </summary>
	private static string ConvertSubformat(string source)
	{
		NumberFormatInfo info = NumberFormatInfo.CurrentInfo;
		System.Text.StringBuilder builder = new System.Text.StringBuilder();
		int i = 0;

		while(i < source.Length)
		{
			// Separators are checked before symbols, and each match consumes its full length so
			// multi-character separators map to a single character.
			if (IsEqual(source, i, info.NumberDecimalSeparator))
			{
				builder.Append('.');
				i += info.NumberDecimalSeparator.Length;
			}
			else if (IsEqual(source, i, info.NumberGroupSeparator))
			{
				builder.Append(',');
				i += info.NumberGroupSeparator.Length;
			}
			else if (IsEqual(source, i, info.PercentSymbol))
			{
				builder.Append('%');
				i += info.PercentSymbol.Length;
			}
			else if (IsEqual(source, i, info.PerMilleSymbol))
			{
				builder.Append('‰');
				i += info.PerMilleSymbol.Length;
			}
			else
			{
				builder.Append(source[i]);
				i++;
			}
		}

		return builder.ToString();
	}

	private static bool IsEqual (string source, int offset, string operand)
	{
		// Compares operand.Length characters of source starting at offset against the whole
		// operand.
		return StringHelpers.RegionEquals (source, offset, operand, 0, operand.Length);
	}

	/// <summary>
	/// Get the short date format for the current culture
	/// </summary>
	public static string GetShortDatePattern()
	{
		return DateTimeFormatInfo.CurrentInfo.ShortDatePattern;
	}

	public static string GetShortTimePattern()
	{
		return DateTimeFormatInfo.CurrentInfo.ShortTimePattern.Replace(ResourceStrings.GetString(-1405741213), ResourceStrings.GetString(-1405741208));
	}

	public static char GetDecimalSeparator()
	{
		string sep = System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
		// An empty separator falls back to '.'; otherwise only its first character is returned.
		if (!DataUtils.HasText(sep))
		{
			return '.';
		}
		else
		{
			return sep[0];
		}
	}

	public static char GetGroupSeparator()
	{
		string sep = System.Globalization.NumberFormatInfo.CurrentInfo.NumberGroupSeparator;
		// An empty group separator falls back to ','; longer separators are cut to their first
		// character.
		if (!DataUtils.HasText(sep))
		{
			return ',';
		}
		else
		{
			return sep[0];
		}
	}

	public static string GetCurrencySymbol()
	{
		return System.Globalization.NumberFormatInfo.CurrentInfo.CurrencySymbol;
	}
}
