/*
 * Keeps a private copy of a byte range together with the ByteSource it came from, and GetBytes
 * hands out a new clone on each call, so callers can never change the stored bytes.
 */
using System;

sealed class PayloadSlice : ByteSource {
    private readonly ByteSource inner;
    private readonly byte[] data;
    public PayloadSlice(ByteSource source, byte[] data) : this(source, data, 0, data.Length) {
    }

    public PayloadSlice(ByteSource source, byte[] data, int offset, int count) {
        if (source == null) {
            throw new ArgumentNullException(StringTable.d(2013325102));
        }
        if (data == null) {
            throw new ArgumentNullException(StringTable.d(2013326201));
        }
        inner = source;
        this.data = new byte[count];
        // Array.Copy throws when offset or count fall outside the array.
        Array.Copy(data, offset, this.data, 0, count);
    }

    public byte[] GetBytes() {
        return (byte[])data.Clone();
    }

    public ByteSource GetInner() {
        return inner;
    }
}
