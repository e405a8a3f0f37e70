/// <summary>
/// Holds a single double weight, defaulting to 0.0, and writes it after a fixed 32-bit tag. Both
/// the tag and the weight are written big-endian.
/// </summary>
[Configuration(FormatKind.Fields)]
[Label]
internal sealed class EmfPlusDoubleRecord : WmfObjectBase
{
    [Serialized]
    private double weight;

    [DefaultConstructor]
    private protected EmfPlusDoubleRecord()
        {}

    public EmfPlusDoubleRecord( PrefixedValue prefix)
        : this(prefix, 0.0)
        {}

    internal EmfPlusDoubleRecord( PrefixedValue prefix, double weight)
        : base( prefix)
    {
        this.SetWeight(weight);
    }

    public double GetWeight()
    {
        return this.weight;
    }

    public void SetWeight( double value)
    {
        this.weight = value;
    }

    public override int GetPayloadSize()
    {
        // Returns the same constant that ReadPayload writes as its leading tag.
        return 1685026146;
    }

    public override int GetMinPayloadSize()
    {
        // Adds eight bytes to GetSize(), matching the size of the double written after the tag.
        return this.GetSize() + 8;
    }

    protected override void ReadPayload( SelneNo.StreamContainer stream)
    {
            // The tag is written first and the weight second, so a reader must take them in that
            // order.
            stream.Write(BigEndianConverter.GetBytesBigEndianInt32(1685026146));
            stream.Write(BigEndianConverter.GetBytesBigEndianDouble(this.GetWeight()));
    }
}
