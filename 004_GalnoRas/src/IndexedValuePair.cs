/*
 * Holds an integer tag and octet content, either parsed from a two-element sequence or built from
 * an int and content. FromObject returns an existing pair unchanged, returns null for null, and
 * otherwise parses a sequence. GetContent re-encodes the pair as a DER sequence of tag, then
 * content.
 */
using System;

internal sealed class IndexedValuePair : AsnEncodable
{
    private readonly OctetStringWrapper tag;
    private readonly DerOctets2 content;

    private IndexedValuePair(EncodableSequence a)
    {
        if (a.GetCount() != 2)
        {
            throw new ArgumentException("Wrong number of elements in sequence", "seq");
        }

        tag = OctetStringWrapper.FromObject(a[0]);
        content = DerOctets2.GetInstance(a[1]);
    }

    public IndexedValuePair(int  a, DerOctets2  b)
    {
        tag = new OctetStringWrapper(a);
        content = b;
    }

    public static IndexedValuePair FromObject(object a)
    {
        return (a is IndexedValuePair pair) ? pair : (    a==   null ? null : new IndexedValuePair(EncodableSequence.FromObject(a)));
    }

    public int GetTagNumber()
    {
        return tag.ToBigInteger().ahaq();
    }

    public DerOctets2 GetContent11()
    {
        return content;
    }

    public override PdfObject GetContent()
    {
        return new DerSequence(new AsnEncodable[] { tag, content });
    }
}
