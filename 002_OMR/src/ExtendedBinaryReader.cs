/// <summary>
/// Reads primitive values, UTF-8 text and byte runs from an IByteSource, much like
/// System.IO.BinaryReader but with its own byte orders for multi-byte numbers. Fixed-size values go
/// through FillBuffer into buffer and are assembled by shifts. Float, double and decimal are first
/// reordered into scratch, then read back through a reused BinaryReader or DecimalFromBytes. Text
/// uses one Decoder for the reader's whole life, so a partial character carries across reads. Most
/// reads call EnsureOpen, which throws once Close or Dispose has cleared source.
/// </summary>
internal sealed class ExtendedBinaryReader : System.IDisposable
{
    private IByteSource source;

    /// <summary>
    /// Holds the bytes of one fixed-size read. It is at least 16 bytes, so a decimal fits.
    /// </summary>
    private byte[] buffer;

    private System.Text.Decoder decoder;

    /// <summary>
    /// Created on the first text read as a 128-byte staging area for bytes before they are decoded.
    /// </summary>
    private byte[] charBytes;

    private char[] singleChar;

    /// <summary>
    /// Sized by maxCharsSize, the most chars 128 bytes can decode to, so one ReadString chunk
    /// always fits.
    /// </summary>
    private char[] charBuffer;

    private int maxCharsSize;

    /// <summary>
    /// Set only for UnicodeEncoding. The only constructor chain passes UTF-8, so it is false here
    /// and char reads request one byte per char.
    /// </summary>
    private bool twoBytesPerChar;

    /// <summary>
    /// When true, char reads decode straight from the source's own buffer, and ReadInt32 is
    /// delegated to the source.
    /// </summary>
    private bool isBufferSource;

    /// <summary>
    /// A 16-byte area where ReadSingle2, ReadDouble2 and ReadDecimal place reordered bytes.
    /// </summary>
    private byte[] scratch;

    /// <summary>
    /// scratchStream and scratchReader turn scratch bytes into a float or double. GetScratchReader
    /// creates them together on first use.
    /// </summary>
    private System.IO.MemoryStream scratchStream;

    private System.IO.BinaryReader scratchReader;

    public ExtendedBinaryReader(IByteSource source)
        : this(source, new System.Text.UTF8Encoding())
    {
    }

    /// <summary>
    /// Rejects a null source, a null encoding and a source that cannot be read. UTF-8's
    /// GetMaxByteCount(1) is below 16, so buffer ends up 16 bytes.
    /// </summary>
    private ExtendedBinaryReader(IByteSource source, System.Text.Encoding encoding)
    {
        if (source == null)
        {
            throw new System.ArgumentNullException();
        }

        if (encoding == null)
        {
            throw new System.ArgumentNullException();
        }

        if (!source.CanRead())
        {
            throw new System.ArgumentException();
        }

        this.source = source;
        decoder = encoding.GetDecoder();
        maxCharsSize = encoding.GetMaxCharCount(128);
        int size = encoding.GetMaxByteCount(1);
        size = System.Math.Max(size, 16);
        buffer = new byte[size];
        charBuffer = null;
        charBytes = null;
        twoBytesPerChar = encoding is System.Text.UnicodeEncoding;
        isBufferSource = this.source is IBufferSource;
    }

    public IByteSource BaseSource() => source;

    public void Close()
    {
        Dispose(disposing: true);
    }

    /// <summary>
    /// Clears source before closing it, so a second Close or Dispose finds null and does not close
    /// the source again. All buffers are dropped as well.
    /// </summary>
    private void Dispose(bool disposing)
    {
        if (disposing)
        {
            IByteSource current = source;
            source = null;
            if (current != null)
            {
                current.Close();
            }
        }

        source = null;
        buffer = null;
        decoder = null;
        charBytes = null;
        singleChar = null;
        charBuffer = null;
    }

    void System.IDisposable.Dispose()
    {
        Dispose(disposing: true);
    }

    /// <summary>
    /// Peeks at the next character: it records the position, decodes one char and seeks back,
    /// leaving the stream where it was. Returns -1 without reading when the source cannot seek, and
    /// also -1 at end of data.
    /// </summary>
    public int ReadCheckedInt()
    {
        EnsureOpen();
        if (!source.CanSeek())
        {
            return -1;
        }

        long pos = source.GetPosition();
        int result = ReadInt();
        source.SetPosition(pos);
        return result;
    }

