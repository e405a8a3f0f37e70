/*
 * Holds a three-part node made of a header, a body and a signature. It is built either from three
 * non-null parts or from an argument list with exactly three elements, each converted by its own
 * type. Wrap returns null for null input and returns an existing instance unchanged. ToContentInfo
 * writes the parts back out as a sequence in the same order.
 */
using System;

internal sealed class EntryData2 : NodeBase2
{
    private readonly Pipeline header;
    private readonly CertificateChain body;
    private readonly ContextRef2 signature;
    /// <summary>
    /// Element order 0, 1, 2 maps to header, body and signature, matching the order ToContentInfo
    /// writes. Any other count throws with the actual count in the message.
    /// </summary>
    private EntryData2(ArgumentList d)
    {
        int e = d.Count;
        if (e != 3)
        {
            throw new ArgumentException(StringTable2.Lookup(-2077907819) + e.ToString(), StringTable2.Lookup(-2077951179));
        }
        header = Pipeline.FromObject((object)d[0]);
        body = CertificateChain.Wrap(d[1]);
        signature = ContextRef2.FromObject(d[2]);
    }
    public EntryData2(Pipeline d, CertificateChain e, ContextRef2 x)
    {
        header = d ?? throw new ArgumentNullException(StringTable2.Lookup(-2077951198));
        body = e ?? throw new ArgumentNullException(StringTable2.Lookup(-2077951137));
        signature = x ?? throw new ArgumentNullException(StringTable2.Lookup(-2077951148));
    }
    public static EntryData2 Wrap(object d)
    {
        if (d == null)
        {
            return null;
        }
        EntryData2 e = d as EntryData2;
        if (e != null)
        {
            return e;
        }
        return new EntryData2(ArgumentList.FromObject(d));
    }
    /// <summary>
    /// Both factories pass the flag through unchanged; they differ only in which ArgumentList
    /// reader they use.
    /// </summary>
    public static EntryData2 Create(SourceStream d, bool e)
    {
        return new EntryData2(ArgumentList.FromStream(d, e));
    }
    public static EntryData2 CreateRaw(SourceStream d, bool e)
    {
        return new EntryData2(ArgumentList.ReadFromStream(d, e));
    }
    public Pipeline GetHeader()
    {
        return header;
    }
    public CertificateChain GetBody()
    {
        return body;
    }
    public ContextRef2 GetSignature()
    {
        return signature;
    }
    public byte[] GetSignatureBytes()
    {
        return signature.GetBytes();
    }
    public override AsnObject ToContentInfo()
    {
        return new ValueCollection2(new NodeBase2[]
        {
            header, body, signature
        });
    }
}
