/*
 * Matches only when the config holds a fixed key from the string table and that key's value equals
 * the key's own text, ignoring case; the name argument is not used.
 */
using System;

internal sealed class NameMatcher : NamedDicomElementBase
{
    public NameMatcher()
        : base(StringTable.GetString(1522945172))
    {
    }

    public override bool Matches(IScopedConfig config, string name)
    {
        if (!config.HasKey2(StringTable.GetString(1522945172)))
        {
            return false;
        }

        return StringTable.GetString(1522945172).Equals(config.GetValue(StringTable.GetString(1522945172)), StringComparison.OrdinalIgnoreCase);
    }
}
