/*
 * Holds a certificate chain, a context reference and an optional argument list, and turns them
 * into a three-slot AsnObject in ToContent. The static factories build instances from an arbitrary
 * object or a source stream by first wrapping it in an ArgumentList.
 */
using System;

internal sealed partial class BinaryPayloadWrapper : NodeBase2
{
    private readonly CertificateChain primary;
    private readonly ContextRef2 payload;
    private readonly ArgumentList options;

    public BinaryPayloadWrapper(CertificateChain d, ContextRef2 e)
        : this(d, e, null)
    {
    }

    public BinaryPayloadWrapper(CertificateChain d, ContextRef2 e, ArgumentList x)
    {
        // The chain and the payload are both required, and a null for either throws before any
        // field is set; the argument list may stay null.
        primary = d ?? throw new ArgumentNullException(StringTable2.Lookup(-2077945078));
        payload = e ?? throw new ArgumentNullException(StringTable2.Lookup(-2077945081));
        options = x;
    }

    public static BinaryPayloadWrapper FromObject(object d)
    {
        // Null maps to null and an existing wrapper is returned unchanged, so only other objects
        // get wrapped anew.
        if (null == d)
        {
            return null;
        }

        BinaryPayloadWrapper e = d as BinaryPayloadWrapper;
        if (null != e)
        {
            return e;
        }

        return new BinaryPayloadWrapper(ArgumentList.FromValue(d));
    }

    public static BinaryPayloadWrapper CreateFromValue(SourceStream d, bool e)
    {
        return new BinaryPayloadWrapper(ArgumentList.FromValue(d, e));
    }

    public static BinaryPayloadWrapper CreateFromReference(SourceStream d, bool e)
    {
        return new BinaryPayloadWrapper(ArgumentList.FromReference(d, e));
    }

    public CertificateChain GetPrimary()
    {
        return primary;
    }

    public ContextRef2 GetPayload()
    {
        return payload;
    }

    public byte[] GetPayloadBytes()
    {
        return payload.GetBytes();
    }

    public ArgumentList GetOptions()
    {
        return options;
    }

    public override AsnObject ToContent()
    {
        ItemList5 d = new ItemList5(3);
        d.Add(primary, payload);
        d.Add(true, 0, options);
        return new ValueCollection2(d);
    }
}
