/*
 * Models a fixed-length run of bits over either a byte array or a BitSource, addressed by a bit
 * offset plus an index. Array-backed sequences read and write bits least-significant first within
 * each byte. Source-backed sequences are read-only and forward reads to source.akwk. Sub-sequences
 * share the parent's buffer or source and add to its offset, so a write through one is seen by the
 * other. Enumeration, CopyTo and Remainder all go through the indexer.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed class BitSequence : IEnumerable<bool>
{
    /// <summary>
    /// Number of addressable bits; valid indexes run from 0 to length - 1.
    /// </summary>
    private long length;
    /// <summary>
    /// Absolute bit position in the buffer or source where index 0 lies.
    /// </summary>
    private long offset;
    private byte[] buffer;
    private bool isSourceBacked;
    private BitSource source;

    public BitSequence(BitSequence bits, long index, long count)
    {
        if (bits == null)
        {
            throw new ArgumentNullException("bits");
        }

        if (count < 0)
        {
            throw new ArgumentOutOfRangeException("count", "Non-negative number required.");
        }

        if (index < 0)
        {
            throw new ArgumentOutOfRangeException("index", "Non-negative number required.");
        }

        if (bits.length < index + count)
        {
            throw new ArgumentOutOfRangeException("count", "Range should be lower than source");
        }

        // Offsets stack and the buffer is shared, not copied: a slice at index 4 of a sequence
        // already at offset 3 starts at bit 7.
        this.offset = bits.offset + index;
        this.length = count;
        this.buffer = bits.buffer;
        this.source = bits.source;
        this.isSourceBacked = bits.isSourceBacked;
    }

    public BitSequence(byte[] buffer)
    {
        if (buffer == null)
        {
            throw new ArgumentNullException("buffer");
        }

        this.buffer = buffer;
        this.offset = 0;
        this.length = buffer.Length * 8L;
    }

    public BitSequence(byte[] buffer, long offset, long count)
    {
        if (buffer == null)
        {
            throw new ArgumentNullException("buffer");
        }

        if (count < 0)
        {
            throw new ArgumentOutOfRangeException("count", "Non-negative number required.");
        }

        if (offset < 0)
        {
            throw new ArgumentOutOfRangeException("offset", "Non-negative number required.");
        }

        // Bytes needed to reach bit offset + count, rounded up: offset 5 and count 12 span 17
        // bits, so the buffer needs 3 bytes.
        long length = (count + offset) / 8;
        if ((count + offset) % 8 > 0)
        {
            length++;
        }

        if (length > buffer.Length)
        {
            throw new ArgumentOutOfRangeException("Buffer", "Buffer is too short");
        }

        this.buffer = buffer;
        this.offset = offset;
        this.length = count;
    }

    public BitSequence(long length)
    {
        if (length < 0)
        {
            throw new ArgumentOutOfRangeException("length", "Non-negative number required.");
        }

        long bufferLength = length / 8;
        if (length % 8 > 0)
        {
            bufferLength++;
        }

        // Array sizes are int, so a buffer of more than int.MaxValue bytes cannot be allocated.
        if (bufferLength > int.MaxValue)
        {
            throw new NotSupportedException("Length is too big.");
        }

        this.length = length;
        this.buffer = new byte[bufferLength];
    }

    public BitSequence(BitSource source)
    {
        this.source = source;
        // Offset stays 0, so index i reads source bit i; the length is akwk() times 8.
        this.length = source.akwk() * 8L;
        this.isSourceBacked = true;
    }

    public long BitLength()
    {
        return this.length;
    }

    public bool this[long index]
    {
        get
        {
            this.CheckIndexOutOfRange(index);
            if (!this.isSourceBacked)
            {
                return GetBitValue(this.buffer[this.GetByteIndex(index)], this.GetBitIndex(index));
            }

            return this.source.akwk(this.offset + index);
        }

        set
        {
            this.CheckIndexOutOfRange(index);
            if (this.isSourceBacked)
            {
                throw new BitReadOnlyException("Random access stream is readonly!");
            }

            var byteIndex = this.GetByteIndex(index);
            var bitIndex = this.GetBitIndex(index);
            this.buffer[byteIndex] = (value) ? SetBitValue(this.buffer[byteIndex], bitIndex) : ResetBitValue(this.buffer[byteIndex], bitIndex);
        }
    }

    /// <summary>
    /// Bit 0 is the least significant bit (mask 1) and bit 7 the most significant (mask 128).
    /// </summary>
    private static byte SetBitValue(byte byteValue, int index)
    {
        return byteValue = (byte)(byteValue | (byte)(1 << index));
    }

    private static byte ResetBitValue(byte byteValue, int index)
    {
        return (byte)(byteValue & ~(1 << index));
    }

    private static bool GetBitValue(byte byteValue, int index)
    {
        return ((byteValue & (1 << index)) == 0) ? false : true;
    }

    /// <summary>
    /// With offset 3, index 10 maps to absolute bit 13, which is byte 1, bit 5.
    /// </summary>
    private int GetByteIndex(long index)
    {
        return (int)((this.offset + index) / 8);
    }

    private int GetBitIndex(long index)
    {
        return (int)((this.offset + index) % 8);
    }

    private void CheckIndexOutOfRange(long index)
    {
        // A zero-length sequence rejects every index, since length - 1 is -1.
        if ((index < 0) || (index > (this.length - 1)))
        {
            throw new ArgumentOutOfRangeException("index", "Index was out of range");
        }
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        // Each step reads through the indexer, so the bounds check and source-backed reads apply
        // to every bit.
        for (var i = 0L; i < this.length; i++)
        {
            yield return this[i];
        }
    }

    IEnumerator<bool> IEnumerable<bool>.GetEnumerator()
    {
        for (var i = 0L; i < this.length; i++)
        {
            yield return this[i];
        }
    }

    /// <summary>
    /// The target is filled from index on, up to its end or the end of this sequence.
    /// </summary>
    public void CopyTo(BitSequence bits, long index)
    {
        // Copies min(target length - index, this length) bits. An index at or past the target's
        // end copies nothing, and writing into a source-backed target throws.
        for (var i = 0L; i < Math.Min(bits.length - index, this.length); i++)
        {
            bits[index + i] = this[i];
        }
    }

    /// <summary>
    /// The array is filled from index on, up to its end or the end of this sequence.
    /// </summary>
    public void CopyTo(bool[] bits, long index)
    {
        for (var i = 0L; i < Math.Min(bits.Length - index, this.length); i++)
        {
            bits[index + i] = this[i];
        }
    }

    /// <summary>
    /// Copies the bits from offset to the end into a new zero-filled array, starting at bit 0, so
    /// the unused high bits of the last byte stay 0. Length 20 and offset 16 give 4 bits in 1 byte.
    /// An offset beyond the length gives a negative count, and the constructor throws.
    /// </summary>
    public byte[] Remainder(long offset)
    {
        var unalignedBits = new BitSequence(this.length - offset);
        for (var i = 0L; i < unalignedBits.BitLength(); i++)
        {
            unalignedBits[i] = this[offset + i];
        }

        return unalignedBits.buffer;
    }
}
