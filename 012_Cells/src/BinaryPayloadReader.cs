/*
 * Reads typed values from a DataStream: bytes, booleans, fixed-width integers, floating values,
 * decimals, characters and length-prefixed strings. Fixed-width reads go through FillBuffer into
 * the shared buffer. Integers are then assembled by shifts. Floating and decimal values are first
 * permuted into a swap buffer and then decoded by DecodeDecimal or by a reused
 * System.IO.BinaryReader. Text reads share one stateful decoder and a 128-byte chunk buffer, so a
 * character whose bytes are split between two reads is finished on the next read. After Close or
 * Dispose, every method that calls EnsureOpen throws.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;

internal sealed class BinaryPayloadReader : IDisposable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private DataStream stream;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte[] buffer;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private System.Text.Decoder decoder;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte[] charBytes;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private char[] singleChar;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private char[] charBuffer;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int maxCharsSize;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool twoBytesPerChar;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool isMemoryStream;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte[] swapBuffer;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private System.IO.MemoryStream scratchStream;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private System.IO.BinaryReader scratchReader;

    /// <summary>
    /// Throws when input or encoding is null, or when the stream cannot be read.
    /// </summary>
    private BinaryPayloadReader(DataStream input, System.Text.Encoding encoding) {
        if (input == null)
        {
            throw new ArgumentNullException();
        }
        if (encoding == null)
        {
            throw new ArgumentNullException();
        }
        if (!input.CanRead()) {
            throw new ArgumentException();
        }
        stream = input;
        decoder = encoding.GetDecoder();
        maxCharsSize = encoding.GetMaxCharCount(128);
        int num = encoding.GetMaxByteCount(1);
        // The floor of 16 keeps the buffer large enough for 8- and 16-byte reads, even when one
        // character encodes to fewer bytes.
        if (num < 16)
        {
            num = 16;
        }
        buffer = new byte[num];
        charBuffer = null;
        charBytes = null;
        twoBytesPerChar = encoding is System.Text.UnicodeEncoding;
        isMemoryStream = stream is MemoryDataStream;
    }

    public DataStream GetBaseStream() {
        return this.stream;
    }

    public void Close() {
        this.Dispose(true);
    }

    /// <summary>
    /// The field is cleared before Close is called, so a second call to Close or Dispose finds no
    /// stream and closes nothing.
    /// </summary>
    private void Dispose(bool disposing) {
        if (disposing)
        {
            var copyOfStream = stream;
            stream = null;
            if (copyOfStream != null)
            {
                copyOfStream.Close();
            }
        }
        stream = null;
        buffer = null;
        decoder = null;
        charBytes = null;
        singleChar = null;
        charBuffer = null;
    }

    void IDisposable.Dispose() {
        this.Dispose(true);
    }

    /// <summary>
    /// Reads one whole character through ReadChar and then restores the position. It returns -1
    /// without reading when the stream cannot seek, and -1 at end of stream.
    /// </summary>
    public int PeekByte() {
        this.EnsureOpen();
        if (!this.stream.CanSeek())
        {
            return -1;
        }
        long position = this.stream.GetPosition();
        int num = this.ReadChar();
        this.stream.SetPosition(position);
        return num;
    }

    public int ReadChar() {
        this.EnsureOpen();
        return this.InternalReadOneChar();
    }

    public bool ReadBoolean() {
        this.FillBuffer(1);
        // Any nonzero byte counts as true.
        return this.buffer[0] != 0;
    }

    public byte ReadByteValue() {
        this.EnsureOpen();
        int num = this.stream.ReadByte();
        if (num == -1)
        {
            // End of stream is an error here, not a -1 result.
            throw new Exception();
        }
        return (byte)num;
    }

    public sbyte ReadSByte() {
        this.FillBuffer(1);
        return (sbyte)this.buffer[0];
    }

    public char ReadCharValue() {
        int num = this.ReadChar();
        if (num == -1)
        {
            throw new Exception();
        }
        return (char)num;
    }

    private static decimal ToDecimal(int lo, int mid, int hi, int flags)
    {
        // The top bit of flags gives the sign and bits 16–23 give the scale. For example, flags
        // -2147352576 (sign bit plus 2 << 16) with lo 12345 yields -123.45.
        bool negative = (flags & -2147483648) != 0;
        byte scale = (byte)(flags >> 16);
        return new decimal(lo, mid, hi, negative, scale);
    }

    /// <summary>
    /// Reads four little-endian 32-bit ints from bytes 0–15 as lo, mid, hi and flags; bytes must
    /// hold at least 16 entries.
    /// </summary>
    internal static decimal DecodeDecimal(byte[] bytes){
        int num = (int)bytes[0] | (int)bytes[1] << 8 | (int)bytes[2] << 16 | (int)bytes[3] << 24;
        int num2 = (int)bytes[4] | (int)bytes[5] << 8 | (int)bytes[6] << 16 | (int)bytes[7] << 24;
        int num3 = (int)bytes[8] | (int)bytes[9] << 8 | (int)bytes[10] << 16 | (int)bytes[11] << 24;
        int num4 = (int)bytes[12] | (int)bytes[13] << 8 | (int)bytes[14] << 16 | (int)bytes[15] << 24;
        return BinaryPayloadReader.ToDecimal(num, num2, num3, num4);
    }

    public string ReadString()
    {
        this.EnsureOpen();
        // The prefix counts bytes, not characters.
        int num = this.Read7BitEncodedInt();
        if (num < 0)
        {
            throw new IOException();
        }
        if (num == 0)
        {
            return string.Empty;
        }
        if (this.charBytes == null)
        {
            this.charBytes = new byte[128];
        }
        if (this.charBuffer == null)
        {
            this.charBuffer = new char[this.maxCharsSize];
        }
        StringBuilder stringBuilder = null;
        int num2 = 0;
        do
        {
            // Chunks are at most 128 bytes; a 300-byte string is read as 128, 128 and 44.
            int num3 = (num - num2 > 128) ? 128 : (num - num2);
            int num4 = this.stream.Read(this.charBytes, 0, num3);
            if (num4 == 0)
            {
                throw new Exception();
            }
            int num5 = this.decoder.GetChars(this.charBytes, 0, num4, this.charBuffer, 0);
            // When the first read returns every byte, the string is built directly and no
            // StringBuilder is allocated.
            if (num2 == 0 && num4 == num)
            {
                return new string(this.charBuffer, 0, num5);
            }
            if (stringBuilder == null)
            {
                stringBuilder = new StringBuilder(num);
            }
            stringBuilder.Append(this.charBuffer, 0, num5);
            num2 += num4;
        }
        while (num2 < num);
        return stringBuilder.ToString();
    }

    /// <summary>
    /// Returns the number of characters actually stored, which is fewer than count when the stream
    /// ends.
    /// </summary>
    public int ReadChars(char[] chars, int index, int count)
    {
        if (chars == null)
        {
            throw new ArgumentNullException(StringPool.Lookup(-187750047), StringPool.Lookup(-187750038));
        }
        if (index < 0)
        {
            throw new ArgumentOutOfRangeException();
        }
        if (count < 0)
        {
            throw new ArgumentOutOfRangeException();
        }
        if (chars.Length - index < count)
        {
            throw new ArgumentException();
        }
        this.EnsureOpen();
        return this.InternalReadChars(chars, index, count);
    }

    private int InternalReadChars(char[] chars, int index, int count)
    {
        int num2 = 0;
        int num3 = count;
        if (this.charBytes == null)
        {
            this.charBytes = new byte[128];
        }
        while (num3 > 0)
        {
            // Requests one byte per remaining character, or two for UTF-16, capped at 128. For
            // example, 100 UTF-16 characters request 200 bytes, which is capped to 128.
            num2 = num3;
            if (this.twoBytesPerChar)
            {
                num2 <<= 1;
            }
            if (num2 > 128)
            {
                num2 = 128;
            }
            int num5;
            if (this.isMemoryStream)
            {
                // Records the position, lets Advance move it and report how many bytes are
                // available, then decodes straight from the stream's own buffer at the old
                // position.
                MemoryDataStream memoryStream = (MemoryDataStream)this.stream;
                int num4 = memoryStream.GetIntPosition();
                num2 = memoryStream.Advance(num2);
                if (num2 == 0)
                {
                    // End of stream: the result is the number of characters decoded so far.
                    return count - num3;
                }
                num5 = this.decoder.GetChars(memoryStream.GetBuffer(), num4, num2, chars, index);
            }
            else
            {
                num2 = this.stream.Read(this.charBytes, 0, num2);
                if (num2 == 0)
                {
                    return count - num3;
                }
                num5 = this.decoder.GetChars(this.charBytes, 0, num2, chars, index);
            }
            // A multi-byte encoding yields fewer characters than bytes, so progress is counted in
            // decoded characters.
            num3 -= num5;
            index += num5;
        }
        return count;
    }

    private int InternalReadOneChar()
    {
        int result = 0;
        int bullet = 0;
        long num2;
        // The start position is kept only for the rollback on a decoder error; it is 0 and unused
        // when the stream cannot seek.
        if (!this.stream.CanSeek()){
            num2 = 0L;
        }else {
            num2 = this.stream.GetPosition();
        }
        if (this.charBytes == null)
        {
            this.charBytes = new byte[128];
        }
        if (this.singleChar == null)
        {
            this.singleChar = new char[1];
        }
        // Feeds one byte, or two for UTF-16, per pass until the decoder produces a character;
        // multi-byte sequences build up in the decoder's state.
        while (result == 0)
        {
            bullet = (this.twoBytesPerChar ? 2 : 1);
            int num = this.stream.ReadByte();
            this.charBytes[0] = (byte)num;
            if (num == -1)
            {
                bullet = 0;
            }
            if (bullet == 2)
            {
                num = this.stream.ReadByte();
                this.charBytes[1] = (byte)num;
                // When the second byte is missing, only the first byte is decoded.
                if (num == -1)
                {
                    bullet = 1;
                }
            }
            if (bullet == 0)
            {
                return -1;
            }
            try
            {
                result = this.decoder.GetChars(this.charBytes, 0, bullet, this.singleChar, 0);
            }
            catch
            {
                // The offset is the distance from the current position back to where this read
                // began, so the stream returns there before the exception is rethrown.
                if (this.stream.CanSeek())
                {
                    this.stream.Seek(num2 - this.stream.GetPosition(), 1);
                }
                throw;
            }
        }
        if (result == 0)
        {
            return -1;
        }
        return (int)this.singleChar[0];
    }

    public char[] ReadCharArray(int count)
    {
        this.EnsureOpen();
        if (count < 0)
        {
            throw new ArgumentOutOfRangeException();
        }
        char[] array = new char[count];
        int num = this.InternalReadChars(array, 0, count);
        if (num != count)
        {
            char[] array2 = new char[num];
            // BlockCopy counts bytes, so num characters take 2 * num bytes.
            Buffer.BlockCopy(array, 0, array2, 0, 2 * num);
            array = array2;
        }
        return array;
    }

    public int ReadBytesInto(byte[] bytes, int index, int count) {
        if (bytes == null)
        {
            throw new ArgumentNullException();
        }
        if (index < 0)
        {
            throw new ArgumentOutOfRangeException();
        }
        if (count < 0)
        {
            throw new ArgumentOutOfRangeException();
        }
        if (bytes.Length - index < count)
        {
            throw new ArgumentException();
        }
        this.EnsureOpen();
        // A single Read call, which may return fewer than count bytes.
        return this.stream.Read(bytes, index, count);
    }

    private void EnsureOpen() {
        if (this.stream != null)
        {
            return;
        }
        throw new Exception();
    }

    public byte[] ReadBytes(int count)
    {
        if (count < 0)
        {
            throw new ArgumentOutOfRangeException();
        }
        this.EnsureOpen();
        byte[] array = new byte[count];
        int num = 0;
        int num2;
        do
        {
            // num is the write offset and count the bytes still missing; the loop stops early when
            // Read returns 0.
            num2 = this.stream.Read(array, num, count);
            if (num2 == 0)
            {
                break;
            }
            num += num2;
            count -= num2;
        }
        while (count > 0);
        // At end of stream, the array is trimmed to the bytes actually read.
        if (num != array.Length)
        {
            byte[] array2 = new byte[num];
            Buffer.BlockCopy(array, 0, array2, 0, num);
            array = array2;
        }
        return array;
    }

    /// <summary>
    /// count must not exceed the buffer length. Unlike ReadBytes, this throws when the stream ends
    /// before count bytes are read.
    /// </summary>
    private void FillBuffer(int count) {
        this.EnsureOpen();
        int num = 0;
        if (count == 1)
        {
            num = this.stream.ReadByte();
            if (num == -1)
            {
                throw new Exception();
            }
            this.buffer[0] = (byte)num;
            return;
        }
        do
        {
            int read = this.stream.Read(this.buffer, num, count - num);
            if (read == 0)
            {
                throw new Exception();
            }
            num += read;
        }
        while (num < count);
    }

    /// <summary>
    /// Each byte adds its low 7 bits, lowest group first, and the high bit means another byte
    /// follows. For example, bytes 0x96 0x01 give 22 + (1 &lt;&lt; 7) = 150. A continuation bit on
    /// the fifth byte makes shift reach 35 and throws.
    /// </summary>
    internal int Read7BitEncodedInt()
    {
        int result = 0;
        int shift = 0;
        byte b;
        do
        {
            if (shift == 35){
                throw new FormatException();
            }
            b = this.ReadByteValue();
            result |= ((int)b & 127) << shift;
            shift += 7;
        }
        while ((b & 128) != 0);
        return result;
    }

    public int ReadInt32() {
        if (!this.isMemoryStream)
        {
            this.FillBuffer(4);
            // buffer[0] supplies bits 0–7, buffer[2] bits 8–15, buffer[1] bits 16–23 and buffer[3]
            // bits 24–31.
            return (int)((int)this.buffer[0] | (int)this.buffer[3] << 24 | (int)this.buffer[1] << 16 | (int)this.buffer[2] << 8);
        }
        MemoryDataStream memoryStream = (MemoryDataStream)this.stream;
        return memoryStream.ReadInt32();
    }

    public uint ReadUInt32()
    {
        this.FillBuffer(4);
        // buffer[1] supplies bits 0–7, buffer[0] bits 8–15, buffer[3] bits 16–23 and buffer[2]
        // bits 24–31.
        return (uint)((int)this.buffer[3] << 16 | (int)this.buffer[1] | (int)this.buffer[0] << 8 | (int)this.buffer[2] << 24);
    }

    public long ReadInt64()
    {
        this.FillBuffer(8);
        byte[] array = this.buffer;
        // The low half comes from bytes 0, 7, 1 and 2 (lowest first) and is cast to uint so it is
        // not sign-extended. The high half comes from bytes 4, 3, 6 and 5.
        return (long)((uint)(array[7] << 8 | array[2] << 24 | array[0] | array[1] << 16)) | (long)((long)(array[5] << 24 | array[6] << 16 | array[4] | array[3] << 8)) << 32;
    }

    public ulong ReadUInt64()
    {
        this.FillBuffer(8);
        byte[] array = this.buffer;
        // The low half comes from bytes 6, 4, 2 and 5 (lowest first), and the high half from bytes
        // 0, 3, 1 and 7.
        return (ulong)((uint)(array[2] << 16 | array[5] << 24 | array[4] << 8 | array[6]) | (long)(array[1] << 16 | array[0] | array[7] << 24 | array[3] << 8) << 32);
    }

    public short ReadInt16()
    {
        this.FillBuffer(2);
        byte[] array = this.buffer;
        // The first byte is the high byte: bytes 01 02 give 258.
        return (short)(array[0] << 8 | array[1]);
    }

    public ushort ReadUInt16()
    {
        this.FillBuffer(2);
        byte[] array = this.buffer;
        return (ushort)((int)array[1] | (int)array[0] << 8);
    }

    private byte[] GetSwapBuffer()
    {
        byte[] array = this.swapBuffer;
        if (array == null)
        {
            array = new byte[16];
            this.swapBuffer = array;
        }
        return array;
    }

    public float ReadSingle2()
    {
        this.FillBuffer(4);
        byte[] array = this.buffer;
        byte[] array2 = this.GetSwapBuffer();
        // The permutation puts buffer[3], [1], [2] and [0] into positions 0–3, and
        // BinaryReader.ReadSingle then reads them as little-endian.
        array2[1] = array[1];
        array2[3] = array[0];
        array2[2] = array[2];
        array2[0] = array[3];
        return this.GetScratchReader(array2).ReadSingle();
    }

    public double ReadDouble2()
    {
        this.FillBuffer(8);
        byte[] array = this.buffer;
        byte[] array2 = this.GetSwapBuffer();
        array2[5] = array[1];
        array2[2] = array[4];
        array2[0] = array[2];
        array2[3] = array[3];
        array2[7] = array[0];
        array2[4] = array[6];
        array2[1] = array[5];
        array2[6] = array[7];
        return this.GetScratchReader(array2).ReadDouble();
    }

    public decimal ReadDecimal()
    {
        this.FillBuffer(16);
        byte[] array = this.buffer;
        byte[] array2 = this.GetSwapBuffer();
        // Rearranges the 16 bytes into the lo, mid, hi, flags layout that DecodeDecimal reads.
        array2[14] = array[11];
        array2[5] = array[12];
        array2[7] = array[9];
        array2[6] = array[1];
        array2[10] = array[8];
        array2[11] = array[10];
        array2[8] = array[3];
        array2[0] = array[14];
        array2[4] = array[15];
        array2[3] = array[13];
        array2[1] = array[2];
        array2[2] = array[6];
        array2[15] = array[7];
        array2[9] = array[4];
        array2[12] = array[0];
        array2[13] = array[5];
        return DecodeDecimal(array2);
    }

    private System.IO.BinaryReader GetScratchReader(byte[] bytes)
    {
        System.IO.MemoryStream memoryStream = this.scratchStream;
        System.IO.BinaryReader binaryReader = this.scratchReader;
        if (memoryStream == null)
        {
            memoryStream = (this.scratchStream = new System.IO.MemoryStream(8));
            binaryReader = (this.scratchReader = new System.IO.BinaryReader(memoryStream));
        }
        else
        {
            // Rewinds before writing, so each call overwrites the scratch stream from offset 0.
            binaryReader.BaseStream.Position = 0L;
        }
        // Writes the whole 16-byte swap buffer (the stream grows past its initial capacity of 8),
        // then rewinds so the read starts at offset 0.
        memoryStream.Write(bytes, 0, bytes.Length);
        memoryStream.Position = 0L;
        return binaryReader;
    }
}
