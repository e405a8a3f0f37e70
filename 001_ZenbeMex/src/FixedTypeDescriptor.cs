/// <summary>
/// Builds a Fixed-kind selector with a table-looked-up name, a false flag and two combined rules.
/// </summary>
internal sealed class FixedTypeDescriptor : FilteredSelector
{
    internal FixedTypeDescriptor() : base(StringTable2.Lookup(-2076429459), false, ValueKind3.Fixed, ArrayHelper3.CombineRules(new IFlagChecker[] { ArrayHelper3.PassThroughRule, ArrayHelper3.FlagRuleFive }))
    {
    }
}
