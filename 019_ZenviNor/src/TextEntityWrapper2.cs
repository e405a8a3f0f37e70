/// <summary>
/// Close prepares the data list before the base close and syncs the context state afterwards.
/// Initialization runs OnUpdate first. Strings go to AddStringValue.
/// </summary>
internal sealed class TextEntityWrapper2 : WipeoutVariablesObject
{
    public override void Close()
    {
        InitializeDataList();
        base.Close();
        SyncContextState();
    }

    public override void WriteString(string value) => AddStringValue(value);

    protected override void OnInitialize()
    {
        OnUpdate();
        base.OnInitialize();
    }
}
