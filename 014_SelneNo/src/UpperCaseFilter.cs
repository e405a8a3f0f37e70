/*
 * Filter matching configs whose upper-cased name equals a fixed table string and that hold a
 * non-empty value for a fixed key.
 */
using System;

internal sealed class UpperCaseFilter : NamedDicomElementBase
{
    public UpperCaseFilter() : base(StringTable.GetString(1522939747))
    {
    }

    public override bool Matches(IScopedConfig config, string value)
    {
        // The name is upper-cased with the invariant culture, so the result does not depend on the
        // current culture.
        return config.GetName6().ToUpperInvariant().Equals(StringTable.GetString(1522944367))
            && config.HasKey2(StringTable.GetString(1522944343))
            && !string.IsNullOrEmpty(config.GetValue(StringTable.GetString(1522944343)));
    }
}
