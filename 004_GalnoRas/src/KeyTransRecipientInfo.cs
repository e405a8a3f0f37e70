/*
 * Holds a key-transport recipient record as four ASN.1 parts: version, recipient identifier, key
 * encryption algorithm and encrypted key. An instance is built either from values or from a
 * decoded sequence, and is encoded back as a DER sequence in that same order.
 */
using System;

internal sealed class KeyTransRecipientInfo : AsnEncodable
{
    private OctetStringWrapper version;
    private RecipientIdentifier recipientIdentifier;
    private CssValueTerm keyEncryptionAlgorithm;
    private DerOctets2 encryptedKey;

    public KeyTransRecipientInfo(RecipientIdentifier recipientIdentifier, CssValueTerm keyEncryptionAlgorithm, DerOctets2 encryptedKey)
    {
        // The version follows the identifier's form: 2 when its content is a tagged object, 0
        // otherwise.
        if (recipientIdentifier.GetContent() is Asn1TaggedObject)
        {
            version = new OctetStringWrapper(2);
        }
        else
        {
            version = new OctetStringWrapper(0);
        }
        this.recipientIdentifier = recipientIdentifier;
        this.keyEncryptionAlgorithm = keyEncryptionAlgorithm;
        this.encryptedKey = encryptedKey;
    }

    public KeyTransRecipientInfo(EncodableSequence sequence)
    {
        // Elements are read by fixed position with direct casts, so a sequence with wrong element
        // types fails with an InvalidCastException.
        version = (OctetStringWrapper)sequence[0];
        recipientIdentifier = RecipientIdentifier.FromObject(sequence[1]);
        keyEncryptionAlgorithm = CssValueTerm.CreateFromObject(sequence[2]);
        encryptedKey = (DerOctets2)sequence[3];
    }

    public static KeyTransRecipientInfo GetInstance(object obj)
    {
        // Null comes back as null, and an existing instance is returned unchanged.
        if (obj == null || obj is KeyTransRecipientInfo)
        {
            return (KeyTransRecipientInfo)obj;
        }
        if (obj is EncodableSequence)
        {
            return new KeyTransRecipientInfo((EncodableSequence)obj);
        }
        throw new ArgumentException("Illegal object in KeyTransRecipientInfo: " + obj.GetType().Name);
    }

    public OctetStringWrapper GetVersion()
    {
        return version;
    }

    public RecipientIdentifier GetRecipientIdentifier()
    {
        return recipientIdentifier;
    }

    public CssValueTerm GetKeyEncryptionAlgorithm()
    {
        return keyEncryptionAlgorithm;
    }

    public DerOctets2 GetEncryptedKey()
    {
        return encryptedKey;
    }

    public override PdfObject GetContent()
    {
        // The order here must match the indices read by the sequence constructor so that encoding
        // and decoding round-trip.
        var elements = new AsnEncodable[4];
        elements[0] = version;
        elements[1] = recipientIdentifier;
        elements[2] = keyEncryptionAlgorithm;
        elements[3] = encryptedKey;
        return new DerSequence(elements);
    }
}
