internal sealed class PaddedObjectReader : HeaderReaderBase {
    public PaddedObjectReader() {
    }
    /// <summary>
    /// The caller's state is replaced by the wrapper.
    /// </summary>
    internal override bool Deserialize(ref ParentState state, System.IO.Stream stream) {
        SourceWrapper wrapper = new SourceWrapper(state);
        state = wrapper;
        // Skips GetSize() * 2 - 6 bytes, so 10 skips 14. The arithmetic is unsigned, so GetSize() must be
        // at least 3.
        stream.Seek((long)(state.GetSize() * 2u - 6u), System.IO.SeekOrigin.Current);
        return true;
    }
}
