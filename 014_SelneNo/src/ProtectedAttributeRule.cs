/// <summary>
/// Matches only when the base class marks the config as reserved and the config lacks the key taken
/// from the string table.
/// </summary>
internal sealed class ProtectedAttributeRule : ReservedNameFilterBase
    {
        public ProtectedAttributeRule() : base(StringTable.GetString(1522944470)) { }

        public override bool Matches(IScopedConfig config, string value)
        {
            if (!ReservedNameFilterBase.IsReserved(config))
            {
                return false;
            }

            return !config.HasKey2(StringTable.GetString(1522944455));
        }
    }
