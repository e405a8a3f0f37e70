/*
 * An ASN.1 structure holding an algorithm identifier, a primary PairedWrapper, 2 to 16 sgs members
 * and an optional ogl value. The two-argument constructor uses AlgorithmId.dbxa and leaves extra
 * null. The three-argument constructor uses dbxb even when extra is null. Wrap, CreateFrom and
 * CreateFromSource parse through Asn1Sequence. BuildHex emits the fields in declaration order as a
 * DerSequence.
 */
using System;

internal sealed partial class MultiRecipientEnvelope : Asn1Encodable
{
    private readonly AlgorithmId algorithm;
    private readonly PairedWrapper primary;
    private readonly sgs[] members;
    private readonly ogl extra;

    public MultiRecipientEnvelope(PairedWrapper primary, sgs[] members)
    {
        this.algorithm = AlgorithmId.dbxa;
        this.primary = primary ?? throw new ArgumentNullException(StringTable.cgza(1245983660));
        this.members = members ?? throw new ArgumentNullException(StringTable.cgza(1245983641)); this.extra = null;
        ValidateCount(this.members.Length);
    }

    public MultiRecipientEnvelope(PairedWrapper primary, sgs[] members, ogl extra)
    {
        algorithm = AlgorithmId.dbxb;
        this.primary = primary ?? throw new ArgumentNullException(StringTable.cgza(1245983638));
        this.members = members ?? throw new ArgumentNullException(StringTable.cgza(1245983619));
        this.extra = extra;
        ValidateCount(this.members.Length);
    }

    
    /// <summary>
    /// Null gives null, and an existing envelope is returned as the same instance. Anything else
    /// goes through Asn1Sequence.brye and the sequence constructor.
    /// </summary>
    public static MultiRecipientEnvelope Wrap(object value)
    {
        if (value == null)
        {
            return null;
        }

        if (value is MultiRecipientEnvelope envelope)
        {
            return envelope;
        }

        return new MultiRecipientEnvelope(Asn1Sequence.brye(value));
    }

    
    public static MultiRecipientEnvelope CreateFrom(Source2 source, bool explicitTag)
    {
        return new MultiRecipientEnvelope(Asn1Sequence.brye(source, explicitTag));
    }

    
    public static MultiRecipientEnvelope CreateFromSource(Source2 source, bool explicitTag)
    {
        return new MultiRecipientEnvelope(Asn1Sequence.bryf(source, explicitTag));
    }

    public BigNumber GetEncoding()
    {
        return algorithm.dbxk();
    }

    public PairedWrapper GetPrimary()
    {
        return primary;
    }

    public sgs[] GetMembers()
    {
        return members;
    }

    public ogl GetExtra()
    {
        return extra;
    }

    public override Asn1Object BuildHex()
    {
        Asn1Vector vector;
        vector = new Asn1Vector(4);
        // The members array is wrapped in its own nested DER sequence before it is added.
        vector.acer(new Asn1Encodable[] { algorithm, primary, DerSequence.ahnj(members) });
        vector.acet(extra);
        return new DerSequence(vector);
    }

    private static void ValidateCount(int count)
    {
        // Counts outside 2 to 16 throw: 1 or 17 members fail, while 2 and 16 pass. The bound 16 is
        // placed into the message text.
        if (count < 2 || count > 16)
        {
            throw new ArgumentException(StringTable.cgza(1245983608) + 16 + StringTable.cgza(1247083896));
        }
    }
}