    /// <summary>
    /// Returns the next decoded char as an int, or -1 when no byte is left.
    /// </summary>
    public int ReadInt()
    {
        EnsureOpen();
        return InternalReadOneChar();
    }

    /// <summary>
    /// Any non-zero byte reads as true.
    /// </summary>
    public bool ReadBoolean()
    {
        FillBuffer(1);
        return buffer[0] != 0;
    }

    /// <summary>
    /// Unlike ReadInt, reaching end of data here throws instead of returning -1.
    /// </summary>
    public byte ReadByte()
    {
        EnsureOpen();
        int value = source.ReadByte();
        if (value == -1)
        {
            throw new System.Exception();
        }

        return (byte)value;
    }

    public sbyte ReadSByte()
    {
        FillBuffer(1);
        return (sbyte)buffer[0];
    }

    public char ReadChar()
    {
        int value = ReadInt();
        if (value == -1)
        {
            throw new System.Exception();
        }

        return (char)value;
    }

    /// <summary>
    /// Bit 31 of flags is the sign and bits 16 to 23 are the scale, the count of decimal places.
    /// The decimal constructor throws if the scale is above 28.
    /// </summary>
    private static decimal CreateDecimal(int lo, int mid, int hi, int flags)
    {
        bool isNegative = (flags & 0x80000000u) != 0;
        byte scale = (byte)(flags >> 16);
        return new decimal(lo, mid, hi, isNegative, scale);
    }

    /// <summary>
    /// Reads four little-endian ints from bytes 0 to 15 as the low, middle and high parts of the
    /// 96-bit integer, then the flags word. bytes must hold at least 16 entries.
    /// </summary>
    internal static decimal DecimalFromBytes(byte[] bytes)
    {
        int lo = bytes[0] | (bytes[1] << 8) | (bytes[2] << 16) | (bytes[3] << 24);
        int mid = bytes[4] | (bytes[5] << 8) | (bytes[6] << 16) | (bytes[7] << 24);
        int hi = bytes[8] | (bytes[9] << 8) | (bytes[10] << 16) | (bytes[11] << 24);
        int flags = bytes[12] | (bytes[13] << 8) | (bytes[14] << 16) | (bytes[15] << 24);
        return CreateDecimal(lo, mid, hi, flags);
    }

    /// <summary>
    /// The length prefix counts bytes, not chars, and is read with Read7BitEncodedInt. A zero
    /// length returns an empty string without allocating the buffers.
    /// </summary>
    public string ReadString()
    {
        EnsureOpen();
        int length = Read7BitEncodedInt();
        if (length < 0)
        {
            throw new System.IO.IOException();
        }

        if (length == 0)
        {
            return string.Empty;
        }

        if (charBytes == null)
        {
            charBytes = new byte[128];
        }

        if (charBuffer == null)
        {
            charBuffer = new char[maxCharsSize];
        }

        System.Text.StringBuilder stringBuilder = null;
        int position = 0;
        do
        {
            // Requests at most 128 bytes per pass, so a 300-byte string is requested as 128, 128
            // and 44.
            int readLength = ((length - position <= 128) ? (length - position) : 128);
            int bytesRead = source.Read(charBytes, 0, readLength);
            if (bytesRead == 0)
            {
                // A source that ends before length bytes throws rather than returning a short
                // string.
                throw new System.Exception();
            }

            // The same decoder spans all passes, so a UTF-8 sequence cut at a 128-byte boundary is
            // completed on the next pass instead of being lost.
            int charsRead = decoder.GetChars(charBytes, 0, bytesRead, charBuffer, 0);
            // Fast path: the whole string arrived in the first read, so no StringBuilder is
            // created.
            if (position == 0 && bytesRead == length)
            {
                return new string(charBuffer, 0, charsRead);
            }

            if (stringBuilder == null)
            {
                stringBuilder = new System.Text.StringBuilder(length);
            }

            stringBuilder.Append(charBuffer, 0, charsRead);
            position += bytesRead;
        }
        while (position < length);

        return stringBuilder.ToString();
    }

