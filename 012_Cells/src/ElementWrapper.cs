/*
 * Wraps a BlobValue as a SerializableBase whose identity is that same value.
 */
using System;

internal sealed class ElementWrapper : SerializableBase
{
    private BlobValue value;
    public ElementWrapper(BlobValue value)
    {
        this.value = value;
    }
    /// <summary>
    /// Null and existing wrappers are returned as they are, a BlobValue is wrapped, and any other
    /// type throws ArgumentException naming that type.
    /// </summary>
    public static ElementWrapper FromObject(object obj)
    {
        if (obj != null && !(obj is ElementWrapper))
        {
            if (obj is BlobValue)
            {
                return new ElementWrapper((BlobValue)obj);
            }
            throw new ArgumentException(StringPool.Lookup(-188334398) + StreamUtil.GetTypeName(obj) + StringPool.Lookup(-187749589));
        }
        return (ElementWrapper)obj;
    }
    public BlobValue GetHandle()
    {
        return this.value;
    }
    public override Asn1Object GetIdentity()
    {
        return this.value;
    }
}
