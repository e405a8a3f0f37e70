/*
 * Stores minX and minY, fills them from command text, applies them to a document body and writes
 * them back out. IndexOf parses both values and enables the command; Accept passes them to the
 * body only when enabled and calls the body's other method otherwise; ToString emits the name, the
 * values only when enabled, and a closing semicolon.
 */
using System.Text;

internal sealed class PlotWindowCommand : NumericFormatBase
{
    /// <summary>
    /// The initial -32769 stays until IndexOf parses a value or a setter replaces it, and ToString
    /// leaves it out while disabled.
    /// </summary>
    private float minX = -32769;
    private float minY = -32769;

    public PlotWindowCommand()
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return ResourceStrings2.GetString(-922801355);
    }

    public float GetMinX()
    {
        return minX;
    }

    public void SetMinX(float value)
    {
        minX = value;
    }

    public float GetMinY()
    {
        return minY;
    }

    public void SetMinY(float value)
    {
        minY = value;
    }

    public override int IndexOf(string text)
    {
        // Text of two characters or fewer leaves both values and the enabled flag unchanged;
        // longer text skips its first two characters, and 0 is returned either way.
        if (text.Length > 2)
        {
            StringTokenizer tokenizer = new StringTokenizer(text.Substring(2), ResourceStrings2.GetString(-922801540));
            // float.Parse throws FormatException when a token is not a number in DefaultFormat.
            minX = float.Parse(tokenizer.NextToken(), DefaultFormat);
            minY = float.Parse(tokenizer.NextToken(), DefaultFormat);
            IsEnabled = true;
        }
        return 0;
    }

    public override void Accept(IDocumentState state)
    {
        if (!IsEnabled)
        {
            state.GetBody().__ncfe33094b2c8bb8f180d3da4();
            return;
        }
        state.GetBody().__ndd3c5beb7ed5e2382cb61d9d(minX, minY);
    }

    public override string ToString()
    {
        StringBuilder builder = new StringBuilder(ResourceStrings2.GetString(-922801355));
        if (IsEnabled)
        {
            builder.Append(FormatSingle(minX, null));
            builder.Append(',');
            builder.Append(FormatSingle(minY, null));
        }
        builder.Append(';');
        return builder.ToString();
    }
}
