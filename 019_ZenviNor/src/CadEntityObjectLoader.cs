/// <summary>
/// Close wraps the base close between InitializeDataList and SyncContextState, and OnInitialize
/// runs OnUpdate before the base step. Every written string goes to AddStringValue.
/// </summary>
internal sealed class CadEntityObjectLoader : TextEntityWriter3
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
