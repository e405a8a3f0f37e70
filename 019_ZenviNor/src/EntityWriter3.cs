/// <summary>
/// Writes one false flag and keeps strings in a value list; Close prepares the data list before the
/// base close and syncs context state after it.
/// </summary>
internal sealed class EntityWriter3 : DefaultEnabledHandler
{
    public override void Close()
    {
        InitializeDataList();
        base.Close();
        SyncContextState();
    }

    protected override void WriteFlags()
    {
        WriteFlag(false);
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
