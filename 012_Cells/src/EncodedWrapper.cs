/*
 * Holds one inner object chosen at construction and returns it through both GetInner and
 * GetIdentity. FromObject turns null, an existing wrapper, an Asn1Object or a byte array into a
 * wrapper and rejects any other input.
 */
using System;

internal sealed class EncodedWrapper : SerializableBase, IEncodable
{
    private readonly Asn1Object inner;

    public EncodedWrapper(KeyDescriptor descriptor)
    {
        inner = descriptor.GetIdentity();
    }

    public EncodedWrapper(ObjectIdentifier identifier)
    {
        inner = identifier;
    }

    public EncodedWrapper(DescribedBase described)
    {
        inner = described;
    }

    [System.Obsolete("Use 'GetInstance' instead")]
    public EncodedWrapper(Asn1Object value)
    {
        inner = value;
    }

    public static EncodedWrapper FromObject(object value)
    {
        // Null and existing wrappers are returned as they are, without creating a new instance.
        if (value == null || value is EncodedWrapper)
        {
            return (EncodedWrapper)value;
        }
        if (value is Asn1Object)
        {
            return new EncodedWrapper((Asn1Object)value);
        }
        if (value is byte[])
        {
            // A parse failure is rethrown as an ArgumentException that keeps the original
            // exception as its inner exception.
            try
            {
                return new EncodedWrapper(Asn1Object.ageq((byte[])value));
            }
            catch (Exception ex)
            {
                throw new ArgumentException(StringPool.Lookup(-188313539) + ex.Message, ex);
            }
        }
        throw new ArgumentException(StringPool.Lookup(-188313576));
    }

    public bool IsSequenceObject()
    {
        return inner is ObjectIdentifier;
    }

    public bool IsSetObject()
    {
        return inner is DescribedBase;
    }

    public Asn1Object GetInner()
    {
        return inner;
    }

    public override Asn1Object GetIdentity()
    {
        return inner;
    }
}