    /// <summary>
    /// The argument checks run before EnsureOpen, so bad arguments throw even on a closed reader.
    /// Returns the number of chars stored, which is fewer than count when data ends.
    /// </summary>
    public int ReadChars(char[] chars, int index, int count)
    {
        if (chars == null)
        {
            throw new System.ArgumentNullException(StringResolver.Lookup(-1098451984), StringResolver.Lookup(-1098452027));
        }

        if (index < 0)
        {
            throw new System.ArgumentOutOfRangeException();
        }

        if (count < 0)
        {
            throw new System.ArgumentOutOfRangeException();
        }

        if (chars.Length - index < count)
        {
            throw new System.ArgumentException();
        }

        EnsureOpen();
        return InternalReadChars(chars, index, count);
    }

    private int InternalReadChars(char[] chars, int index, int count)
    {
        int charsRead = 0;
        int numBytes = 0;
        int charsRemaining = count;
        if (charBytes == null)
        {
            charBytes = new byte[128];
        }

        while (true)
        {
            if (charsRemaining <= 0)
            {
                return count;
            }

            // Requests one byte per char still wanted (two for UTF-16), capped at 128.
            numBytes = charsRemaining;
            if (twoBytesPerChar)
            {
                numBytes <<= 1;
            }

            if (numBytes > 128)
            {
                numBytes = 128;
            }

            if (isBufferSource)
            {
                // The offset is taken before Advance, so decoding starts at the bytes Advance has
                // just consumed. Advance returns how many bytes it actually gave, 0 at end.
                IBufferSource bufferSource = (IBufferSource)(object)source;
                int offset = bufferSource.GetOffset();
                numBytes = bufferSource.Advance(numBytes);
                if (numBytes == 0)
                {
                    break;
                }

                charsRead = decoder.GetChars(bufferSource.GetBuffer(), offset, numBytes, chars, index);
            }
            else
            {
                numBytes = source.Read(charBytes, 0, numBytes);
                if (numBytes == 0)
                {
                    break;
                }

                charsRead = decoder.GetChars(charBytes, 0, numBytes, chars, index);
            }

            // A chunk can decode to fewer chars than bytes, for example with a multi-byte or split
            // sequence. The loop therefore continues until count chars are stored or data ends.
            charsRemaining -= charsRead;
            index += charsRead;
        }

        // Reached only at end of data; returns the count actually stored, possibly 0.
        return count - charsRemaining;
    }

    /// <summary>
    /// Feeds the decoder one byte per pass (two for UTF-16) until it yields a char, so a three-byte
    /// UTF-8 character takes three passes. Returns -1 when a pass finds no byte, even if earlier
    /// passes consumed part of a character.
    /// </summary>
    private int InternalReadOneChar()
    {
        int charsRead = 0;
        int numBytes = 0;
        long position = 0L;
        if (source.CanSeek())
        {
            position = source.GetPosition();
        }

        if (charBytes == null)
        {
            charBytes = new byte[128];
        }

        if (singleChar == null)
        {
            singleChar = new char[1];
        }

        while (true)
        {
            if (charsRead != 0)
            {
                return singleChar[0];
            }

            numBytes = (twoBytesPerChar ? 2 : 1);
            int value = source.ReadByte();
            // (byte)-1 is stored before the end check, but it is never decoded because numBytes
            // becomes 0.
            charBytes[0] = (byte)value;
            if (value == -1)
            {
                numBytes = 0;
            }

            if (numBytes == 2)
            {
                value = source.ReadByte();
                charBytes[1] = (byte)value;
                if (value == -1)
                {
                    numBytes = 1;
                }
            }

            if (numBytes == 0)
            {
                return -1;
            }

            try
            {
                charsRead = decoder.GetChars(charBytes, 0, numBytes, singleChar, 0);
            }
            catch
            {
                // On a decode error, a seekable source is moved back to where this call began, so
                // the failing bytes can be read again.
                if (source.CanSeek())
                {
                    source.Seek(position - source.GetPosition(), System.IO.SeekOrigin.Current);
                }

                throw;
            }
        }
    }

    /// <summary>
    /// Returns a shorter array when data runs out. BlockCopy counts bytes, hence 2 * read for
    /// chars.
    /// </summary>
    public char[] ReadCharArray(int count)
    {
        EnsureOpen();
        if (count < 0)
        {
            throw new System.ArgumentOutOfRangeException();
        }

        char[] array = new char[count];
        int read = InternalReadChars(array, 0, count);
        if (read != count)
        {
            char[] dst = new char[read];
            System.Buffer.BlockCopy(array, 0, dst, 0, 2 * read);
            array = dst;
        }

        return array;
    }

