/// <summary>
/// PairedWrapper built from an ASN.1 sequence or an algorithm identifier plus target.
/// </summary>
internal sealed class ElementWrapper : PairedWrapper
{
    internal ElementWrapper(Asn1Sequence value)
        : base(value)
    {
    }

    public ElementWrapper(AlgorithmIdentifier2 value, Asn1Encodable target)
        : base(value, target)
    {
    }
}
