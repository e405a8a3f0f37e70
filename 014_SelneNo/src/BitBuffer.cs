/*
 * Stores a sequence of bits either in a byte array or, when built from a stream object, by asking
 * that object for each bit by position. Each buffer keeps a starting bit offset, a bit length and
 * an optional reversed bit order. Every indexed read or write first checks the index against the
 * length, then maps it to a byte and a bit inside that byte. Buffers cut from another buffer share
 * its array and stream, so writes through one are seen by the other. Enumeration, both CopyTo
 * methods and ExtractBytes all work bit by bit through the indexer.
 */
using System;
using System.Collections;
using System.Collections.Generic;

[EntityAttribute]
internal sealed class BitBuffer : IEnumerable, IEnumerable<bool>
{
    /// <summary>
    /// Set only by the stream constructor or copied from a source buffer; it makes the indexer read
    /// from m_stream instead of m_data and makes the setter throw.
    /// </summary>
    private bool m_isStreamBacked;
    private jdw m_stream;
    /// <summary>
    /// Bit position in the shared storage where index 0 of this buffer lies; nested slices add
    /// their offsets together.
    /// </summary>
    private long m_bitOffset;
    private long m_length;
    private byte[] m_data;
    /// <summary>
    /// When true, bit 0 of each byte position maps to the highest bit of that byte instead of the
    /// lowest; see GetBitIndex.
    /// </summary>
    private bool m_reverseBitOrder;

    public BitBuffer(BitBuffer source, long offset, long length)
    {
        if (source == null)
        {
            throw new ArgumentNullException(cws.abjd(-2123117715));
        }
        if (length < 0L)
        {
            throw new ArgumentOutOfRangeException(cws.abjd(-2123117928), cws.abjd(-2123117945));
        }
        if (offset < 0L)
        {
            throw new ArgumentOutOfRangeException(cws.abjd(-2123117911), cws.abjd(-2123117868));
        }
        // The slice must end within the source's length, so offset 6 with length 4 needs a source
        // of at least 10 bits.
        if (source.m_length < offset + length)
        {
            throw new ArgumentOutOfRangeException(cws.abjd(-2123117826), cws.abjd(-2123117851));
        }

        // Offsets compose: a slice at 5 cut from a source already at 3 starts at bit 8 of the
        // storage. The array reference is shared, not copied.
        m_bitOffset = source.m_bitOffset + offset;
        m_length = length;
        m_data = source.m_data;
        m_reverseBitOrder = source.m_reverseBitOrder;
        m_stream = source.m_stream;
        m_isStreamBacked = source.m_isStreamBacked;
    }

    public BitBuffer(byte[] data, bool reverseBitOrder = false)
    {
        if (data == null)
        {
            throw new ArgumentNullException(cws.abjd(-2123118027));
        }

        m_data = data;
        m_bitOffset = 0L;
        m_length = data.Length * 8L;
        m_reverseBitOrder = reverseBitOrder;
    }

    public BitBuffer(byte[] data, long offset, long length, bool reverseBitOrder = false)
    {
        if (data == null)
        {
            throw new ArgumentNullException(cws.abjd(-2123118048));
        }
        if (length < 0L)
        {
            throw new ArgumentOutOfRangeException(cws.abjd(-2123118033), cws.abjd(-2123117945));
        }
        if (offset < 0L)
        {
            throw new ArgumentOutOfRangeException(cws.abjd(-2123117990), cws.abjd(-2123117868));
        }

        // Rounds the last needed bit up to whole bytes: offset 3 and length 10 end at bit 13,
        // which needs 2 bytes.
        long byteCount = (length + offset) / 8L;
        if ((length + offset) % 8L > 0L)
        {
            byteCount++;
        }
        if (byteCount > data.Length)
        {
            throw new ArgumentOutOfRangeException(cws.abjd(-2123118015), cws.abjd(-2123118004));
        }

        m_data = data;
        m_bitOffset = offset;
        m_length = length;
        m_reverseBitOrder = reverseBitOrder;
    }

    public BitBuffer(long length, bool reverseBitOrder = false)
    {
        if (length < 0L)
        {
            throw new ArgumentOutOfRangeException(cws.abjd(-2123118181), cws.abjd(-2123117945));
        }

        long byteCount = length / 8L;
        if (length % 8L > 0L)
        {
            byteCount++;
        }
        // GetByteIndex casts byte positions to int, so lengths needing more than int.MaxValue
        // bytes are rejected here.
        if (byteCount > int.MaxValue)
        {
            throw new NotSupportedException(cws.abjd(-2123118202));
        }

        m_length = length;
        // A new array starts all zero, so every bit reads false until it is set.
        m_data = new byte[byteCount];
        m_reverseBitOrder = reverseBitOrder;
    }

