/*
 * Binary reader whose stream both constructors wrap in a RangeStream unless it already is one. It
 * adds 24-bit reads in both byte orders, big-endian 16-, 32- and 64-bit reads, null-terminated,
 * UTF-8 and UTF-7 strings, and ways to open further readers. Those readers either Bzip2-decompress
 * data (a counted block or the rest of the stream), share this stream at a new position, or copy a
 * byte range into memory. The serialized AllBytes property reads or replaces the whole stream
 * content.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

[Configuration(FormatKind.OptIn)]
internal sealed class ChunkReader : BinaryReader, IDisposable
{
    /// <summary>
    /// Backs the reader with a new temporary file stream, which the AllBytes setter can later fill.
    /// </summary>
    [DefaultConstructor]
    private protected ChunkReader() : base(WrapStream(new TempFileStream()))
    {
    }

    public ChunkReader(Stream stream) : base(WrapStream(stream))
    {
    }

    [Serialized]
    private protected byte[] AllBytes
    {
        get
        {
            if (BaseStream == null)
            {
                return null;
            }

            // Reads the whole stream regardless of the current position and restores that position
            // afterwards; the int cast caps the read length at int.MaxValue bytes.
            byte[] bytes = new byte[BaseStream.Length];
            long position = BaseStream.Position;
            BaseStream.Position = 0L;
            StreamHelpers2.ReadFully(BaseStream, bytes, 0, (int)BaseStream.Length);
            BaseStream.Position = position;
            return bytes;
        }
        set
        {
            // Null is ignored; otherwise the bytes overwrite the stream from offset 0 and the
            // position is rewound so the next read starts at the new data.
            if (value != null)
            {
                BaseStream.Position = 0L;
                BaseStream.Write(value, 0, value.Length);
                BaseStream.Position = 0L;
            }
        }
    }

    public long GetPosition()
    {
        return BaseStream.Position;
    }

    public void SetPosition(long position)
    {
        // Seeks only when the position differs, skipping a redundant seek on the underlying
        // stream.
        if (GetPosition() != position)
        {
            BaseStream.Position = position;
        }
    }

    private static Stream WrapStream(Stream stream)
    {
        // Leaves an existing RangeStream as is; otherwise wraps the stream with a null second
        // argument.
        if (stream is RangeStream)
        {
            return stream;
        }

        return new RangeStream(stream, null);
    }

    public ChunkReader ReadSubReader(int count)
    {
        // Moves this reader forward by count and returns a reader that decompresses an in-memory
        // copy of those bytes.
        return new ChunkReader(new Bzip2DecompressStream(new MemoryStream(ReadBytes(count))));
    }

    public ChunkReader ReadSubReader()
    {
        // Decompresses straight from this reader's stream, so reading from the sub-reader moves
        // this reader's position as well.
        return new ChunkReader(new Bzip2DecompressStream(BaseStream));
    }

    public string ReadNullTerminatedString()
    {
        StringBuilder builder = new StringBuilder();
        while (true)
        {
            // Each byte becomes the char with the same value, so 0xE9 gives U+00E9. A missing
            // terminator reads to end of stream and throws.
            byte value = ReadByte();
            if (value == 0)
            {
                break;
            }

            builder.Append((char)value);
        }

        return builder.ToString();
    }

    public uint ReadUInt24BigEndian()
    {
        byte b1 = ReadByte();
        byte b2 = ReadByte();
        byte b3 = ReadByte();
        // First byte is most significant: bytes 01 02 03 give 0x010203 = 66051.
        return (uint)b1 << 16 | (uint)b2 << 8 | b3;
    }

    public int ReadInt24BigEndian()
    {
        byte b1 = ReadByte();
        byte b2 = ReadByte();
        byte b3 = ReadByte();
        // No sign extension: bytes FF FF FF give 16777215, the same as the unsigned read.
        return b1 << 16 | b2 << 8 | b3;
    }

    public uint ReadUInt24LittleEndian()
    {
        byte b1 = ReadByte();
        byte b2 = ReadByte();
        byte b3 = ReadByte();
        // First byte is least significant: bytes 01 02 03 give 0x030201 = 197121.
        return (uint)((((b3 << 8) | b2) << 8) | b1);
    }

    public int ReadInt24LittleEndian()
    {
        byte b1 = ReadByte();
        byte b2 = ReadByte();
        byte b3 = ReadByte();
        return ((((b3 << 8) | b2) << 8) | b1);
    }

    public short ReadInt16BigEndian()
    {
        // On a little-endian host HostToNetworkOrder swaps the bytes of the little-endian
        // ReadInt16 result, so bytes 01 02 give 0x0102 = 258.
        return (short)System.Net.IPAddress.HostToNetworkOrder(ReadInt16());
    }

    public int ReadInt32BigEndian()
    {
        return (int)System.Net.IPAddress.HostToNetworkOrder(ReadInt32());
    }

    public long ReadInt64BigEndian()
    {
        return (long)System.Net.IPAddress.HostToNetworkOrder(ReadInt64());
    }

    public ushort ReadUInt16BigEndian()
    {
        // Casts through the signed type because HostToNetworkOrder has only signed overloads; the
        // bit pattern is unchanged.
        return (ushort)System.Net.IPAddress.HostToNetworkOrder((short)ReadUInt16());
    }

    public uint ReadUInt32BigEndian()
    {
        return (uint)System.Net.IPAddress.HostToNetworkOrder((int)ReadUInt32());
    }

    public ulong ReadUInt64BigEndian()
    {
        return (ulong)System.Net.IPAddress.HostToNetworkOrder((long)ReadUInt64());
    }

    public string ReadUtf8String(int count)
    {
        byte[] bytes = ReadBytes(count);
        return Encoding.UTF8.GetString(bytes, 0, bytes.Length);
    }

    public string ReadUtf7String(int count)
    {
        byte[] bytes = ReadBytes(count);
        return Encoding.UTF7.GetString(bytes, 0, bytes.Length);
    }

    public string ReadRemainingUtf8String()
    {
        List<byte> buffer = new List<byte>();
        int chunkSize = 4096;
        byte[] chunk;
        do
        {
            chunk = ReadBytes(chunkSize);
            buffer.AddRange(chunk);
        }
        while (chunk.Length == chunkSize);

        byte[] bytes = buffer.ToArray();
        return Encoding.UTF8.GetString(bytes, 0, bytes.Length);
    }

    public ChunkReader CreateReaderAt(long position)
    {
        // The base stream is already a RangeStream, so it isn't wrapped again and both readers
        // share one position.
        ChunkReader reader = new ChunkReader(BaseStream);
        reader.SetPosition(position);
        return reader;
    }

    public ChunkReader CreateReaderAt(long position, int count)
    {
        // Locks the RangeStream's SyncRoot so the save, seek, read and restore steps don't
        // interleave with other code locking the same object.
        lock (((RangeStream)BaseStream).SyncRoot)
        {
            long oldPosition = GetPosition();
            SetPosition(position);
            // Copies the bytes, so the returned reader is independent of this stream, and this
            // reader's position is put back afterwards.
            MemoryStream stream = new MemoryStream(ReadBytes(count));
            SetPosition(oldPosition);
            return new ChunkReader(stream);
        }
    }

    /// <summary>
    /// Hides BinaryReader.Dispose and calls Dispose(true) directly.
    /// </summary>
    public new void Dispose()
    {
        base.Dispose(true);
    }
}
