using System;

/// <summary>
/// Maps the two GradientDirection values to and from their names; parsing ignores case.
/// </summary>
internal sealed class GradientDirectionConverter : EnumConverterBase<GradientDirection>
{
    /// <summary>
    /// Converts the specified value to its string representation
    /// </summary>
    /// <param name="value">The value to represent as a string</param>
    /// <returns>The string representation of the specified value</returns>
    public override string Encode(GradientDirection value)
    {
        switch (value)
        {
            case GradientDirection.QuotationMarks: return "QuotationMarks";
            case GradientDirection.Plus: return "Plus";
        }

        throw new ArgumentException("Unknown AsposeImportFileTypes");
    }

    /// <summary>
    /// Converts the string representation value of a number to an equivalent enumerated object.
    /// </summary>
    /// <param name="strValue">String value</param>
    /// <param name="outputValue">The value.</param>
    /// <returns>
    /// 	<c>true</c> if str value is valid; otherwise, <c>false</c>.
    /// </returns>
    public override bool TryParse(string strValue, out GradientDirection outputValue)
    {
        // Unmatched or null input returns false, so callers can use the result to test validity.
        switch ((strValue ?? string.Empty).ToLower())
        {
            case "quotationmarks": 
                outputValue = GradientDirection.QuotationMarks;
                return true;
            case "plus": 
                outputValue = GradientDirection.Plus;
                return true;
        }

        outputValue = default(GradientDirection);
        return false;
    }
}
