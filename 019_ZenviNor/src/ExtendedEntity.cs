/// <summary>
/// Close fills the data list before the base close and syncs context state afterwards;
/// initialization runs OnUpdate first.
/// </summary>
internal sealed class ExtendedEntity : RayObject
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
