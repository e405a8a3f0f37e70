/// <summary>
/// Matches only when IsReserved(config) is true and config has no entry for one fixed table key;
/// the value argument is ignored.
/// </summary>
internal sealed class AttributeValidator : ReservedNameFilterBase
{
    public AttributeValidator() : base(StringTable.GetString(1522944390))
    {
    }

    public override bool Matches(IScopedConfig config, string value)
    {
        if (!IsReserved(config))
        {
            return false;
        }
        return !config.HasKey2(StringTable.GetString(1522944401));
    }
}
