/// <summary>
/// Close runs InitializeDataList, then the base close, then SyncContextState. WriteString stores
/// the value through AddStringValue, and OnInitialize calls OnUpdate before the base
/// initialisation.
/// </summary>
internal sealed class SessionHandler : RadialDimensionHandler
{
    public override void Close()
    {
        this.InitializeDataList();
        base.Close();
        this.SyncContextState();
    }

    public override void WriteString(string value)
    {
        this.AddStringValue(value);
    }

    protected override void OnInitialize()
    {
        this.OnUpdate();
        base.OnInitialize();
    }
}
