internal sealed partial class CellStyleInfo : Asn1Encodable {
    private readonly AlgorithmId algorithm;
    private readonly AttributeSet attributes;
    private readonly EncryptionInfo2 encryptionInfo;
    private readonly Asn1Converter converter;
    public CellStyleInfo(AlgorithmId algorithm, AttributeSet attributes) : this(algorithm, attributes, null, null) {
    }
    /// <summary>
    /// Only algorithm and attributes are required, and either being null throws
    /// ArgumentNullException; encryptionInfo and converter may be null, which is what the
    /// two-argument overload passes.
    /// </summary>
    public CellStyleInfo(AlgorithmId algorithm, AttributeSet attributes, EncryptionInfo2 encryptionInfo, Asn1Converter converter) {
        this.algorithm = algorithm ?? throw new System.ArgumentNullException(StringTable.cgza(1246002279));
        this.attributes = attributes ?? throw new System.ArgumentNullException(StringTable.cgza(1246002268));
        this.encryptionInfo = encryptionInfo;
        this.converter = converter;
    }
    /// <summary>
    /// Returns null for null input and the same instance when obj already is a CellStyleInfo;
    /// anything else is read as an Asn1Sequence by brye and wrapped.
    /// </summary>
    public static CellStyleInfo FromObject(object obj) {
        if (obj == null) {
            return null;
        }
        CellStyleInfo info = obj as CellStyleInfo;
        if (info != null) {
            return info;
        }
        return new CellStyleInfo(Asn1Sequence.brye(obj));
    }
    public static CellStyleInfo FromObject(Source2 source, bool explicitly) {
        return new CellStyleInfo(Asn1Sequence.brye(source, explicitly));
    }
    /// <summary>
    /// Differs from the two-argument FromObject only in reading the sequence with bryf instead of
    /// brye.
    /// </summary>
    public static CellStyleInfo FromSourceFlag(Source2 source, bool explicitly) {
        return new CellStyleInfo(Asn1Sequence.bryf(source, explicitly));
    }
    public AlgorithmId GetOwner() {
        return algorithm;
    }
    public AttributeSet GetContext() {
        return attributes;
    }
    public EncryptionInfo2 GetBorder() {
        return encryptionInfo;
    }
    public Asn1Converter GetShading() {
        return converter;
    }
    public override Asn1Object BuildNode() {
        // A capacity of four covers the four members; acer adds the required pair first and acet
        // the optional pair, which fixes the member order in the encoding.
        Asn1Vector vector = new Asn1Vector(4);
        vector.acer(algorithm, attributes);
        vector.acet(encryptionInfo, converter);
        return new DerSequence(vector);
    }
}
