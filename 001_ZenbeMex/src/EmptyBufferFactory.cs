// Creates buffers and readers that hold no data.
internal sealed class EmptyBufferFactory : BufferFactoryBase
{
    protected internal EmptyBufferFactory()
    {
    }

    /// <summary>
    /// Shared instance; MatchesOther compares by type alone.
    /// </summary>
    public static readonly EmptyBufferFactory Instance = new EmptyBufferFactory();

    /// <summary>
    /// The interval argument is ignored; the buffer always gets code 0, configuration 5 and a
    /// zero-length array.
    /// </summary>
    internal override IFrameSink CreateBuffer(int interval) =>
        new BinaryPayload2(0, 5, new byte[] { });

    /// <summary>
    /// The measure argument is ignored; only code and configuration are passed on.
    /// </summary>
    internal override IFrameSink CreateBuffer(int measure, int code, int configuration) =>
        new BinaryPayload2(code, configuration, new byte[] { });

    internal sealed override OrderedItem CreateSequence() =>
        new ByteReader2(0, 5, new byte[] { });

    /// <summary>
    /// Unlike the parameterless overload, this passes the caller's values instead of 0 and 5.
    /// </summary>
    internal sealed override OrderedItem CreateSequence(int measure, int code) =>
        new ByteReader2(measure, code, new byte[] { });

    protected override bool MatchesOther(AsnObject measure) => measure is EmptyBufferFactory;

    protected override int GetKind() => -1;
}
