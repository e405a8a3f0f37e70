/// <summary>
/// Close prepares the data list before the base close and syncs the context state after it; strings
/// are added as values, and initialization runs the update first.
/// </summary>
internal sealed class ReportPage : SkyLightBackgroundEntity
{
    public override void Close()
    {
        InitializeDataList();
        base.Close();
        SyncContextState();
    }

    public override void WriteString(string a)
    {
        AddStringValue(a);
    }

    protected override void OnInitialize()
    {
        OnUpdate();
        base.OnInitialize();
    }
}
