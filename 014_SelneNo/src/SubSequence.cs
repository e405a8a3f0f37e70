internal sealed partial class SubSequence<T> : ArrayBase<T> {
    override public T[] ToArray() {
        // The entry is touched in the pool on every call, and when it holds no data the whole
        // shared buffer is returned instead.
        var span = this.buffer.Pool.Entries[this.bufferIndex];
        this.buffer.Pool.Entries.Touch(span, this.bufferIndex);
        if (span.GetData() == null) {
            return this.buffer.GetBuffer();
        }
        return span.GetData();
    }

    /// <summary>
    /// Skip moves the start forward and shortens the length; for example, offset 4 and length 10
    /// with Skip(3) give offset 7 and length 7.
    /// </summary>
    override public ArraySlice3<T> Skip(long localStartIndex) {
        return new SubSequence<T>(this.buffer, this.bufferIndex,
            this.Offset + localStartIndex,
            this.Length - localStartIndex);
    }

    /// <summary>
    /// Take keeps the offset and uses localEndIndex as the new length, without checking it against
    /// the current length.
    /// </summary>
    override public ArraySlice3<T> Take(long localEndIndex) {
        return new SubSequence<T>(this.buffer, this.bufferIndex,
            this.Offset,
            localEndIndex);
    }
}
