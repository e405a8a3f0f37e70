/// <summary>
/// Fixed named format with one stored name, the flag true, null and an empty array.
/// </summary>
internal sealed class ObjectTypeMath : NamedFormat
{
    internal ObjectTypeMath() : base(StringTable.Get(1247611165), true, null, ArrayBuilder.Empty)
    {
    }
}
