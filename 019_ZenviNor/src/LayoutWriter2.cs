/// <summary>
/// Close prepares the data list before the base close and syncs context state afterward.
/// Initialization runs OnUpdate first, and strings go to AddStringValue.
/// </summary>
internal sealed class LayoutWriter2 : EntityHandleWriter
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
