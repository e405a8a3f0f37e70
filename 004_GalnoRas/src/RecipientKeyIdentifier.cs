/*
 * Holds an ASN.1 structure made of an octet-string identifier, a generalized time and a pair
 * sequence, built from values or parsed from a sequence, and written back by GetContent as a DER
 * sequence with the identifier first.
 */
using System;

internal sealed class RecipientKeyIdentifier : AsnEncodable
{
    private DerOctets2 identifier;
    private Asn1GeneralizedTime date;
    private PairSequence3 other;

    public RecipientKeyIdentifier(DerOctets2 identifier, Asn1GeneralizedTime date, PairSequence3 other)
    {
        this.identifier = identifier;
        this.date = date;
        this.other = other;
    }

    public RecipientKeyIdentifier(byte[] identifier, Asn1GeneralizedTime date, PairSequence3 other)
    {
        // A raw byte array is wrapped in BinaryPartWriter to serve as the identifier.
        this.identifier = new BinaryPartWriter(identifier);
        this.date = date;
        this.other = other;
    }

    /// <summary>
    /// One element gives identifier only; with two, the second becomes the time when it is an
    /// Asn1GeneralizedTime and a pair sequence otherwise; with three, time then pair sequence; any
    /// other count throws ArgumentException.
    /// </summary>
    public RecipientKeyIdentifier(EncodableSequence sequence)
    {
        identifier = DerOctets2.GetInstance(sequence[0]);
        switch (sequence.GetCount())
        {
            case 1:
                return;
            case 2:
                if (sequence[1] is Asn1GeneralizedTime)
                {
                    date = (Asn1GeneralizedTime)sequence[1];
                    return;
                }
                other = PairSequence3.FromObject(sequence[1]);
                return;
            case 3:
                date = (Asn1GeneralizedTime)sequence[1];
                other = PairSequence3.FromObject(sequence[2]);
                return;
        }
        throw new ArgumentException("Invalid RecipientKeyIdentifier");
    }

    public static RecipientKeyIdentifier FromTagged(Asn1TaggedObject tagged, bool explicitly)
    {
        return FromObject(EncodableSequence.FromParser(tagged, explicitly));
    }

    public static RecipientKeyIdentifier FromObject(object obj)
    {
        // Null comes back as null and an existing instance is returned unchanged.
        if (obj == null || obj is RecipientKeyIdentifier)
        {
            return (RecipientKeyIdentifier)obj;
        }
        if (obj is EncodableSequence)
        {
            return new RecipientKeyIdentifier((EncodableSequence)obj);
        }
        throw new ArgumentException("Invalid RecipientKeyIdentifier: " + obj.GetType().Name);
    }

    public DerOctets2 GetIdentifier()
    {
        return identifier;
    }

    public Asn1GeneralizedTime GetKeyAlgorithm()
    {
        return date;
    }

    public PairSequence3 GetKeyParameters()
    {
        return other;
    }

    public override PdfObject GetContent()
    {
        // date and other are appended after the identifier in that order, so a parsed
        // three-element sequence is written back in its original order.
        ItemList items = new ItemList(new AsnEncodable[] { identifier });
        items.AddRangeNonNull(new AsnEncodable[] { date, other });
        return new DerSequence(items);
    }
}
