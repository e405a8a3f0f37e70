/*
 * Reads and writes raw bytes, text and 16- and 32-bit integers on a stream, and edits stream
 * contents by inserting or cutting out byte ranges. The text methods use the single encoding fixed
 * at construction. Every read builds on ReadBytes, which throws rather than return a short buffer,
 * and every write goes through WriteBytes. The integer methods take a flag that selects byte
 * order, but the 16-bit and 32-bit methods compare that flag with the platform's endianness in
 * different ways.
 */
using Aspose.PSD.CoreExceptions;
using System;
using System.IO;
using System.Text;

/// <summary>
/// Provides I/O related helpers
/// </summary>
internal sealed class BinaryStreamHelper
{
    private readonly Encoding encoding;

    /// <summary>
    /// A null encoding is rejected here, so the text methods never need to check it.
    /// </summary>
    public BinaryStreamHelper(Encoding enc)
    {
        if (enc == null)
        {
            throw new ArgumentNullException("enc");
        }

        encoding = enc;
    }

    /// <summary>
    /// Gets the text encoding for reading and writing textual data returned by 
    /// Read(...) and Write(...) methods.
    /// </summary>
    /// <returns>The encoding.</returns>
    public Encoding GetEncoding()
    {
        return encoding;
    }

    public byte[] ReadBytes(Stream stm, int len)
    {
        if (stm == null)
        {
            throw new ArgumentNullException("strm");
        }

        // The loop is needed because Stream.Read may return fewer bytes than asked for. A return
        // of zero or less means the stream has ended, and the shortfall is then reported by the
        // exception below. A len of zero returns an empty array without reading.
        var bcb = new byte[len];
        var actlRead = 0;
        while (actlRead < len)
        {
            var n = stm.Read(bcb, actlRead, len - actlRead);
            if (n <= 0)
            {
                break;
            }

            actlRead += n;
        }

        if (actlRead != bcb.Length)
        {
            throw new FrameworkException(StringTable.DecodeString(2109727333));
        }

        return bcb;
    }

    public string ReadString(Stream stm, int len)
    {
        if (stm == null)
        {
            throw new ArgumentNullException("strm");
        }

        var bcb = ReadBytes(stm, len);
        return encoding.GetString(bcb, 0, bcb.Length);
    }

    public uint ReadUInt32(Stream stm, int len, bool swp)
    {
        if (stm == null)
        {
            throw new ArgumentNullException("strm");
        }

        // len must be at least 4, because BitConverter reads four bytes from index 0 of the
        // buffer.
        var bl = ReadBytes(stm, len);

        // swap byte order if we are little endian
        if (swp && BitConverter.IsLittleEndian)
        {
            Array.Reverse(bl);
        }

        // With swp true on a little-endian machine, big-endian data is read correctly: bytes 00 00
        // 01 02 are reversed to 02 01 00 00, which gives 258. With swp false, or on a big-endian
        // machine, the bytes are used in platform order.
        var ret = BitConverter.ToUInt32(bl, 0);

        return ret;
    }

    public int ReadInt32(Stream stm, int len, bool swp)
    {
        if (stm == null)
        {
            throw new ArgumentNullException("strm");
        }

        var bl = ReadBytes(stm, len);

        // swap byte order if we are little endian
        if (swp && BitConverter.IsLittleEndian)
        {
            Array.Reverse(bl);
        }

        var ret = BitConverter.ToInt32(bl, 0);

        return ret;
    }

    public ushort ReadUInt16(Stream stm, int len, bool swp)
    {
        if (stm == null)
        {
            throw new ArgumentNullException("strm");
        }

        var bl = ReadBytes(stm, len);
        // The bytes are reversed when swp equals the platform's little-endian flag. So swp true
        // always reads big-endian and swp false always reads little-endian, on any machine. This
        // differs from the 32-bit readers, where swp false keeps platform order.
        if (swp == BitConverter.IsLittleEndian)
        {
            Array.Reverse(bl);
        }

        var res = BitConverter.ToUInt16(bl, 0);

        return res;
    }

    public void WriteBytes(Stream stm, byte[] bcb)
    {
        if (stm == null)
        {
            throw new ArgumentNullException("strm");
        }

        stm.Write(bcb, 0, bcb.Length);
    }

    public void WriteUInt16(Stream stm, ushort v, bool swp)
    {
        if (stm == null)
        {
            throw new ArgumentNullException("strm");
        }

        var bl = BitConverter.GetBytes(v);
        // This uses the same rule as ReadUInt16: with swp true, 0x0102 is written as 01 02 on any
        // platform.
        if (swp == BitConverter.IsLittleEndian)
        {
            Array.Reverse(bl);
        }

        WriteBytes(stm, bl);
    }

    public void InsertBytesAt(Stream stm, long offset, byte[] bcb)
    {
        if (stm == null)
        {
            throw new ArgumentNullException("strm");
        }

        if (bcb == null)
        {
            throw new ArgumentNullException("buffer");
        }

        // The stream must be seekable, readable and writable. Everything from offset to the end is
        // held in memory and then rewritten after the inserted bytes. The stream therefore grows
        // by bcb.Length and is left positioned at its new end.
        stm.Seek(offset, SeekOrigin.Begin);

        var rest = ReadBytes(stm, (int)(stm.Length - offset));
        stm.Seek(offset, SeekOrigin.Begin);
        WriteBytes(stm, bcb);
        WriteBytes(stm, rest);
    }

    public void WriteString(Stream stm, string val)
    {
        if (stm == null)
        {
            throw new ArgumentNullException("strm");
        }

        var bl = encoding.GetBytes(val);
        WriteBytes(stm, bl);
    }

    public Stream ExtractRange(Stream stm, long offset, int cnt)
    {
        if (stm == null)
        {
            throw new ArgumentNullException("strm");
        }

        // The result is a copy of the whole stream with the cnt bytes starting at offset left out.
        // The source is read from position 0 whatever its current position. The returned stream is
        // left at its end, so callers must seek before reading it.
        Stream ms = new MemoryStream();

        stm.Seek(0, SeekOrigin.Begin);

        while (stm.Position < stm.Length)
        {
            var isOrp = (stm.Position >= offset) && (stm.Position < offset + cnt);
            var bl = (byte)stm.ReadByte();
            if (!isOrp)
            {
                ms.WriteByte(bl);
            }
        }

        return ms;
    }

    public bool BytesEqual(byte[] bl1, byte[] bl2)
    {
        if (bl1 == null)
        {
            throw new ArgumentNullException("data1.");
        }

        if (bl2 == null)
        {
            throw new ArgumentNullException("data2");
        }

        // Arrays of different lengths are unequal without comparing content. Equal-length arrays
        // are compared byte by byte, stopping at the first difference.
        if (bl1.Length != bl2.Length)
        {
            return false;
        }

        for (int index = 0; index < bl1.Length; index++)
        {
            if (bl1[index] != bl2[index])
            {
                return false;
            }
        }

        return true;
    }
}
