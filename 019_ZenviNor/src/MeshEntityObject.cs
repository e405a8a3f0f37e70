/// <summary>
/// Registers its data list around the base Close, sends strings to the value list, and calls
/// OnUpdate before base initialization.
/// </summary>
internal sealed class MeshEntityObject : DbColorRecord
{
    public override void Close()
    {
        InitializeDataList();
        base.Close();
        SyncContextState();
    }

    public override void WriteString(string value)
    {
        AddStringValue(value);
    }

    protected override void OnInitialize()
    {
        OnUpdate();
        base.OnInitialize();
    }
}
