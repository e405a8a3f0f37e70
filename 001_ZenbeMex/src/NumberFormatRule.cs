/// <summary>
/// Holds a prefix, a suffix and a start value for a number format, and can find a converted
/// counterpart of itself through a fixed, ordered table of conversion rules. The three fields are
/// plain get/set pairs with no validation, so callers set them before calling FindConversion.
/// FindConversion passes the whole instance to each rule in turn and returns the first non-null
/// result.
/// </summary>
internal sealed class NumberFormatRule : CertNode
{
    private string prefix;
    private string suffix;
    private int startValue;

    /// <summary>
    /// Sixteen rules in four groups. Each group pairs Roman-to-letter with letter-to-Roman for
    /// lowercase and uppercase, and each letter-to-Roman entry repeats its partner's two numbers in
    /// swapped order, e.g. (100, 3) then (3, 100). Table order sets the search priority in
    /// FindConversion.
    /// </summary>
    private readonly static System.Collections.Generic.IReadOnlyList<ConversionRule> Conversions = new ConversionRule[]
    {
            new ConversionRule(ZenbeMex.NumberStyle.LowercaseRoman, ZenbeMex.NumberStyle.LowercaseLetter, 100, 3),
            new ConversionRule(ZenbeMex.NumberStyle.UppercaseRoman, ZenbeMex.NumberStyle.UppercaseLetter, 100, 3),
            new ConversionRule(ZenbeMex.NumberStyle.LowercaseLetter, ZenbeMex.NumberStyle.LowercaseRoman, 3, 100),
            new ConversionRule(ZenbeMex.NumberStyle.UppercaseLetter, ZenbeMex.NumberStyle.UppercaseRoman, 3, 100),
            new ConversionRule(ZenbeMex.NumberStyle.LowercaseRoman, ZenbeMex.NumberStyle.LowercaseLetter, 500, 4),
            new ConversionRule(ZenbeMex.NumberStyle.UppercaseRoman, ZenbeMex.NumberStyle.UppercaseLetter, 500, 4),
            new ConversionRule(ZenbeMex.NumberStyle.LowercaseLetter, ZenbeMex.NumberStyle.LowercaseRoman, 4, 500),
            new ConversionRule(ZenbeMex.NumberStyle.UppercaseLetter, ZenbeMex.NumberStyle.UppercaseRoman, 4, 500),
            new ConversionRule(ZenbeMex.NumberStyle.LowercaseRoman, ZenbeMex.NumberStyle.LowercaseLetter, 1, 9),
            new ConversionRule(ZenbeMex.NumberStyle.UppercaseRoman, ZenbeMex.NumberStyle.UppercaseLetter, 1, 9),
            new ConversionRule(ZenbeMex.NumberStyle.LowercaseLetter, ZenbeMex.NumberStyle.LowercaseRoman, 9, 1),
            new ConversionRule(ZenbeMex.NumberStyle.UppercaseLetter, ZenbeMex.NumberStyle.UppercaseRoman, 9, 1),
            new ConversionRule(ZenbeMex.NumberStyle.LowercaseRoman, ZenbeMex.NumberStyle.LowercaseLetter, 50, 12),
            new ConversionRule(ZenbeMex.NumberStyle.UppercaseRoman, ZenbeMex.NumberStyle.UppercaseLetter, 50, 12),
            new ConversionRule(ZenbeMex.NumberStyle.LowercaseLetter, ZenbeMex.NumberStyle.LowercaseRoman, 12, 50),
            new ConversionRule(ZenbeMex.NumberStyle.UppercaseLetter, ZenbeMex.NumberStyle.UppercaseRoman, 12, 50)
    };

    public override InternalStep Kind() { return InternalStep.Ellipse; }

    public string GetPrefix() { return prefix; }

    public void SetPrefix(string value) { prefix = value; }

    public string GetSuffix() { return suffix; }

    public void SetSuffix(string value) { suffix = value; }

    public int GetStartValue() { return startValue; }

    public void SetStartValue(int value) { startValue = value; }

    public NumberFormatRule FindConversion()
    {
        NumberFormatRule geometry = null;

        // The body is empty and all work happens in the iterator clause. With i = 0 the condition
        // passes, then rule 0 is applied and i becomes 1, and so on. The loop stops at the first
        // non-null result or after rule 15, so the method returns null only when every rule
        // returns null.
        for (int i = 0; i < Conversions.Count && (geometry == null); geometry = Conversions[i].Apply(this), i++)
        {
        }

        return geometry;
    }
}
