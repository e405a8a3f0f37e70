/// <summary>
/// Same close and initialize sequence as the table-style writer, applied to this base type.
/// </summary>
internal sealed class SimpleTableStyleObject : RapidRenderSettingsObject
{
    public override void Close()
    {
        this.InitializeDataList();
        base.Close();
        this.SyncContextState();
    }

    public override void WriteString(string value)
    {
        this.AddStringValue(value);
    }

    protected override void OnInitialize()
    {
        this.OnUpdate();
        base.OnInitialize();
    }
}
