/// <summary>
/// Close runs InitializeDataList before the base close and SyncContextState after it, WriteString
/// forwards to AddStringValue, and OnInitialize calls OnUpdate before base initialization.
/// </summary>
internal sealed class PageLifecycleHost : AngularDimensionLoader
{
    public override void Close()
    {
        InitializeDataList();
        base.Close();
        SyncContextState();
    }
    public override void WriteString(string a)
    {
        AddStringValue(a);
    }
    protected override void OnInitialize()
    {
        OnUpdate();
        base.OnInitialize();
    }
}
