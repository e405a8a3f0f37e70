using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.IO;

/// <summary>
/// Provides methods for reading primitive binary data from a stream.
/// </summary>
internal sealed class BitStreamReader3
{
    /// <summary>
    /// Stores the precached bit array.
    /// </summary>
    [SuppressMessage("Microsoft.Reliability", "CA2006:UseSafeHandleToEncapsulateNativeResources", Justification = "This is not a windows handle")]
    private BitArray cachedBits;

    /// <summary>
    /// Stores the bit index of the precached bit array.
    /// </summary>
    private int cachedBitIndex;

    /// <summary>
    /// Stream that is used to read from.
    /// </summary>
    private Stream stream;

    /// <summary>
    /// Initializes a new instance of the <see cref="BitStreamReader3"/> class.
    /// </summary>
    /// <param name="input">A stream to encapsulate
    /// <see cref="BitStreamReader3"/></param>
    public BitStreamReader3(Stream input)
    {
        // The reader starts with no cached bits, so the first bit read always pulls fresh bytes
        // from the stream.
        SetStream(input);
    }

    /// <summary>
    /// Gets the underlying stream.
    /// </summary>
    /// <returns>The <see cref="Stream"/></returns>
    public Stream GetStream()
    {
        return this.stream;
    }

    /// <summary>
    /// Sets the underlying stream.
    /// </summary>
    /// <param name="value">The <see cref="Stream"/></param>
    private void SetStream(Stream value)
    {
        stream = value;
    }

    /// <summary>
    /// Reads a fixed amount of bytes
    /// </summary>
    /// <param name="bytesToRead">
    /// The number of bytes to read from the stream
    /// </param>
    /// <returns>Returns fixed amount of bytes from the stream</returns>
    public byte[] ReadBytes(int bytesToRead)
    {
        var result = new byte[bytesToRead];

        // Stream.Read may return fewer bytes than asked for, so reading repeats until the array is
        // full or the stream ends; any unread tail of the array stays zero.
        int offset = 0;
        int read;
        while (offset < bytesToRead && (read = GetStream()
            .Read(result, offset, bytesToRead - offset)) > 0)
        {
            offset += read;
        }

        return result;
    }

    /// <summary>
    /// Reads an 8-bit unsigned integer. 
    /// </summary>
    /// <returns>Returns an 8-bit unsigned integer.</returns>
    public int ReadByteValue()
    {
        // Reads one byte, so the result is always in the range 0 to 255.
        return BinaryHelpers2.ReadByteAt(ReadBytes(1));
    }

    /// <summary>
    /// Reads a 16-bit unsigned integer in big or little byte order. 
    /// </summary>
    /// <param name="bigEndian">Should return the value in big-endian form?</param>
    /// <returns>
    /// Returns a 16-bit unsigned integer in big or little byte order. 
    /// </returns>
    public int ReadUInt16(bool bigEndian)
    {
        byte[] value = ReadBytes(2);

        // Only two bytes are consumed either way; the flag chooses just the order in which they
        // are combined.
        return bigEndian
            ? BinaryHelpers2.ReadBigEndianInt16(value)
            : BinaryHelpers2.ReadLittleEndianInt16(value);
    }

    /// <summary>
    /// Reads a 16-bit unsigned integer in big or little byte order. 
    /// </summary>
    /// <returns>
    /// Returns a 16-bit unsigned integer in big or little byte order. 
    /// </returns>
    public int ReadUInt16()
    {
        // The parameterless overloads default to little-endian byte order.
        return ReadUInt16(false);
    }

    /// <summary>
    /// Reads a 24-bit unsigned integer in big or little byte order. 
    /// </summary>
    /// <param name="bigEndian">Should return the value in big-endian form?</param>
    /// <returns>
    /// Returns a 24-bit unsigned integer in big or little byte order. 
    /// </returns>
    public int ReadUInt24(bool bigEndian)
    {
        byte[] value = ReadBytes(3);

        return bigEndian
            ? BinaryHelpers2.ReadBigEndianInt24(value)
            : BinaryHelpers2.ReadLittleEndianInt24(value);
    }

    /// <summary>
    /// Reads a 24-bit unsigned integer in big or little byte order. 
    /// </summary>
    /// <returns>
    /// Returns a 24-bit unsigned integer in big or little byte order. 
    /// </returns>
    public int ReadUInt24()
    {
        return ReadUInt24(false);
    }

