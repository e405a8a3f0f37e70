/// <summary>
/// A MeshEntityWriter that prepares the data list before the base close and syncs context state
/// after it. Strings go to AddStringValue, and OnUpdate runs before base initialisation.
/// </summary>
internal sealed class PlotStyleTableEntry : MeshEntityWriter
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
