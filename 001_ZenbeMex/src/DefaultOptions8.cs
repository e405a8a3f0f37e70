/// <summary>
/// Selector preset passing a looked-up name, false, null and an empty array.
/// </summary>
internal sealed class DefaultOptions8 : FilteredSelector {
    internal DefaultOptions8() : base(StringTable2.Lookup(-2076439493), false, null, ArrayHelper3.Empty) {
    }
}
