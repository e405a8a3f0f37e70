/// <summary>
/// A rule that matches when the config resolves a non-empty qualified name that ends with this
/// rule's value. It fails when the config has no qualified name, when the value is null or empty,
/// or when the resolved name is empty. GetName wraps LocalName and Value in string-table text.
/// </summary>
internal sealed class SuffixFileRule : XmlNamedValue
{
    public SuffixFileRule(string hiValue, string lowValue, string fileExtension) : base(hiValue, lowValue, fileExtension)
    {
    }

    public override string GetName()
    {
        return StringTable.GetString(1522945202) + LocalName() + StringTable.GetString(1522945860) + Value() + StringTable.GetString(1522945197);
    }

    public override bool Matches(IScopedConfig config, string fileName)
    {
        if (!HasQualifiedName(config))
        {
            return false;
        }

        if (string.IsNullOrEmpty(Value()))
        {
            return false;
        }

        string selected = ResolveQualifiedName(config);
        if (selected.Length == 0)
        {
            return false;
        }

        return selected.EndsWith(Value());
    }
}
