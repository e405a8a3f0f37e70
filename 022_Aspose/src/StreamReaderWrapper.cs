/// <summary>
/// Rewinds a seekable stream to the start and wraps it in a BinaryReader.
/// </summary>
internal sealed class StreamReaderWrapper {
    private System.IO.BinaryReader reader;
    public StreamReaderWrapper(System.IO.Stream stream) {
        stream.Position = 0L;
        reader = new System.IO.BinaryReader(stream);
    }
}
