/// <summary>
/// Cone-record variant. Close runs InitializeDataList before the base write and SyncContextState
/// after it. WriteString stores values through AddStringValue, and OnUpdate runs before the handles
/// are written.
/// </summary>
internal sealed class ModelRecordWriter : AcshConeClassRecord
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
