/// <summary>
/// Holds a short version number and an array of ShortPoint records, with plain getters and setters
/// and no checks on either value.
/// </summary>
internal sealed class ColorTableRecord : ShapeRecord5
{
    private short version;
    private ShortPoint[] records;

    internal short GetVersion()
    {
        return version;
    }

    internal void SetVersion(short value)
    {
        version = value;
    }

    internal ShortPoint[] GetRecords()
    {
        return records;
    }

    internal void SetRecords(ShortPoint[] value)
    {
        records = value;
    }
}
