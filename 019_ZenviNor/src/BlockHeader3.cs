/*
 * Reads a fixed 22-byte header through a BinaryReader and checks it before use. Read takes the
 * fields in a fixed order: a 32-bit key, six 16-bit values (handle, left, top, right, bottom,
 * code), a 32-bit reserved value and a 16-bit checksum. It then verifies the checksum. The other
 * methods derive an extent and bounds from the four edge values.
 */
using System;
using System.IO;

/// <summary>
/// Placeable header with bounds and checksum.
/// </summary>
internal sealed class BlockHeader3
{
    private uint _key;
    private short _handle;
    private short _left;
    private short _top;
    private short _right;
    private short _bottom;
    private short _code;
    private uint _reserved;
    private short _checksum;

    /// <summary>
    /// Fields are assigned as they are read, so a checksum mismatch throws only after every field
    /// already holds the new values.
    /// </summary>
    internal void Read(BinaryReader reader)
    {
        _key = reader.ReadUInt32();
        _handle = reader.ReadInt16();
        _left = reader.ReadInt16();
        _top = reader.ReadInt16();
        _right = reader.ReadInt16();
        _bottom = reader.ReadInt16();
        _code = reader.ReadInt16();
        _reserved = reader.ReadUInt32();
        _checksum = reader.ReadInt16();
        ValidateChecksum();
    }

    /// <summary>
    /// XORs every 16-bit word before the checksum, splitting both 32-bit fields into low and high
    /// halves (ten words in total).
    /// </summary>
    private void ValidateChecksum()
    {
        short checksum = 0;
        checksum ^= (short)_key;
        checksum ^= (short)((_key & 0xFFFF0000u) >> 16);
        checksum ^= _handle;
        checksum ^= _left;
        checksum ^= _top;
        checksum ^= _right;
        checksum ^= _bottom;
        checksum ^= _code;
        checksum ^= (short)_reserved;
        checksum ^= (short)((_reserved & 0xFFFF0000u) >> 16);

        if (checksum != _checksum)
            throw new InvalidOperationException(ResourceStrings2.GetString(-922785703));
    }

    /// <summary>
    /// Both width and height must be above zero; left 10, right 10 gives false.
    /// </summary>
    internal bool HasPositiveExtent()
    {
        if (_right - _left <= 0)
            return false;

        return _bottom - _top > 0;
    }

    /// <summary>
    /// Moves the rectangle to the origin: left 100, top 50, right 300, bottom 250 gives (0, 0, 200,
    /// 200).
    /// </summary>
    internal FloatRect GetBounds()
    {
        return new FloatRect(0f, 0f, _right - _left, _bottom - _top);
    }

    internal int GetCode()
    {
        return _code;
    }
}
