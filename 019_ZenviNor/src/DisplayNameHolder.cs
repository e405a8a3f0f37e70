/// <summary>
/// IndexOf only stores the given string and returns 0, and Accept does nothing. ToString formats
/// the stored name, or the resource string from GetName when that name is null or empty.
/// </summary>
internal sealed class DisplayNameHolder : NumericFormatBase
{
    private string name;

    public override string GetName()
    {
        return ResourceStrings2.GetString(-922800878);
    }

    public override int IndexOf(string value)
    {
        name = value;
        return 0;
    }

    public override void Accept(IDocumentState state)
    {
    }

    public override string ToString()
    {
        string format = ResourceStrings2.GetString(-922801591);
        string text = string.IsNullOrEmpty(name) ? ResourceStrings2.GetString(-922800878) : name;
        return string.Format(format, text);
    }
}
