/// <summary>
/// Each GetContent call wraps the stored ByteSource3 in a new SeedBuffer.
/// </summary>
internal sealed class TableFactory2 : IContentSource2 {
    protected readonly ByteSource3 Source;

    public TableFactory2(ByteSource3 source) {
        Source = source;
    }

    public IByteHolder GetContent() {
        return new SeedBuffer(Source);
    }
}
