/*
 * Holds a pair of floats that is parsed from a text token, written back in the same textual form
 * and handed to the document body on Accept. IndexOf skips the token's first two characters,
 * splits the rest with a resource separator and fills the first value and, when a second token
 * exists, the second. ToString emits the name string, the first value, the second only when it is
 * above -1, and a closing semicolon.
 */
using System.Text;

internal sealed class FloatPairValue : NumericFormatBase
{
    private float firstValue = -1.0737418E+09f;
    /// <summary>
    /// -1 marks the second value as absent, so ToString leaves it out unless parsing or
    /// SetSecondValue puts a larger value here.
    /// </summary>
    private float secondValue = -1f;

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName() => ResourceStrings2.GetString(-922801171);

    public float GetFirstValue() => firstValue;

    public void SetFirstValue(float value) => firstValue = value;

    public float GetSecondValue() => secondValue;

    public void SetSecondValue(float value) => secondValue = value;

    public override int IndexOf(string val)
    {
        if (val.Length > 2)
        {
            StringTokenizer charArrayTokenizer = new StringTokenizer(val.Substring(2), ResourceStrings2.GetString(-922801540));
            // Tokens beyond the second are ignored; a token that is not a float makes float.Parse
            // throw before any value is changed by it.
            firstValue = float.Parse(charArrayTokenizer.NextToken(), NumericFormatBase.DefaultFormat);
            if (charArrayTokenizer.HasMoreTokens())
                secondValue = float.Parse(charArrayTokenizer.NextToken(), NumericFormatBase.DefaultFormat);
        }
        // Returns 0 whatever the input; a token of two characters or fewer leaves both values as
        // they were.
        return 0;
    }

    public override void Accept(IDocumentState o)
    {
        o.GetBody().ApplyValues(firstValue, secondValue);
    }

    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder(ResourceStrings2.GetString(-922801171));
        stringBuilder.Append(FormatSingle(firstValue, null));
        if (secondValue > -1f)
        {
            stringBuilder.Append(',');
            stringBuilder.Append(FormatSingle(secondValue, null));
        }
        stringBuilder.Append(';');
        return stringBuilder.ToString();
    }
}
