using System.IO;

/// <summary>
/// Bit stuffed IOStreamReader;
/// Bits can be read from the stream as well as read as byte arrays.
/// </summary>
internal sealed class BitReader5
{
    /// <summary>
    /// The unread bits of the current byte.
    /// </summary>
    private System.Collections.BitArray bitBuffer;

    /// <summary>
    /// The bit index (inside the byte) of the next bit to be read from the bit buffer.
    /// </summary>
    private int bitOffset;

    /// <summary>
    /// The input stream
    /// </summary>
    private Stream stream;

    /// <summary>
    /// Initializes a new instance of the <see cref="BitReader5" /> class.
    /// </summary>
    /// <param name="stream">The stream.</param>
    public BitReader5(Stream stream)
    {
        this.SetStream(stream);
    }

    /// <summary>
    /// Gets the stream.
    /// </summary>
    /// <returns>The Stream</returns>
    public Stream GetStream()
    {
        return this.stream;
    }

    /// <summary>
    /// Sets the stream.
    /// </summary>
    /// <param name="value">The value.</param>
    private void SetStream(Stream value)
    {
        this.stream = value;
    }

    /// <summary>
    /// Reads the given number of bytes and returns them as a byte array.
    /// </summary>
    /// <param name="readLength">The read length.</param>
    /// <returns>The array of bytes from the reader</returns>
    public byte[] ReadBytes(int readLength)
    {
        byte[] readBuf = new byte[readLength];
        // Reads until the array is full or the stream ends; past the end the tail stays zero.
        int offset = 0;
        int read;
        while (offset < readLength && (read = this.GetStream().Read(readBuf, offset, readLength - offset)) > 0)
        {
            offset += read;
        }

        return readBuf;
    }

    /// <summary>
    /// Reads an unsigned byte converted to an int.
    /// </summary>
    /// <returns>The unsigned byte</returns>
    public int ReadUInt8()
    {
        return ByteOrderConverter2.ReadByte(this.ReadBytes(1));
    }

    /// <summary>
    /// Reads a 16 bit unsigned integer.
    /// </summary>
    /// <param name="bigEndian">if set to <c>true</c> [big endian].</param>
    /// <returns>The unsigned short</returns>
    public int ReadUInt16(bool bigEndian)
    {
        var tempByte = this.ReadBytes(2);
        if (!bigEndian)
        {
            return ByteOrderConverter2.ReadInt16LittleEndian(tempByte);
        }

        return ByteOrderConverter2.ReadInt16BigEndian(tempByte);
    }

    /// <summary>
    /// Reads a little endian 16 bit unsigned integer.
    /// </summary>
    /// <returns>The unsigned short</returns>
    public int ReadUInt16()
    {
        return this.ReadUInt16(false);
    }

    /// <summary>
    /// Reads a 24 bit unsigned integer.
    /// </summary>
    /// <param name="bigEndian">if set to <c>true</c> [big endian].</param>
    /// <returns>The unsigned 24 bit value</returns>
    public int ReadUInt24(bool bigEndian)
    {
        var tempByte = this.ReadBytes(3);
        if (!bigEndian)
        {
            return ByteOrderConverter2.ReadInt24LittleEndian(tempByte);
        }

        return ByteOrderConverter2.ReadInt24BigEndian(tempByte);
    }

    /// <summary>
    /// Reads a little endian 24 bit unsigned integer.
    /// </summary>
    /// <returns>The unsigned 24 bit value</returns>
    public int ReadUInt24()
    {
        return this.ReadUInt24(false);
    }

    /// <summary>
    /// Reads a 32 bit unsigned integer.
    /// </summary>
    /// <param name="bigEndian">if set to <c>true</c> [big endian].</param>
    /// <returns>The unsigned integer</returns>
    public int ReadUInt32(bool bigEndian)
    {
        var tempByte = this.ReadBytes(4);
        if (!bigEndian)
        {
            return ByteOrderConverter2.ReadInt32LittleEndian(tempByte);
        }

        return ByteOrderConverter2.ReadInt32BigEndian(tempByte);
    }

    /// <summary>
    /// Reads a little endian 32 bit unsigned integer.
    /// </summary>
    /// <returns>The unsigned integer</returns>
    public int ReadUInt32()
    {
        return this.ReadUInt32(false);
    }

    /// <summary>
    /// Reads an unsigned long (64 bits).
    /// </summary>
    /// <param name="bigEndian">if set to <c>true</c> [big endian].</param>
    /// <returns>The unsigned long</returns>
    public long ReadUInt64(bool bigEndian)
    {
        var tempByte = this.ReadBytes(8);
        if (!bigEndian)
        {
            return ByteOrderConverter2.ReadInt64LittleEndian(tempByte);
        }

        return ByteOrderConverter2.ReadInt64BigEndian(tempByte);
    }

    /// <summary>
    /// Read a little endian unsigned long (64 bits).
    /// </summary>
    /// <returns>The unsigned long</returns>
    public long ReadUInt64()
    {
        return this.ReadUInt64(false);
    }

    /// <summary>
    /// Reads a little endian 32 bit unsigned integer.
    /// </summary>
    /// <returns>The unsigned integer</returns>
    public int ReadUInt32Default()
    {
        return this.ReadUInt32();
    }

