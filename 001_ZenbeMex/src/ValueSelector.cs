/// <summary>
/// A FilteredSelector preset with a looked-up name string, the default value kind and fixed rule
/// arguments.
/// </summary>
internal sealed class ValueSelector : FilteredSelector {
    internal ValueSelector() : base(StringTable2.Lookup(-2076800281), false, ValueKind3.Default, ArrayHelper3.KindRuleZero) {
    }
}