    /// <summary>
    /// Reads a 32-bit unsigned integer in big or little byte order. 
    /// </summary>
    /// <param name="bigEndian">Should return the value in big-endian form?</param>
    /// <returns>
    /// Returns a 32-bit unsigned integer in big or little byte order. 
    /// </returns>
    public int ReadUInt32(bool bigEndian)
    {
        byte[] value = ReadBytes(4);

        // The result is an int, so a value with the top bit set comes back negative rather than as
        // a true unsigned number.
        return bigEndian
            ? BinaryHelpers2.ReadBigEndianInt32(value)
            : BinaryHelpers2.ReadLittleEndianInt32(value);
    }

    /// <summary>
    /// Reads a 32-bit unsigned integer in big or little byte order. 
    /// </summary>
    /// <returns>
    /// Returns a 32-bit unsigned integer in big or little byte order. 
    /// </returns>
    public int ReadUInt32()
    {
        return ReadUInt32(false);
    }

    /// <summary>
    /// Reads a 64-bit unsigned integer in big or little byte order. 
    /// </summary>
    /// <param name="bigEndian">Should return the value in big-endian form?</param>
    /// <returns>
    /// Returns a 64-bit unsigned integer in big or little byte order. 
    /// </returns>
    public long ReadUInt64(bool bigEndian)
    {
        byte[] value = ReadBytes(8);

        return bigEndian
            ? BinaryHelpers2.ReadBigEndianInt64(value)
            : BinaryHelpers2.ReadLittleEndianInt64(value);
    }

    /// <summary>
    /// Reads a 64-bit unsigned integer in big or little byte order. 
    /// </summary>
    /// <returns>
    /// Returns a 64-bit unsigned integer in big or little byte order. 
    /// </returns>
    public long ReadUInt64()
    {
        return ReadUInt64(false);
    }

    /// <summary>
    /// Reads an unsigned integer in little-endian byte order.
    /// </summary>
    /// <returns>
    /// Returns an unsigned integer in little-endian byte order.
    /// </returns>
    public int ReadInt32()
    {
        // This is the same little-endian read as ReadUInt32, so any signedness comes from the int
        // return type alone.
        return ReadUInt32();
    }

    /// <summary>
    /// Reads a <see cref="BitArray"/> from an underlying stream.
    /// </summary>
    /// <param name="bitCount">Bits to read.</param>
    /// <returns>
    /// <see cref="BitArray"/>
    /// </returns>
    public BitArray ReadBitArray(int bitCount)
    {
        int num;
        var array = new BitArray(bitCount);

        num = 0;
        // Bits left over from an earlier partial byte are used before any new byte is read, so bit
        // reads stay continuous across calls.
        if (cachedBits != null)
        {
            // This returns at most the rest of the cached byte, which may be fewer bits than
            // bitCount; the stream supplies the remainder.
            BitArray firstBitArray = ReadCachedBits(bitCount);

            num = firstBitArray.Count;

            CopyBits(firstBitArray, array, 0, num);
        }

        int remainingBits = bitCount - num;

        if (remainingBits > 0)
        {
            // Whole bytes are read to cover the remaining bits. For example, 10 remaining bits
            // need 2 bytes.
            int bytesToRead = MathUtils.DivideCeiling(remainingBits, 8);
            byte[] data = ReadBytes(bytesToRead);

            // Only the last byte read can hold unused bits, so that byte alone becomes the new
            // cache.
            cachedBits = new BitArray(new[] { data[bytesToRead - 1] });
            cachedBitIndex = 0;

            var secondBitArray = new BitArray(data);

            CopyBits(secondBitArray, array, 0, remainingBits, num);
            // This points the cache at the first unused bit of the last byte. For example, 10 bits
            // from 2 bytes leave 6 unused, so the index is 8 - 6 = 2. When the bits fill the bytes
            // exactly, the index becomes 8 and the cache is already used up; the next
            // ReadCachedBits then copies 0 bits and clears it.
            cachedBitIndex = 8 - (((bytesToRead * 8) - remainingBits));
        }

        return array;
    }

    /// <summary>
    /// Reads a <see cref="BitArray"/> from an underlying stream.
    /// </summary>
    /// <param name="bitCount">Bits to read.</param>
    /// <param name="peek">if set to <c>true</c> the reader position is restored after reading.</param>
    /// <returns>
    /// <see cref="BitArray"/>
    /// </returns>
    public BitArray ReadBitArray(int bitCount, bool peek)
    {
        // The cache, the bit index and the stream position are saved together, because a peek has
        // to undo all three.
        BitArray bitArray = cachedBits;
        int bitPosition = cachedBitIndex;
        long position = GetStream().Position;

        BitArray result = ReadBitArray(bitCount);

        if (peek)
        {
            cachedBits = bitArray;
            cachedBitIndex = bitPosition;
            // This requires a seekable stream.
            GetStream().Position = position;
        }

        return result;
    }

