internal sealed class EntityOverrides : FilterValidator
{
    /// <summary>
    /// Data list setup must come before the base close, and context sync after it.
    /// </summary>
    public override void Close()
    {
        InitializeDataList();
        base.Close();
        SyncContextState();
    }

    protected override void ResetState()
    {
        WriteFlag(false);
    }

    public override void WriteString(string text)
    {
        AddStringValue(text);
    }

    protected override void OnInitialize()
    {
        OnUpdate();
        base.OnInitialize();
    }
}
