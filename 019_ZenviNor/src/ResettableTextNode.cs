/// <summary>
/// Close initializes the data list before the base close and syncs context state after it. Strings
/// go through AddStringValue, and OnUpdate runs before base initialization.
/// </summary>
internal sealed class ResettableTextNode : AcshPyramidObject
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
