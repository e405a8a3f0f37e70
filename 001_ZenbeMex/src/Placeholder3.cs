/// <summary>
/// A preset FilteredSelector built from a looked-up string, a true flag, null and an empty item
/// array.
/// </summary>
internal sealed class Placeholder3 : FilteredSelector
{
    internal Placeholder3() : base(StringTable2.Lookup(-2076428463), true, null, ArrayHelper3.EmptyItems)
    {
    }
}
