/// <summary>
/// Serves characters one at a time from an ICharReader through a fixed-size buffer and refills the
/// buffer whenever it runs out.
/// </summary>
internal sealed class FieldReference : CharSource, System.IDisposable {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly ICharReader reader;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly char[] buffer;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int count;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int position;
    public FieldReference(ICharReader reader, int bufferSize) {
        this.reader = reader;
        buffer = new char[bufferSize];
        // Setting count and position both to the buffer size makes the first ReadChar call fill
        // the buffer.
        count = bufferSize;
        position = count;
    }
    public void Dispose() {
        reader.Dispose();
    }
    public int ReadChar() {
        if (position >= count) {
            position = 0;
            // The reader's returned count replaces count, so a short read limits how much of the
            // buffer is served. A result of zero or less is reported as -1, and the next call asks
            // the reader again.
            count = reader.ReadChars(buffer, position, buffer.Length);
            if (count <= 0) {
                return -1;
            }
        }
        char current = buffer[position];
        position++;
        return current;
    }
}
