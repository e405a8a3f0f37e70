using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Manages a compact array of bit values, which are represented as Booleans, where true indicates that the bit is on (1) and false indicates the bit is off (0).
/// </summary>
[Tag]
internal sealed class BitStream : IEnumerable<bool>
{
    /// <summary>
    /// Set only by the stream constructor. When true, reads go to m_stream and writes throw.
    /// </summary>
    private readonly bool m_bReadOnly;
    
    /// <summary>
    /// Underlying stream
    /// </summary>
    private readonly LzwInputStream m_stream;

    /// <summary>
    /// Bit position of logical index 0 inside m_bytes or the stream.
    /// </summary>
    private readonly long m_nOffset;
    /// <summary>
    /// Valid indexes are 0 to m_bitsContained - 1.
    /// </summary>
    private readonly long m_bitsContained;
    /// <summary>
    /// Views from the copy constructor share this array, so writes through a view change the
    /// parent's bits.
    /// </summary>
    private readonly byte[] m_bytes;

    ///  true if the caller wants the tiff 6.0 spec fill order (MSB first)
    private readonly bool m_isSpec6FillOrder;

    /// <summary>
    /// Initializes a new subclass instance of the <see cref="BitStream"/> class.
    /// The new <see cref="BitStream"/> is identical to copy <paramref name="copy"/> for the
    /// specified range.
    /// </summary>
    /// <param name="copy">Copy</param>
    /// <param name="length">Length</param>
    /// <param name="offset">Offset</param>
    public BitStream(BitStream copy, long offset, long length)
    {
        if (copy == null) throw new System.ArgumentNullException("copy");
        if (length < 0) throw new ArgumentOutOfRangeException("length", "Negative");
        if (offset < 0) throw new ArgumentOutOfRangeException("offset", "Negative");
        // offset is relative to the copy's own view, and offset + length must stay within its
        // bits.
        if (copy.m_bitsContained < offset + length)
            throw new ArgumentOutOfRangeException("offset", "Wrong combination");

        // Offsets stack: a view at 3 of a view starting at bit 5 begins at bit 8.
        m_nOffset = copy.m_nOffset + offset;
        m_bitsContained = length;
        this.m_bytes = copy.m_bytes;
        this.m_isSpec6FillOrder = copy.m_isSpec6FillOrder;
        m_stream = copy.m_stream;
        this.m_bReadOnly = copy.m_bReadOnly;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="BitStream"/> class.
    /// The BitStream defined by the buffer data
    /// </summary>
    /// <param name="bytes">Bytes</param>
    /// <param name="isSpec6FillOrder">True is Spec 6 Fill Order</param>
    public BitStream(byte[] bytes, bool isSpec6FillOrder = false)
    {
        if (bytes == null) throw new System.ArgumentNullException("bytes");
        this.m_bytes = bytes;
        this.m_nOffset = 0L;
        this.m_bitsContained = bytes.Length * 8L;
        this.m_isSpec6FillOrder = isSpec6FillOrder;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="BitStream"/> class.
    /// The BitStream defined by the buffer, offset and length
    /// </summary>
    /// <param name="bytes">Bytes</param>
    /// <param name="offset">Offset</param>
    /// <param name="length">Length</param>
    /// <param name="isSpec6FillOrder">True is Spec 6 Fill Order</param>
    public BitStream(byte[] bytes, long offset, long length, bool isSpec6FillOrder = false)
    {
        if (bytes == null) throw new System.ArgumentNullException("bytes");
        if (length < 0) throw new ArgumentOutOfRangeException("length", "Negative");
        if (offset < 0) throw new ArgumentOutOfRangeException("offset", "Negative");

        // Number of bits of Offset and Length must be reated to a part of bytes
        long nByte = (length + offset) / 8;
        // Rounds up to whole bytes, e.g. offset 4 plus length 12 needs 2 bytes.
        if ((length + offset) % 8 > 0) nByte++;
        if (nByte > bytes.Length)
            throw new ArgumentOutOfRangeException("length", "Wrong combination");
        this.m_bytes = bytes;
        this.m_nOffset = offset;
        this.m_bitsContained = length;
        this.m_isSpec6FillOrder = isSpec6FillOrder;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="BitStream"/> class.
    /// The new BitStream is empty and has bitsContained bits
    /// </summary>
    /// <param name="bitsContained">Bits Contained</param>
    /// <param name="isSpec6FillOrder">True is Spec 6 Fill Order</param>
    public BitStream(long bitsContained, bool isSpec6FillOrder = false)
    {
        if (bitsContained < 0) throw new ArgumentOutOfRangeException("bitsContained", "Negative");
        long nByte = bitsContained / 8;
        if (bitsContained % 8 > 0) nByte++;
        // Array sizes here are limited to int range, so larger bit counts are rejected.
        if (nByte > int.MaxValue) throw new NotSupportedException("Too much bits");

        this.m_bitsContained = bitsContained;
        // A new array is zero-filled, so every bit starts false; the offset stays 0.
        this.m_bytes = new byte[nByte];
        this.m_isSpec6FillOrder = isSpec6FillOrder;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="BitStream"/> class.
    /// The new BitStream is TIFF stream and seekabled has bits
    /// </summary>
    /// <param name="stream">Underlying stream</param>
    public BitStream(LzwInputStream stream)
    {
        m_stream = stream;
        // Bit count is the stream length in bytes times 8. m_bytes stays null, so reads go through
        // the stream.
        m_bitsContained = stream.Length() * 8;
        m_bReadOnly = true;
    }

    /// <summary>
    /// Gets the number of bits in the BitStream
    /// </summary>
    public long GetBitLength()
    {
        return this.m_bitsContained;
    }

    /// <summary>
    /// Gets or sets the value of the bit at a specific position in the BitStream.
    /// index for the element to get or set
    /// </summary>
    public bool this[long index]
    {
        get
        {
            CheckValueOffset(index);
            if (m_bReadOnly)
            {
                // m_nOffset carries a view's start into the stream position.
                return m_stream.ReadBit(m_nOffset + index);
            }

            return SimpleAt(m_bytes[CalculateByteOffset(index)], CalculateBitOffset(index));
        }
        set
        {
            CheckValueOffset(index);

            // The range check runs first, so a bad index still reports out of range even when read
            // only.
            if (m_bReadOnly) throw new DecodeException("The bit array is read only");
            var byteOffset = CalculateByteOffset(index);
            byte arrayItem = this.m_bytes[byteOffset];
            int bitFixedIndex = CalculateBitOffset(index);
            // Only the addressed bit changes; the other seven bits of the byte are written back as
            // they were.
            this.m_bytes[byteOffset] = value
               ? TrueAt(arrayItem, bitFixedIndex)
               : FalseAt(arrayItem, bitFixedIndex);
        }
    }

    private static byte TrueAt(byte arrayItem, int bitFixedIndex)
    {
        byte bit = arrayItem;
        bit |= (byte)(1 << bitFixedIndex);
        return bit;
    }

    private static byte FalseAt(byte arrayItem, int bitFixedIndex)
    {
        byte bit = arrayItem;
        bit &= (byte)~(1 << bitFixedIndex);
        return bit;
    }

    private static bool SimpleAt(byte arrayItem, int bitFixedIndex)
    {
        // Retrives value of specific bit in byte
        byte bit = arrayItem;
        bit &= (byte)(1 << bitFixedIndex);
        return bit != 0;
    }

    private int CalculateByteOffset(long index)
    {
        // Now calculate the number of items goes first
        int byteOffset = (int)((m_nOffset + index) / 8);
        return byteOffset;
    }

    private int CalculateBitOffset(long index)
    {
        // Calculate the position relative to byte
        int bitOffset = (int)((m_nOffset + index) % 8);
        // By default bit 0 has value 1. For absolute bit 10 that is byte 1 mask 0x04, or 0x20 in
        // TIFF 6.0 order.
        if (this.m_isSpec6FillOrder)
        {
            // TIFF 6.0 Spec fill order counts from the most significant bit
            bitOffset = 7 - bitOffset;
        }
        return bitOffset;
    }

    private void CheckValueOffset(long index)
    {
        // On an empty stream every index throws.
        if (index < 0 || index > m_bitsContained - 1)
            throw new ArgumentOutOfRangeException("index", "Out of range");
    }

    /// <summary>
    /// Return the enumerator object
    /// </summary>
    IEnumerator<bool> IEnumerable<bool>.GetEnumerator()
    {
        // Each bit goes through the indexer, paying the range check and, when read only, a stream
        // read.
        for (long i = 0; i < m_bitsContained; i++)
        {
            yield return this[i];
        }
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        for (long i = 0; i < m_bitsContained; i++)
        {
            yield return this[i];
        }
    }

    /// <summary>
    /// Copies this array to specified position of the specified array
    /// </summary>
    /// <param name="a">Target array</param>
    /// <param name="offset">Where to copy</param>
    public void CopyTo(BitStream a, long offset)
    {
        // The count is the smaller of this stream's bit length and the room left in the target
        // after offset. Every index passes both indexers' range checks.
        for (long i = 0L; i < Math.Min(this.m_bitsContained, a.m_bitsContained - offset); i++)
        {
            a[offset + i] = this[i];
        }
    }

    /// <summary>
    /// Copies this array to specified position of the specified array
    /// </summary>
    /// <param name="boolArray">Target array</param>
    /// <param name="offset">Where to copy</param>
    public void CopyTo(bool[] boolArray, long offset)
    {
        // The count is the smaller of this stream's bit length and the room left in the array
        // after offset.
        for (long i = 0L; i < Math.Min(this.m_bitsContained, boolArray.Length - offset); i++)
        {
            boolArray[offset + i] = this[i];
        }
    }

    /// <summary>
    /// Returns the bits starting at the offset as a byte array
    /// </summary>
    /// <param name="offset">Offset to start from</param>
    public byte[] GetBytesFrom(long offset)
    {
        // The result is always in least-significant-first order, whatever this stream's fill
        // order. The last byte is padded with zero bits, e.g. 10 bits give 2 bytes. offset equal
        // to the length gives an empty array; beyond it the constructor throws.
        BitStream f = new BitStream(this.m_bitsContained - offset, false);
        for (long i = 0L; i < f.GetBitLength(); i++)
        {
            f[i] = this[offset + i];
        }

        return f.m_bytes;
    }
}
