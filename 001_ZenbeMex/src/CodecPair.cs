/// <summary>
/// A node context that returns the bit mode and decoder given to its constructor, and reports
/// PropertyBag5.Default2 as both its secondary and tertiary value. The node and properties are
/// handed to the base class and do not affect these results.
/// </summary>
internal sealed class CodecPair : NodeContext2
{
    private readonly BitMode bitMode;
    private readonly Decoder decoder;
    internal CodecPair(IStyledNode2 node, PropertyBag5 properties, BitMode bitMode, Decoder decoder) : base(node, properties)
    {
        this.bitMode = bitMode;
        this.decoder = decoder;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override PropertyBag5 GetSecondaryValue()
    {
        return PropertyBag5.Default2;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override PropertyBag5 GetTertiaryValue()
    {
        return PropertyBag5.Default2;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override BitMode CreateTypeKey()
    {
        return bitMode;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override Decoder CreateFormatInfo()
    {
        return decoder;
    }
}
