using System;

// Type is only used internally
internal sealed class RecipientEncryptedKey : AsnEncodable
{
    private readonly KeyAgreeRecipientId keyIdentifier;
    private readonly DerOctets2 encryptedKey;

    /// <summary>
    /// Element 0 must hold the key identifier and element 1 the encrypted key octets. The cast
    /// below throws if element 1 is any other type.
    /// </summary>
    private RecipientEncryptedKey(EncodableSequence a)
    {
        keyIdentifier = KeyAgreeRecipientId.FromObject(a[0]);
        encryptedKey = (DerOctets2)(object)a[1];
    }

    public RecipientEncryptedKey(KeyAgreeRecipientId a, DerOctets2 b)
    {
        keyIdentifier = a;
        encryptedKey = b;
    }

    public static RecipientEncryptedKey FromKeyInfo(Asn1TaggedObject a, bool b)
    {
        return FromObject(EncodableSequence.FromParser(a, b));
    }

    /// <remarks>
    /// Return an RecipientEncryptedKey object from the given object.
    /// <p>
    /// Accepted inputs:
    /// </p><ul>
    /// <li> null &#8594; null
    /// <li> <seealso cref="RecipientEncryptedKey"/> object
    /// <li> <seealso cref="EncodableSequence"/> object for a RecipientEncryptedKey
    /// </li></ul>
    /// </remarks>
    public static RecipientEncryptedKey FromObject(object a)
    {
        // Null and existing instances are returned as they are, with no copy.
        if (a == null || a is RecipientEncryptedKey)
        {
            return (RecipientEncryptedKey)a;
        }

        if (a is EncodableSequence)
        {
            return new RecipientEncryptedKey((EncodableSequence)a);
        }

        throw new System.ArgumentException("Invalid RecipientEncryptedKey: " + (a).GetType().FullName, "obj");
    }

    public KeyAgreeRecipientId GetKeyIdentifier()
    {
        return keyIdentifier;
    }

    public DerOctets2 GetEncryptedKeyData()
    {
        return encryptedKey;
    }

    public override PdfObject GetContent()
    {
        // Encodes the identifier first and the key second, the same order the sequence constructor
        // reads back.
        AsnEncodable[] values = new AsnEncodable[]{ keyIdentifier, encryptedKey };

        return new DerSequence(values);
    }
}