    /// <summary>
    /// Reads a <see cref="bool"/> from an underlying stream.
    /// </summary>
    /// <param name="peek">if set to <c>true</c> the reader position is restored after reading.</param>
    /// <returns>
    /// <see cref="bool"/>
    /// </returns>
    public bool ReadBit(bool peek)
    {
        return ReadBitArray(1, peek)[0];
    }

    /// <summary>
    /// Reads a <see cref="bool"/> from an underlying stream.
    /// </summary>
    /// <returns>
    /// <see cref="bool"/>
    /// </returns>
    public bool ReadBit()
    {
        return ReadBit(false);
    }

    /// <summary>
    /// Reads a <see cref="int"/> from an underlying stream.
    /// </summary>
    /// <param name="bitCount">Bits to read.</param>
    /// <param name="peek">if set to <c>true</c> the reader position is restored after reading.</param>
    /// <returns>
    /// <see cref="int"/>
    /// </returns>
    public int ReadBits(int bitCount, bool peek)
    {
        // The bit order within the returned int is set by BinaryHelpers2.ReadBits over the
        // BitArray, which stores each byte starting from its least significant bit.
        return BinaryHelpers2.ReadBits(ReadBitArray(bitCount, peek), 0, bitCount);
    }

    /// <summary>
    /// Reads a <see cref="int"/> from an underlying stream.
    /// </summary>
    /// <param name="bitCount">Bits to read.</param>
    /// <returns>
    /// <see cref="int"/>
    /// </returns>
    public int ReadBits(int bitCount)
    {
        return BinaryHelpers2.ReadBits(ReadBitArray(bitCount, false), 0, bitCount);
    }

    /// <summary>
    /// Clears all precached bit-values.
    /// </summary>
    public void AlignToByte()
    {
        // Any partly used byte is dropped, so the next read starts at the next whole byte in the
        // stream.
        cachedBits = null;
        cachedBitIndex = 0;
    }

    /// <summary>
    /// Reads a <see cref="BitArray"/> from the precached bits.
    /// </summary>
    /// <param name="bitCount">Bits to read.</param>
    /// <returns>
    /// <see cref="BitArray"/>
    /// </returns>
    private BitArray ReadCachedBits(int bitCount)
    {
        // This is the number of bits still unread in the cached byte.
        int divHelper = 8 - cachedBitIndex;

        int maxBitsToRead = bitCount > divHelper ? divHelper : bitCount;

        var bitArray = new BitArray(maxBitsToRead);
        CopyBits(cachedBits, bitArray, cachedBitIndex, maxBitsToRead);
        cachedBitIndex += maxBitsToRead;

        // Clearing the cache once all 8 bits are used makes the next read go back to the stream.
        if (cachedBitIndex == 8)
        {
            cachedBits = null;
        }

        return bitArray;
    }

    /// <summary>
    /// Copies bits from one <see cref="BitArray"/> to
    /// another starting at a particular index.
    /// </summary>
    /// <param name="source">The <see cref="BitArray"/> to copy bits from.</param>
    /// <param name="destination">The <see cref="BitArray"/> to copy bits to.</param>
    /// <param name="sourceIndex">The index of the first bit to copy.</param>
    /// <param name="count">The number of bits to copy.</param>
    /// <param name="destinationIndex">The index of the first bit to write.</param>
    private void CopyBits(BitArray source, BitArray destination, int sourceIndex, int count, int destinationIndex)
    {
        // This tracks the write position, which moves separately from the read index i.
        int length = destinationIndex;

        for (int i = sourceIndex; i < sourceIndex + count; i++)
        {
            destination[length] = source[i];
            length++;
        }
    }

    /// <summary>
    /// Copies bits from one <see cref="BitArray"/> to
    /// another starting at a particular index.
    /// </summary>
    /// <param name="source">The <see cref="BitArray"/> to copy bits from.</param>
    /// <param name="destination">The <see cref="BitArray"/> to copy bits to.</param>
    /// <param name="sourceIndex">The index of the first bit to copy.</param>
    /// <param name="count">The number of bits to copy.</param>
    private void CopyBits(BitArray source, BitArray destination, int sourceIndex, int count)
    {
        CopyBits(source, destination, sourceIndex, count, 0);
    }
}
