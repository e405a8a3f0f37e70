/*
 * Holds either a ByteSource2 or a CertificateChain2 behind one Asn1Tagged node. Wrap tries these
 * in order: an existing adapter, a SourceStream for which acfb(1) or acfb(2) holds, a plain
 * ByteSource2, and then whatever CertificateChain2.ehfp accepts. ToZip writes the held value back
 * under number 2 for bytes and 1 otherwise, matching the acfb checks in Wrap.
 */
using System;

internal sealed class DataSourceAdapter : NodeBase2, Asn1Tagged
{
    private readonly NodeBase2 source;

    public DataSourceAdapter(ByteSource2 text)
    {
        source = text ?? throw new ArgumentNullException(StringTable2.Lookup(-2077945779));
    }

    public DataSourceAdapter(CertificateChain2 rsaPublicKey)
    {
        source = rsaPublicKey ?? throw new ArgumentNullException(StringTable2.Lookup(-2077945734));
    }

    public static DataSourceAdapter Wrap(NodeBase2 d)
    {
        if (d == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2077945737));

        DataSourceAdapter adapter = d as DataSourceAdapter;
        if (adapter != null)
            return adapter;

        // The SourceStream cases are tried before the direct type tests. A null return means none
        // of the forms matched.
        SourceStream generatorTypeObject = SourceStream.acex(d);
        if (generatorTypeObject != null)
        {
            if (generatorTypeObject.acfb(1))
                return new DataSourceAdapter(CertificateChain2.ehfq(generatorTypeObject, true));
            if (generatorTypeObject.acfb(2))
                return new DataSourceAdapter(ByteSource2.cqyv(generatorTypeObject, true));
        }

        ByteSource2 text = d as ByteSource2;
        if (text != null)
            return new DataSourceAdapter(text);

        CertificateChain2 rsaPublicKey = CertificateChain2.ehfp(d);
        if (rsaPublicKey != null)
            return new DataSourceAdapter(rsaPublicKey);

        return null;
    }

    public byte[] GetBytes()
    {
        ByteSource2 text = source as ByteSource2;
        if (text != null)
        {
            return text.cqyw();
        }
        return null;
    }

    public CertificateChain2 GetAlternateSource()
    {
        // Returns null whenever the held value is bytes, so at most one of GetBytes and
        // GetAlternateSource returns non-null.
        if (source is ByteSource2)
        {
            return null;
        }
        return CertificateChain2.ehfp(source);
    }

    public override AsnObject ToZip()
    {
        ByteSource2 text = source as ByteSource2;
        if (text != null)
        {
            return new CurveFactory(true, 2, (NodeBase2)text);
        }
        return new CurveFactory(true, 1, source);
    }
}
