/// <summary>
/// Close fills the data list before the base close and syncs context state after it. OnInitialize
/// runs OnUpdate before base initialization.
/// </summary>
internal sealed class ElementPrinter : Vertex2DObject
{
    public override void Close()
    {
        this.InitializeDataList();
        base.Close();
        this.SyncContextState();
    }

    public override void WriteString(string value)
    {
        this.WriteStringField(value);
    }

    protected override void OnInitialize()
    {
        this.OnUpdate();
        base.OnInitialize();
    }
}