    /// <summary>
    /// Returns the given number of bits read as a BitArray. If <paramref name="peek">peek</paramref> is true, the reader state is restored after reading.
    /// </summary>
    /// <param name="bitLength">The bit length.</param>
    /// <param name="peek">if set to <c>true</c> [peek].</param>
    /// <returns>The peeked bits from the reader</returns>
    public System.Collections.BitArray PeekBits(int bitLength, bool peek)
    {
        System.Collections.BitArray prevBitBuffer = this.bitBuffer;
        int prevBitOffset = this.bitOffset;
        long posBeforePeek = this.GetStream().Position;
        System.Collections.BitArray result = this.ReadBits(bitLength);
        if (peek == true)
        {
            this.bitBuffer = prevBitBuffer;
            this.bitOffset = prevBitOffset;
            this.GetStream().Position = posBeforePeek;
        }

        return result;
    }

    /// <summary>
    /// Returns a single bit read as a boolean value.
    /// </summary>
    /// <param name="peek">if set to <c>true</c> [peek].</param>
    /// <returns>The bit</returns>
    public bool PeekBit(bool peek)
    {
        return this.PeekBits(1, peek)[0];
    }

    /// <summary>
    /// Reads a single bit as a boolean value.
    /// </summary>
    /// <returns>The next bit</returns>
    public bool ReadBit()
    {
        return this.PeekBit(false);
    }

    /// <summary>
    /// Reads the given number of bits as an unsigned int.
    /// </summary>
    /// <param name="bitLength">The bit length.</param>
    /// <param name="peek">if set to <c>true</c> [peek].</param>
    /// <returns>The unsigned integer</returns>
    public int ReadBitCount(int bitLength, bool peek)
    {
        return ByteOrderConverter2.ReadBits(
            this.PeekBits(bitLength, peek), 
            0, 
            bitLength);
    }

    /// <summary>
    /// Reads bit length bits and returns the resulting unsigned integer value
    /// </summary>
    /// <param name="bitLength">The number of bits.</param>
    /// <returns>The next bits as an unsigned int</returns>
    public int ReadBitCount(int bitLength)
    {
        int nextBits = this.ReadBitCount(bitLength, false);

        return nextBits;
    }

    /// <summary>
    /// Reset the bit buffer (typically to be called at the start of a packet header)
    /// </summary>
    public void ResetBitBuffer()
    {
        this.bitBuffer = null;
        this.bitOffset = 0;
    }

    /// <summary>
    /// ReadBits the given number of bits and returns the bit representation as a BitArray
    /// </summary>
    /// <param name="bitLength">Length of the bit.</param>
    /// <returns>The BitArray</returns>
    private System.Collections.BitArray ReadBitsInternal(int bitLength)
    {
        int availableBits = 8 - this.bitOffset;
        int readLength = bitLength > availableBits ? availableBits : bitLength;
        System.Collections.BitArray readBits = new System.Collections.BitArray(readLength);
        Copy(this.bitBuffer, readBits, this.bitOffset, readLength);
        this.bitOffset = this.bitOffset + readLength;

        //// reset the bit buffer if all bits are read
        if (this.bitOffset == 8)
        {
            this.bitBuffer = null;
        }

        return readBits;
    }
    private void Copy(System.Collections.BitArray source, System.Collections.BitArray target, int sourceStart, int count, int targetStart)
    {
        int target_index = targetStart;
        for (int source_index = sourceStart; source_index < sourceStart + count; source_index++)
        {
            target[target_index] = source[source_index];
            target_index++;
        }
    }
    private void Copy(System.Collections.BitArray source, System.Collections.BitArray target, int sourceStart, int count)
    {
        Copy(source, target, sourceStart, count, 0);
    }

    /// <summary>
    /// ReadBits the given number of bits and returns the bit representation as a BitArray
    /// </summary>
    /// <param name="bitLength">Length of the bit.</param>
    /// <returns>The bits from the reader</returns>
    public System.Collections.BitArray ReadBits(int bitLength)
    {
        System.Collections.BitArray readBits = new System.Collections.BitArray(bitLength);
        int bitsInBuffer = 0;
        if (bitBuffer != null)
        {
            System.Collections.BitArray bufferPart = this.ReadBitsInternal(bitLength);
            bitsInBuffer = bufferPart.Count;
            this.Copy(bufferPart, readBits, 0, bitsInBuffer);                
        }

        int bitsRemaining = bitLength - bitsInBuffer;
        if (bitsRemaining > 0)
        {
            int hb = MathUtil.CeilDiv(bitsRemaining, 8);
            byte[] bytes = this.ReadBytes(hb);
            this.bitBuffer = new System.Collections.BitArray(new byte[] { bytes[hb - 1] });
            this.bitOffset = 0;
            System.Collections.BitArray innerReadBits = new System.Collections.BitArray(bytes);
            this.Copy(
                innerReadBits, 
                readBits, 
                0, 
                bitsRemaining,
                bitsInBuffer);

            this.bitOffset = 8 - (hb * 8 - bitsRemaining);
        }


        return readBits;
    }
}
