/*
 * Provides a seekable in-memory byte stream over a byte array, either growable and owned or
 * wrapping a caller's array, optionally a window of it. The fields origin, position, length and
 * capacity are absolute indexes into buffer, and the public Length and Position subtract origin so
 * callers see a zero-based view. Writes past length extend it, growing the buffer through
 * EnsureCapacity and SetCapacity when expandable and zeroing any gap left by seeking past the end.
 * After disposal most members throw, since they check isOpen first.
 */
using System;
using System.IO;

internal sealed class ILByteSource : ByteStream, IDisposable
{
    /// <summary>
    /// For the array-taking constructors this is the caller's array itself, so writes show through
    /// to it.
    /// </summary>
    private byte[] buffer;

    /// <summary>
    /// Absolute index where the visible stream begins; it is nonzero only for the windowed
    /// constructor.
    /// </summary>
    private int origin;

    private int position;

    /// <summary>
    /// Absolute end of the data in buffer, not a count measured from origin.
    /// </summary>
    private int length;

    private int capacity;

    /// <summary>
    /// True only for streams built by the capacity constructors, and only then can SetCapacity
    /// replace the buffer.
    /// </summary>
    private bool expandable;

    private bool writable;

    private bool isOpen;

    private bool disposed;

    public ILByteSource()
        : this(0)
    {
    }

    public ILByteSource(int initialCapacity)
    {
        if (initialCapacity < 0)
        {
            throw new ArgumentOutOfRangeException();
        }
        buffer = new byte[initialCapacity];
        capacity = initialCapacity;
        expandable = true;
        writable = true;
        origin = 0;
        isOpen = true;
    }

    public ILByteSource(byte[] data)
        : this(data, canWrite: true)
    {
    }

    public ILByteSource(byte[] data, bool canWrite)
    {
        if (data == null)
        {
            throw new ArgumentNullException();
        }
        buffer = data;
        // Here expandable keeps its default of false, so writes cannot grow the stream past
        // data.Length.
        length = (capacity = data.Length);
        writable = canWrite;
        origin = 0;
        isOpen = true;
    }

    public ILByteSource(byte[] data, int index, int count)
        : this(data, index, count, canWrite: true)
    {
    }

    public ILByteSource(byte[] data, int index, int count, bool canWrite)
    {
        if (data == null)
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
        if (data.Length - index < count)
        {
            throw new ArgumentException();
        }
        buffer = data;
        // For example, a 10-byte array with index 2 and count 5 gives origin 2, position 2 and
        // length 7, so Length reports 5.
        position = (origin = index);
        length = (capacity = index + count);
        writable = canWrite;
        expandable = false;
        isOpen = true;
    }

    public override bool CanRead
    {
        get
        {
            return isOpen;
        }
    }

    public override bool CanSeek
    {
        get
        {
            return isOpen;
        }
    }

    public override bool CanWrite
    {
        get
        {
            return writable;
        }
    }

    /// <summary>
    /// Only an explicit dispose closes the stream. A call with disposing false just marks it
    /// disposed, and either way any later call does nothing.
    /// </summary>
    protected override void Release(bool disposing)
    {
        if (!disposed)
        {
            if (disposing)
            {
                isOpen = false;
                writable = false;
                expandable = false;
            }
            disposed = true;
        }
    }

    /// <summary>
    /// Grows to the largest of required, 256 and twice the old capacity, so capacity 300 needing
    /// 301 becomes 600. Returns true only when a new buffer was allocated; callers use this to skip
    /// zeroing, because the new array is zeroed beyond the copied data.
    /// </summary>
    private bool EnsureCapacity(int required)
    {
        if (required < 0)
        {
            throw new IOException();
        }
        if (required > capacity)
        {
            int newCapacity = required;
            if (newCapacity < 256)
            {
                newCapacity = 256;
            }
            if (newCapacity < capacity * 2)
            {
                newCapacity = capacity * 2;
            }
            SetCapacity(newCapacity);
            return true;
        }
        return false;
    }

    public override void Flush()
    {
    }

    internal byte[] GetBuffer()
    {
        return buffer;
    }

    internal void GetBounds(out int start, out int end)
    {
        if (!isOpen)
        {
            throw new Exception();
        }
        start = origin;
        end = length;
    }

