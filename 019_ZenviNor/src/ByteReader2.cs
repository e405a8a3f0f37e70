/*
 * Reads bytes, and characters taken one per byte, forward from an in-memory array with a long
 * cursor that only moves ahead. Every read first calls EnsureInRange, so reading at or past the
 * end throws IndexOutOfRangeException instead of returning a sentinel.
 */
using System;

[StringValue]
internal sealed class ByteReader2 {
    private byte[] data;
    private long position;

    public ByteReader2(byte[] bytes) {
        data = bytes;
        position = 0L;
    }

    public long GetRemaining() {
        return data.Length - position;
    }

    public bool HasRemaining() {
        return GetRemaining() > 0L;
    }

    /// <summary>
    /// Returns the current byte as an int from 0 to 255 and leaves the cursor where it is.
    /// </summary>
    public int PeekByte() {
        EnsureInRange();
        return data[position];
    }

    public byte ReadByte() {
        long index;
        long next;
        byte value;
        EnsureInRange();
        index = position;
        next = index + 1L;
        value = data[index];
        position = next;
        return value;
    }

    public char ReadChar() {
        long index;
        long next;
        char value;
        EnsureInRange();
        index = position;
        next = index + 1L;
        // Convert.ToChar gives the char with the same code as the byte, so 0x41 becomes 'A'; no
        // text decoding happens.
        value = System.Convert.ToChar(data[index]);
        position = next;
        return value;
    }

    public char[] ReadChars(int count) {
        // This check runs before the count check, so even ReadChars(0) throws once the cursor is
        // at the end.
        EnsureInRange();
        // A request longer than what remains throws and leaves the cursor where it was; for
        // example, asking for 5 chars with 3 bytes left throws.
        if (count > GetRemaining()) {
            throw new System.IndexOutOfRangeException(string.Format(ResourceStrings2.GetString(-923782873), count));
        }
        char[] chars = new char[count];
        for (int index = 0; index < count; index++) {
            chars[index] = System.Convert.ToChar(data[position + index]);
        }
        position += count;
        return chars;
    }

    private void EnsureInRange() {
        if (position < 0L || position >= data.Length) {
            throw new System.IndexOutOfRangeException(ResourceStrings2.GetString(-923782898));
        }
    }
}
