/*
 * Models an S/MIME capability as an ASN.1 sequence that holds an object identifier and optional
 * parameters. One constructor reads an already parsed sequence; the other takes an identifier and
 * an optional encodable. FromObject chooses between returning an instance and parsing a sequence.
 * GetContent rebuilds a DER sequence with the identifier first and appends the parameters only
 * when they are present. The static fields expose fixed capability identifiers.
 */
using System;

internal sealed class SmimeCapability : AsnEncodable
{
    private ObjectIdentifier capabilityIdentifier;
    private PdfObject capabilityParameters;
    public static readonly ObjectIdentifier FirstCapability = ObjectIdentifiers5.SmimeCapabilityPreferSignedData;
    public static readonly ObjectIdentifier SecondCapability = ObjectIdentifiers5.SmimeCapabilityCannotDecryptAny;
    public static readonly ObjectIdentifier ThirdCapability = ObjectIdentifiers5.SmimeCapabilityTripleDes;
    public static readonly ObjectIdentifier DesCbcCapability = new ObjectIdentifier("1.3.14.3.2.7");
    public static readonly ObjectIdentifier FourthCapability = ObjectIdentifiers5.DesEde3Cbc;
    public static readonly ObjectIdentifier FifthCapability = ObjectIdentifiers5.RC2Cbc;
    public SmimeCapability(EncodableSequence sequence)
    {
        // The first element must hold an object identifier, or the cast throws. Parameters are
        // read only when a second element exists, otherwise they stay null.
        capabilityIdentifier = (ObjectIdentifier)sequence[0].GetContent();
        if (sequence.GetCount() > 1)
        {
            capabilityParameters = sequence[1].GetContent();
        }
    }
    public SmimeCapability(ObjectIdentifier capabilityID, AsnEncodable parameters)
    {
        if (capabilityID == null)
        {
            throw new System.ArgumentNullException("capabilityID");
        }
        capabilityIdentifier = capabilityID;
        if (parameters != null)
        {
            // Only the encodable's content is kept, and a null parameters argument leaves the
            // field null.
            capabilityParameters = parameters.GetContent();
        }
    }
    public static SmimeCapability FromObject(object value)
    {
        // A null value passes through as null, and an existing capability is returned as is. Any
        // type that is neither a capability nor an EncodableSequence throws ArgumentException.
        if (value == null || value is SmimeCapability)
        {
            return (SmimeCapability)value;
        }
        if (value is EncodableSequence)
        {
            return new SmimeCapability((EncodableSequence)value);
        }
        throw new System.ArgumentException("Invalid SmimeCapability");
    }
    public ObjectIdentifier GetCapabilityId()
    {
        return capabilityIdentifier;
    }
    public PdfObject GetParameters()
    {
        return capabilityParameters;
    }
    public override PdfObject GetContent()
    {
        AsnEncodable[] array = new AsnEncodable[1] { capabilityIdentifier };
        ItemList itemList = new ItemList(array);
        if (capabilityParameters != null)
        {
            // The parameters are appended only when set, so a capability without parameters
            // encodes as a one-element sequence.
            itemList.AddRange(new AsnEncodable[1] { capabilityParameters });
        }
        return new DerSequence(itemList);
    }
}