    internal int GetPosition()
    {
        if (!isOpen)
        {
            throw new Exception();
        }
        return position;
    }

    /// <summary>
    /// Skips up to count bytes without reading them, clamped to what lies between position and
    /// length. With length 10 and position 8, Advance(5) moves 2 and returns 2, and a negative
    /// count moves nothing.
    /// </summary>
    public int Advance(int count)
    {
        if (!isOpen)
        {
            throw new Exception();
        }
        int skipped = length - position;
        if (skipped > count)
        {
            skipped = count;
        }
        if (skipped < 0)
        {
            skipped = 0;
        }
        position += skipped;
        return skipped;
    }

    /// <summary>
    /// Returns the space from origin to capacity, not the bytes left after position.
    /// </summary>
    public int Remaining()
    {
        if (!isOpen)
        {
            throw new Exception();
        }
        return capacity - origin;
    }

    public void SetCapacity(int value)
    {
        if (!isOpen)
        {
            throw new Exception();
        }
        if (value != capacity)
        {
            if (!expandable)
            {
                throw new Exception();
            }
            if (value < length)
            {
                throw new ArgumentOutOfRangeException();
            }
            if (value > 0)
            {
                byte[] dst = new byte[value];
                // Only bytes 0 to length are copied; for expandable streams origin is 0, so all
                // data is kept.
                if (length > 0)
                {
                    Buffer.BlockCopy(buffer, 0, dst, 0, length);
                }
                buffer = dst;
            }
            else
            {
                buffer = null;
            }
            capacity = value;
        }
    }

    public override long Length
    {
        get
        {
            if (!isOpen)
            {
                throw new Exception();
            }
            return length - origin;
        }
    }

    public override long Position
    {
        get
        {
            if (!isOpen)
            {
                throw new Exception();
            }
            return position - origin;
        }
    }

    /// <summary>
    /// Moves the position to origin plus value without touching length, so a later write past
    /// length zero-fills the gap.
    /// </summary>
    public override void SetLength2(long value)
    {
        if (!isOpen)
        {
            throw new Exception();
        }
        if (value < 0)
        {
            throw new ArgumentOutOfRangeException();
        }
        if (value > int.MaxValue)
        {
            throw new ArgumentOutOfRangeException();
        }
        position = origin + (int)value;
    }

    public override int Read(byte[] destination, int offset, int count)
    {
        if (!isOpen)
        {
            throw new Exception();
        }
        if (destination == null)
        {
            throw new ArgumentNullException();
        }
        if (offset < 0)
        {
            throw new ArgumentOutOfRangeException();
        }
        if (count < 0)
        {
            throw new ArgumentOutOfRangeException();
        }
        if (destination.Length - offset < count)
        {
            throw new ArgumentException();
        }
        // The count is clamped to the bytes between position and length, and a position past
        // length yields 0. Copies of eight bytes or fewer use a plain loop instead of
        // Buffer.BlockCopy.
        int available = length - position;
        if (available > count)
        {
            available = count;
        }
        if (available <= 0)
        {
            return 0;
        }
        if (available <= 8)
        {
            int i = available;
            while (--i >= 0)
            {
                destination[offset + i] = buffer[position + i];
            }
        }
        else
        {
            Buffer.BlockCopy(buffer, position, destination, offset, available);
        }
        position += available;
        return available;
    }

    public override int ReadByte()
    {
        if (!isOpen)
        {
            throw new Exception();
        }
        if (position >= length)
        {
            return -1;
        }
        return buffer[position++];
    }

    /// <summary>
    /// Mode 0 is from origin, 1 from the current position, 2 from length. Seeking before origin
    /// throws, seeking past length is allowed, and the result is the new Position.
    /// </summary>
    public override long Seek2(long offset, int mode)
    {
        if (!isOpen)
        {
            throw new Exception();
        }
        if (offset > int.MaxValue)
        {
            throw new ArgumentOutOfRangeException();
        }
        switch (mode)
        {
            case 0:
                if (offset < 0)
                {
                    throw new IOException();
                }
                position = origin + (int)offset;
                break;
            case 1:
                if (offset + position < origin)
                {
                    throw new IOException();
                }
                position += (int)offset;
                break;
            case 2:
                if ((long)length + offset < origin)
                {
                    throw new IOException();
                }
                position = length + (int)offset;
                break;
            default:
                throw new ArgumentException();
        }
        return position - origin;
    }

