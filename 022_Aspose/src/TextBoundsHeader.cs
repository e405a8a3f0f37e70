/*
 * Reads a fixed 22-byte header through a BinaryReader, checks its 16-bit XOR checksum, and exposes
 * the rectangle's size, emptiness and depth.
 */
using System;
using System.Drawing;
using System.IO;

internal sealed class TextBoundsHeader
{
    private uint identifier;
    private short mode;
    private short left;
    private short top;
    private short right;
    private short bottom;
    private short depth;
    private uint dataLength;
    private short checksum;
    internal TextBoundsHeader()
    {
    }
    /// <summary>
    /// The field order is fixed: uint, six shorts, uint, short, read little-endian as BinaryReader
    /// does. The checksum is checked last, so a mismatch throws after the fields were already
    /// overwritten.
    /// </summary>
    internal void Read(BinaryReader reader)
    {
        this.identifier = reader.ReadUInt32();
        this.mode = reader.ReadInt16();
        this.left = reader.ReadInt16();
        this.top = reader.ReadInt16();
        this.right = reader.ReadInt16();
        this.bottom = reader.ReadInt16();
        this.depth = reader.ReadInt16();
        this.dataLength = reader.ReadUInt32();
        this.checksum = reader.ReadInt16();
        this.VerifyChecksum();
    }
    /// <summary>
    /// XORs the low and high 16-bit halves of both uints with the six shorts; identifier 0x00010002
    /// contributes 0x0002 ^ 0x0001 = 0x0003.
    /// </summary>
    private void VerifyChecksum()
    {
        short sum = 0;
        sum ^= (short)this.identifier;
        sum ^= (short)((this.identifier & 4294901760u) >> 16);
        sum ^= this.mode;
        sum ^= this.left;
        sum ^= this.top;
        sum ^= this.right;
        sum ^= this.bottom;
        sum ^= this.depth;
        sum ^= (short)this.dataLength;
        sum ^= (short)((this.dataLength & 4294901760u) >> 16);
        if (sum != this.checksum)
        {
            throw new InvalidOperationException(StringTable.DecodeString(2109726666));
        }
    }
    /// <summary>
    /// Both differences are computed in int, so right 32767 with left −32768 gives 65535 rather
    /// than wrapping.
    /// </summary>
    internal bool IsNonEmpty()
    {
        return this.right - this.left > 0 && this.bottom - this.top > 0;
    }
    /// <summary>
    /// The origin is always (0, 0); only the width and height come from the edges.
    /// </summary>
    internal RectangleF GetBounds()
    {
        return new RectangleF(0f, 0f, (float)(this.right - this.left), (float)(this.bottom - this.top));
    }
    internal int GetDepth()
    {
        return (int)this.depth;
    }
}
