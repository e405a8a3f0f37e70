/// <summary>
/// A FilteredSelector with fixed base arguments: a looked-up name, false, null and an empty array.
/// </summary>
internal sealed class NamedCurveSpec : FilteredSelector
{
    internal NamedCurveSpec() : base(StringTable2.Lookup(-2076439463), false, null, ArrayHelper3.Empty)
    {
    }
}
