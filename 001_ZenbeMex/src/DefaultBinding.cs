/// <summary>
/// Filtered selector for the Default value kind, whose checker requires both Any and
/// OfKind(Default).
/// </summary>
internal sealed class DefaultBinding : FilteredSelector {
    internal DefaultBinding() : base(StringTable2.Lookup(-2076439827), false, ValueKind3.Default, ArrayHelper3.AllOf(new IFlagChecker[]{ArrayHelper3.Any, ArrayHelper3.OfKind(ValueKind3.Default)})) {
    }
}
