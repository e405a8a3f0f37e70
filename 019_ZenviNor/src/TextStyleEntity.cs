/// <summary>
/// Orders vertex-record lifecycle steps: the data list is initialized before base Close, context
/// state is synced after it, and OnUpdate runs before base initialization.
/// </summary>
internal sealed class TextStyleEntity : CadVertexRecord
{
    public override void Close()
    {
        InitializeDataList();
        base.Close();
        SyncContextState();
    }

    public override void WriteString(string value)
    {
        WriteStringField(value);
    }

    protected override void OnInitialize()
    {
        OnUpdate();
        base.OnInitialize();
    }
}