    /// <summary>
    /// Passes straight to a single source.Read and returns its count, without looping to fill the
    /// range.
    /// </summary>
    public int ReadInto(byte[] target, int index, int count)
    {
        if (target == null)
        {
            throw new System.ArgumentNullException();
        }

        if (index < 0)
        {
            throw new System.ArgumentOutOfRangeException();
        }

        if (count < 0)
        {
            throw new System.ArgumentOutOfRangeException();
        }

        if (target.Length - index < count)
        {
            throw new System.ArgumentException();
        }

        EnsureOpen();
        return source.Read(target, index, count);
    }

    private void EnsureOpen()
    {
        if (source == null)
        {
            throw new System.Exception();
        }
    }

    /// <summary>
    /// Loops until count bytes are read or the source returns 0. A short result is copied into an
    /// array of exactly the bytes received.
    /// </summary>
    public byte[] ReadByteArray(int count)
    {
        if (count < 0)
        {
            throw new System.ArgumentOutOfRangeException();
        }

        EnsureOpen();
        byte[] array = new byte[count];
        int total = 0;
        int read;
        do
        {
            // count holds the bytes still wanted, so each Read asks only for the remainder.
            read = source.Read(array, total, count);
            if (read == 0)
            {
                break;
            }

            total += read;
            count -= read;
        }
        while (count > 0);

        if (total != array.Length)
        {
            byte[] array2 = new byte[total];
            System.Buffer.BlockCopy(array, 0, array2, 0, total);
            array = array2;
        }

        return array;
    }

    /// <summary>
    /// Fills buffer from index 0 up to count completely or throws, so count must not exceed
    /// buffer's 16 bytes. A single byte goes through ReadByte, and larger counts loop over Read.
    /// </summary>
    private void FillBuffer(int count)
    {
        EnsureOpen();
        int offset = 0;
        int read = 0;
        if (count == 1)
        {
            read = source.ReadByte();
            if (read == -1)
            {
                throw new System.Exception();
            }

            buffer[0] = (byte)read;
            return;
        }

        do
        {
            read = source.Read(buffer, offset, count - offset);
            if (read == 0)
            {
                throw new System.Exception();
            }

            offset += read;
        }
        while (offset < count);
    }

    /// <summary>
    /// Seven bits per byte, lowest group first, and a set high bit means another byte follows.
    /// Bytes 0xAC 0x02 give 0x2C | (2 &lt;&lt; 7) = 300. A fifth byte, shifted by 28, is accepted,
    /// but a sixth byte throws FormatException.
    /// </summary>
    internal int Read7BitEncodedInt()
    {
        int result = 0;
        int shift = 0;
        byte b;
        do
        {
            if (shift == 35)
            {
                throw new System.FormatException();
            }

            b = ReadByte();
            result |= (b & 0x7F) << shift;
            shift += 7;
        }
        while ((b & 0x80) != 0);

        return result;
    }

    /// <summary>
    /// Buffer sources decode the int themselves. Otherwise byte 1 is lowest, then bytes 2 and 3,
    /// with byte 0 highest, so 01 02 03 04 gives 0x01040302.
    /// </summary>
    public int ReadInt32()
    {
        if (isBufferSource)
        {
            return ((IBufferSource)(object)source).ReadInt32();
        }

        FillBuffer(4);
        return buffer[2] << 8 | buffer[3] << 16 | buffer[1] | (buffer[0] << 24);
    }

    /// <summary>
    /// The order differs from ReadInt32: byte 3 is lowest, then bytes 1 and 2, with byte 0 highest,
    /// so 01 02 03 04 gives 0x01030204.
    /// </summary>
    public uint ReadUInt32()
    {
        FillBuffer(4);
        return (uint)(buffer[0] << 24 | buffer[2] << 16 | buffer[1] << 8) | buffer[3];
    }

    /// <summary>
    /// low takes bytes 4, 2, 0, 1 and high takes bytes 6, 5, 3, 7, each listed from least to most
    /// significant. low is unsigned, so it joins high without sign extension.
    /// </summary>
    public long ReadInt64()
    {
        FillBuffer(8);
        byte[] array = buffer;
        uint low = (uint)(array[0] << 16 | array[1] << 24 | array[4] | (array[2] << 8));
        uint high = (uint)(array[6] | (array[3] << 16) | (array[5] << 8) | (array[7] << 24));
        return low | ((long)high << 32);
    }

