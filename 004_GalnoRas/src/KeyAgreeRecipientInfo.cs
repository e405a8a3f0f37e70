/*
 * Holds one key-agreement recipient entry and converts it to and from an ASN.1 sequence. The
 * fields are the version, the originator under tag 0, optional user keying material under tag 1,
 * the key-encryption algorithm and the sequence of encrypted keys. GetInstance accepts an existing
 * instance, a raw sequence or a tagged object. GetContent writes the fields back in the order the
 * parsing constructor reads them.
 */
using System;

internal sealed class KeyAgreeRecipientInfo : AsnEncodable
{
    private OctetStringWrapper version;

    private OriginatorIdentifier originator;

    private DerOctets2 userKeyingMaterial;

    private CssValueTerm keyEncryptionAlgorithm;

    private EncodableSequence recipientEncryptedKeys;

    public KeyAgreeRecipientInfo(OriginatorIdentifier originatorKey, DerOctets2 ukm, CssValueTerm keyEncryptionAlgorithm, EncodableSequence recipientEncryptedKeys)
    {
        // Built instances always carry version 3; parsed ones keep whatever version the sequence
        // holds.
        version = new OctetStringWrapper(3);
        originator = originatorKey;
        userKeyingMaterial = ukm;
        this.keyEncryptionAlgorithm = keyEncryptionAlgorithm;
        this.recipientEncryptedKeys = recipientEncryptedKeys;
    }

    public KeyAgreeRecipientInfo(EncodableSequence p)
    {
        int num = 0;
        version = (OctetStringWrapper)p[num++];
        originator = OriginatorIdentifier.FromTagged((Asn1TaggedObject)p[num++], true);
        // The optional keying material is recognized only by the third element being a tagged
        // object; its tag number is not checked. A sequence that is too short or holds other
        // element types throws.
        if (p[num] is Asn1TaggedObject)
        {
            userKeyingMaterial = DerOctets2.GetInstance((Asn1TaggedObject)p[num++], true);
        }
        keyEncryptionAlgorithm = CssValueTerm.CreateFromObject(p[num++]);
        recipientEncryptedKeys = (EncodableSequence)p[num++];
    }

    public static KeyAgreeRecipientInfo GetInstance(Asn1TaggedObject taggedObject, bool declaredExplicit)
    {
        return GetInstance(EncodableSequence.FromParser(taggedObject, declaredExplicit));
    }

    public static KeyAgreeRecipientInfo GetInstance(object obj)
    {
        // Null passes through as null, and an existing instance is returned unchanged.
        if (obj == null || obj is KeyAgreeRecipientInfo)
        {
            return (KeyAgreeRecipientInfo)obj;
        }
        if (obj is EncodableSequence)
        {
            return new KeyAgreeRecipientInfo((EncodableSequence)obj);
        }
        throw new ArgumentException("Illegal object in KeyAgreeRecipientInfo: " + obj.GetType().Name);
    }

    public OctetStringWrapper GetVersion()
    {
        return version;
    }

    public OriginatorIdentifier GetOriginator()
    {
        return originator;
    }

    public DerOctets2 GetUserKeyingMaterial()
    {
        return userKeyingMaterial;
    }

    public CssValueTerm GetKeyEncryptionAlgorithm()
    {
        return keyEncryptionAlgorithm;
    }

    public EncodableSequence GetRecipientEncryptedKeys()
    {
        return recipientEncryptedKeys;
    }

    public override PdfObject GetContent()
    {
        ItemList items = new ItemList(new AsnEncodable[] { version, new ByteValueEntry(true, 0, originator) });
        // Left out when null, so a parsed entry without it encodes back to four elements.
        if (userKeyingMaterial != null)
        {
            items.AddRange(new AsnEncodable[] { new ByteValueEntry(true, 1, userKeyingMaterial) });
        }
        items.AddRange(new AsnEncodable[] { keyEncryptionAlgorithm, recipientEncryptedKeys });
        return new DerSequence(items);
    }
}
