/*
 * Holds one of two alternative key values, an OptionalTag or a DataSourceWrapper, and converts it
 * to and from a tagged ASN.1 element. Each constructor fills exactly one field. Parse picks the
 * branch from tag 0 or tag 1, and Serialize writes the filled field back under the same tag.
 */
using System;


internal sealed class EncryptedKeyInfo2 : NodeBase2, Asn1Tagged
{
    readonly OptionalTag encryptedData;
    readonly DataSourceWrapper encryptedKey;

    /// <exception cref="ArgumentNullException"><paramref name="encryptedData"/> is <c>null</c>.</exception>
    public EncryptedKeyInfo2(OptionalTag encryptedData)
    {
        this.encryptedData = encryptedData ?? throw new ArgumentNullException("encryptedData");
    }

    /// <exception cref="ArgumentNullException"><paramref name="encryptedKey"/> is <c>null</c>.</exception>
    [Obsolete("Use constructor with EncryptedKey instead")]
    public EncryptedKeyInfo2(KeyDescriptor encryptedKey)
    {
        // This path wraps a bare KeyDescriptor, so the instance stores the same type as the
        // preferred constructor.
        this.encryptedKey = new DataSourceWrapper(encryptedKey ?? throw new ArgumentNullException("encryptedKey"));
    }

    /// <exception cref="ArgumentNullException"><paramref name="encryptedKey"/> is <c>null</c>.</exception>
    public EncryptedKeyInfo2(DataSourceWrapper encryptedKey)
    {
        this.encryptedKey = encryptedKey ?? throw new ArgumentNullException("encryptedKey");
    }

    /// <exception cref="ArgumentNullException"><paramref name="elementObject"/> is <c>null</c>.</exception>
    public static EncryptedKeyInfo2 Parse(NodeBase2 elementObject)
    {
        if (elementObject == null)
        {
            throw new ArgumentNullException("elementObject");
        }

        // An object that is already of this type is returned as is, not rebuilt.
        if (elementObject is EncryptedKeyInfo2)
        {
            return (EncryptedKeyInfo2)elementObject;
        }

        SourceStream s = SourceStream.AsTagged(elementObject);
        if (s != null)
        {
            // Tag 0 selects the OptionalTag branch and tag 1 the DataSourceWrapper branch. Any
            // other tag, or an object that is not tagged, falls through to return null.
            if (s.ContainsColumn(0))
            {
                return new EncryptedKeyInfo2(OptionalTag.FromAny(s.GetConstructedContent()));
            }

            if (s.ContainsColumn(1))
            {
                return new EncryptedKeyInfo2(DataSourceWrapper.TryCreate(s.GetConstructedContent()));
            }
        }

        return null;
    }

    public OptionalTag GetEncryptedKey()
    {
        return encryptedData;
    }

    public DataSourceWrapper GetKeyInfo()
    {
        return encryptedKey;
    }

    public bool HasKeyInfo()
    {
        return encryptedKey != null;
    }

    public override AsnObject Serialize()
    {
        if (encryptedData != null)
        {
            return new CurveFactory(true, 0, encryptedData);
        }

        if (encryptedKey != null)
        {
            return new CurveFactory(true, 1, encryptedKey);
        }

        // The constructors each set one field and reject null, so this point is reached only if
        // both fields are somehow null.
        throw new InvalidOperationException();
    }
}
