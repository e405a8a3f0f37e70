/// <summary>
/// Each read of an entity wraps the base read between InitializeDataList and SyncContextState, and
/// ReadHeader runs OnUpdate before the base header. SetName goes to AddStringValue.
/// </summary>
internal class CadBlockObjectLoader : CadObjectLoaderBase
{
    public override void ReadEntity()
    {
        InitializeDataList();
        base.ReadEntity();
        SyncContextState();
    }

    public override void SetName(string value)
    {
        AddStringValue(value);
    }

    protected override void ReadHeader()
    {
        OnUpdate();
        base.ReadHeader();
    }
}
