/*
 * Parses and edits a fixed-size binary header held by a ResourceEntryWriter tagged
 * FourCharCode.Tag04. The constructor checks that the leading int32 is 65536, reads fourteen
 * 16-bit fields (four of them discarded), and rejects input whose length differs from the bytes
 * consumed. That layout requires exactly 36 bytes. Setters write the new value into the base
 * buffer at the field's byte offset and then update the cached copy that the getter returns.
 */
using System;

internal sealed class ImageHeaderBlock : ResourceEntryWriter
{
    public int Signature;

    public short ColorType;

    public short ValueAt18;

    public short Resolution;

    public short ValueAt22;

    public short ValueAt32;

    public ushort Checksum;

    private short channelCount;

    private short depth;

    private ushort flags;

    private short planeCount;

    private short stride;

    private short compression;

    public ImageHeaderBlock(byte[] jpegInformation) : base(FourCharCode.Tag04, jpegInformation)
    {
        BigEndianReader4 like = new BigEndianReader4(jpegInformation);
        Signature = like.ReadInt32();
        // Any first value other than 65536 is rejected before further fields are read; the
        // exception text is formatted with the value that was found and the value that was
        // expected.
        if (Signature != 65536)
        {
            throw new InvalidOperationException(string.Format(StringTable.GetString(1523051557), Signature, 65536));
        }
        // Field offsets follow from the read order: signature at 0, channelCount 4, depth 6,
        // ColorType 8, flags 10, planeCount 12, stride 14, compression 16, ValueAt18 18,
        // Resolution 20, ValueAt22 22.
        channelCount = like.ReadInt16();
        depth = like.ReadInt16();
        ColorType = like.ReadInt16();
        flags = like.ReadUInt16();
        planeCount = like.ReadInt16();
        stride = like.ReadInt16();
        compression = like.ReadInt16();
        ValueAt18 = like.ReadInt16();
        Resolution = like.ReadInt16();
        ValueAt22 = like.ReadInt16();
        // These four 16-bit values at offsets 24 to 31 are read only to advance the position and
        // are not stored, which puts ValueAt32 at offset 32 and Checksum at 34.
        for (int i = 0; i < 4; i++)
        {
            like.ReadInt16();
        }
        ValueAt32 = like.ReadInt16();
        Checksum = like.ReadUInt16();
        // Both shorter and longer arrays fail here; a shorter array would likely fail earlier,
        // inside the reader. Only a 36-byte array passes.
        if (jpegInformation.Length != like.GetPosition())
        {
            throw new InvalidOperationException(StringTable.GetString(1523051746));
        }
    }

    public short GetChannelCount()
    {
        return channelCount;
    }

    public void SetChannelCount(short value)
    {
        // Offset 4 is where the constructor read channelCount. The buffer is written before the
        // cached field changes, so if WriteField throws, the getter still returns the old value;
        // the other setters follow the same order.
        WriteField(4, value);
        channelCount = value;
    }

    public short GetDepth()
    {
        return depth;
    }

    public void SetDepth(short value)
    {
        WriteField(6, value);
        depth = value;
    }

    public ushort GetFlags()
    {
        return flags;
    }

    public void SetFlags(ushort value)
    {
        // flags is unsigned, so it goes through the ushort writer at offset 10 instead of
        // WriteField.
        WriteUShortField(10, value);
        flags = value;
    }

    public short GetPlaneCount()
    {
        return planeCount;
    }

    public void SetPlaneCount(short value)
    {
        WriteField(12, value);
        planeCount = value;
    }

    public short GetStride()
    {
        return stride;
    }

    public void SetStride(short value)
    {
        WriteField(14, value);
        stride = value;
    }

    public short GetCompression()
    {
        return compression;
    }

    public void SetCompression(short value)
    {
        WriteField(16, value);
        compression = value;
    }
}
