/// <summary>
/// On creation, reads the parameter stream in sequence: it skips the header, discards one Int32 and
/// keeps the next Int32 as the version. It then fills a new ContentMap from the same stream, and
/// the getters only return these stored results.
/// </summary>
internal sealed class ObjectMapReader : RecordParser4
{
    private int version;
    private ContentMap objectMap;

    public ObjectMapReader()
    {

    }

    protected override void OnCreated()
    {
        GetParameters().SkipHeader();
        GetParameters().ReadInt32();
        SetVersion(GetParameters().ReadInt32());
        SetObjectMap(new ContentMap());
        GetObjectMap().Read(GetParameters());
    }

    public int GetVersion()
    {
        return version;
    }

    private void SetVersion(int value)
    {
        version = value;
    }

    public ContentMap GetObjectMap()
    {
        return objectMap;
    }

    private void SetObjectMap(ContentMap value)
    {
        objectMap = value;
    }
}
