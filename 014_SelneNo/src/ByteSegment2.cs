/// <summary>
/// Class for byte[] wrapper that allows us to pass this byte[] by reference and to pass part of byte[].
/// </summary>
internal sealed class ByteSegment2
{
    private byte[] _buff;
    private int _offset = 0;
    private int _count = 0;

    public ByteSegment2 (byte[] buff)
    {
        _buff = buff;
        _offset = 0;
        _count = buff.Length - 1;
    }
    
    public ByteSegment2(byte[] buff, int offset, int count)
    {
        _buff = buff;
        _offset = offset;
        _count = count;
    }

    public byte this[int index]
    {
        get
        {
            return _buff[index];
        }           
    }

    public byte[] GetBuffer ()
    {
        return _buff;
    }

    public int GetOffset ()
    {
        return _offset;
    }

    public int GetLimit()
    {
        return _count;
    }
}
