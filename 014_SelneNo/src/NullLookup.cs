/// <summary>
/// Selector built with a null base argument; it renders as empty text and matches any config and
/// any value.
/// </summary>
internal sealed class NullLookup : NamespaceSelector
{
    public NullLookup()
        : base(null)
    {
    }

    public override string GetText()
    {
        return string.Empty;
    }

    public override bool Matches(IScopedConfig config, string value)
    {
        return true;
    }
}
