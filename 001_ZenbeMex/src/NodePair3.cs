/*
 * Holds exactly two certificate chains. It can be built from two given chains, from an arbitrary
 * object, or from a source stream, in a current or a legacy format. ToCombined returns both chains
 * as a collection, first then second.
 */
using System;

internal sealed class NodePair3 : NodeBase2
{
    /// <summary>
    /// Exactly two arguments are required. With three, for example, it throws ArgumentException
    /// with the count 3 appended to the message.
    /// </summary>
    private NodePair3(ArgumentList arguments)
    {
        int count = arguments.Count;
        if (count != 2)
            throw new ArgumentException(StringTable2.Lookup(-2077907819) + count.ToString(), StringTable2.Lookup(-2077927060));
        first = CertificateChain.Wrap(arguments[0]);
        second = CertificateChain.Wrap(arguments[1]);
    }

    /// <summary>
    /// Both chains must be non-null, and each null one is reported with its own parameter message.
    /// </summary>
    public NodePair3(CertificateChain firstChain, CertificateChain secondChain)
    {
        first = firstChain ?? throw new ArgumentNullException(StringTable2.Lookup(-2077927015));
        second = secondChain ?? throw new ArgumentNullException(StringTable2.Lookup(-2077927018));
    }

    /// <summary>
    /// Null maps to null, and an existing pair is returned as is. Anything else is parsed into an
    /// argument list, which must then contain two entries.
    /// </summary>
    public static NodePair3 FromObject(object value)
    {
        if (value == null)
            return null;
        if (value is NodePair3 pair)
            return pair;
        return new NodePair3(ArgumentList.Create(value));
    }

    public static NodePair3 FromSource(SourceStream source, bool flag)
    {
        return new NodePair3(ArgumentList.Create(source, flag));
    }

    public static NodePair3 FromSourceLegacy(SourceStream source, bool flag)
    {
        return new NodePair3(ArgumentList.CreateLegacy(source, flag));
    }

    public CertificateChain GetFirst()
    {
        return first;
    }

    public CertificateChain GetSecond()
    {
        return second;
    }

    public override AsnObject ToCombined()
    {
        return new ValueCollection2(first, second);
    }

    private readonly CertificateChain first;
    private readonly CertificateChain second;
}
