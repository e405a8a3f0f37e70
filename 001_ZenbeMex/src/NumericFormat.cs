using System;
using ZenbeMex.Fields;

/// <summary>
/// Represents a double value.
/// </summary>
internal sealed class NumericFormat : FieldValueBase
{
    // True if the value contains a thousand separator.
    private bool useGrouping;

    // True if the value is expressed as a percentage value.
    private bool usePercent;

    // True if the sign was explicitly specified.
    private bool prefixSign;

    // Maximum number of decimal places the value was specified with.
    private int precision;

    private readonly bool hasLiteralText;
    private readonly double numberValue;

    internal NumericFormat(double value)
    {
        numberValue = value;
        String s = FormatHelper.FormatDoubleInvariant(value);
        int i = s.IndexOf('.');

        // Precision counts the digits after '.' in the invariant text: 2.5 gives 1, and 3 gives 0.
        SetPrecision(i != -1 ? s.Substring(i + 1).Length : 0);
    }

    private NumericFormat(double value, bool isThousandSeparatorDetected, bool isPercentageFormatDetected,
        int decimalPlacesCount, bool isSignExtensionFormatDetected)
    {
        numberValue = value;
        SetUseGrouping(isThousandSeparatorDetected);
        SetUsePercent(isPercentageFormatDetected);
        SetPrecision(decimalPlacesCount);
        hasLiteralText = isSignExtensionFormatDetected;
    }

    /// <summary>
    /// These symbols are stripped only when the culture's own symbol is absent, and a match on them
    /// does not set the sign-extension flag.
    /// </summary>
    private static readonly string[] CurrencySymbols = {
        StringTable.Get(1247241588),
        StringTable.Get(1247241580),
        StringTable.Get(1247241563),
        StringTable.Get(1247241555),
        StringTable.Get(1247031539),
        StringTable.Get(1247241547),
        StringTable.Get(1247241538),
        StringTable.Get(1247241529),
        StringTable.Get(1247241527),
        StringTable.Get(1247241518)};

    /// <summary>
    /// Creates a value with the specified number and the format of the given value.
    /// </summary>
    /// <param name="value">The value whose format is applied.</param>
    /// <param name="addend">The number of the result.</param>
    /// <returns>The new value.</returns>
    internal static NumericFormat Create(FieldValueBase value, double addend)
    {
        NodeList3 list = new NodeList3();
        list.Add(value);
        return CreateFromList(list, addend);
    }

    /// <summary>
    /// Creates a value with the specified number and the format of the given value.
    /// </summary>
    /// <param name="value">The value whose format is applied.</param>
    /// <param name="addend">The number of the result.</param>
    /// <param name="decimalPlacesCount">Number of decimal places.</param>
    /// <returns>The new value.</returns>
    internal static NumericFormat Create(FieldValueBase value, double addend, int decimalPlacesCount)
    {
        NodeList3 list = new NodeList3();
        list.Add(value);
        return CreateFromList(list, addend, decimalPlacesCount);
    }

    /// <summary>
    /// Creates a value with the specified number and the format of both given values.
    /// </summary>
    /// <param name="value">The first value whose format is applied.</param>
    /// <param name="addend">The second value whose format is applied.</param>
    /// <param name="multiplier">The number of the result.</param>
    /// <returns>The new value.</returns>
    internal static NumericFormat Create(FieldValueBase value, FieldValueBase addend, double multiplier)
    {
        NodeList3 list = new NodeList3();
        list.Add(value);
        list.Add(addend);
        return CreateFromList(list, multiplier);
    }

    /// <summary>
    /// Creates a value with the specified number and the format of both given values.
    /// </summary>
    /// <param name="value">The first value whose format is applied.</param>
    /// <param name="addend">The second value whose format is applied.</param>
    /// <param name="multiplier">The number of the result.</param>
    /// <param name="decimalPlacesCount">Number of decimal places.</param>
    /// <returns>The new value.</returns>
    internal static NumericFormat Create(FieldValueBase value, FieldValueBase addend, double multiplier, int decimalPlacesCount)
    {
        NodeList3 list = new NodeList3();
        list.Add(value);
        list.Add(addend);
        return CreateFromList(list, multiplier, decimalPlacesCount);
    }

    /// <summary>
    /// Creates a value with the specified number and the format of the values in the list.
    /// </summary>
    /// <param name="list">The values whose format is applied.</param>
    /// <param name="multiplier">The number of the result.</param>
    /// <returns>The new value.</returns>
    internal static NumericFormat Create(NodeList3 list, double multiplier)
    {
        return CreateFromList(list, multiplier);
    }

