/*
 * Reads bytes on demand from either a Stream or a BinaryReader into a growing array, so callers
 * can address bytes by position without reading the source twice. Fill is the only method that
 * pulls from the source: it reads from the current position up to the requested length and then
 * advances the position. CopyPrefix, ReadRange and ReadByteAt each call Fill first and then copy
 * out of the array. An optional maximum length, where zero means no limit, caps how far Fill and
 * ReadRange may go.
 */
using System;
using System.IO;

internal sealed class ByteBuffer
{
    readonly Stream stream;
    readonly BinaryReader reader;
    /// <summary>
    /// Bytes read so far occupy indexes 0 to position minus 1, and the array may be longer than
    /// that.
    /// </summary>
    byte[] buffer;
    int maxLength;
    int position;

    internal ByteBuffer(Stream stream, int capacity)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678645478));
        }

        if (!stream.CanRead)
        {
            throw new ArgumentException(StringTable.Lookup(678654125), StringTable.Lookup(678645491));
        }

        // Requires at least two unread bytes, so a stream positioned at or after its
        // second-to-last byte is rejected.
        if (stream.Position >= stream.Length - 1L)
        {
            throw new ArgumentException(StringTable.Lookup(678653999), StringTable.Lookup(678645448));
        }

        if (capacity < 1)
        {
            throw new ArgumentOutOfRangeException(StringTable.Lookup(678645445));
        }

        this.stream = stream;
        buffer = new byte[capacity];
    }

    internal ByteBuffer(BinaryReader reader, int capacity)
    {
        if (reader == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678645458));
        }

        if (capacity < 1)
        {
            throw new ArgumentOutOfRangeException(StringTable.Lookup(678645295));
        }

        this.reader = reader;
        buffer = new byte[capacity];
    }

    internal bool Fill(int length)
    {
        if (length < 0)
        {
            throw new ArgumentOutOfRangeException(StringTable.Lookup(678645284));
        }

        // Returns false without reading when the requested length is already buffered, for example
        // Fill(3) after the position has reached 5.
        if (length <= GetPosition())
        {
            return false;
        }

        if (maxLength > 0 && length > maxLength)
        {
            throw new InternalBufferOverflowException(string.Format(StringTable.Lookup(678645297), length, maxLength));
        }

        if (buffer.Length < length)
        {
            Array.Resize(ref buffer, length);
        }

        // Reads from the stream when this instance was built from one, otherwise from the reader,
        // whose ReadByte throws EndOfStreamException at the end of its data.
        for (int i = GetPosition(); i < length; i++)
        {
            if (stream != null)
            {
                int value = stream.ReadByte();
                if (value == -1)
                {
                    throw new EndOfStreamException(StringTable.Lookup(678645318));
                }

                buffer[i] = (byte)value;
            }
            else
            {
                buffer[i] = reader.ReadByte();
            }
        }

        SetPosition(length);
        return true;
    }

    internal byte[] CopyPrefix(int length)
    {
        Fill(length);
        byte[] result = new byte[length];
        Array.Copy(buffer, 0, result, 0, length);
        return result;
    }

    internal byte[] ReadRange(int count, int offset)
    {
        if (offset < 0)
        {
            throw new ArgumentOutOfRangeException(StringTable.Lookup(678645129));
        }

        if (count < 0)
        {
            throw new ArgumentOutOfRangeException(StringTable.Lookup(678645126));
        }

        if (count == 0)
        {
            return new byte[0];
        }

        // Example: with a limit of 8, ReadRange(5, 4) needs 9 bytes and throws before anything is
        // read.
        if (maxLength > 0 && count + offset > maxLength)
        {
            throw new InternalBufferOverflowException(string.Format(StringTable.Lookup(678645139), count + offset, maxLength));
        }

        Fill(count + offset);
        byte[] result = new byte[count];
        Array.Copy(buffer, offset, result, 0, count);
        return result;
    }

    /// <summary>
    /// The index is one-based: ReadByteAt(1) fills at least one byte and returns buffer[0], and an
    /// index of 0 or below throws.
    /// </summary>
    internal byte ReadByteAt(int index)
    {
        if (index <= 0)
        {
            throw new ArgumentOutOfRangeException(StringTable.Lookup(678645028));
        }

        Fill(index);
        return buffer[index - 1];
    }

    internal int GetPosition() => position;

    void SetPosition(int value)
    {
        position = value;
    }

    internal int GetMaxLength() => maxLength;

    internal void SetMaxLength(int value)
    {
        if (value < 0)
        {
            throw new ArgumentOutOfRangeException(StringTable.Lookup(678645041));
        }

        // Zero clears the limit without resizing the array.
        if (value == 0)
        {
            maxLength = value;
            return;
        }

        // A limit below the bytes already read is refused, while a higher limit only trims spare
        // capacity above it.
        if (value < GetPosition())
        {
            throw new ArgumentException(string.Format(StringTable.Lookup(678645006), value.ToString(), GetPosition().ToString()), StringTable.Lookup(678645063));
        }

        if (value < buffer.Length)
        {
            Array.Resize(ref buffer, value);
        }

        maxLength = value;
    }

    internal int GetCapacity() => buffer.Length;
}
