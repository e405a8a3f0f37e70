internal class StatefulComponent : DefaultFlagWriter
{
    /// <summary>
    /// Order matters: the data list is initialized before the base close, and the context state is
    /// synced after it.
    /// </summary>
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

    protected override void WriteOwnerData()
    {
        WriteFlag(true);
    }

    protected override void OnInitialize()
    {
        OnUpdate();
        base.OnInitialize();
    }
}
