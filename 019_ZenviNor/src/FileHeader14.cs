/*
 * Parses a fixed-layout header record through a big-endian reader and lets some of its fields be
 * changed in place. The constructor reads the fields in a fixed order and passes the raw bytes to
 * the EntryWriter4 base. It rejects any version other than 0x00010000, and any buffer whose length
 * differs from the bytes consumed. Each setter for a private field first writes the new value at
 * that field's byte offset through the base, then updates the cached copy, so the two stay in
 * step.
 */
using System;

internal sealed class FileHeader14 : EntryWriter4
{
    /// <summary>
    /// The public fields have no setters, so assigning them changes only this object and not the
    /// underlying bytes.
    /// </summary>
    public int Version;
    public short Planes;
    public short Flags;
    public short Checksum;
    public short Left;
    public short Top;
    public UInt16 Count;
    private short width;
    private short height;
    private UInt16 depth;
    private short xResolution;
    private short yResolution;
    private short colorCount;

    public FileHeader14(byte[] data)
        : base(FourCharCodes.KnownFourCc04, data)
    {
        BigEndianReader2 byteUpacker = new BigEndianReader2(data);

        // Version occupies the first four bytes, and a mismatch throws before any other field is
        // read.
        this.Version = byteUpacker.ReadInt32();
        if (Version != 0x00010000)
        {
            throw new InvalidOperationException(
                string.Format(ResourceStrings2.GetString(-923719732),
                Version, 0x00010000));
        }

        this.width = byteUpacker.ReadInt16();
        this.height = byteUpacker.ReadInt16();
        this.Planes = byteUpacker.ReadInt16();
        this.depth = byteUpacker.ReadUInt16();
        this.xResolution = byteUpacker.ReadInt16();
        this.yResolution = byteUpacker.ReadInt16();
        this.colorCount = byteUpacker.ReadInt16();
        this.Flags = byteUpacker.ReadInt16();
        this.Checksum = byteUpacker.ReadInt16();
        this.Left = byteUpacker.ReadInt16();

        // Skips four 16-bit values that no field keeps, so Top is read after them and Count comes
        // last.
        for (int i = 0; i < 4; i++)
        {
            byteUpacker.ReadInt16();
        }

        this.Top = byteUpacker.ReadInt16();
        this.Count = byteUpacker.ReadUInt16();

        // Ten 16-bit fields, four skipped values, Top and Count add up to sixteen 16-bit reads
        // after the 4-byte Version, so the record must be exactly 36 bytes; trailing bytes fail
        // this check.
        if (data.Length != byteUpacker.GetPosition())
        {
            throw new InvalidOperationException(ResourceStrings2.GetString(-923719787));
        }
    }

    public short GetWidth()
    {
        return width;
    }
    /// <summary>
    /// Width sits at byte 4, right after Version; the other setters use the same read order: height
    /// 6, depth 10, resolutions 12 and 14, color count 16.
    /// </summary>
    public void SetWidth(short value)
    {
        this.WriteRange(4, value);
        this.width = value;
    }
    public short GetHeight()
    {
        return height;
    }
    public void SetHeight(short value)
    {
        this.WriteRange(6, value);
        this.height = value;
    }
    public UInt16 GetDepth()
    {
        return depth;
    }
    public void SetDepth(UInt16 value)
    {
        this.WriteWideRange(10, value);
        this.depth = value;
    }
    public short GetXResolution()
    {
        return xResolution;
    }
    public void SetXResolution(short value)
    {
        this.WriteRange(12, value);
        this.xResolution = value;
    }
    public short GetYResolution()
    {
        return yResolution;
    }
    public void SetYResolution(short value)
    {
        this.WriteRange(14, value);
        this.yResolution = value;
    }
    public short GetColorCount()
    {
        return colorCount;
    }
    public void SetColorCount(short value)
    {
        this.WriteRange(16, value);
        this.colorCount = value;
    }
}
