/*
 * Extends BinaryReader with big-endian and 24-bit integer reads, several string forms and ways to
 * build further readers. For JSON it exposes the whole underlying stream as one byte array and
 * restores the read position afterwards. ViewAt builds on the same BaseStream, so seeking either
 * reader moves both. ReadSubStream and ReadSegmentAt copy bytes into new memory streams.
 */
using System.IO;
using System.Text;
using System.Net;
using System.Collections.Generic;
using System;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal sealed partial class SerializableBinaryReader : BinaryReader, IDisposable
{
    [JsonProperty]
    private protected byte[] SerializableStream
    {
        // Reads the entire stream from offset 0, then puts Position back, so serializing mid-read
        // does not disturb reading.
        get
        {
            if (BaseStream == null) return null;
            byte[] buffer = new byte[BaseStream.Length];
            long position = BaseStream.Position;
            BaseStream.Position = 0;
            StreamHelpers2.ReadFully(BaseStream, buffer, 0, (int)BaseStream.Length);
            BaseStream.Position = position;
            return buffer;
        }
        set
        {
            // A null value leaves the stream untouched. Otherwise writing starts at offset 0 and
            // overwrites, bytes past value.Length stay as they were, and Position ends at 0.
            if (value != null)
            {
                BaseStream.Position = 0;
                BaseStream.Write(value, 0, value.Length);
                BaseStream.Position = 0;
            }
        }
    }
    public long CurrentPosition()
    {
        return BaseStream.Position;
    }
    public void SeekTo(long position)
    {
        if (CurrentPosition() != position) BaseStream.Position = position;
    }
    private static Stream EnsureSegment(Stream stream)
    {
        return stream is StreamSegment3 ? stream : new StreamSegment3(stream, null);
    }
    public SerializableBinaryReader ReadSubStream(int count)
    {
        // ReadBytes advances this reader by up to count bytes. The new reader works on its own
        // copy, so its reads never move this one.
        return new SerializableBinaryReader(new ArithmeticBlockStream(new MemoryStream(ReadBytes(count))));
    }
    public SerializableBinaryReader Duplicate()
    {
        return new SerializableBinaryReader(new ArithmeticBlockStream(BaseStream));
    }
    public string ReadNullTerminatedString()
    {
        StringBuilder builder = new StringBuilder();
        // Each byte becomes the char with the same code (0 to 255), so multi-byte text is not
        // decoded. The zero byte is consumed but not included, and running out of data throws from
        // ReadByte.
        while (true)
        {
            byte value = ReadByte();
            if (value == 0) break;
            builder.Append((char)(value));
        }
        return builder.ToString();
    }
    public uint ReadUInt24BigEndian()
    {
        byte high = ReadByte(), middle = ReadByte();
        byte low = ReadByte();
        // Example: bytes 01 02 03 give 0x010203 = 66051.
        int value = high << 16 | middle << 8 | low;
        return (uint)(value);
    }
    public int ReadInt24BigEndian()
    {
        byte high = ReadByte(), middle = ReadByte();
        byte low = ReadByte();
        // There is no sign extension, so the result is always 0 to 16777215. For example, FF FF FF
        // gives 16777215, not -1.
        int value = high << 16 | middle << 8 | low;
        return value;
    }
    public uint ReadUInt24LittleEndian()
    {
        byte low = ReadByte(), middle = ReadByte();
        // C# evaluates operands left to right, so the third byte is read last and becomes the top
        // byte: 01 02 03 gives 0x030201.
        return (uint)(ReadByte() << 16 | middle << 8 | low);
    }
    public int ReadInt24LittleEndian()
    {
        byte low = ReadByte(), middle = ReadByte();
        return ReadByte() << 16 | middle << 8 | low;
    }
    public short ReadInt16BigEndian()
    {
        // BinaryReader reads little-endian. On a little-endian host, HostToNetworkOrder reverses
        // the bytes, giving the big-endian value.
        return IPAddress.HostToNetworkOrder(ReadInt16());
    }
    public int ReadInt32BigEndian()
    {
        return IPAddress.HostToNetworkOrder(ReadInt32());
    }
    public long ReadInt64BigEndian()
    {
        return IPAddress.HostToNetworkOrder(ReadInt64());
    }
    public ushort ReadUInt16BigEndian()
    {
        // The unsigned forms reuse the signed swap through casts that keep the bit pattern.
        return (ushort)(IPAddress.HostToNetworkOrder((short)ReadUInt16()));
    }
    public uint ReadUInt32BigEndian()
    {
        return (uint)IPAddress.HostToNetworkOrder((int)ReadUInt32());
    }
    public ulong ReadUInt64BigEndian()
    {
        return (ulong)IPAddress.HostToNetworkOrder((long)ReadUInt64());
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
    public string ReadRemainingUtf8()
    {
        List<byte> collected = new List<byte>();
        int chunkSize = 4096;
        byte[] chunk;
        // Reads 4096-byte chunks until one comes back short. A remainder that is an exact multiple
        // of 4096 costs one extra empty read.
        do { chunk = ReadBytes(chunkSize); collected.AddRange(chunk); } while (chunk.Length == chunkSize);
        byte[] bytes = collected.ToArray();
        return Encoding.UTF8.GetString(bytes, 0, bytes.Length);
    }
    public SerializableBinaryReader ViewAt(long position)
    {
        // Shares this reader's BaseStream, so this seek also moves this reader's position.
        SerializableBinaryReader reader = new SerializableBinaryReader(BaseStream);
        reader.SeekTo(position);
        return reader;
    }
    public SerializableBinaryReader ReadSegmentAt(long position, int count)
    {
        // BaseStream must be a StreamSegment3, or the cast throws. The lock covers the seek, read
        // and restore, so code locking the same SyncRoot cannot move the position in between. This
        // reader's position ends where it started.
        lock (((StreamSegment3)BaseStream).SyncRoot)
        {
            long previous = CurrentPosition();
            SeekTo(position);
            MemoryStream segment = new MemoryStream(ReadBytes(count));
            SeekTo(previous);
            return new SerializableBinaryReader(segment);
        }
    }
    public void Dispose()
    {
        base.Dispose(true);
    }
}
