/// <summary>
/// FilteredSelector preset with a fixed name, true, ValueKind3.cjdk, and two combined rules.
/// </summary>
internal sealed class OptionDescriptor
    : FilteredSelector
{
    internal OptionDescriptor()
      : base(StringTable2.Lookup(-2076940039), true, ValueKind3.cjdk, ArrayHelper3.CombineRules(new IFlagChecker[] { ArrayHelper3.CombineRule(ValueKind3.cjdk), ArrayHelper3.NoOpRule }))
    {
    }
}
