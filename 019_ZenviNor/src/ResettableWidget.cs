/// <summary>
/// Close initializes the data list before the base close and syncs context state after; WriteString
/// adds a string value; OnInitialize runs OnUpdate first.
/// </summary>
internal class ResettableWidget : DetailViewStyleObject
{
    public override void Close()
    {
        InitializeDataList();
        base.Close();
        SyncContextState();
    }

    public override void WriteString(string commandName)
    {
        AddStringValue(commandName);
    }

    protected override void OnInitialize()
    {
        OnUpdate();
        base.OnInitialize();
    }
}
