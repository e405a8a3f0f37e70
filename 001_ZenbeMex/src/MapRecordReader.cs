/// <summary>
/// On creation it calls bgwt() and ReadInt32() on its parameters, discarding the int, then creates
/// a ContentMap and fills it from the same parameters. Map() returns null until OnCreated has run.
/// </summary>
internal sealed class MapRecordReader
    : RecordParser4
{
    private ContentMap map;

    public MapRecordReader()
    {
    }

    protected override void OnCreated()
    {
        GetParameters().bgwt();
        GetParameters().ReadInt32();

        SetMap(new ContentMap());
        Map().ctwt(GetParameters());
    }

    public ContentMap Map()
    {
        return map;
    }

    private void SetMap(ContentMap value)
    {
        map = value;
    }
}
