/// <summary>
/// Close builds the data list before the base close and syncs context state afterward, and
/// initialization runs OnUpdate first.
/// </summary>
internal sealed class DocumentWriter : DefaultEnabledEntity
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
