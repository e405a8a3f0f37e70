/// <summary>
/// A history-record writer that collects strings through AddStringValue instead of writing them. It
/// prepares the data list before the base Close and syncs context state after it, and runs OnUpdate
/// before the base initialization.
/// </summary>
internal sealed class NamedSectionWriter : HistoryClassRecord
{
    public override void Close()
    {
        InitializeDataList();
        base.Close();
        SyncContextState();
    }

    /// <summary>
    /// Writes no extra parameters.
    /// </summary>
    protected override void WriteExtraParameters()
    {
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
