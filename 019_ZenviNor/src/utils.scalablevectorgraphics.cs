/*
 * Turns values into text literals: booleans as CDATA blocks, chars and strings escaped inside a
 * quote, and numbers in the invariant culture with a decimal point added to plain integral text.
 * Floats and doubles share ApplyFloatFormat, which passes finite values through. For NaN or
 * infinity it returns, by mode, the text unchanged, a CDATA or resource string, or the text
 * wrapped in the quote character. A settings factory sits in a static field with a getter and a
 * setter.
 */
using System;
using System.Globalization;

internal static class LiteralFormatter
{
    private static Func<ExportState> settingsFactory;

    public static readonly string TrueText = "<![CDATA[1]]>";

    public static readonly string FalseText = "<![CDATA[0]]>";

    public static readonly string InfinityText = "<![CDATA[NaN]]>";

    public static readonly string ScalarTextOne = "<![CDATA[]]>";

    public static readonly string ScalarTextTwo = "cannot be empty and should be the following: ";

    public static readonly string ScalarTextThree = "litteral";

    public static readonly string ScalarTextFour = "quoteChar";

    public static Func<ExportState> GetSettingsFactory() => settingsFactory;

    public static void SetSettingsFactory(Func<ExportState> factory)
    {
        settingsFactory = factory;
    }

    public static string FormatBool(bool value)
    {
        if (!value)
        {
            return FalseText;
        }

        return TrueText;
    }

    public static string FormatChar(char value)
    {
        return QuoteString(char.ToString(value));
    }

    internal static string FormatFloat(float value, FloatFormatMode mode, char quoteChar, bool nullable)
    {
        // "R" with the invariant culture keeps '.' as the separator. Integral results gain ".0",
        // so 3 becomes "3.0".
        string text = EnsureDecimalPoint(value, value.ToString("R", CultureInfo.InvariantCulture));
        return ApplyFloatFormat(value, text, mode, quoteChar, nullable);
    }

    internal static string FormatDouble(double value, FloatFormatMode mode, char quoteChar, bool nullable)
    {
        // G15 keeps 15 significant digits, so 0.1 prints as "0.1", while 1e20 prints as "1E+20"
        // and, having an exponent, gets no ".0".
        string text = EnsureDecimalPoint(value, value.ToString("G15", CultureInfo.InvariantCulture));
        return ApplyFloatFormat(value, text, mode, quoteChar, nullable);
    }

    private static string ApplyFloatFormat(double value, string text, FloatFormatMode mode, char quoteChar, bool nullable)
    {
        if (mode == FloatFormatMode.Symbol || (!double.IsInfinity(value) && !double.IsNaN(value)))
        {
            return text;
        }

        if (mode == FloatFormatMode.DefaultValue)
        {
            if (nullable)
            {
                return InfinityText;
            }

            return ResourceStrings2.GetString(-923320000);
        }

        // Any other mode wraps the raw text in the quote, so NaN with a single quote becomes
        // 'NaN'.
        return quoteChar + text + quoteChar;
    }

    private static string EnsureDecimalPoint(double value, string text)
    {
        if (double.IsNaN(value) || double.IsInfinity(value) || text.IndexOf('.') != -1 || text.IndexOf('E') != -1 || text.IndexOf('e') != -1)
        {
            return text;
        }

        return text + ".0";
    }

    private static string EnsureDecimalPoint(string text)
    {
        // Decimal text has no exponent form, so only a missing '.' matters: 5m becomes "5.0",
        // while 5.00m stays "5.00".
        if (text.IndexOf('.') == -1)
        {
            return text + ".0";
        }

        return text;
    }

    public static string FormatDecimal(decimal value)
    {
        return EnsureDecimalPoint(value.ToString(null, CultureInfo.InvariantCulture));
    }

    public static string QuoteString(string value)
    {
        return QuoteWithDelimiter(value, '"');
    }

    public static string QuoteWithDelimiter(string value, char quoteChar)
    {
        return EscapeString(value, quoteChar, EscapeMode.Default);
    }

    public static string EscapeString(string value, char quoteChar, EscapeMode mode)
    {
        // Only double and single quotes are accepted; any other character throws before escaping
        // starts.
        if (quoteChar != '"' && quoteChar != '\'')
        {
            throw new ArgumentException(nameof(quoteChar), "quote");
        }

        return StepStringCodec.EscapeString(value, quoteChar, true, mode);
    }
}
