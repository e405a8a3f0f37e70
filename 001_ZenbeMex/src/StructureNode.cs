internal sealed partial class StructureNode : Asn1Encodable
{
    /// <summary>
    /// owner, extent and metadata are required; the other five fields may be null.
    /// </summary>
    private readonly AlgorithmId owner;
    private readonly PairedWrapper caption;
    private readonly DistinguishedName bounds;
    private readonly FillOptions2 fill;
    private readonly DistinguishedName outline;
    private readonly ImageInfo2 extent;
    private readonly AnchorInfo anchor;
    private readonly Blob metadata;

    public StructureNode(
      AlgorithmId owner,
      PairedWrapper caption,
      DistinguishedName bounds,
      FillOptions2 fill,
      DistinguishedName outline,
      ImageInfo2 extent,
      AnchorInfo anchor,
      Blob metadata)
    {
        // Required arguments are checked in field order, so the first null among owner, extent and
        // metadata is the one reported.
        this.owner = owner ?? throw new System.ArgumentNullException(StringTable.cgza(1246090742));
        this.caption = caption;
        this.bounds = bounds;
        this.fill = fill;
        this.outline = outline;
        this.extent = extent ?? throw new System.ArgumentNullException(StringTable.cgza(1246090723));
        this.anchor = anchor;
        this.metadata = metadata ?? throw new System.ArgumentNullException(StringTable.cgza(1246090712));
    }

    /// <summary>
    /// Null stays null, and an existing StructureNode is returned as is; any other value is read as
    /// a sequence through Asn1Sequence.brye.
    /// </summary>
    public static StructureNode FromObject(object value) => value != null ? (value as StructureNode ?? new StructureNode(Asn1Sequence.brye(value))) : (StructureNode)null;

    public static StructureNode Wrap(Source2 source, bool isExplicit) => new StructureNode(Asn1Sequence.brye(source, isExplicit));

    /// <summary>
    /// Differs from Wrap only in reading the sequence with bryf instead of brye.
    /// </summary>
    public static StructureNode WrapAlternate(Source2 source, bool isExplicit) => new StructureNode(Asn1Sequence.bryf(source, isExplicit));

    /// <summary>
    /// The anchor is first passed through AnchorInfo.dtxd with dtwz, and the result goes through
    /// FromObject.
    /// </summary>
    public static StructureNode FromAnchor(AnchorInfo value) => StructureNode.FromObject((object)AnchorInfo.dtxd(value, AnchorInfo.dtwz));

    public AnchorInfo GetAnchor() => this.anchor;

    public DistinguishedName GetBounds() => this.bounds;

    public AlgorithmId GetOwner() => this.owner;

    public PairedWrapper GetCaption() => this.caption;

    public Blob GetMetadata() => this.metadata;

    public DistinguishedName GetOutline() => this.outline;

    public ImageInfo2 GetExtent() => this.extent;

    public FillOptions2 GetFill() => this.fill;

    public override Asn1Object BuildNode()
    {
        // Capacity 8 gives one slot per field; the add order fixes the encoded order, with
        // required fields untagged and optional ones tagged 0 to 4 with the true flag.
        Asn1Vector vector = new Asn1Vector(8);
        vector.acer((Asn1Encodable)this.owner);
        vector.acer(true, 0, (Asn1Encodable)this.caption);
        vector.acer(true, 1, (Asn1Encodable)this.bounds);
        vector.acer(true, 2, (Asn1Encodable)this.fill);
        vector.acer(true, 3, (Asn1Encodable)this.outline);
        vector.acer((Asn1Encodable)this.extent);
        vector.acer(true, 4, (Asn1Encodable)this.anchor);
        vector.acer((Asn1Encodable)this.metadata);
        // Wrapped as a DerSequence, so the fields are DER-encoded in the order added.
        return new DerSequence(vector);
    }
}
