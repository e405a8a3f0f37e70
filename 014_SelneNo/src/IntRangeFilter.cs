/// <summary>
/// Matches only a reserved config that has the required attribute value and a parsable integer
/// under one key. Even then, it matches only when that integer lies outside a range read from two
/// other keys.
/// </summary>
internal sealed class IntRangeFilter : ReservedNameFilterBase
{
    public IntRangeFilter() : base(StringTable.GetString(1522944436))
    {
    }

    public override bool Matches(IScopedConfig config, string str)
    {
        if (!ReservedNameFilterBase.IsReserved(config))
        {
            return false;
        }
        if (!ReservedNameFilterBase.HasAttributeValue(config, StringTable.GetString(1522945549), StringTable.GetString(1522945782)))
        {
            return false;
        }
        if (!config.HasKey2(StringTable.GetString(1522930929)))
        {
            return false;
        }
        int value;
        if (!int.TryParse(config.GetValue(StringTable.GetString(1522930929)), out value))
        {
            return false;
        }
        int first;
        if (config.HasKey2(StringTable.GetString(1522945765)))
        {
            if (!int.TryParse(config.GetValue(StringTable.GetString(1522945765)), out first))
            {
                first = -2147483648;
            }
        }
        else
        {
            first = -2147483648;
        }
        int last;
        if (config.HasKey2(StringTable.GetString(1522945775)))
        {
            if (!int.TryParse(config.GetValue(StringTable.GetString(1522945775)), out last))
            {
                last = 0x7fffffff;
            }
        }
        else
        {
            last = 0x7fffffff;
        }
        // A missing or unparsable bound becomes int.MinValue or int.MaxValue and can never
        // exclude. With a lower bound of 10, a value of 5 matches, while values from 10 up to the
        // upper bound do not.
        return ((value < first) || (last < value));
    }
}
