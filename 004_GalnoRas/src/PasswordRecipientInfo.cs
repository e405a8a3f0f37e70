/*
 * Holds an ASN.1 recipient record made of a version, an optional key derivation algorithm, a key
 * encryption algorithm and an encrypted key. The record is read from and written to an encodable
 * sequence. Constructors that build it in code always set version 0, and GetContent emits the
 * elements in the order the sequence constructor reads them.
 */
using System;

internal sealed class PasswordRecipientInfo : AsnEncodable
{
    private readonly OctetStringWrapper version;
    private readonly CssValueTerm keyDerivationAlgorithm;
    private readonly CssValueTerm keyEncryptionAlgorithm;
    private readonly DerOctets2 encryptedKey;


    public PasswordRecipientInfo(CssValueTerm keyEncryptionAlgorithm, DerOctets2 encryptedKey)
    {
        this.version = new OctetStringWrapper(0);
        this.keyEncryptionAlgorithm = keyEncryptionAlgorithm;
        this.encryptedKey = encryptedKey;
    }

    public PasswordRecipientInfo(CssValueTerm keyDerivationAlgorithm, CssValueTerm keyEncryptionAlgorithm, DerOctets2 encryptedKey)
    {
        this.version = new OctetStringWrapper(0);
        this.keyDerivationAlgorithm = keyDerivationAlgorithm;
        this.keyEncryptionAlgorithm = keyEncryptionAlgorithm;
        this.encryptedKey = encryptedKey;
    }

    public PasswordRecipientInfo(EncodableSequence seq)
    {
        this.version = (OctetStringWrapper)seq[0];
        // The optional derivation algorithm is recognised only by element 1 being a tagged object.
        // With it the sequence has four elements, and without it three, so the later indices shift
        // down by one.
        if (seq[1] is Asn1TaggedObject)
        {
            this.keyDerivationAlgorithm = CssValueTerm.CreateFromTerm((Asn1TaggedObject)seq[1], false);
            this.keyEncryptionAlgorithm = CssValueTerm.CreateFromObject(seq[2]);
            this.encryptedKey = (DerOctets2)seq[3];
        }
        else
        {
            this.keyEncryptionAlgorithm = CssValueTerm.CreateFromObject(seq[1]);
            this.encryptedKey = (DerOctets2)seq[2];
        }
    }

    public static PasswordRecipientInfo Parse(Asn1TaggedObject taggedObj, bool isExplicit)
    {
        return PasswordRecipientInfo.Parse((object)EncodableSequence.FromParser(taggedObj, isExplicit));
    }

    public static PasswordRecipientInfo Parse(object obj)
    {
        // Null comes back as null, and an existing instance is returned unchanged. Any type other
        // than EncodableSequence raises ArgumentException naming that type.
        if (obj == null || obj is PasswordRecipientInfo)
            return (PasswordRecipientInfo)obj;
        if (obj is EncodableSequence)
            return new PasswordRecipientInfo((EncodableSequence)obj);
        throw new ArgumentException("Invalid PasswordRecipientInfo: " + obj.GetType().Name);
    }

    public OctetStringWrapper Version() => this.version;

    /// <summary>
    /// Originator returns the derivation algorithm and Recipient the encryption algorithm.
    /// Originator is null when the record was built or read without one.
    /// </summary>
    public CssValueTerm Originator() => this.keyDerivationAlgorithm;

    public CssValueTerm Recipient() => this.keyEncryptionAlgorithm;

    public DerOctets2 EncryptedKey() => this.encryptedKey;

    public override PdfObject GetContent()
    {
        ItemList items = new ItemList(new AsnEncodable[1] { (AsnEncodable)this.version });
        // The derivation algorithm is written only when present, wrapped in a ByteValueEntry so it
        // stays tagged, which is how the reader tells it apart.
        if (this.keyDerivationAlgorithm != null)
            items.AddRange(new AsnEncodable[1] { new ByteValueEntry(false, 0, (AsnEncodable)this.keyDerivationAlgorithm) });
        items.AddRange(new AsnEncodable[2] { this.keyEncryptionAlgorithm, this.encryptedKey });
        return new DerSequence(items);
    }
}