    /// <summary>
    /// Creates a value with the specified number and the format of the values in the list.
    /// </summary>
    /// <param name="list">The values whose format is applied.</param>
    /// <param name="multiplier">The number of the result.</param>
    /// <param name="decimalPlacesCount">Decimal places after decimal point.</param>
    /// <returns>The new value.</returns>
    internal static NumericFormat Create(NodeList3 list, double multiplier, int decimalPlacesCount)
    {
        return CreateFromList(list, multiplier, decimalPlacesCount);
    }

    private static NumericFormat CreateFromList(NodeList3 list, double multiplier)
    {
        return CreateFromList(list, multiplier, -1);
    }

    /// <summary>
    /// -1 keeps the precision derived from the number itself; any value of 0 or more overrides it.
    /// </summary>
    private static NumericFormat CreateFromList(NodeList3 list, double multiplier, int decimalPlacesCount)
    {
        NumericFormat res = new NumericFormat(multiplier);
        if (decimalPlacesCount > -1)
            res.SetPrecision(decimalPlacesCount);
        // Merging only switches flags on, so the result uses grouping, percent or an explicit sign
        // if any source value did. Precision is not merged.
        foreach (FieldValueBase arg in list)
            res.MergeFormat(arg);
        return res;
    }

    private void MergeFormat(FieldValueBase value)
    {
        // Only number-kind values are NumericFormat; the cast below relies on this check. Other
        // kinds are ignored.
        if (value.GetValueKind != ArgKind.Number)
            return;

        NumericFormat casted = (NumericFormat)value;

        if (casted.UseGrouping())
            this.SetUseGrouping(true);

        if (casted.UsePercent())
            this.SetUsePercent(true);

        if (casted.PrefixSign())
            this.SetPrefixSign(true);
    }

    /// <summary>
    /// Creates a double by parsing specified value.
    /// </summary>
    /// <param name="val">The value to parse.</param>
    /// <returns>New instance of the <see cref="NumericFormat"/> class or null.</returns>
    internal static NumericFormat Parse(string val)
    {
        // Null or text-free input gives null, not zero.
        if (!StringHelper.HasText(val))
            return null;

        double doubleValue;
        bool isPercentageFormat;
        int decimalPlacesCount;
        bool isNegative = false;

        // A leading minus is removed before the currency and grouping checks. A lone "-" is left
        // as it is.
        if (val.Length > 1 && val[0] == '-')
        {
            val = val.Substring(1, val.Length - 1);
            isNegative = true;
        }

        int i;
        // Grouping is detected on the text before the currency symbol is stripped.
        bool isThousandSeparatorDetected = !(val.IndexOf(FormatHelper.GroupSeparatorChar()) == -1);
        double multiplier;

        bool isSignExtensionFormatDetected, isNumericStyleDetected;
        val = StripCurrency(val, out isSignExtensionFormatDetected);

        i = val.IndexOf('%');
        isPercentageFormat = i != -1;

        // A percent value is scaled by 0.01, so "15%" gives 0.15.
        multiplier = isPercentageFormat ? 1e-2 : 1d;
        isNumericStyleDetected = EndsWithSymbol(val);
        val = StringHelper.TrimTrailingSymbols(val);

        // Once trailing symbols are trimmed, the text must end exactly where '%' stood, so
        // anything left after it makes the parse fail.
        if (isPercentageFormat && val.Length != i)
            return null;

        decimalPlacesCount = CountDecimalPlaces(val);
        // Two places are added because of the 0.01 scaling: "12.5%" has one place and gives 0.125
        // with three.
        if (isPercentageFormat)
            decimalPlacesCount += 2;
        if (!HasValidGrouping(val)) //Bad thousand placement
            return null;

        doubleValue = FormatHelper.ParseCurrency(val);
        if (double.IsNaN(doubleValue))
        {
            //It can have these forms as well 123.00E2 or 168.0E-25
            doubleValue = FormatHelper.ParseDoubleCurrent(val);
        }

        if (double.IsNaN(doubleValue))
            return null;

        return new NumericFormat(multiplier * (isNegative ? -doubleValue : doubleValue), isSignExtensionFormatDetected, isThousandSeparatorDetected, decimalPlacesCount, isNumericStyleDetected);
    }

    private static bool EndsWithSymbol(string s)
    {
        // Scanning from the end, this returns true if a character other than a digit, whitespace
        // or '%' appears before any digit. "12 kg" gives true; "12 %" gives false.
        for (int i = s.Length - 1; i >= 0; i--)
        {
            char ch = s[i];
            if (char.IsDigit(ch))
                return false;

            if (!(char.IsWhiteSpace(ch) || ch == '%'))
                return true;
        }
        return false;
    }

