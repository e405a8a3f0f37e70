/// <summary>
/// Registers its data list around the base Close, writes true as the subclass header, sends strings
/// to the value list, and calls OnUpdate first on initialize.
/// </summary>
internal sealed class RasterEntityObject : ScaleObjectWriter
{
    public override void Close()
    {
        InitializeDataList();
        base.Close();
        SyncContextState();
    }

    protected override void WriteSubclassHeader()
    {
        WriteFlag(arg: true);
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
