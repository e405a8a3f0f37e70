/// <summary>
/// Close calls InitializeDataList before and SyncContextState after the base Close; strings go to
/// AddStringValue, and initialization runs OnUpdate first.
/// </summary>
internal sealed class ExtendedEntityLoader : CylinderClassWriter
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
