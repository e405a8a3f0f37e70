/*
 * Models an ASN.1 value made of a required originator public key and optional added keying
 * material. It can be built from its parts or parsed from a sequence, and GetContent writes it
 * back as a DER sequence with the optional part included only when it is present.
 */
using System;

internal sealed class MqvUserKeyingMaterial : AsnEncodable
{
    private OriginatorPublicKey originator;

    private DerOctets2 addedUkm;

    public MqvUserKeyingMaterial(OriginatorPublicKey originator, DerOctets2 addedUkm)
    {
        this.originator = originator;
        this.addedUkm = addedUkm;
    }

    private MqvUserKeyingMaterial(EncodableSequence sequence)
    {
        this.originator = OriginatorPublicKey.FromObject(sequence[0]);
        // A one-element sequence is valid; the keying material then stays null.
        if (sequence.GetCount() > 1)
        {
            // The second element must be a tagged object, because the cast fails on anything else,
            // and its content is read as explicitly tagged.
            this.addedUkm = DerOctets2.GetInstance((Asn1TaggedObject)sequence[1], true);
        }
    }

    public static MqvUserKeyingMaterial GetInstance(Asn1TaggedObject obj, bool explicitly)
    {
        return MqvUserKeyingMaterial.GetInstance(EncodableSequence.FromParser(obj, explicitly));
    }

    public static MqvUserKeyingMaterial GetInstance(object obj)
    {
        // Null passes through as null, and an existing instance is returned unchanged rather than
        // copied.
        if (obj == null || obj is MqvUserKeyingMaterial)
        {
            return (MqvUserKeyingMaterial)obj;
        }

        if (obj is EncodableSequence)
        {
            return new MqvUserKeyingMaterial((EncodableSequence)obj);
        }

        throw new ArgumentException("Invalid MQVuserKeyingMaterial: " + obj.GetType().Name);
    }

    public OriginatorPublicKey GetOriginator()
    {
        return this.originator;
    }

    public DerOctets2 GetEphemeralPublicKey()
    {
        // Returns the optional added keying material, or null when the parsed sequence had only
        // one element.
        return this.addedUkm;
    }

    public override PdfObject GetContent()
    {
        AsnEncodable[] items = new AsnEncodable[1] { this.originator };
        ItemList list = new ItemList(items);
        if (this.addedUkm != null)
        {
            // Written as a tagged entry with tag 0, which matches the parsing side that reads
            // element 1 as an explicitly tagged object.
            list.AddRange(new AsnEncodable[1] { new ByteValueEntry(true, 0, (AsnEncodable)this.addedUkm) });
        }

        return new DerSequence(list);
    }
}
