/// <summary>
/// Matches only when three things hold: the base IsReserved test passes, the config has the key
/// given to the base constructor, and that key's value, lower-cased, equals one of two fixed
/// strings.
/// </summary>
internal sealed class FileExtensionRule : ReservedNameFilterBase
{
    public FileExtensionRule()
        : base(StringTable.GetString(1522945745))
    {
    }

    public override bool Matches(IScopedConfig config, string name)
    {
        if (!IsReserved(config))
        {
            return false;
        }

        if (!config.HasKey2(StringTable.GetString(1522945745)))
        {
            return false;
        }

        string text = config.GetValue(StringTable.GetString(1522945745)).ToLowerInvariant();
        return text.Equals(StringTable.GetString(1522945741)) || text.Equals(StringTable.GetString(1522928618));
    }
}
