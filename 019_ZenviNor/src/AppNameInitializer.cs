/// <summary>
/// Reads the entry body, then copies its text value into the app ID object's name; writing emits
/// only handle data.
/// </summary>
internal sealed class AppNameInitializer : CadAppIdEntry
{
    public override void ReadBody()
    {
        InitializeState();
        GetAppIdObject().AppName = TextValue;
    }
    public override void Process(BitWriter5 writer)
    {
        WriteHandleData();
    }
}
