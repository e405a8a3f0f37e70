/// <summary>
/// Close prepares the data list before the base close and syncs context state after; strings go to
/// AddStringValue, and initialization runs OnUpdate first.
/// </summary>
internal sealed class StartupSequence : CadGroupObjectWriter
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
