/// <summary>
/// Reader that runs extra steps around the base close and initialize calls and adds written strings
/// as string values.
/// </summary>
internal class CadLoader2 : Solid3DObjectReader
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
