/*
 * Holds an octet-string blob and an optional CellReference2, and builds a DER sequence from them.
 * The ElementSet constructor and FromObject accept a one- or two-element set, with the blob first.
 * GetIdentity emits a DerSequence of the blob followed by the reference.
 */
using System;

internal sealed class PairedValue2 : SerializableBase
{
    private BlobValue blob;
    private CellReference2 reference;

    public PairedValue2(ElementSet elements)
    {
        // An empty set or one with more than two elements throws, with the actual count appended
        // to the message.
        if (elements.Count() < 1 || elements.Count() > 2)
        {
            object obj = StringPool.Lookup(-188232360);
            int num = elements.Count();
            throw new ArgumentException(obj + num.ToString());
        }
        blob = BlobValue.FromObject(elements[0]);
        if (elements.Count() > 1)
        {
            reference = CellReference2.afhk(elements[1]);
        }
    }

    public PairedValue2(byte[] data)
    {
        blob = new AsnOctetString(data);
    }

    public PairedValue2(byte[] data, CellReference2 reference)
    {
        blob = new AsnOctetString(data);
        this.reference = reference;
    }

    public static PairedValue2 FromObject(object obj)
    {
        // Null and existing instances are returned as they are. Anything other than an ElementSet
        // throws, with its type name in the message.
        if (obj == null || obj is PairedValue2)
        {
            return (PairedValue2)obj;
        }
        if (obj is ElementSet)
        {
            return new PairedValue2((ElementSet)obj);
        }
        throw new ArgumentException(StringPool.Lookup(-188334405) + StreamUtil.GetTypeName(obj) + StringPool.Lookup(-187749589));
    }

    public byte[] GetBytes()
    {
        return blob.bjvb();
    }

    public CellReference2 GetSecondary()
    {
        return reference;
    }

    public override Asn1Object GetIdentity()
    {
        ElementCollection collection = new ElementCollection(new SerializableBase[1] { blob });
        collection.xha(new SerializableBase[1] { reference });
        return new DerSequence(collection);
    }
}
