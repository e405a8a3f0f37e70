/// <summary>
/// Keeps a collection of byte arrays together with a length and six unsigned offsets. The length
/// has no public setter: assigning Buffer sets it to the collection's capacity, or 0 for null, so
/// it changes only with the buffer. Bytes returns the collection's value, or null when no buffer is
/// set. Reset clears the buffer, which zeroes the length, and sets all six offsets to 0. The
/// offsets are plain stored values that are not checked against the length.
/// </summary>
internal sealed class StreamBufferState
{
    private IOrderedCollection<byte[]> _data;
    private uint _contentSize;
    private uint _rtd;
    private uint _dsd;
    private uint _mad;
    private uint _psd;
    private uint _pad;
    private uint _certSize;

    public IOrderedCollection<byte[]> Buffer()
    {
        return _data;
    }

    public void Buffer(IOrderedCollection<byte[]> value)
    {
        _data = value;
        SetLength((uint)(value != null ? (int)value.GetCapacity() : 0));
    }

    public byte[] Bytes()
    {
        return Buffer()?.GetValue();
    }

    public uint Length()
    {
        return _contentSize;
    }

    private void SetLength(uint value)
    {
        _contentSize = value;
    }

    public uint OffsetA()
    {
        return _rtd;
    }

    public void OffsetA(uint value)
    {
        _rtd = value;
    }

    public uint OffsetB()
    {
        return _dsd;
    }

    public void OffsetB(uint value)
    {
        _dsd = value;
    }

    public uint OffsetC()
    {
        return _mad;
    }

    public void OffsetC(uint value)
    {
        _mad = value;
    }

    public uint OffsetD()
    {
        return _psd;
    }

    public void OffsetD(uint value)
    {
        _psd = value;
    }

    public uint OffsetE()
    {
        return _pad;
    }

    public void OffsetE(uint value)
    {
        _pad = value;
    }

    public uint OffsetF()
    {
        return _certSize;
    }

    public void OffsetF(uint value)
    {
        _certSize = value;
    }

    public void Reset()
    {
        Buffer(null);
        OffsetC(0u);
        OffsetD(0u);
        OffsetF(0u);
        OffsetE(0u);
        OffsetA(0u);
        OffsetB(0u);
    }
}
