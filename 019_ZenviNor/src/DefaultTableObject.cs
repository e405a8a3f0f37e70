/// <summary>
/// Text entity writer whose suffix is one zero byte and whose only flag is lock position; strings
/// go to AddStringValue, Close sets up the data list before the base close and syncs context after.
/// </summary>
internal class DefaultTableObject : TextEntityWriter
{
    public override void Close()
    {
        InitializeDataList();
        base.Close();
        SyncContextState();
    }

    protected override void WriteSuffix()
    {
        WriteByte(0);
    }

    protected override void WriteFlags()
    {
        WriteFlag(attributeEntity.LockPositionFlag == 1);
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
