/*
 * A fixed 22-byte header record: a 32-bit magic value, a revision, four 16-bit bounds, flags, a
 * 32-bit adjustment and a 16-bit checksum. It is read and written field by field in the same
 * order, and bounds are exposed as a Rectangle.
 */
using System.Drawing;
using System.IO;

internal sealed class FontHeadTable
{
    private FontHeadTable()
    {
    }
    /// <summary>
    /// left, top, right and bottom fill XMin, YMin, XMax and YMax. The checksum is computed last,
    /// after every other field is set.
    /// </summary>
    public FontHeadTable(short left, short top, short right, short bottom)
    {
        SetMagicNumber(2596720087u);
        SetFontRevision(0);
        SetXMin(left);
        SetYMin(top);
        SetXMax(right);
        SetYMax(bottom);
        SetFlags(72);
        SetChecksumAdjustment(0u);
        SetChecksum(ComputeChecksum());
    }
    /// <summary>
    /// The checksum is the exclusive-or of every 16-bit word before it: both halves of the magic
    /// value and of the adjustment, plus the revision, bounds and flags. Sign extension of the
    /// short fields is discarded by the final cast to ushort.
    /// </summary>
    private ushort ComputeChecksum()
    {
        return (ushort)((long)(0UL ^ GetMagicNumber() >> 16 ^ GetMagicNumber() & 65535u) ^ GetFontRevision() ^ GetXMin() ^ GetYMin() ^ GetXMax() ^ GetYMax() ^ (long)(ulong)GetFlags() ^ (long)(ulong)(GetChecksumAdjustment() >> 16) ^ (long)(ulong)(GetChecksumAdjustment() & 65535u));
    }
    /// <summary>
    /// Reads in the order WriteHeadTable writes, in BinaryReader's little-endian format. The stored
    /// checksum is kept as read and never compared with ComputeChecksum.
    /// </summary>
    public static FontHeadTable ReadHeadTable(BinaryReader r)
    {
        FontHeadTable placeableWmfHeader = new FontHeadTable();
        placeableWmfHeader.SetMagicNumber(r.ReadUInt32());
        placeableWmfHeader.SetFontRevision(r.ReadInt16());
        placeableWmfHeader.SetXMin(r.ReadInt16());
        placeableWmfHeader.SetYMin(r.ReadInt16());
        placeableWmfHeader.SetXMax(r.ReadInt16());
        placeableWmfHeader.SetYMax(r.ReadInt16());
        placeableWmfHeader.SetFlags(r.ReadUInt16());
        placeableWmfHeader.SetChecksumAdjustment(r.ReadUInt32());
        placeableWmfHeader.SetChecksum(r.ReadUInt16());
        return placeableWmfHeader;
    }
    public void WriteHeadTable(BinaryWriter writer)
    {
        writer.Write(GetMagicNumber());
        writer.Write(GetFontRevision());
        writer.Write(GetXMin());
        writer.Write(GetYMin());
        writer.Write(GetXMax());
        writer.Write(GetYMax());
        writer.Write(GetFlags());
        writer.Write(GetChecksumAdjustment());
        writer.Write(GetChecksum());
    }
    /// <summary>
    /// Both spans must be strictly positive, so a zero-width or inverted box reports no area. Short
    /// values are subtracted as int and cannot overflow.
    /// </summary>
    public bool HasArea()
    {
        return checked(GetXMax() - GetXMin()) > 0 && checked(GetYMax() - GetYMin()) > 0;
    }
    /// <summary>
    /// Width and height are max minus min. With inverted bounds they come out negative.
    /// </summary>
    public Rectangle GetBounds()
    {
        return new Rectangle(GetXMin(), GetYMin(), checked(GetXMax() - GetXMin()), checked(GetYMax() - GetYMin()));
    }
    public ushort GetFlags()
    {
        return flags;
    }
    private void SetFlags(ushort value)
    {
        flags = value;
    }
    public uint GetMagicNumber()
    {
        return magicNumber;
    }
    private void SetMagicNumber(uint value)
    {
        magicNumber = value;
    }
    public short GetFontRevision()
    {
        return fontRevision;
    }
    private void SetFontRevision(short value)
    {
        fontRevision = value;
    }
    public uint GetChecksumAdjustment()
    {
        return checksumAdjustment;
    }
    private void SetChecksumAdjustment(uint value)
    {
        checksumAdjustment = value;
    }
    public ushort GetChecksum()
    {
        return checksum;
    }
    private void SetChecksum(ushort value)
    {
        checksum = value;
    }
    public short GetXMin()
    {
        return xMin;
    }
    private void SetXMin(short value)
    {
        xMin = value;
    }
    public short GetYMin()
    {
        return yMin;
    }
    private void SetYMin(short value)
    {
        yMin = value;
    }
    public short GetXMax()
    {
        return xMax;
    }
    private void SetXMax(short value)
    {
        xMax = value;
    }
    public short GetYMax()
    {
        return yMax;
    }
    private void SetYMax(short value)
    {
        yMax = value;
    }
    private ushort flags;
    private uint magicNumber;
    private short fontRevision;
    private uint checksumAdjustment;
    private ushort checksum;
    private short xMin;
    private short yMin;
    private short xMax;
    private short yMax;
}
