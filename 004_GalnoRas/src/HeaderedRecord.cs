/*
 * Wraps a box whose payload begins with a 4-byte header: one mode byte, then a 24-bit
 * little-endian size. ReadPayload parses that header from the stream and loads the rest. Save
 * rebuilds the same four bytes in front of the payload and passes them to the source's WriteBox.
 * GetOffset and GetLongSize shift the reported range past the header.
 */
using System;
using System.IO;

internal class HeaderedRecord : BinaryBox
{
    private byte mode;

    private int size;

    internal HeaderedRecord(string value, byte mode, int size,
        HeifMetadataReader reader)
        : base(0, 0, value, false, reader)
    {
        SetMode(mode);
        SetSize(size);
    }

    internal byte GetMode()
    {
        return mode;
    }

    private void SetMode(byte value)
    {
        mode = value;
    }

    internal int GetSize()
    {
        return size;
    }

    private void SetSize(int value) => size = value;

    /// <inheritdoc />
    public override long GetOffset()
    {
        // The +4 skips the mode byte and the three size bytes, so the offset points at the data
        // after the header.
        return base.GetOffset() + 4;
    }

    /// <inheritdoc />
    public override long GetLongSize()
    {
        return base.GetLongSize() - 4;
    }

    /// <inheritdoc />
    internal override void Save(Stream s)
    {
        RequireLoaded();
        using (MemoryStream ms = new MemoryStream())
        {
            ms.WriteByte(GetMode());
            // Only the low 24 bits of size are written, low byte first. For size 0x012345 the
            // bytes are 0x45, 0x23, 0x01, and any higher bits are dropped.
            ms.WriteByte((byte)GetSize());
            ms.WriteByte((byte)(GetSize() >> 8));
            ms.WriteByte((byte)(GetSize() >> 16));
            WritePayload(ms);
            GetSource().WriteBox(s, Type, ms.ToArray());
        }
    }

    /// <inheritdoc />
    protected override void ReadPayload()
    {
        // Seeks to the base offset, not the overridden one, so the header itself is read first.
        GetStream().Seek(base.GetOffset(), SeekOrigin.Begin);
        var codec = GetTextCodec();
        var buffer = codec.ReadBytes(GetStream(), 4);
        SetMode(buffer[0]);
        SetSize(buffer[1] | buffer[2] << 8 | buffer[3] << 16);
        // GetLongSize already excludes the 4 header bytes, so only the data after the header is
        // read.
        SetPayload(codec.ReadBytes(GetStream(), (int)GetLongSize()));
    }
}
