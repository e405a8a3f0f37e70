/// <summary>
/// Holds three serialized values: an unsigned version, an offset and a length. Each has a plain
/// get/set pair with no checks, so any value is stored as given, including a negative offset or
/// length.
/// </summary>
[Configuration(FormatKind.Binary)]
internal sealed class ImageMetrics2
{
    [Serialized]
    private uint _version;

    [Serialized]
    private int _offset;

    [Serialized]
    private int _length;

    [DefaultConstructor]
    public ImageMetrics2()
    {
    }

    public uint GetVersion()
    {
        return _version;
    }

    public void SetVersion(uint value)
    {
        _version = value;
    }

    public int GetOffset()
    {
        return _offset;
    }

    public void SetOffset(int value)
    {
        _offset = value;
    }

    public int GetLength()
    {
        return _length;
    }

    public void SetLength(int value)
    {
        _length = value;
    }
}
