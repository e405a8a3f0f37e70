using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A vector of bits stored in a byte array or read from a byte source.
/// </summary>
[CadEntityMarker]
internal sealed partial class BitVector : IEnumerable<bool>
{
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="BitVector"/> class over a part of another vector.
    /// </summary>
    /// <param name="source">The source vector.</param>
    /// <param name="offset">The offset in bits.</param>
    /// <param name="length">The length in bits.</param>
    public BitVector(BitVector source, long offset, long length)
    {
        // A slice shares the source's storage: writes through one are seen by the other, and a
        // source-backed parent stays read-only.
        if (source == null)
            throw new ArgumentNullException(StringTable.GetString(-726628302));
        if (length < 0L)
            throw new ArgumentOutOfRangeException(StringTable.GetString(-726628305), StringTable.GetString(-726628316));
        if (offset < 0L)
            throw new ArgumentOutOfRangeException(StringTable.GetString(-726628098), StringTable.GetString(-726628117));
        // offset and length are relative to the source's own window; for example a 10-bit source
        // allows offset 4 with length 6, but not with length 7.
        if (source._length < offset + length)
            throw new ArgumentOutOfRangeException(StringTable.GetString(-726628147), StringTable.GetString(-726628166));

        // Offsets add up, so a slice of a slice still points into the original bytes.
        _offset = source._offset + offset;
        _length = length;
        _data = source._data;
        _msbFirst = source._msbFirst;
        _source = source._source;
        _isSourceBacked = source._isSourceBacked;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="BitVector"/> class over a byte array.
    /// </summary>
    /// <param name="data">The data.</param>
    /// <param name="msbFirst">if set to <c>true</c>, the most significant bit of a byte comes first.</param>
    public BitVector(byte[] data, bool msbFirst = false)
    {
        if (data == null)
            throw new ArgumentNullException(StringTable.GetString(-726628214));

        _data = data;
        _offset = 0L;
        // Every bit of the array is covered; 3 bytes give 24 bits. The array is shared, not
        // copied.
        _length = data.Length * 8L;
        _msbFirst = msbFirst;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="BitVector"/> class over a part of a byte array.
    /// </summary>
    /// <param name="data">The data.</param>
    /// <param name="offset">The offset in bits.</param>
    /// <param name="length">The length in bits.</param>
    /// <param name="msbFirst">if set to <c>true</c>, the most significant bit of a byte comes first.</param>
    public BitVector(byte[] data, long offset, long length, bool msbFirst = false)
    {
        if (data == null)
            throw new ArgumentNullException(StringTable.GetString(-726628217));
        if (length < 0L)
            throw new ArgumentOutOfRangeException(StringTable.GetString(-726627972), StringTable.GetString(-726628316));
        if (offset < 0L)
            throw new ArgumentOutOfRangeException(StringTable.GetString(-726627991), StringTable.GetString(-726628117));

        // This rounds up to whole bytes; for example offset 3 and length 10 reach bit 13, which
        // needs 2 bytes.
        long byteCount = (length + offset) / 8L;
        if ((length + offset) % 8L > 0L)
            byteCount++;
        if (byteCount > data.Length)
            throw new ArgumentOutOfRangeException(StringTable.GetString(-726627994), StringTable.GetString(-726628013));

        _data = data;
        _offset = offset;
        _length = length;
        _msbFirst = msbFirst;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="BitVector"/> class with the given number of bits.
    /// </summary>
    /// <param name="length">The length in bits.</param>
    /// <param name="msbFirst">if set to <c>true</c>, the most significant bit of a byte comes first.</param>
    public BitVector(long length, bool msbFirst = false)
    {
        if (length < 0L)
            throw new ArgumentOutOfRangeException(StringTable.GetString(-726628056), StringTable.GetString(-726628316));

        // This rounds up; 17 bits need 3 bytes. The array size must fit an int.
        long byteCount = length / 8L;
        if (length % 8L > 0L)
            byteCount++;
        if (byteCount > int.MaxValue)
            throw new NotSupportedException(StringTable.GetString(-726628059));

        _length = length;
        _data = new byte[byteCount];
        _msbFirst = msbFirst;
    }

    /// <summary>
    /// Initializes a new read-only instance of the <see cref="BitVector"/> class over a byte source.
    /// </summary>
    /// <param name="source">The source.</param>
    public BitVector(ByteSource source)
    {
        // A source-backed vector always starts at offset 0, and its bits are only read, never
        // written.
        _source = source;
        _length = source.GetLength() * 8L;
        _isSourceBacked = true;
    }

    #endregion

    #region MemberAccess

    /// <summary>
    /// Gets the length in bits.
    /// </summary>
    /// <returns>The length.</returns>
    public long GetLength()
    {
        return _length;
    }

    /// <summary>
    /// Gets or sets the bit at the specified index.
    /// </summary>
    /// <param name="index">The index.</param>
    /// <returns>The bit.</returns>
    public bool this[long index]
    {
        get
        {
            CheckIndex(index);
            // Array-backed vectors apply the bit order here; source-backed ones pass the absolute
            // bit index to the source.
            if (!_isSourceBacked)
                return IsBitSet(_data[GetByteIndex(index)], GetBitIndex(index));
            return _source.GetBit(_offset + index);
        }
        set
        {
            CheckIndex(index);
            // A source-backed vector rejects writes before any byte is touched.
            if (_isSourceBacked)
                throw new DataReadOnlyException(StringTable.GetString(-726627851));

            int byteIndex = GetByteIndex(index);
            int bitIndex = GetBitIndex(index);
            // Only the addressed bit changes; the other seven bits of the byte stay as they were.
            _data[byteIndex] = value ? SetBit(_data[byteIndex], bitIndex) : ClearBit(_data[byteIndex], bitIndex);
        }
    }

    #endregion

    #region methods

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
        // The offset is added first, so the index is the absolute byte in the shared array.
        return (int)((_offset + index) / 8L);
    }

    private int GetBitIndex(long index)
    {
        // With LSB-first, bit 0 is the low bit of the byte; MSB-first counts down from 7, so bit 0
        // becomes bit 7.
        int bit = (int)((_offset + index) % 8L);
        if (!_msbFirst)
            return bit;
        return 7 - bit;
    }

    private void CheckIndex(long index)
    {
        // The valid range is 0 to length minus 1; with length 0 every index throws.
        if (index < 0L || index > _length - 1L)
            throw new ArgumentOutOfRangeException(StringTable.GetString(-726627917), StringTable.GetString(-726627928));
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        for (long i = 0L; i < _length; i++)
            yield return this[i];
    }

    IEnumerator<bool> IEnumerable<bool>.GetEnumerator()
    {
        for (long i = 0L; i < _length; i++)
            yield return this[i];
    }

    /// <summary>
    /// Copies the bits to another vector.
    /// </summary>
    /// <param name="target">The target vector.</param>
    /// <param name="offset">The offset in the target.</param>
    public void CopyTo(BitVector target, long offset)
    {
        // Bits are copied one at a time; the target must be writable and large enough, or its
        // indexer throws part way through.
        for (long i = 0L; i < _length; i++)
            target[offset + i] = this[i];
    }

    /// <summary>
    /// Copies the bits to an array.
    /// </summary>
    /// <param name="target">The target array.</param>
    /// <param name="offset">The offset in the target.</param>
    public void CopyTo(bool[] target, long offset)
    {
        // A target that is too short throws IndexOutOfRangeException after the earlier bits are
        // already written.
        for (long i = 0L; i < _length; i++)
            target[offset + i] = this[i];
    }

    /// <summary>
    /// Gets the bits from the specified start as bytes.
    /// </summary>
    /// <param name="start">The index of the first bit.</param>
    /// <returns>The bytes.</returns>
    public byte[] ToBytes(long start)
    {
        // The result is always LSB-first, whatever this vector's order; the last byte is padded
        // with zero bits.
        BitVector result = new BitVector(_length - start, false);
        for (long i = 0L; i < result.GetLength(); i++)
            result[i] = this[start + i];
        // The byte count is the remaining bit count divided by 8, rounded up; for example 12 bits
        // give 2 bytes.
        return result._data;
    }

    #endregion
}
