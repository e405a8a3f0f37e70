/*
 * Holds the state of one decoded block: header numbers, a ColorMode2 header, Segment entries and a
 * raw data buffer, each behind a plain get and set pair. CopyTo is the only logic, and it carries
 * one state's values into another.
 */
using System;

internal sealed class DecoderState2
{
    private uint _tag;
    private uint _version;
    private uint _flags;
    private uint _length;
    private uint _count;
    private ColorMode2 _header;
    private Segment[] _entries;
    private byte[] _data;
    private uint _dataLength;

    public uint GetTag()
    {
        return _tag;
    }

    public void SetTag(uint value)
    {
        _tag = value;
    }

    public uint GetVersion()
    {
        return _version;
    }

    public void SetVersion(uint value)
    {
        _version = value;
    }

    public uint GetFlags()
    {
        return _flags;
    }

    public void SetFlags(uint value)
    {
        _flags = value;
    }

    public uint GetLength()
    {
        return _length;
    }

    public void SetLength(uint value)
    {
        _length = value;
    }

    public uint GetCount()
    {
        return _count;
    }

    public void SetCount(uint value)
    {
        _count = value;
    }

    public ColorMode2 GetHeader()
    {
        return _header;
    }

    public void SetHeader(ColorMode2 value)
    {
        _header = value;
    }

    public Segment[] GetEntries()
    {
        return _entries;
    }

    public void SetEntries(Segment[] value)
    {
        _entries = value;
    }

    public byte[] GetData()
    {
        return _data;
    }

    public void SetData(byte[] value)
    {
        _data = value;
    }

    public uint GetDataLength()
    {
        return _dataLength;
    }

    public void SetDataLength(uint value)
    {
        _dataLength = value;
    }

    public static void CopyTo(DecoderState2 src, DecoderState2 dst)
    {
        dst.SetTag(src.GetTag());
        dst.SetVersion(src.GetVersion());
        dst.SetFlags(src.GetFlags());
        dst.SetLength(src.GetLength());
        dst.SetCount(src.GetCount());
        // dst receives a new array of Count empty slots rather than src's entries. A Count above
        // int.MaxValue turns negative in the cast, and the allocation then throws.
        dst.SetEntries(new Segment[(int)dst.GetCount()]);
        dst.SetHeader(src.GetHeader());
        dst.SetDataLength(src.GetDataLength());
        // A fresh buffer keeps dst from sharing src's data. src's data must hold at least
        // DataLength bytes, or Array.Copy throws. A DataLength of zero leaves dst with null data.
        if (dst.GetDataLength() > 0)
        {
            dst.SetData(new byte[dst.GetDataLength()]);
            Array.Copy(src.GetData(), dst.GetData(), (int)dst.GetDataLength());
        }
        else
            dst.SetData(null);
    }

}
