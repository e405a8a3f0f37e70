/// <summary>
/// A diametric dimension writer that collects strings through AddStringValue. It prepares the data
/// list before the base Close, syncs context state afterwards, and runs OnUpdate before the base
/// initialization.
/// </summary>
internal sealed class StringSectionWriter : DiametricDimensionWriter2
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
