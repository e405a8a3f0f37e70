/// <summary>
/// Configures its FilteredSelector base with a looked-up name, a true flag, Default kind, and four
/// combined kinds.
/// </summary>
internal sealed class FormatDescriptor : FilteredSelector
{
    internal FormatDescriptor() : base(StringTable2.Lookup(-2076432218), true, ValueKind3.Default, ArrayHelper3.CombineRuleArray(new ValueKind3[] { ValueKind3.Inherit, ValueKind3.Explicit, ValueKind3.Computed, ValueKind3.Default }))
    {
    }
}