    public BitBuffer(jdw stream)
    {
        m_stream = stream;
        // The stream's count is multiplied by 8 so the length is in bits; m_bitOffset stays 0.
        m_length = stream.ayel() * 8L;
        m_isStreamBacked = true;
    }

    public long GetLength()
    {
        return m_length;
    }

    public bool this[long index]
    {
        get
        {
            CheckIndex(index);
            if (!m_isStreamBacked)
            {
                return IsBitSet(m_data[GetByteIndex(index)], GetBitIndex(index));
            }
            // Stream-backed reads pass the absolute bit position, including m_bitOffset, to the
            // stream object.
            return m_stream.ayel(m_bitOffset + index);
        }
        set
        {
            CheckIndex(index);
            if (m_isStreamBacked)
            {
                // Stream-backed buffers are read-only here; any write throws.
                throw new zl(cws.abjd(-2123118122));
            }

            int byteIndex = GetByteIndex(index);
            int bitIndex = GetBitIndex(index);
            // Rewrites one whole byte, leaving its other seven bits unchanged.
            m_data[byteIndex] = value ? SetBit(m_data[byteIndex], bitIndex) : ClearBit(m_data[byteIndex], bitIndex);
        }
    }

    private static byte SetBit(byte value, int bit)
    {
        return (byte)(value | 1 << bit);
    }

    private static byte ClearBit(byte value, int bit)
    {
        return (byte)(value & ~(1 << bit));
    }

    private static bool IsBitSet(byte value, int bit)
    {
        return (value & 1 << bit) != 0;
    }

    private int GetByteIndex(long index)
    {
        return (int)((m_bitOffset + index) / 8L);
    }

    private int GetBitIndex(long index)
    {
        // Example: offset 0 and index 10 give byte 1, bit 2; with reversed order the bit becomes
        // 5.
        int bit = (int)((m_bitOffset + index) % 8L);
        if (!m_reverseBitOrder)
        {
            return bit;
        }
        return 7 - bit;
    }

    private void CheckIndex(long index)
    {
        // Valid indexes run from 0 to m_length - 1; with m_length 0 every index throws.
        if (index < 0L || index > m_length - 1L)
        {
            throw new ArgumentOutOfRangeException(cws.abjd(-2123118100), cws.abjd(-2123118309));
        }
    }

    /// <summary>
    /// Both enumerators are lazy and read each bit through the indexer, so a stream-backed buffer
    /// queries the stream once per bit.
    /// </summary>
    IEnumerator IEnumerable.GetEnumerator()
    {
        for (long i = 0L; i < m_length; i++)
        {
            yield return this[i];
        }
    }

    IEnumerator<bool> IEnumerable<bool>.GetEnumerator()
    {
        for (long i = 0L; i < m_length; i++)
        {
            yield return this[i];
        }
    }

    /// <summary>
    /// Copies all m_length bits of this buffer into destination, starting at index, so index plus
    /// m_length must fit in destination.
    /// </summary>
    public void CopyTo(BitBuffer destination, long index)
    {
        // Each write goes through the destination's indexer, so a stream-backed destination throws
        // on the first bit.
        for (long i = 0L; i < m_length; i++)
        {
            destination[index + i] = this[i];
        }
    }

    public void CopyTo(bool[] destination, long index)
    {
        // Copies all m_length bits of this buffer into destination, starting at index.
        for (long i = 0L; i < m_length; i++)
        {
            // An index + i past the array's end throws IndexOutOfRangeException after the earlier
            // bits are already written.
            destination[index + i] = this[i];
        }
    }

    public byte[] ExtractBytes(long start)
    {
        // The result always uses normal bit order, so bit i lands in bit i % 8 of byte i / 8. For
        // example, 20 bits read from start 4 give 16 bits, or 2 bytes. A trailing partial byte is
        // padded with zero bits.
        BitBuffer result = new BitBuffer(m_length - start, false);
        for (long i = 0L; i < result.GetLength(); i++)
        {
            result[i] = this[start + i];
        }
        return result.m_data;
    }
}
