internal sealed partial class DocumentWriter5 : IStreamBuffer {
    private readonly IByteStream stream;
    private readonly IByteEncoder encoder;
    private WriterState state;
    private FieldCurve curve;
    private Expression3 expression;
    private ChecksumState checksum;
    private byte[] buffer;
    /// <summary>
    /// The shorter constructors chain to the two-argument one, filling in PointCodec.Instance as
    /// the encoder and a new MemoryByteStream as the stream when either is omitted.
    /// </summary>
    public DocumentWriter5() : this(PointCodec.Instance, new MemoryByteStream()) {
    }
    public DocumentWriter5(IByteStream stream) : this(PointCodec.Instance, stream) {
    }
    public DocumentWriter5(IByteEncoder encoder) : this(encoder, new MemoryByteStream()) {
    }
    /// <summary>
    /// Initialized for every constructor, since all of them end in the two-argument constructor,
    /// which runs the field initializers.
    /// </summary>
    private readonly IBorderCollection2 keys = new DistinctKeyFactory();
    public DocumentWriter5(IByteEncoder encoder, IByteStream stream) {
        this.encoder = encoder;
        this.stream = stream;
    }
}
