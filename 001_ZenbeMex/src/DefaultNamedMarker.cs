/// <summary>
/// NamedMarker whose name always comes from one fixed string-table entry.
/// </summary>
internal sealed class DefaultNamedMarker : NamedMarker
{
    internal DefaultNamedMarker()
        : base(StringTable.GetString(1247611039))
    {
    }
}
