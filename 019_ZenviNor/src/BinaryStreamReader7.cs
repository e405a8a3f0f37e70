/*
 * Reads little-endian integers, floats, raw bytes and ASCII strings from a wrapped stream,
 * throwing FbxImageException when the stream runs short. The fixed-width readers fill the start of
 * one shared 4096-byte buffer through EnsureBytes and then assemble the value low byte first. Each
 * value therefore rests on buffer contents that the next read overwrites. The string reader reuses
 * a single StringBuilder across calls, so one instance should not serve two readers at once.
 */
using System;
using System.IO;
using System.Text;
using ZenviNor.FileFormats.Fbx;

/// <summary>
/// Reads little-endian values from a stream.
/// </summary>
internal sealed class BinaryStreamReader7
{
    private Stream stream;
    /// <summary>
    /// Shared scratch space for EnsureBytes and the string reader; GetBuffer exposes it, so callers
    /// see whatever the last read left in it.
    /// </summary>
    private byte[] buffer;
    private readonly StringBuilder builder = new StringBuilder();

    public BinaryStreamReader7(Stream stream)
    {
        this.SetStream(stream);
        this.SetBuffer(new byte[4096]);
    }

    public Stream GetStream()
    {
        return this.stream;
    }

    public void SetStream(Stream value)
    {
        this.stream = value;
    }

    public byte[] GetBuffer()
    {
        return this.buffer;
    }

    private void SetBuffer(byte[] value)
    {
        this.buffer = value;
    }

    /// <summary>
    /// Makes one Read call into the start of the buffer, and count must not exceed the buffer's
    /// 4096 bytes or Stream.Read rejects it; a partial read counts as short, and with allowShort
    /// true the missing tail keeps bytes from an earlier read.
    /// </summary>
    public void EnsureBytes(int count, bool allowShort)
    {
        if (this.GetStream().Read(this.GetBuffer(), 0, count) != count && !allowShort)
        {
            throw new FbxImageException(ResourceStrings2.GetString(-923361688));
        }
    }

    public bool ReadBool()
    {
        return this.ReadRequiredByte() != 0;
    }

    public byte ReadRequiredByte()
    {
        // ReadByte returns -1 only at end of stream, so -1 is turned into an exception rather than
        // a byte.
        int value = this.GetStream().ReadByte();
        if (value == -1)
        {
            throw new FbxImageException(ResourceStrings2.GetString(-923361716));
        }

        return (byte)value;
    }

    public char ReadChar()
    {
        // Each byte maps straight to U+0000..U+00FF, so no text encoding is applied.
        return (char)this.ReadRequiredByte();
    }

    public short ReadShort()
    {
        this.EnsureBytes(2, false);
        byte[] data = this.GetBuffer();
        // Bytes 0x34, 0x12 give 0x1234; the cast to short makes 0xFF, 0xFF come out as -1.
        return (short)(data[0] | data[1] << 8);
    }

    public int ReadInt()
    {
        this.EnsureBytes(4, false);
        byte[] data = this.GetBuffer();
        return data[0] | data[1] << 8 | data[2] << 16 | data[3] << 24;
    }

    public long ReadLong()
    {
        this.EnsureBytes(8, false);
        byte[] data = this.GetBuffer();
        // Casting each byte to uint before shifting keeps the top byte from sign-extending; the
        // high half is widened to ulong before the 32-bit shift, so bytes 01 00 00 00 00 00 00 80
        // give long.MinValue + 1.
        uint low = data[0] | (uint)data[1] << 8 | (uint)data[2] << 16 | (uint)data[3] << 24;
        uint high = (uint)(data[4] | data[5] << 8 | data[6] << 16 | data[7] << 24);
        return (long)((ulong)high << 32 | low);
    }

    public float ReadFloat()
    {
        this.EnsureBytes(4, false);
        byte[] data = this.GetBuffer();
        uint value = data[0] | (uint)data[1] << 8 | (uint)data[2] << 16 | (uint)data[3] << 24;
        // GetBytes and ToSingle both use machine byte order, so the bit pattern built from
        // little-endian input passes through unchanged on either kind of machine.
        return BitConverter.ToSingle(BitConverter.GetBytes(value), 0);
    }

    public double ReadDouble()
    {
        this.EnsureBytes(8, false);
        byte[] data = this.GetBuffer();
        uint low = data[0] | (uint)data[1] << 8 | (uint)data[2] << 16 | (uint)data[3] << 24;
        uint high = (uint)(data[4] | data[5] << 8 | data[6] << 16 | data[7] << 24);
        return BitConverter.ToDouble(BitConverter.GetBytes((ulong)high << 32 | low), 0);
    }

    public byte[] ReadBytes(int count)
    {
        // A fresh array per call, unlike the shared buffer; count 0 yields an empty array, and a
        // single short Read throws even if more data would follow.
        byte[] result = new byte[count];
        if (this.GetStream().Read(result, 0, count) != count)
        {
            throw new FbxImageException(ResourceStrings2.GetString(-923362695));
        }

        return result;
    }

    public string ReadNullTerminatedString(int length)
    {
        // Reads length bytes in chunks no larger than the buffer, decoding each chunk as ASCII. If
        // a 0 byte followed by a 1 byte appears, the text after that pair, a resource separator
        // and the text before it are joined. For example "ab\0\x01cd" gives "cd" + separator +
        // "ab".
        this.builder.EnsureCapacity(length);
        this.builder.Length = 0;
        while (length != 0)
        {
            int chunk = Math.Min(this.GetBuffer().Length, length);
            int read = this.GetStream().Read(this.GetBuffer(), 0, chunk);
            // End of stream stops the loop without an error, so the string can be shorter than
            // length.
            if (read <= 0)
            {
                break;
            }

            length -= read;
            this.builder.Append(Encoding.ASCII.GetString(this.GetBuffer(), 0, read));
        }

        // Only the first 0,1 pair is used; without one, the whole text is returned, including any
        // embedded nulls.
        for (int i = 0; i < this.builder.Length - 1; i++)
        {
            if (this.builder[i] == 0 && this.builder[i + 1] == 1)
            {
                return this.builder.ToString(i + 2, this.builder.Length - (i + 2)) + ResourceStrings2.GetString(-923361758) + this.builder.ToString(0, i);
            }
        }

        return this.builder.ToString();
    }

    public void SeekTo(long offset)
    {
        // The offset is absolute from the start of the stream, not from the current position.
        this.GetStream().Seek(offset, SeekOrigin.Begin);
    }
}
