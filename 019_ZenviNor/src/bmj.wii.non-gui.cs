/// <summary>
/// Close wraps the base close between data-list setup and context sync, and OnInitialize runs
/// OnUpdate before base initialization.
/// </summary>
internal class BlockRecordNode : XRecordConverter
{
    #region Common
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
    #endregion Common
}
