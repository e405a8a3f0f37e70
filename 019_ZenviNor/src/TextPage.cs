/// <summary>
/// Close prepares the data list before the base close and syncs the context state after it; strings
/// are added as values, and initialization runs the update first.
/// </summary>
internal class TextPage : UnderlayDefinitionObject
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
