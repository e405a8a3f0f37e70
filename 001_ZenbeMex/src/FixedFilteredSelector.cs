/// <summary>
/// FilteredSelector preset built from a looked-up string, flag true, Default kind, and rules for
/// Default, Extended and Custom.
/// </summary>
internal sealed class FixedFilteredSelector : FilteredSelector
{
    internal FixedFilteredSelector()
      : base(StringTable2.Lookup(-2076429436), true, ValueKind3.Default, ArrayHelper3.CombineRuleArray(new ValueKind3[3] { ValueKind3.Default, ValueKind3.Extended, ValueKind3.Custom }))
    {
    }
}
