/*
 * A byte queue over one array, tracked by a read position and an end mark. Append adds bytes after
 * the end; when they do not fit, it first slides the unread bytes to the front and otherwise
 * allocates a new array. ReadByte and TryReadByte consume from the position. Reset moves the
 * window, either inside the current array or onto a new one.
 */
using System;

internal sealed class GrowableByteBuffer
{
    private byte[] buffer;
    private int end;
    private int position;

    public GrowableByteBuffer(byte[] buf)
    {
        buffer = buf;
        end = buf.Length;
    }

    public GrowableByteBuffer(byte[] buf, int off, int len)
    {
        buffer = buf;
        position = off;
        end = off + len;
    }

    public void Reset(byte[] array, int index, int count)
    {
        if (array == null)
        {
            // With no array given, the window is reset inside the current buffer. A negative index
            // makes the count bytes after the old end the new window. For example, with end 10 and
            // count 4, reading covers 10 up to 14.
            if (count < 0 || (index < 0 ? end : index) + count > buffer.Length)
                throw new ArgumentException();

            if (index < 0)
            {
                position = end;
                end += count;
                return;
            }

            end = index + count;
            position = index;
            return;
        }

        if (index < 0 || count < 0 || index + count > array.Length)
            throw new ArgumentException();

        buffer = array;
        end = index + count;
        position = index;
    }

    public void Append(byte[] array, int index, int count)
    {
        // Calls to Append are serialized by locking the instance.
        lock (this)
        {
            if (count < 0 || index < 0 || count + index > array.Length)
                throw new ArgumentException();

            // Fast path: the new bytes fit after the end, so nothing is moved.
            if (end + count <= buffer.Length)
            {
                Array.Copy(array, index, buffer, end, count);
                end += count;
                return;
            }

            // For example, with a buffer of length 16, position 10, end 14 and count 6, 14 + 6
            // does not fit, but 4 unread bytes + 6 does. The 4 bytes slide to 0 and the new bytes
            // go at 4 to 10.
            if (end - position + count <= buffer.Length)
            {
                Array.Copy(buffer, position, buffer, 0, end - position);
            }
            else
            {
                byte[] oldbuf = buffer;
                // The new array is exactly the unread bytes plus the count, with no spare room.
                buffer = new byte[end - position + count];
                Array.Copy(oldbuf, position, buffer, 0, end - position);
            }

            end -= position;
            position = 0;
            Array.Copy(array, index, buffer, end, count);
            end += count;
        }
    }

    public int ReadByte()
    {
        if (position < end)
            return buffer[position++] & 255;
        else
            throw new System.IO.EndOfStreamException();
    }

    public int TryReadByte()
    {
        // Returning -1 at the end lets callers tell the end apart from any byte, since bytes come
        // back as 0 to 255.
        if (position < end)
            return buffer[position++] & 255;
        else
            return -1;
    }
}
