/// <summary>
/// Holds one byte of bit flags, a name, three d values and two d arrays, each behind a getter and
/// setter that read or write a single field directly. The flag byte lives in _color, and HasFlagOne
/// and HasFlagTwo test its bits 0x1 and 0x2.
/// </summary>
internal sealed class ColorPaletteInfo : ByteSource
{
    private byte _color;
    private d _flags;
    private string _colorProfileName;
    private d _renderingIntent;
    /// <summary>
    /// Both arrays start empty rather than null, so their getters return a zero-length array until
    /// a setter replaces it; setters store the passed array itself.
    /// </summary>
    private d[] _matrixCorrectRawCw = new d[0];
    private d[] _matrixCorrectRaw = new d[0];

    public byte GetFlags()
    {
        return _color;
    }
    public void SetFlags(byte value)
    {
        _color = value;
    }

    public bool HasFlagOne()
    {
        return (GetFlags() & 0x1) != 0;
    }

    public bool HasFlagTwo()
    {
        return (GetFlags() & 0x2) != 0;
    }

    public d GetParentNode()
    {
        return _flags;
    }
    public void SetParentNode(d value)
    {
        _flags = value;
    }

    public string GetName()
    {
        return _colorProfileName;
    }
    public void SetName(string value)
    {
        _colorProfileName = value;
    }

    public d[] GetChildNodes()
    {
        return _matrixCorrectRawCw;
    }
    public void SetChildNodes(d[] value)
    {
        _matrixCorrectRawCw = value;
    }

    public d[] GetSiblingNodes()
    {
        return _matrixCorrectRaw;
    }
    public void SetSiblingNodes(d[] value)
    {
        _matrixCorrectRaw = value;
    }

    public d GetNextNode()
    {
        return _renderingIntent;
    }
    public void SetNextNode(d value)
    {
        _renderingIntent = value;
    }

    public override byte ReadByte()
    {
        return 0;
    }
}
