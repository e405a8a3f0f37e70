/*
 * Holds a pair of floats parsed from text and applies them to a document body. IndexOf parses the
 * pair, Accept applies it, and ToString renders "MinimumValue" followed by the two values, a comma
 * between them and a semicolon at the end. Both values start at the sentinel -1.0737418E+09, which
 * marks them as unset.
 */
using System.Text;

internal sealed class FloatPairStyle : NumericFormatBase
{
    private float firstValue = -1.0737418E+09f;

    private float secondValue = -1.0737418E+09f;

    /// <inheritdoc />
    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return "MinimumValue";
    }

    public float GetFirstValue()
    {
        return firstValue;
    }

    public void SetFirstValue(float value)
    {
        firstValue = value;
    }

    public float GetSecondValue()
    {
        return secondValue;
    }

    public void SetSecondValue(float value)
    {
        secondValue = value;
    }

    /// <inheritdoc />
    public override int IndexOf(string value)
    {
        // The first two characters are skipped before tokenizing. Input of two characters or fewer
        // leaves both values unchanged, and the method returns 0 in every case.
        if (value.Length > 2)
        {
            StringTokenizer cssReader = new StringTokenizer(value.Substring(2), ResourceStrings2.GetString(-922801540));
            firstValue = float.Parse(cssReader.NextToken(), NumericFormatBase.DefaultFormat);
            secondValue = float.Parse(cssReader.NextToken(), NumericFormatBase.DefaultFormat);
        }

        return 0;
    }

    /// <inheritdoc />
    public override void Accept(IDocumentState display)
    {
        // Both values must be above the sentinel. If either is still at -1.0737418E+09 or below,
        // nothing is applied.
        if (firstValue > -1.0737418E+09f && secondValue > -1.0737418E+09f)
        {
            display.GetBody().__ndb3ee40da5e86ded13e53555(firstValue, secondValue, false, false);
        }
    }

    /// <inheritdoc />
    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder("MinimumValue");
        stringBuilder.Append(FormatSingle(firstValue, null));
        stringBuilder.Append(',');
        stringBuilder.Append(FormatSingle(secondValue, null));
        stringBuilder.Append(';');
        return stringBuilder.ToString();
    }
}
