/// <summary>
/// Number format that keeps a name and renders it into a formatted label.
/// </summary>
internal sealed class NamedNumericFormat : NumericFormatBase
{
    private string text;

    public override string GetName()
    {
        return ResourceStrings2.GetString(-922801221);
    }

    /// <summary>
    /// Keeps the value for ToString and always returns 0.
    /// </summary>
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
        // When no text has been stored, or it is empty, the format's own name fills the
        // placeholder instead.
        string value = string.IsNullOrEmpty(text) ? ResourceStrings2.GetString(-922801221) : text;
        return string.Format(format, value);
    }
}
