/// <summary>
/// A preset selector that hands its base a name from the string table, a true flag, the Extended
/// kind, and the allowed kinds Basic and Extended.
/// </summary>
internal sealed class DefaultAlgorithm : FilteredSelector
{
    internal DefaultAlgorithm()
        : base(StringTable2.Lookup(-2076430102), true, ValueKind3.Extended, ArrayHelper3.AsList(new ValueKind3[] { ValueKind3.Basic, ValueKind3.Extended }))
    {
    }
}
