/// <summary>
/// Holds a pair made of a Binding and an octet value. It is built either from a parsed two-element
/// sequence or from an algorithm plus raw bytes, and GetDataHandle turns it back into an ItemList2
/// in the same order.
/// </summary>
internal sealed class SignatureValue : DocumentHandleBase
{
    private readonly Binding algorithm;
    private readonly Asn1Factory octets;

    private SignatureValue(ValueList2 seq)
    {
        int count = seq.Count;
        // Any count other than 2 throws ArgumentException with the count appended to the message;
        // a three-item sequence, for example, fails here.
        if (count != 2)
            throw new global::System.ArgumentException(StringTable.cgza(1246002690) + count, StringTable.cgza(1245983316));

        this.algorithm = Binding.eelf(seq[0]);
        this.octets = Asn1Factory.egcd(seq[1]);
    }

    public SignatureValue(Binding encryptionAlgorithm, byte[] keyIdentifier)
    {
        // A null algorithm is rejected before the bytes are wrapped.
        if (encryptionAlgorithm == null)
            throw new global::System.ArgumentNullException(StringTable.cgza(1245983297));

        this.algorithm = encryptionAlgorithm;
        this.octets = BinaryValue.FromBytesChecked(keyIdentifier);
    }

    public static SignatureValue FromObject(object obj)
    {
        if (obj == null)
            return null;

        // An existing instance is returned as is; anything else is parsed as a sequence through
        // brye.
        if (obj is SignatureValue signature)
            return signature;

        return new SignatureValue(ValueList2.brye(obj));
    }

    public static SignatureValue FromTagged(ValueSource2 e, bool g)
    {
        return new SignatureValue(ValueList2.brye(e, g));
    }

    public static SignatureValue FromImplicitTagged(ValueSource2 e, bool g)
    {
        return new SignatureValue(ValueList2.bryf(e, g));
    }

    public Binding GetR()
    {
        return this.algorithm;
    }

    public byte[] GetSOctets()
    {
        return ByteUtil.bxfv(this.octets.egcf());
    }

    public override Asn1Object GetDataHandle() => new ItemList2(this.algorithm, this.octets);
}
