/*
 * Matches a node only when its name is reserved and it has the key from StringTable entry
 * 1522940392 whose value equals that same string, ignoring case; the base constructor also
 * receives that string.
 */
using System;

internal sealed class NamedRuleMatcher : ReservedNameFilterBase
{
    public NamedRuleMatcher() : base(StringTable.GetString(1522940392))
    {
    }

    public override bool Matches(IScopedConfig node, string name)
    {
        if (!ReservedNameFilterBase.NameChecks.ReservedNames.IsReservedName(node.GetName6()))
        {
            return false;
        }

        if (!node.HasKey2(StringTable.GetString(1522940392)))
        {
            return false;
        }

        return StringTable.GetString(1522940392).Equals(node.GetValue(StringTable.GetString(1522940392)), StringComparison.OrdinalIgnoreCase);
    }
}
