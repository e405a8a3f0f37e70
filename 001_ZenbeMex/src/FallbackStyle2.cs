/// <summary>
/// A fixed preset selector.
/// </summary>
internal sealed class FallbackStyle2 : FilteredSelector
{
    /// <summary>
    /// Creates an instance of this class.
    /// </summary>
    internal FallbackStyle2() :
        base(StringTable2.Lookup(-2076847148), false, ValueKind3.cjcu, ArrayHelper3.ejlb)
    { }
}
