using System;
using System.IO;

/// <summary>
/// Represents a memory based or source based binary data buffer object.
/// </summary>
internal class ArrayReader : ByteLayout
{
    /// <summary>
    /// When set, this instance reads through the shared source and data stays null; every read
    /// method checks data first to choose the path.
    /// </summary>
    private readonly ByteSource source;
    /// <summary>
    /// When set, reads copy from this array, starting at offset and limited to length bytes.
    /// </summary>
    private readonly byte[] data;
    private readonly int offset;
    private readonly long length;

    /// <summary>
    /// Initializes a new instance of the <see cref="ArrayReader"/> class from <see cref="Array"/> of bytes.
    /// </summary>
    /// <param name="data">An <see cref="Array"/> of 8-bit unsigned integers.</param>
    public ArrayReader(byte[] data) : this(data, 0, data != null ? data.Length : 0)
    {

    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ArrayReader"/> class from <see cref="Array"/> of bytes.
    /// </summary>
    /// <param name="data">An <see cref="Array"/> of 8-bit unsigned integers.</param>
    /// <param name="offset">The zero-based byte offset in value at which to begin copying.</param>
    public ArrayReader(byte[] data, int offset) : this(data, offset, data != null ? data.Length - offset : 0)
    {

    }

    /// <summary>
    /// When true, out-of-range reads throw; when false, ReadBytes returns null and the single-value
    /// readers fall back to zero or null.
    /// </summary>
    private bool throwOnInvalid = true;

    /// <summary>
    /// Initializes a new instance of the <see cref="ArrayReader"/> class from <see cref="Array"/> of bytes.
    /// </summary>
    /// <param name="data">An <see cref="Array"/> of 8-bit unsigned integers.</param>
    /// <param name="offset">The zero-based byte offset in value at which to begin copying.</param>
    /// <param name="length">The number of bytes to copy from value.</param>
    public ArrayReader(byte[] data, int offset, int length)
    {
        // The parameter name reported here is "value", not "data", so callers matching on
        // ParamName must use "value".
        if (data == null)
        {
            throw new ArgumentNullException("value");
        }
        if (offset < 0)
        {
            throw new ArgumentOutOfRangeException("offset", "The offset is less than 0.");
        }
        // An offset equal to data.Length is allowed only when length is zero, so an empty reader
        // can sit at the very end of the array.
        if (offset >= data.Length && length > 0)
        {
            throw new ArgumentOutOfRangeException(
                "offset", "The offset is greater than the length of the value parameter.");
        }
        if (length < 0)
        {
            throw new ArgumentOutOfRangeException("length", "length is less than 0");
        }
        // Offset and length are both non-negative by this point, so their sum reaches at most
        // about twice int.MaxValue and is compared as an int; a sum past int.MaxValue wraps
        // negative and passes this check.
        if (offset + length > data.Length)
        {
            throw new ArgumentOutOfRangeException("length", "The combination of offset and length exceeds the length of the value parameter buffer.");
        }
        this.data = data;
        this.offset = offset;
        this.length = length;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ArrayReader"/> class from a <see cref="ByteSource"/> object.
    /// </summary>
    public ArrayReader(ByteSource source)
    {
        // The source path skips all argument checks; a null source fails only when its length is
        // read on the next line.
        this.throwOnInvalid = true;
        this.source = source;
        // The length is captured once here, so later growth or shrinking of the source is not seen
        // by the range checks.
        this.length = source.KziFv();
    }

    /// <summary>
    /// Gets the length of the buffer.
    /// </summary>
    public long Length()
    {
        return this.length;
    }

    /// <summary>
    /// Gets a value indicating whether an invalid range throws an exception.
    /// </summary>
    public bool GetThrowOnInvalid()
    {
        return this.throwOnInvalid;
    }

    /// <summary>
    /// Sets a value indicating whether an invalid range throws an exception.
    /// </summary>
    public void SetThrowOnInvalid(bool value)
    {
        this.throwOnInvalid = value;
    }

    /// <summary>
    /// Copies a range of elements from the buffer to an <see cref="Array"/>, starting 
    /// at the specified index and length of the buffer fragment. Returns the number of 
    /// bytes read from the buffer.
    /// </summary>
    /// <param name="destination">An <see cref="Array"/> of 8-bit unsigned integers. </param>
    /// <param name="destinationOffset">The zero-based offset in the destination at which to begin writing. </param>
    /// <param name="sourceOffset">The zero-based byte offset in the buffer from which to begin copying. </param>
    /// <param name="count">The number of bytes to copy from the buffer. </param>
    public long CopyBytes(byte[] destination, int destinationOffset, long sourceOffset, long count)
    {
        if (destination == null)
        {
            throw new ArgumentNullException("value");
        }

        long destinationLength = destination.Length;
        if (count + destinationOffset > destinationLength)
        {
            throw new ArgumentOutOfRangeException("length", "The combination of length, dstOffset and length exceeds the length of the dst parameter buffer.");
        }
        if (sourceOffset < 0)
        {
            throw new ArgumentOutOfRangeException("srcOffset", "srcOffset is less than 0.");
        }
        // Only the array path adds the construction offset; the source path seeks to sourceOffset
        // unchanged.
        long dataIndex = sourceOffset + this.offset;
        long sourceEnd = sourceOffset + count;
        // The copy is clipped at the buffer end. For example, length 10, sourceOffset 8 and count
        // 5 give sourceEnd 13, an overrun of 3, so copied is 2. An offset already past the end
        // gives zero.
        long copied = Math.Max(0, count - Math.Max(0, sourceEnd - this.length));
        if (this.data != null)
        {
            // The lock is taken on the array itself, so readers sharing one array serialize with
            // each other and with any other code that locks on it.
            object syncRoot = this.data;
            lock (syncRoot)
            {
                Array.Copy(this.data, dataIndex, destination, destinationOffset, copied);
            }
        }
        else
        {
            // The source's lock object guards the seek, read and restore as one step, so
            // concurrent readers on one source cannot disturb each other's position.
            object sourceLock = this.source.eziFhaKRuJLLYSPmFpQE();
            lock (sourceLock)
            {
                // The caller's position is saved and restored so reading does not move the source
                // for other users.
                long position = this.source.KziFd();
                this.source.KziFd(sourceOffset, SeekMode.Begin);
                // The int cast limits one call to int.MaxValue bytes, and a short read throws
                // after the position is restored.
                long read = this.source.KziFd(destination, destinationOffset, (int) copied);
                this.source.KziFd(position);
                if (read != copied)
                {
                    throw new ArgumentOutOfRangeException("length", "Actual read length is different, length  = " + copied.ToString() + ", read = ");
                }
            }
        }
        return copied;
    }

    /// <summary>
    /// Copies a range of elements from the buffer to a new <see cref="Array"/>, starting 
    /// at the specified index and length of the buffer fragment.
    /// </summary>
    /// <param name="offset">The zero-based buffer offset index at which to begin copying. </param>
    /// <param name="count">The number of bytes to copy. </param>
    /// <returns>An <see cref="Array"/> of 8-bit unsigned integers.</returns>
    public byte[] ReadBytes(long offset, long count)
    {
        // The check is written as count > length - offset rather than offset + count > length, so
        // a large offset and count cannot overflow when added.
        if (offset < 0 || count < 0 || count > this.length - offset)
        {
            if (this.throwOnInvalid)
            {
                throw new ArgumentOutOfRangeException("count", "The combination of offset " + offset.ToString() + " and count " + count.ToString() + " exceeds the buffer length " + this.length.ToString() + ".");
            }
            return null;
        }
        // The new array takes a long size; counts beyond the runtime's array limit fail here on
        // allocation.
        byte[] bytes = new byte[count];
        this.CopyBytes(bytes, 0, offset, count);
        return bytes;
    }

    /// <summary>
    /// Reads a value from the buffer at the specified index.
    /// </summary>
    /// <param name="offset">The zero-based buffer offset index at which to begin copying. </param>
    /// <returns>Double-precision floating point number.</returns>
    public double ReadDouble(long offset)
    {
        double[] values = this.ReadDoubles(offset, 1);
        double value = 0;
        // A failed read gives 0, so a stored zero cannot be told apart from an out-of-range offset
        // unless throwOnInvalid is true.
        if (values != null && values.Length == 1)
        {
            value = values[0];
        }

        return value;
    }

    /// <summary>
    /// Copies a range of elements from the buffer to a new <see cref="Array"/>, starting 
    /// at the specified index and length of the buffer fragment.
    /// </summary>
    /// <param name="offset">The zero-based buffer offset index at which to begin copying. </param>
    /// <param name="count">The number of values to read. </param>
    /// <returns>An <see cref="System.Double"/> array.</returns>
    public double[] ReadDoubles(long offset, long count)
    {
        double[] result = null;

        // A count whose byte size overflows to a negative number is rejected. When throwOnInvalid
        // is false it returns null with no exception.
        long byteCount = count * 8;
        if (byteCount < 0)
        {
            if (this.throwOnInvalid)
            {
                throw new ArgumentOutOfRangeException("length", "Length " + count.ToString() + " is out of range. Value exceeds " + byteCount.ToString());
            }
        }
        else
        {
            byte[] bytes = this.ReadBytes(offset, byteCount);

            if (bytes != null)
            {
                result = this.ToDoubleArray(bytes);
            }
        }
        return result;
    }

    /// <summary>
    /// Reads a value from the buffer at the specified index.
    /// </summary>
    /// <param name="offset">The zero-based buffer offset index at which to begin copying. </param>
    /// <returns>Single-precision floating point number.</returns>
    public float ReadSingle(long offset)
    {
        float[] values = this.ReadSingles(offset, 1);
        float value = 0;
        if (values != null && values.Length == 1)
        {
            value = values[0];
        }
        return value;
    }

    /// <summary>
    /// Copies a range of elements from the buffer to a new <see cref="Array"/>, starting 
    /// at the specified index and length of the buffer fragment.
    /// </summary>
    /// <param name="offset">The zero-based buffer offset index at which to begin copying. </param>
    /// <param name="count">The number of values to read. </param>
    /// <returns>An <see cref="Single"/> array.</returns>
    public float[] ReadSingles(long offset, long count)
    {
        float[] result = null;

        long byteCount = count * 4;
        if (byteCount < 0)
        {
            if (this.throwOnInvalid)
            {
                throw new ArgumentOutOfRangeException("length", "Length " + count.ToString() + " is out of range. Value exceeds " + byteCount.ToString());
            }
        }
        else
        {
            byte[] bytes = this.ReadBytes(offset, byteCount);

            if (bytes != null)
            {
                result = this.ToSingleArray(bytes);
            }
        }
        return result;
    }

    /// <summary>
    /// Reads a value from the buffer at the specified index.
    /// </summary>
    /// <param name="offset">The zero-based buffer offset index at which to begin copying. </param>
    /// <returns>A nullable <see cref="Rational"/>.</returns>
    public Rational ReadUIntPair(long offset)
    {
        Rational[] values = this.ReadUIntPairs(offset, 1);
        Rational value = null;
        if (values != null && values.Length == 1)
        {
            value = values[0];
        }

        return value;
    }

    /// <summary>
    /// Reads a value from the buffer at the specified index.
    /// </summary>
    /// <param name="offset">The zero-based buffer offset index at which to begin copying. </param>
    /// <returns>A nullable <see cref="FloatValue"/>.</returns>
    public FloatValue ReadIntPair(long offset)
    {
        FloatValue[] values = this.ReadIntPairs(offset, 1);
        FloatValue value = null;
        if (values != null && values.Length == 1)
        {
            value = values[0];
        }

        return value;
    }

    /// <summary>
    /// Copies a range of elements from the buffer to a new <see cref="Array"/>, starting 
    /// at the specified index and length of the buffer fragment.
    /// </summary>
    /// <param name="offset">The zero-based buffer offset index at which to begin copying. </param>
    /// <param name="count">The number of values to read. </param>
    /// <returns>An <see cref="Rational"/> array.</returns>
    public Rational[] ReadUIntPairs(long offset, long count)
    {
        Rational[] result = null;

        long byteCount = count * 8;
        if (byteCount < 0)
        {
            if (this.throwOnInvalid)
            {
                throw new ArgumentOutOfRangeException("length", "Length " + count.ToString() + " is out of range. Value exceeds " + byteCount.ToString());
            }
        }
        else
        {
            byte[] bytes = this.ReadBytes(offset, byteCount);

            if (bytes != null)
            {
                uint[] parts = this.ToUInt32Array(bytes);
                // Eight bytes per pair yield two parts per pair, so pairCount equals count. For
                // example, count 3 reads 24 bytes into 6 parts and makes 3 pairs.
                int pairCount = parts.Length / 2;
                result = new Rational[pairCount];
                int i;
                for (i = 0; i < pairCount; i++)
                {
                    // The even-indexed part is passed first and the odd-indexed part second.
                    result[i] = new Rational(parts[i * 2], parts[i * 2 + 1]);
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Copies a range of elements from the buffer to a new <see cref="Array"/>, starting 
    /// at the specified index and length of the buffer fragment.
    /// </summary>
    /// <param name="offset">The zero-based buffer offset index at which to begin copying. </param>
    /// <param name="count">The number of values to read. </param>
    /// <returns>An <see cref="FloatValue"/> array.</returns>
    public FloatValue[] ReadIntPairs(long offset, long count)
    {
        FloatValue[] result = null;

        long byteCount = count * 8;
        if (byteCount < 0)
        {
            if (this.throwOnInvalid)
            {
                throw new ArgumentOutOfRangeException("length", "Length " + count.ToString() + " is out of range. Value exceeds " + byteCount.ToString());
            }
        }
        else
        {
            byte[] bytes = this.ReadBytes(offset, byteCount);

            if (bytes != null)
            {
                int[] parts = this.ToInt32Array(bytes);
                int pairCount = parts.Length / 2;
                result = new FloatValue[pairCount];
                int i;
                for (i = 0; i < pairCount; i++)
                {
                    result[i] = new FloatValue(parts[i * 2], parts[i * 2 + 1]);
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Reads a value from the buffer at the specified index.
    /// </summary>
    /// <param name="offset">The zero-based buffer offset index at which to begin copying. </param>
    /// <returns>Signed byte value.</returns>
    public sbyte ReadSByte(long offset)
    {
        sbyte[] values = this.ReadSBytes(offset, 1);
        sbyte value = 0;
        if (values != null && values.Length == 1)
        {
            value = values[0];
        }

        return value;
    }

    /// <summary>
    /// Copies a range of elements from the buffer to a new <see cref="Array"/>, starting 
    /// at the specified index and length of the buffer fragment.
    /// </summary>
    /// <param name="offset">The zero-based buffer offset index at which to begin copying. </param>
    /// <param name="count">The number of values to read. </param>
    /// <returns>An <see cref="SByte"/> array.</returns>
    public sbyte[] ReadSBytes(long offset, long count)
    {
        sbyte[] result = null;
        byte[] bytes = this.ReadBytes(offset, count);
        if (bytes != null)
        {
            // ReadBytes has already checked count against the buffer, so this allocation matches
            // the bytes array in size.
            result = new sbyte[count];
            // Buffer.BlockCopy takes an int count, so past int.MaxValue the rest is copied one
            // element at a time.
            if (count <= int.MaxValue)
            {
                Buffer.BlockCopy(bytes, 0, result, 0, (int) count);
            }
            else
            {
                Buffer.BlockCopy(bytes, 0, result, 0, int.MaxValue);
                long index;
                uint i;
                long remaining = count - int.MaxValue;
                for (index = int.MaxValue, i = 0; i < remaining; i++)
                {
                    result[index] = (sbyte)bytes[index];
                    index++;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Reads a value from the buffer at the specified index.
    /// </summary>
    /// <param name="offset">The zero-based buffer offset index at which to begin copying. </param>
    /// <returns>Integer number.</returns>
    public int ReadInt32(long offset)
    {
        int[] values = this.ReadInt32s(offset, 1);
        int value = 0;
        if (values != null && values.Length == 1)
        {
            value = values[0];
        }

        return value;
    }

    /// <summary>
    /// Copies a range of elements from the buffer to a new <see cref="Array"/>, starting 
    /// at the specified index and length of the buffer fragment.
    /// </summary>
    /// <param name="offset">The zero-based buffer offset index at which to begin copying. </param>
    /// <param name="count">The number of values to read. </param>
    /// <returns>An <see cref="System.Int32"/> array.</returns>
    public int[] ReadInt32s(long offset, long count)
    {
        int[] result = null;

        long byteCount = count * 4;
        if (byteCount < 0)
        {
            if (this.throwOnInvalid)
            {
                throw new ArgumentOutOfRangeException("length", "Length " + count.ToString() + " is out of range. Value exceeds " + byteCount.ToString());
            }
        }
        else
        {
            byte[] bytes = this.ReadBytes(offset, byteCount);

            if (bytes != null)
            {
                result = this.ToInt32Array(bytes);
            }
        }
        return result;
    }

    /// <summary>
    /// Reads a value from the buffer at the specified index.
    /// </summary>
    /// <param name="offset">The zero-based buffer offset index at which to begin copying. </param>
    /// <returns>Short integer value.</returns>
    public short ReadInt16(long offset)
    {
        short[] values = this.ReadInt16s(offset, 1);
        short value = 0;
        if (values != null && values.Length == 1)
        {
            value = values[0];
        }

        return value;
    }

    /// <summary>
    /// Copies a range of elements from the buffer to a new <see cref="Array"/>, starting 
    /// at the specified index and length of the buffer fragment.
    /// </summary>
    /// <param name="offset">The zero-based buffer offset index at which to begin copying. </param>
    /// <param name="count">The number of values to read. </param>
    /// <returns>An <see cref="System.Int16"/> array.</returns>
    public short[] ReadInt16s(long offset, long count)
    {
        short[] result = null;

        long byteCount = count * 2;
        if (byteCount < 0)
        {
            if (this.throwOnInvalid)
            {
                throw new ArgumentOutOfRangeException("length", "Length " + count.ToString() + " is out of range. Value exceeds " + byteCount.ToString());
            }
        }
        else
        {
            byte[] bytes = this.ReadBytes(offset, byteCount);

            if (bytes != null)
            {
                result = this.ToInt16Array(bytes);
            }
        }
        return result;
    }

    /// <summary>
    /// Reads a value from the buffer at the specified index.
    /// </summary>
    /// <param name="offset">The zero-based buffer offset index at which to begin copying. </param>
    /// <returns>Unsigned integer value.</returns>
    public uint ReadUInt32(long offset)
    {
        uint[] values = this.ReadUInt32s(offset, 1);
        uint value = 0;
        if (values != null && values.Length == 1)
        {
            value = values[0];
        }

        return value;
    }

    /// <summary>
    /// Copies a range of elements from the buffer to a new <see cref="Array"/>, starting 
    /// at the specified index and length of the buffer fragment.
    /// </summary>
    /// <param name="offset">The zero-based buffer offset index at which to begin copying. </param>
    /// <param name="count">The number of values to read. </param>
    /// <returns>An <see cref="System.UInt32"/> array.</returns>
    public uint[] ReadUInt32s(long offset, long count)
    {
        uint[] result = null;

        long byteCount = count * 4;
        if (byteCount < 0)
        {
            if (this.throwOnInvalid)
            {
                throw new ArgumentOutOfRangeException("length", "Length " + count.ToString() + " is out of range. Value exceeds " + byteCount.ToString());
            }
        }
        else
        {
            byte[] bytes = this.ReadBytes(offset, byteCount);

            if (bytes != null)
            {
                result = this.ToUInt32Array(bytes);
            }
        }
        return result;
    }

    /// <summary>
    /// Reads a value from the buffer at the specified index.
    /// </summary>
    /// <param name="offset">The zero-based buffer offset index at which to begin copying. </param>
    /// <returns>Unsigned short integer value.</returns>
    public ushort ReadUInt16(long offset)
    {
        ushort[] values = this.ReadUInt16s(offset, 1);
        ushort value = 0;
        if (values != null && values.Length == 1)
        {
            value = values[0];
        }

        return value;
    }

    /// <summary>
    /// Copies a range of elements from the buffer to a new <see cref="Array"/>, starting 
    /// at the specified index and length of the buffer fragment.
    /// </summary>
    /// <param name="offset">The zero-based buffer offset index at which to begin copying. </param>
    /// <param name="count">The number of values to read. </param>
    /// <returns>An <see cref="System.UInt16"/> array.</returns>
    public ushort[] ReadUInt16s(long offset, long count)
    {
        ushort[] result = null;

        long byteCount = count * 2;
        if (byteCount < 0)
        {
            if (this.throwOnInvalid)
            {
                throw new ArgumentOutOfRangeException("length", "Length " + count.ToString() + " is out of range. Value exceeds " + byteCount.ToString());
            }
        }
        else
        {
            byte[] bytes = this.ReadBytes(offset, byteCount);

            if (bytes != null)
            {
                result = this.ToUInt16Array(bytes);
            }
        }
        return result;
    }

    /// <summary>
    /// Reads a value from the buffer at the specified index.
    /// </summary>
    /// <param name="offset">The zero-based buffer offset index at which to begin copying. </param>
    /// <returns>Long integer value.</returns>
    public long ReadInt64(long offset)
    {
        long[] values = this.ReadInt64s(offset, 1);
        if (values == null || values.Length != 1)
        {
            return 0L;
        }

        else
        {
            return values[0];
        }
    }

    /// <summary>
    /// Copies a range of elements from the buffer to a new <see cref="Array"/>, starting 
    /// at the specified index and length of the buffer fragment.
    /// </summary>
    /// <param name="offset">The zero-based buffer offset index at which to begin copying. </param>
    /// <param name="count">The number of values to read. </param>
    /// <returns>An <see cref="System.Int64"/> array.</returns>
    public long[] ReadInt64s(long offset, long count)
    {
        long[] result = null;

        long byteCount = count * 8;
        if (byteCount < 0)
        {
            if (this.throwOnInvalid)
            {
                throw new ArgumentOutOfRangeException("length", "Length " + count.ToString() + " is out of range. Value exceeds " + byteCount.ToString());
            }
        }
        else
        {
            byte[] bytes = this.ReadBytes(offset, byteCount);

            if (bytes != null)
            {
                result = this.ToInt64Array(bytes);
            }
        }
        return result;
    }

    /// <summary>
    /// Reads a value from the buffer at the specified index.
    /// </summary>
    /// <param name="offset">The zero-based buffer offset index at which to begin copying. </param>
    /// <returns>Unsigned long integer value.</returns>
    public ulong ReadUInt64(long offset)
    {
        ulong[] values = this.ReadUInt64s(offset, 1);
        if (values == null || values.Length != 1)
        {
            return 0UL;
        }

        else
        {
            return values[0];
        }
    }

    /// <summary>
    /// Copies a range of elements from the buffer to a new <see cref="Array"/>, starting 
    /// at the specified index and length of the buffer fragment.
    /// </summary>
    /// <param name="offset">The zero-based buffer offset index at which to begin copying. </param>
    /// <param name="count">The number of values to read. </param>
    /// <returns>An <see cref="System.UInt64"/> array.</returns>
    public ulong[] ReadUInt64s(long offset, long count)
    {
        ulong[] result = null;

        long byteCount = count * 8;
        if (byteCount < 0)
        {
            if (this.throwOnInvalid)
            {
                throw new ArgumentOutOfRangeException("length", "Length " + count.ToString() + " is out of range. Value exceeds " + byteCount.ToString());
            }
        }
        else
        {
            byte[] bytes = this.ReadBytes(offset, byteCount);

            if (bytes != null)
            {
                result = this.ToUInt64Array(bytes);
            }
        }
        return result;
    }

    /// <summary>
    /// Creates a new <see cref="ByteSource"/> object over the buffer, starting 
    /// at the specified index.
    /// </summary>
    /// <param name="offset">The zero-based buffer offset index at which to begin. </param>
    /// <returns>A <see cref="ByteSource"/> object.</returns>
    public ByteSource Slice(long offset)
    {
        // For an array-backed reader the lock key is built from null; whether that gives a shared
        // or a fresh lock depends on LockProvider.d.
        lock (LockProvider.d(this.source == null ? null : this.source.KziFd()))
        {
            if (this.data != null)
            {
                // The slice runs to the end of the buffer. An offset past length gives a negative
                // length, which MemoryStream rejects.
                int sliceLength = (int) (this.length - offset);
                // The stream wraps the same array rather than a copy, so later changes to the
                // array show through the slice.
                MemoryStream stream = new MemoryStream(this.data, this.offset + (int) offset, sliceLength);
                return new ByteSource(stream, true);
            }
            else
            {
                // This moves the shared source's position and does not restore it, unlike
                // CopyBytes.
                this.source.KziFd(offset, SeekMode.Begin);
                return new ByteSource(this.source.KziFd());
            }
        }
    }

    /// <summary>
    /// Reads the byte order marker at the start of the source.
    /// </summary>
    internal static ByteOrder ReadMarker(ByteSource source)
    {
        // The seek and the read of the two marker bytes run together under the lock.
        byte[] marker = new byte[2];

        lock (source.eziFhaKRuJLLYSPmFpQE())
        {
            source.KziFd(0, SeekMode.Begin);

            source.KziFd(marker);
        }

        // The two bytes are joined in the platform's byte order, so the enum value depends on the
        // host's endianness.
        ByteOrder order = (ByteOrder)(ushort) BitConverter.ToInt16(marker, 0);

        return order;
    }

    internal string ReadAscii(long offset, long count)
    {
        byte[] bytes = this.ReadBytes(offset, count);
        // Bytes above 127 decode as '?' under ASCII, so non-ASCII text is not kept.
        return bytes != null ? System.Text.Encoding.ASCII.GetString(bytes) : null;
    }

    internal string ReadAsciiToEnd(long offset)
    {
        // This reads from offset to the end of the buffer; an offset past the end gives a negative
        // count, which ReadBytes rejects.
        return this.ReadAscii(offset, this.length - offset);
    }

    /// <summary>
    /// These virtual hooks let a derived reader widen or reinterpret offset fields; the base
    /// versions just widen to long.
    /// </summary>
    internal virtual long ReadUInt32Offset(long offset)
    {
        return this.ReadUInt32(offset);
    }

    internal virtual long ReadUInt16Offset(long offset)
    {
        return this.ReadUInt16(offset);
    }

    internal virtual long ReadUInt32Tail(long offset)
    {
        return this.ReadUInt32(offset);
    }

    /// <summary>
    /// Converts the bytes to an array of double-precision values.
    /// </summary>
    /// <param name="bytes">An <see cref="T:System.Byte" /> array.</param>
    /// <returns>The converted array.</returns>
    protected virtual double[] ToDoubleArray(byte[] bytes)
    {
        // The block copy uses host byte order. Derived classes override these conversions to read
        // the other byte order.
        double[] result = new double[bytes.Length / 8];
        // Trailing bytes that do not fill a whole element would exceed the result array, so the
        // byte count must be a multiple of 8.
        Buffer.BlockCopy(bytes, 0, result, 0, bytes.Length);
        return result;
    }

    /// <summary>
    /// Converts the bytes to an array of single-precision values.
    /// </summary>
    /// <param name="bytes">An <see cref="T:System.Byte" /> array.</param>
    /// <returns>The converted array.</returns>
    protected virtual float[] ToSingleArray(byte[] bytes)
    {
        float[] result = new float[bytes.Length / 4];
        Buffer.BlockCopy(bytes, 0, result, 0, bytes.Length);
        return result;
    }

    /// <summary>
    /// Converts the bytes to an array of 32-bit signed integers.
    /// </summary>
    /// <param name="bytes">An <see cref="T:System.Byte" /> array.</param>
    /// <returns>The converted array.</returns>
    protected virtual int[] ToInt32Array(byte[] bytes)
    {
        int[] result = new int[bytes.Length / 4];
        Buffer.BlockCopy(bytes, 0, result, 0, bytes.Length);
        return result;
    }

    /// <summary>
    /// Converts the bytes to an array of 16-bit signed integers.
    /// </summary>
    /// <param name="bytes">An <see cref="T:System.Byte" /> array.</param>
    /// <returns>The converted array.</returns>
    protected virtual short[] ToInt16Array(byte[] bytes)
    {
        short[] result = new short[bytes.Length / 2];
        Buffer.BlockCopy(bytes, 0, result, 0, bytes.Length);
        return result;
    }

    /// <summary>
    /// Converts the bytes to an array of 32-bit unsigned integers.
    /// </summary>
    /// <param name="bytes">An <see cref="T:System.Byte" /> array.</param>
    /// <returns>The converted array.</returns>
    protected virtual uint[] ToUInt32Array(byte[] bytes)
    {
        uint[] result = new uint[bytes.Length / 4];
        Buffer.BlockCopy(bytes, 0, result, 0, bytes.Length);
        return result;
    }

    /// <summary>
    /// Converts the bytes to an array of 16-bit unsigned integers.
    /// </summary>
    /// <param name="bytes">An <see cref="T:System.Byte" /> array.</param>
    /// <returns>The converted array.</returns>
    protected virtual ushort[] ToUInt16Array(byte[] bytes)
    {
        ushort[] result = new ushort[bytes.Length / 2];
        Buffer.BlockCopy(bytes, 0, result, 0, bytes.Length);
        return result;
    }

    /// <summary>
    /// Converts the bytes to an array of 64-bit signed integers.
    /// </summary>
    /// <param name="bytes">An <see cref="T:System.Byte" /> array.</param>
    /// <returns>The converted array.</returns>
    protected virtual long[] ToInt64Array(byte[] bytes)
    {
        long[] result = new long[bytes.Length / 8];
        Buffer.BlockCopy(bytes, 0, result, 0, bytes.Length);
        return result;
    }

    /// <summary>
    /// Converts the bytes to an array of 64-bit unsigned integers.
    /// </summary>
    /// <param name="bytes">An <see cref="T:System.Byte" /> array.</param>
    /// <returns>The converted array.</returns>
    protected virtual ulong[] ToUInt64Array(byte[] bytes)
    {
        ulong[] result = new ulong[bytes.Length / 8];
        Buffer.BlockCopy(bytes, 0, result, 0, bytes.Length);
        return result;
    }
}
