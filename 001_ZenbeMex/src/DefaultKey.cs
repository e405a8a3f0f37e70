/// <summary>
/// Message key whose only behavior is passing a fixed string-table entry to its base.
/// </summary>
internal sealed class DefaultKey : MessageKeyBase
{
    internal DefaultKey() : base(StringTable.GetString(1247618727))
    {
    }
}
