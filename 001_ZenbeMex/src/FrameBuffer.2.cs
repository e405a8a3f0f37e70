internal sealed partial class FrameBuffer : Asn1Encodable {
    private readonly AlgorithmId algorithm;
    private readonly Asn1Converter content;

    public FrameBuffer(int algorithmValue) {
        this.algorithm = new AlgorithmId(algorithmValue);
        // Without data, the content is the shared EmptyContent value.
        this.content = FrameBuffer.EmptyContent;
    }

    public FrameBuffer(int algorithmValue, byte[] data) {
        this.algorithm = new AlgorithmId(algorithmValue);
        this.content = ByteSourceBase.bvve(data);
    }

    public static readonly AlgorithmId DefaultAlgorithm = new AlgorithmId(512);

    public static readonly Asn1Converter EmptyContent = ByteSourceBase.bvvd;

    /// <summary>
    /// Null yields null, and an existing FrameBuffer is returned as is. Any other object is
    /// converted with Asn1Sequence.brye first.
    /// </summary>
    public static FrameBuffer FromObject(object value) {
        if (value == null)
            return null;
        FrameBuffer buffer = value as FrameBuffer;
        return buffer != null ? buffer : new FrameBuffer(Asn1Sequence.brye(value));
    }

    /// <summary>
    /// The two source factories differ only in calling Asn1Sequence.brye or bryf.
    /// </summary>
    public static FrameBuffer FromStream(Source2 source, bool explicitTag) => new FrameBuffer(Asn1Sequence.brye(source, explicitTag));

    public static FrameBuffer FromReader(Source2 source, bool explicitTag) => new FrameBuffer(Asn1Sequence.bryf(source, explicitTag));

    public int WindowSize() => algorithm.dbxm();

    public byte[] ToBytes() => ArrayComparer.bxfv(content.egcf());

    public override Asn1Object BuildNode() {
        Asn1Vector vector = new Asn1Vector(2);
        // Both fields are optional in the encoding. The algorithm is left out when
        // algorithm.dbxi(512) holds, 512 being DefaultAlgorithm's value. The content is left out
        // when content.egcg() is 0, so such a buffer encodes as an empty DER sequence.
        if (!algorithm.dbxi(512))
            vector.acer((Asn1Encodable)algorithm);
        if (content.egcg() != 0)
            vector.acer((Asn1Encodable)content);
        return new DerSequence(vector);
    }
}
