/// <summary>
/// Close builds the data list, closes the base and then syncs context state. Strings are stored as
/// values. Initialization runs OnUpdate first.
/// </summary>
internal sealed class EditSession : XLineObject
{
    public override void Close()
    {
        InitializeDataList();

        base.Close();

        SyncContextState();
    }

    public override void WriteString(string input)
    {
        AddStringValue(input);
    }

    protected override void OnInitialize()
    {
        OnUpdate();

        base.OnInitialize();
    }
}