    /// <summary>
    /// low takes bytes 7, 4, 6, 0 and high takes bytes 3, 1, 5, 2, least significant first.
    /// </summary>
    public ulong ReadUInt64()
    {
        FillBuffer(8);
        byte[] array = buffer;
        uint low = (uint)(array[6] << 16 | array[0] << 24 | array[7] | (array[4] << 8));
        uint high = (uint)(array[2] << 24 | array[1] << 8 | array[5] << 16 | array[3]);
        return low | ((ulong)high << 32);
    }

    public short ReadInt16()
    {
        FillBuffer(2);
        byte[] array = buffer;
        // Little-endian: byte 0 is the low byte.
        return (short)(array[1] << 8 | array[0]);
    }

    public ushort ReadUInt16()
    {
        FillBuffer(2);
        byte[] array = buffer;
        // Big-endian, unlike ReadInt16: byte 0 is the high byte, so 01 02 gives 0x0102.
        return (ushort)(array[0] << 8 | array[1]);
    }

    private byte[] GetScratch()
    {
        return scratch ?? (scratch = new byte[16]);
    }

    /// <summary>
    /// Scratch positions 0 to 3 take bytes 3, 1, 0, 2. BinaryReader then reads them as a
    /// little-endian float.
    /// </summary>
    public float ReadSingle2()
    {
        FillBuffer(4);
        byte[] array = buffer;
        byte[] array2 = GetScratch();
        array2[2] = array[0];
        array2[0] = array[3];
        array2[3] = array[2];
        array2[1] = array[1];
        return GetScratchReader(array2).ReadSingle();
    }

    /// <summary>
    /// Scratch positions 0 to 7 take bytes 5, 6, 7, 0, 1, 4, 2, 3 before BinaryReader reads them as
    /// a double.
    /// </summary>
    public double ReadDouble2()
    {
        FillBuffer(8);
        byte[] array = buffer;
        byte[] array2 = GetScratch();
        array2[0] = array[5];
        array2[5] = array[4];
        array2[6] = array[2];
        array2[7] = array[3];
        array2[3] = array[0];
        array2[4] = array[1];
        array2[1] = array[6];
        array2[2] = array[7];
        return GetScratchReader(array2).ReadDouble();
    }

    /// <summary>
    /// The scratch groups become lo (bytes 3, 7, 12, 4), mid (0, 6, 5, 2), hi (13, 1, 15, 11) and
    /// flags (9, 8, 10, 14), each least significant first. DecimalFromBytes then builds the value.
    /// </summary>
    public decimal ReadDecimal()
    {
        FillBuffer(16);
        byte[] array = buffer;
        byte[] array2 = GetScratch();
        array2[6] = array[5];
        array2[12] = array[9];
        array2[1] = array[7];
        array2[3] = array[4];
        array2[11] = array[11];
        array2[9] = array[1];
        array2[7] = array[2];
        array2[4] = array[0];
        array2[13] = array[8];
        array2[10] = array[15];
        array2[15] = array[14];
        array2[2] = array[12];
        array2[8] = array[13];
        array2[5] = array[6];
        array2[0] = array[3];
        array2[14] = array[10];
        return DecimalFromBytes(array2);
    }

    /// <summary>
    /// Rewinds the shared stream, overwrites its start with all 16 scratch bytes and rewinds again.
    /// Each read therefore sees the freshly copied bytes at position 0.
    /// </summary>
    private System.IO.BinaryReader GetScratchReader(byte[] bytes)
    {
        System.IO.MemoryStream memoryStream = scratchStream;
        System.IO.BinaryReader binaryReader = scratchReader;
        if (memoryStream == null)
        {
            scratchStream = memoryStream = new System.IO.MemoryStream(8);
            scratchReader = binaryReader = new System.IO.BinaryReader(memoryStream);
        }
        else
        {
            binaryReader.BaseStream.Position = 0L;
        }

        memoryStream.Write(bytes, 0, bytes.Length);
        memoryStream.Position = 0L;
        return binaryReader;
    }
}
