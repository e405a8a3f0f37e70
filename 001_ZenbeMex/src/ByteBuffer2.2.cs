using System;

/// <summary>
/// Implements byte array that can be added with bytes.
/// </summary>
internal sealed class ByteBuffer2
{
    internal byte[] buffer;
    internal int count;

    public ByteBuffer2() {
        this.buffer = new byte[256];
    }

    public ByteBuffer2(int capacity) {
        this.buffer = new byte[capacity];
    }

    /// <summary>
    /// Appends the byte at the end of the buffer, expanding it if necessary.
    /// </summary>
    /// <param name="value">the byte to be appended</param>
    public void Append(int value) {
        // Grows only when full, by a fixed 512 bytes rather than doubling, so many appends cost
        // repeated copies.
        if (this.count == this.buffer.Length) {
            byte[] old = this.buffer;
            this.buffer = new byte[this.buffer.Length + 512];
            // Only the first count bytes are live, so only those are copied.
            System.Array.Copy(old, 0, this.buffer, 0, this.count);
        }

        // Keeps the low 8 bits of value; 300 is stored as 44.
        this.buffer[this.count++] = (byte) value;
    }

    public void CopyTo(int sourceIndex, int length, byte[] destination, int destinationIndex) {
        System.Array.Copy(this.buffer, sourceIndex, destination, destinationIndex, length);
    }

    /// <summary>
    /// Returns the current size of the buffer.
    /// </summary>
    public int GetCount() {
        return this.count;
    }

    /// <summary>
    /// Removes all bytes in the buffer.
    /// </summary>
    public void Clear() {
        // Resets the count but keeps the array, so old bytes remain until overwritten and capacity
        // is reused.
        this.count = 0;
    }

    /// <summary>
    /// Returns the byte at the given index.
    /// </summary>
    /// <param name="index">index of the byte to be returned</param>
    public int GetByteAt(int index) {
        // Guards only the upper bound; a negative index falls through to the array access.
        if (index >= this.count)
            throw new System.ArgumentException();

        // Masking returns the byte as 0 to 255.
        return this.buffer[index] & 255;
    }
}
