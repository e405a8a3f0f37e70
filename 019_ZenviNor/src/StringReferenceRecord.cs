/// <summary>
/// Stores the last text given to IndexOf, which always returns 0, and ToString formats that text
/// into a resource pattern. When the stored text is null or empty, ToString uses the string GetName
/// returns instead; Accept does nothing.
/// </summary>
internal sealed class StringReferenceRecord : NumericFormatBase
{
    private string reference;

    public override string GetName()
    {
        return ResourceStrings2.GetString(-923662025);
    }

    public override int IndexOf(string text)
    {
        this.reference = text;
        return 0;
    }

    public override void Accept(IDocumentState state)
    {
    }

    public override string ToString()
    {
        string value = ResourceStrings2.GetString(-922801591);
        string text;
        if (!string.IsNullOrEmpty(this.reference))
        {
            text = this.reference;
        }
        else
        {
            text = ResourceStrings2.GetString(-923662025);
        }
        return string.Format(value, text);
    }
}
