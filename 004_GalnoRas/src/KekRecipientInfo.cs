/*
 * Holds a four-field ASN.1 recipient entry (version, KEK identifier, key-encryption algorithm and
 * encrypted key). It is built either from parts or from a decoded sequence, and GetContent writes
 * it back as a DER sequence in the same field order the parser reads.
 */
using System;

internal sealed class KekRecipientInfo
    : AsnEncodable
{
    private readonly OctetStringWrapper		version;
    private readonly KekIdentifier			kekID;
    private readonly CssValueTerm			keyEncryptionAlgorithm;
    private readonly DerOctets2				encryptedKey;

    public KekRecipientInfo(
        KekIdentifier			kekID,
        CssValueTerm			keyEncryptionAlgorithm,
        DerOctets2				encryptedKey)
    {
        // An entry built from parts always gets version 4.
        this.version = new OctetStringWrapper(4);
        this.kekID = kekID;
        this.keyEncryptionAlgorithm = keyEncryptionAlgorithm;
        this.encryptedKey = encryptedKey;
    }

    public KekRecipientInfo(EncodableSequence seq)
    {
        // Fields are read by position with direct casts, so an element of the wrong type fails the
        // cast with an exception.
        version = (OctetStringWrapper) seq[0];
        kekID = global::KekIdentifier.GetInstance(seq[1]);
        keyEncryptionAlgorithm = CssValueTerm.CreateFromObject(seq[2]);
        encryptedKey = (DerOctets2) seq[3];
    }

    public static KekRecipientInfo ParseTagged(Asn1TaggedObject obj, bool explicitly)
    {
        return Parse(EncodableSequence.FromParser(obj, explicitly));
    }

    /// <summary>
    /// Null yields null, an existing instance is returned as is, and a sequence is parsed; anything
    /// else throws ArgumentException.
    /// </summary>
    public static KekRecipientInfo Parse(object o)
    {
        if (o == null) return null;

        if (o is KekRecipientInfo kekRecipientInfo) return kekRecipientInfo;
        if (o is EncodableSequence sequence) return new KekRecipientInfo(sequence);

        throw new ArgumentException("Invalid KekRecipientInfo: " + o.GetType().Name);
    }

    public OctetStringWrapper Version()
    {
        return version;
    }

    public KekIdentifier KekIdentifier()
    {
        return kekID;
    }

    public CssValueTerm KeyEncryptionAlgorithm()
    {
        return keyEncryptionAlgorithm;
    }

    public DerOctets2 EncryptedKey()
    {
        return encryptedKey;
    }

    public override PdfObject GetContent()
    {
        return new DerSequence(new AsnEncodable[] { version, kekID, keyEncryptionAlgorithm, encryptedKey });
    }
}
