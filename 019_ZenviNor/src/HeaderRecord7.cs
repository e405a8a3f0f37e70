/*
 * Holds five header fields and serializes them in one fixed order: kind as 16 bits, count as 32,
 * level as 16, mode as 16, offset as 32. Both WriteTo overloads keep that order, so they stay
 * interchangeable only while they are edited together. Through BinaryWriter this comes to
 * 2+4+2+2+4 = 14 bytes. The array overload writes through RasterCodec at an index the caller owns.
 */
using System.IO;

internal sealed class HeaderRecord7
{

    #region Private Fields
    private short _kind;
    private int _count;
    private short _level;
    private short _mode;
    private int _offset;

    #endregion

    public HeaderRecord7()
    {
        // Kind starts at a fixed preset value, while count, level, mode and offset stay zero until
        // their setters are called.
        SetKind(19778);
    }

    #region Public Methods

    public short GetKind()
    {
        return _kind;
    }

    public void SetKind(short value)
    {
        _kind = value;
    }

    public int GetCount()
    {
        return _count;
    }

    public void SetCount(int value)
    {
        _count = value;
    }

    public short GetLevel()
    {
        return _level;
    }

    public void SetLevel(short value)
    {
        _level = value;
    }

    public short GetMode()
    {
        return _mode;
    }

    public void SetMode(short value)
    {
        _mode = value;
    }

    public int GetOffset()
    {
        return _offset;
    }

    public void SetOffset(int value)
    {
        _offset = value;
    }

    #endregion

    #region Internal Write methods

    internal void WriteTo(BinaryWriter writer)
    {
        writer.Write(GetKind());
        writer.Write(GetCount());
        writer.Write(GetLevel());
        writer.Write(GetMode());
        writer.Write(GetOffset());
    }

    /// <summary>
    /// The index is passed by reference and moves past each field as it is written, so after the
    /// call i points just past the header and the caller can keep writing from there.
    /// </summary>
    internal void WriteTo(byte[] bytes, ref int i)
    {
        RasterCodec.WriteInt16(bytes, ref i, GetKind());
        RasterCodec.WriteInt32(bytes, ref i, GetCount());
        RasterCodec.WriteInt16(bytes, ref i, GetLevel());
        RasterCodec.WriteInt16(bytes, ref i, GetMode());
        RasterCodec.WriteInt32(bytes, ref i, GetOffset());
    }
    #endregion
}
