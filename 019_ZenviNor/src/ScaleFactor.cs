/*
 * Holds a horizontal and a vertical scale, both 1 by default, that can be parsed from text,
 * applied to a document's layout engine and written back as text.
 */
using System.Runtime.CompilerServices;
using System.Text;

internal sealed class ScaleFactor : NumericFormatBase
{
    private float scaleY = 1f;

    private float scaleX = 1f;

    public ScaleFactor()
        : base()
    {
    }

    [SpecialName]
    public override string GetName()
    {
        return ResourceStrings2.GetString(-922801398);
    }

    public float GetScaleX()
    {
        return scaleX;
    }

    public void SetScaleX(float value)
    {
        scaleX = value;
    }

    public float GetScaleY()
    {
        return scaleY;
    }

    public void SetScaleY(float value)
    {
        scaleY = value;
    }

    /// <summary>
    /// Skips the first two characters and parses the next two tokens as X, then Y. Text of length
    /// two or less leaves both scales and IsEnabled unchanged. It returns 0 in every case, and a
    /// non-numeric token makes float.Parse throw.
    /// </summary>
    public override int IndexOf(string text)
    {
        if (text.Length > 2)
        {
            StringTokenizer tokenizer = new StringTokenizer(text.Substring(2), ResourceStrings2.GetString(-922801540));
            scaleX = float.Parse(tokenizer.NextToken(), NumericFormatBase.DefaultFormat);
            scaleY = float.Parse(tokenizer.NextToken(), NumericFormatBase.DefaultFormat);
            IsEnabled = true;
        }
        return 0;
    }

    /// <summary>
    /// Pushes the current scales whether or not IsEnabled is set, so an unparsed instance applies 1
    /// and 1.
    /// </summary>
    public override void Accept(IDocumentState state)
    {
        TextLayoutEngine2 layoutEngine = state.GetBody().GetLayoutEngine();
        layoutEngine.SetScale(scaleX, scaleY);
    }

    /// <summary>
    /// Writes the resource prefix, then X and Y separated by a comma only when enabled, and always
    /// ends with ';'. A disabled instance therefore yields just the prefix plus ';'.
    /// </summary>
    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder(ResourceStrings2.GetString(-922801398));
        if (IsEnabled)
        {
            stringBuilder.Append(FormatSingle(scaleX, null));
            stringBuilder.Append(',');
            stringBuilder.Append(FormatSingle(scaleY, null));
        }
        stringBuilder.Append(';');
        return stringBuilder.ToString();
    }
}
