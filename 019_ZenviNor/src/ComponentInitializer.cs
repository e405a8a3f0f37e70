/// <summary>
/// Close builds the data list before the base close and syncs state after; OnUpdate runs before
/// base initialization.
/// </summary>
internal class ComponentInitializer : CadUnderlayEntity2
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