    private static bool HasValidGrouping(string s)
    {
        int iter, iter1;
        int groupSize = FormatHelper.FirstGroupSize();
        // A culture with no group size accepts separators anywhere.
        if (groupSize == 0)
            return true;

        char ts = FormatHelper.GroupSeparatorChar();
        char ds = FormatHelper.DecimalSeparatorChar();

        iter = s.IndexOf(ts);
        if (iter == -1)
            return true;

        while (true)
        {
            iter1 = s.IndexOf(ts, iter + 1);

            if (iter1 == -1)
                break;

            // Consecutive separators must be exactly one group apart. With a size of 3,
            // "1,234,567" passes and "12,34,5" fails. The digits before the first separator are
            // not checked.
            if (iter1 - iter != groupSize + 1)
                return false;

            iter = iter1;
        }

        int decimalPlaceStart = s.IndexOf(ds);

        if (decimalPlaceStart == -1)
            return true;

        // A group separator after the decimal separator is rejected.
        if (decimalPlaceStart < iter)
            return false;

        // The last group before the decimal separator must also be full: "1,234.5" passes and
        // "1,23.5" fails.
        if (decimalPlaceStart - iter != groupSize + 1)
            return false;

        return true;
    }

    private static int CountDecimalPlaces(string s)
    {
        int iter = s.IndexOf(FormatHelper.DecimalSeparatorChar());
        if (iter == -1)
            return 0;
        // This counts every character after the decimal separator, so "3.140" gives 3.
        return s.Length - iter - 1;
    }

    /// <summary>
    /// Checks the sign extension for the currency symbols;
    /// </summary>
    private static string StripCurrency(string val, out bool isSignExtensionFormatDetected)
    {
        // A match on the culture's own symbol sets the sign-extension flag.
        val = FormatHelper.StripCurrencyMarkers(val);

        string sign = FormatHelper.CurrencySymbol();
        string s = StringHelper.RemoveAffix(val, sign);
        if (s != val)
        {
            isSignExtensionFormatDetected = true;
            return s;
        }

        isSignExtensionFormatDetected = false;

        foreach (string cur in CurrencySymbols)
        {
            s = StringHelper.RemoveAffix(val, cur);
            if (s != val)
                return s;

        }
        return val; // could not find currency symbol
    }

    internal static FieldResult FormatValue(double value, TextContent argument, Field field)
    {
        FieldOptions options = field.GetDocument().FieldOptions;

        NumberFlags culture = options.GetNumberFlags();
        IFieldResultFormatter ResultFormatter = options.ResultFormatter;

        // A custom formatter takes precedence; a null result falls back to the built-in
        // formatting.
        if (ResultFormatter != null)
        {
            string txt = ResultFormatter.FormatNumeric(value, argument.GetText());
            if (txt != null)
                return new FieldResult(TextContent.FromString(txt), false);
        }

        PatternText text = FormatHelper.ApplyNumberFlags(value, (PatternText)argument, culture, (PatternContext)NumberPatterns.Default);
        bool isLocaleSensitive = FlagTests.IsLocaleSensitive(culture);
        // The second argument is true only when the culture flags are not locale-sensitive.
        return new FieldResult(text, !isLocaleSensitive);
    }

    /// <summary>
    /// Evaluates the current value.
    /// </summary>
    /// <param name="argument">The argument.</param>
    /// <param name="field">The field that is calculated.</param>
    /// <returns>
    /// The data representation of the value
    /// </returns>
    internal override FieldResult EvaluateField(TextContent argument, Field field)
    {
        return FormatValue(numberValue, argument, field);
    }

    /// <summary>
    /// Tries to parse text as a decimal value.
    /// </summary>
    internal override bool TryGetNumber(out double result)
    {
        // This always succeeds, because the value is already a number.
        result = numberValue;
        return true;
    }

    /// <summary>
    /// Returns a value converted to double.
    /// </summary>
    internal override double GetNumber
    {
        get { return numberValue; }
    }

    /// <summary>
    /// Evaluates to true if the value is non-zero.
    /// </summary>
    internal override bool GetBoolean
    {
        // NaN is not equal to 0, so a NaN value counts as true.
        get { return numberValue != 0; }
    }

    /// <summary>
    /// Returns string representation of the value.
    /// </summary>
    internal override string GetText
    {
        get
        {
            return FormatHelper.FormatNumberWithPattern(numberValue, UseGrouping(), UsePercent(), Precision(), PrefixSign());
        }
    }

    internal override ArgKind GetValueKind
    {
        get { return ArgKind.Number; }
    }

    internal bool UseGrouping()
    {
        return useGrouping;
    }

    private void SetUseGrouping(bool value)
    {
        useGrouping = value;
    }

    internal bool UsePercent()
    {
        return usePercent;
    }

    private void SetUsePercent(bool value)
    {
        usePercent = value;
    }

    internal bool PrefixSign()
    {
        return prefixSign;
    }

    internal void SetPrefixSign(bool value)
    {
        prefixSign = value;
    }

    internal int Precision()
    {
        return precision;
    }

    private void SetPrecision(int value)
    {
        precision = value;
    }

    internal bool HasLiteralTextFlag()
    {
        return hasLiteralText;
    }
}
