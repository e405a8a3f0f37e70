/// <summary>
/// Fixed NamedFormat built from a table name, false, null and an empty array.
/// </summary>
internal sealed class NamedCurve : NamedFormat
{
    internal NamedCurve() : base(StringTable.Get(1247617576), false, null, ArrayBuilder.Empty)
    {
    }
}
