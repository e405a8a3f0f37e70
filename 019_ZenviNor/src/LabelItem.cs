/*
 * Keeps a text value that IndexOf sets, always returning 0; Accept does nothing, and ToString
 * shows the text.
 */
#pragma warning disable 169, 649
internal sealed class LabelItem : NumericFormatBase
{
    private string text;

    [System.Runtime.CompilerServices.SpecialName] public override string GetName() => ResourceStrings2.GetString(-922800892);

    public override int IndexOf(string value)
    {
        text = value;
        return 0;
    }

    public override void Accept(IDocumentState state)
    {
    }

    public override string ToString()
    {
        string format = ResourceStrings2.GetString(-922801591);

        // Null or empty text falls back to the same resource string that GetName returns.
        return string.Format(format, string.IsNullOrEmpty(text) ? ResourceStrings2.GetString(-922800892) : text);
    }
}