    /// <summary>
    /// Sets the stream's end, not its read position: length becomes origin plus value. Newly
    /// exposed bytes are zeroed when the buffer was not reallocated, and position is pulled back if
    /// it now lies beyond the end.
    /// </summary>
    public override void SetPosition(long value)
    {
        if (!writable)
        {
            throw new Exception();
        }
        if (value > int.MaxValue)
        {
            throw new ArgumentOutOfRangeException();
        }
        if (value < 0 || value > int.MaxValue - origin)
        {
            throw new ArgumentOutOfRangeException();
        }
        int newLength = origin + (int)value;
        if (!EnsureCapacity(newLength) && newLength > length)
        {
            Array.Clear(buffer, length, newLength - length);
        }
        length = newLength;
        if (position > newLength)
        {
            position = newLength;
        }
    }

    /// <summary>
    /// Copies the bytes from origin to length into a new array. It does not check isOpen, so it
    /// still works after disposal.
    /// </summary>
    public byte[] ToArray()
    {
        byte[] array = new byte[length - origin];
        Buffer.BlockCopy(buffer, origin, array, 0, length - origin);
        return array;
    }

    public override void Write(byte[] source, int offset, int count)
    {
        if (!isOpen)
        {
            throw new Exception();
        }
        if (!writable)
        {
            throw new Exception();
        }
        if (source == null)
        {
            throw new ArgumentNullException();
        }
        if (offset < 0)
        {
            throw new ArgumentOutOfRangeException();
        }
        if (count < 0)
        {
            throw new ArgumentOutOfRangeException();
        }
        if (source.Length - offset < count)
        {
            throw new ArgumentException();
        }
        int end = position + count;
        if (end < 0)
        {
            throw new IOException();
        }
        if (end > length)
        {
            // When a seek has left position beyond length, the bytes from the old length up are
            // zeroed so the gap reads as zeros; a freshly grown buffer is already zeroed. For
            // example, length 4, position 6 and 2 bytes written clears bytes 4 to 7, writes bytes
            // 6 and 7, and sets length to 8.
            bool clearGap = position > length;
            if (end > capacity && EnsureCapacity(end))
            {
                clearGap = false;
            }
            if (clearGap)
            {
                Array.Clear(buffer, length, end - length);
            }
            length = end;
        }
        if (count <= 8)
        {
            int i = count;
            while (--i >= 0)
            {
                buffer[position + i] = source[offset + i];
            }
        }
        else
        {
            Buffer.BlockCopy(source, offset, buffer, position, count);
        }
        position = end;
    }

    public override void WriteByte(byte value)
    {
        if (!isOpen)
        {
            throw new Exception();
        }
        if (!writable)
        {
            throw new Exception();
        }
        // Uses the same gap handling as Write for a single byte: bytes from length up to position
        // are zeroed unless the buffer was just reallocated.
        if (position >= length)
        {
            int end = position + 1;
            bool clearGap = position > length;
            if (end >= capacity && EnsureCapacity(end))
            {
                clearGap = false;
            }
            if (clearGap)
            {
                Array.Clear(buffer, length, position - length);
            }
            length = end;
        }
        buffer[position++] = value;
    }

    public void WriteTo(Stream stream)
    {
        if (!isOpen)
        {
            throw new Exception();
        }
        if (stream == null)
        {
            throw new ArgumentNullException();
        }
        // Writes only the visible window from origin to length, regardless of position.
        stream.Write(buffer, origin, length - origin);
    }

    internal int ReadInt32()
    {
        if (!isOpen)
        {
            throw new Exception();
        }
        // Reads four bytes little-endian, lowest byte first, so 01 00 00 00 gives 1. Position
        // advances before the bounds check, and on overrun it is left at length before the
        // exception is thrown.
        position += 4;
        int end = position;
        if (end > length)
        {
            position = length;
            throw new Exception();
        }
        return (buffer[end - 1] << 24) | (buffer[end - 2] << 16) | (buffer[end - 3] << 8) | buffer[end - 4];
    }
}
