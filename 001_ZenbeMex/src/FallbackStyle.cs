/// <summary>
/// Named format built from a fixed name, false, null and an empty array.
/// </summary>
internal sealed class FallbackStyle : NamedFormat
{
    internal FallbackStyle() : base(StringTable.GetString(1247617303), false, null, ArrayBuilder.Empty)
    {
    }
}
