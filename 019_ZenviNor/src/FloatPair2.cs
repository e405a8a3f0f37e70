/*
 * Holds a pair of floats that are parsed from text, applied as a canvas scale and written back as
 * text. IndexOf fills the pair, Accept passes it to the document body's ScaleCanvas, and ToString
 * rebuilds a resource-string prefix, the values and a semicolon.
 */
using System.Text;

internal sealed class FloatPair2 : NumericFormatBase
{
    /// <summary>
    /// Both coordinates start at the same fixed negative value until IndexOf or a setter replaces
    /// them.
    /// </summary>
    private float x = -1.0737418e+09f;

    private float y = -1.0737418e+09f;

    public FloatPair2()
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return ResourceStrings2.GetString(-923319584);
    }

    public float GetX()
    {
        float result = x;
        return result;
    }

    public void SetX(float newValue)
    {
        x = newValue;
    }

    public float GetY()
    {
        float result = y;
        return result;
    }

    public void SetY(float newValue)
    {
        y = newValue;
    }

    public override int IndexOf(string text)
    {
        // Text of two characters or fewer leaves x and y unchanged; longer text drops its first
        // two characters and splits the rest on a resource-string delimiter, and float.Parse
        // throws on a token that is not a number.
        if (text.Length > 2)
        {
            StringTokenizer tokenizer = new StringTokenizer(text.Substring(2), ResourceStrings2.GetString(-922801540));
            x = float.Parse(tokenizer.NextToken(), NumericFormatBase.DefaultFormat);
            y = float.Parse(tokenizer.NextToken(), NumericFormatBase.DefaultFormat);
        }

        // Returns 0 whether or not anything was parsed.
        return 0;
    }

    public override void Accept(IDocumentState state)
    {
        if (IsEnabled)
        {
            state.GetBody().ScaleCanvas(x, y);
        }
        else
        {
            // When disabled, the canvas is still scaled, but by zero.
            state.GetBody().ScaleCanvas(0.0f, 0.0f);
        }
    }

    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder(ResourceStrings2.GetString(-923319584));
        // When disabled, only the prefix and ';' are written.
        if (IsEnabled)
        {
            stringBuilder.Append(FormatSingle(x, null));
            stringBuilder.Append(',');
            stringBuilder.Append(FormatSingle(y, null));
        }

        stringBuilder.Append(';');
        return stringBuilder.ToString();
    }
}
