/*
 * Reads and writes a fixed 36-byte record. It holds four bytes of metadata, ten signed 16-bit
 * dimension and position values, four reserved 16-bit words, a flags word and an unsigned 16-bit
 * checksum. WriteBody reads the record after seeking by GetByteCount and then lets the base class
 * continue. SerializeAndChecksum writes the same layout back only for records that IsNew reports
 * as new, and otherwise defers to the base class. Field order in both methods must match exactly,
 * because the layout is purely positional and stores no offsets.
 */
using System;
using System.IO;

internal sealed class ExtendedHeader : ResourceSerializer
{
    private short width;
    private short height;
    private short depth;
    private short originX;
    private short originY;
    private short offsetX;
    private short offsetY;
    private short tileWidth;
    private short tileHeight;
    private short tileDepth;
    private short flags;
    private ushort checksum;

    private DashData metadata = new DashData();

    internal ExtendedHeader(ElementContext context, FontFile5 font) : base(context, font)
    {
    }

    internal ExtendedHeader(ElementFactory4 factory, uint size, uint function, uint offset) : base(factory, size, function, offset)
    {
    }

    public static string GetSignature()
    {
        return StringDecoder.DecodeString(312652939);
    }

    public DashData GetMetadata()
    {
        return metadata;
    }

    public short GetWidth()
    {
        return width;
    }

    public short GetHeight()
    {
        return height;
    }

    public short GetDepth()
    {
        return depth;
    }

    public short GetOriginX()
    {
        return originX;
    }

    public short GetOriginY()
    {
        return originY;
    }

    public short GetOffsetX()
    {
        return offsetX;
    }

    public short GetOffsetY()
    {
        return offsetY;
    }

    public short GetTileWidth()
    {
        return tileWidth;
    }

    public short GetTileHeight()
    {
        return tileHeight;
    }

    public short GetTileDepth()
    {
        return tileDepth;
    }

    public short GetFlags()
    {
        return flags;
    }

    public ushort GetChecksum()
    {
        return checksum;
    }

    internal override void WriteBody(BinaryStreamReader reader)
    {
        // Seeks by the value from GetByteCount, then reads in record order: 4 + 10×2 + 4×2 + 2 + 2
        // = 36 bytes.
        reader.Seek(GetByteCount());
        metadata.SetBytes(reader.ReadBytes(4));
        width = reader.ReadInt16();
        height = reader.ReadInt16();
        depth = reader.ReadInt16();
        originX = reader.ReadInt16();
        originY = reader.ReadInt16();
        offsetX = reader.ReadInt16();
        offsetY = reader.ReadInt16();
        tileWidth = reader.ReadInt16();
        tileHeight = reader.ReadInt16();
        tileDepth = reader.ReadInt16();
        // The four reserved words are read and discarded, so their values are lost, and
        // serialization writes zeros in their place.
        reader.ReadInt16();
        reader.ReadInt16();
        reader.ReadInt16();
        reader.ReadInt16();
        flags = reader.ReadInt16();
        checksum = reader.ReadUInt16();

        base.WriteBody(reader);
    }

    internal override void SerializeAndChecksum(out byte[] data, out uint size, out uint function)
    {
        // Only new records are rebuilt from the fields; all others fall through to the base
        // serializer unchanged.
        if (IsNew())
        {
            var stream = new MemoryStream();
            try
            {
                var writer = new BinaryStreamWriter2(stream, true);
                try
                {
                    writer.WriteBytes(metadata.GetBytes());
                    writer.WriteInt16(width);
                    writer.WriteInt16(height);
                    writer.WriteInt16(depth);
                    writer.WriteInt16(originX);
                    writer.WriteInt16(originY);
                    writer.WriteInt16(offsetX);
                    writer.WriteInt16(offsetY);
                    writer.WriteInt16(tileWidth);
                    writer.WriteInt16(tileHeight);
                    writer.WriteInt16(tileDepth);
                    writer.WriteInt16(0);
                    writer.WriteInt16(0);
                    writer.WriteInt16(0);
                    writer.WriteInt16(0);
                    writer.WriteInt16(flags);
                    writer.WriteUInt16(checksum);

                    // The return inside both try blocks still runs the finally blocks, which
                    // dispose the writer and then the stream after PadAndFinish has produced data,
                    // size and function.
                    PadAndFinish(writer, stream, out data, out size, out function);
                    return;
                }
                finally
                {
                    ((IDisposable)writer).Dispose();
                }
            }
            finally
            {
                ((IDisposable)stream).Dispose();
            }
        }

        base.SerializeAndChecksum(out data, out size, out function);
    }

    internal override void CopyFrom(ResourceSerializer source)
    {
        if (source == null)
        {
            // A null source leaves every field unchanged instead of throwing.
            return;
        }

        ExtendedHeader other = source as ExtendedHeader;
        if (other == null)
        {
            // A serializer of any other type is rejected with ParseException2, before any field is
            // touched.
            throw new ParseException2(StringDecoder.DecodeString(312479094));
        }

        metadata = other.metadata;
        width = other.width;
        height = other.height;
        depth = other.depth;
        originX = other.originX;
        originY = other.originY;
        offsetX = other.offsetX;
        offsetY = other.offsetY;
        tileWidth = other.tileWidth;
        tileHeight = other.tileHeight;
        tileDepth = other.tileDepth;
        flags = other.flags;
        checksum = other.checksum;
    }
}
