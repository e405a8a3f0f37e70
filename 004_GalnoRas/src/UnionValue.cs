/*
 * Holds one ASN.1 CHOICE alternative as a tag plus value. Tag 0 carries an empty block, 1 a
 * PopoSigningKey, and 2 or 3 a PopoPrivateKey. FromObject returns an existing instance unchanged
 * or decodes a tagged object, and GetContent encodes the pair back as a tagged entry.
 */
using System;

internal sealed class UnionValue : AsnEncodable, IAsn1Choice
{
    private readonly int tag;
    private readonly AsnEncodable value;

    private UnionValue(Asn1TaggedObject tagged)
    {
        // The tag number comes from tagged.Size(), and any value outside 0–3 falls through the
        // switch to the ArgumentException.
        tag = tagged.Size();
        switch (tag)
        {
            case 0:
                value = EmptyBinaryBlock.Instance;
                return;
            case 1:
                value = PopoSigningKey.FromTagged(tagged, false);
                return;
            case 2:
            case 3:
                value = PopoPrivateKey.Create(tagged, false);
                return;
        }
        throw new ArgumentException("unknown tag: " + tag, "tagged");
    }

    public UnionValue()
    {
        tag = 0;
        value = EmptyBinaryBlock.Instance;
    }

    public UnionValue(PopoSigningKey signingKey)
    {
        tag = 1;
        value = signingKey;
    }

    public UnionValue(int tag, PopoPrivateKey privateKey)
    {
        this.tag = tag;
        value = privateKey;
    }

    public static UnionValue FromObject(object obj)
    {
        if (obj is UnionValue)
        {
            return (UnionValue)obj;
        }
        if (obj is Asn1TaggedObject)
        {
            return new UnionValue((Asn1TaggedObject)obj);
        }
        // Any other type is rejected, with its type name in the message.
        throw new ArgumentException("Invalid object: " + obj.GetType().Name, "obj");
    }

    public int GetTag()
    {
        return tag;
    }

    public AsnEncodable GetPayload()
    {
        return value;
    }

    public override PdfObject GetContent()
    {
        return new ByteValueEntry(false, tag, value);
    }
}
