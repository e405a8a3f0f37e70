/// <summary>
/// Close initialises the data list before the base close and syncs context state after it.
/// OnInitialize runs OnUpdate first, and string and flag writes forward to AddStringValue and
/// WriteFlag.
/// </summary>
internal class DocumentNodeState : CadRasterImageWriter
{
    public override void Close()
    {
        this.InitializeDataList();

        base.Close();

        this.SyncContextState();
    }

    protected override void __n1644a95c044b1ebce2d43867(bool value)
    {
        this.WriteFlag(value);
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
