/// <summary>
/// Multi-line entity that fills its data list before closing and syncs context state afterwards;
/// written strings are added as values.
/// </summary>
internal sealed class PipelineStage2 : MultiLineEntity
{
    public override void Close()
    {
        this.InitializeDataList();
        base.Close();
        this.SyncContextState();
    }

    public override void WriteString(string a) => this.AddStringValue(a);

    protected override void OnInitialize()
    {
        this.OnUpdate();
        base.OnInitialize();
    }
}
