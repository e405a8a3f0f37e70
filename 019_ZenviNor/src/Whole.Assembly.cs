/// <summary>
/// Wraps a stream for positional reads; a missing stream makes TryReadLength return false and
/// ReadBytes return -1.
/// </summary>
internal sealed class StreamDataSource : IStreamDecoder {
    private System.IO.Stream stream;

    internal StreamDataSource(System.IO.Stream inner) {
        SetStream(inner);
    }

    protected System.IO.Stream GetStream() {
        return stream;
    }

    private void SetStream(System.IO.Stream inner) {
        stream = inner;
    }

    public bool TryReadLength(out long length) {
        length = 0L;
        if (GetStream() == null) {
            return false;
        }
        length = GetStream().Length;
        return true;
    }

    /// <summary>
    /// A negative offset, a missing stream or an offset past the end returns -1 with a zeroed array
    /// of count bytes. Only one Read call is made, so a short read is trimmed: count 8 with 5 bytes
    /// left returns 5 and a 5-byte array. A zero-byte read returns -1 with an empty array.
    /// </summary>
    public int ReadBytes(int offset, int count, out byte[] bytes) {
        bytes = new byte[count];
        int n = -1;
        if (offset < 0) {
            return n;
        }

        if (GetStream() == null) {
            return n;
        }

        if (GetStream().Length < offset) {
            return n;
        }

        GetStream().Position = offset;
        n = GetStream().Read(bytes, 0, count);
        if (n == count) {
            return n;
        } else if (n == 0) {
            bytes = new byte[0];
            return -1;
        } else {
            var temp = new byte[n];
            for (int i = 0; i < n; i++) {
                temp[i] = bytes[i];
            }

            bytes = temp;
        }

        return n;
    }
}
