/// <summary>
/// Matches a config only when IsReserved holds and the config has the same string-table key that
/// was passed to the base constructor.
/// </summary>
internal sealed class ReservedKeyFilter : ReservedNameFilterBase
{
    public ReservedKeyFilter()
        : base(StringTable.GetString(1522944455))
    {
    }

    public override bool Matches(IScopedConfig config, string name)
    {
        if (!IsReserved(config))
        {
            return false;
        }

        return config.HasKey2(StringTable.GetString(1522944455));
    }
}
