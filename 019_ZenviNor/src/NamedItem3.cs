/// <summary>
/// IndexOf remembers the given name and always returns 0. ToString formats that name, falling back
/// to the GetName text when none is set, and Accept does nothing.
/// </summary>
internal sealed class NamedItem3 : NumericFormatBase
{
    private string keyName;

    public override string GetName()
    {
        return ResourceStrings2.GetString(-922801021);
    }

    public override int IndexOf(string name)
    {
        this.keyName = name;
        return 0;
    }

    public override void Accept(IDocumentState state)
    {
    }

    public override string ToString()
    {
        return string.Format(ResourceStrings2.GetString(-922801591), string.IsNullOrEmpty(this.keyName) ? ResourceStrings2.GetString(-922801021) : this.keyName);
    }
}
