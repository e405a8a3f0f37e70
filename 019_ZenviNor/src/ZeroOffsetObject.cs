/// <summary>
/// Before writing, emits a single 64-bit zero through WriteInt64.
/// </summary>
internal sealed class ZeroOffsetObject : SortEntsTableObject
{
    protected override void PrepareWrite()
    {
        WriteInt64(0L);
    }
}
