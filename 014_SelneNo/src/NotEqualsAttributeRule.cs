/// <summary>
/// A reserved-name filter that matches a config whose name is reserved and which either lacks one
/// fixed key or holds, for that key, a value that differs (ignoring case) from the same
/// string-table text.
/// </summary>
sealed class NotEqualsAttributeRule : ReservedNameFilterBase
{
    public NotEqualsAttributeRule() : base(StringTable.GetString(1522945988))
    {
    }

    public override bool Matches(IScopedConfig config, string value)
    {
        if (!ReservedNameFilterBase.NameChecks.ReservedNames.IsReservedName(config.GetName6())) return false;
        if (!config.HasKey2(StringTable.GetString(1522940392))) return true;
        return !StringTable.GetString(1522940392).Equals(config.GetValue(StringTable.GetString(1522940392)), System.StringComparison.OrdinalIgnoreCase);
    }
}
