/*
 * Performs key agreement over one field curve, chosen at construction from the algorithm id in the
 * FlagSet3. ParseKey turns raw bytes into a point, and ReadEnvelope turns them into a
 * ScopedIdentity; EncodeEnvelope goes back to bytes. CreateGenerator seeds a pair builder with the
 * curve and the source's random. CreateSigned runs BasicAgreement between a ValueKey and a
 * ScopedIdentity and has the ByteSource3 build the SharedSecret.
 */
using System;
using System.IO;
using System.IO.Compression;
using ZenbeMex.CustomXmlParts;

internal sealed class CertificateCodec2 : IContentSource2
{
    public CertificateCodec2(ByteSource3 d, FlagSet3 e)
    {
        this.source = d;
        this.parameters = e;
        this.curve = CertificateCodec2.ResolveKeyType(e);
    }

    public static FieldCurve ResolveKeyType(FlagSet3 d)
    {
        // LookupAlgorithm gives null for unsupported ids, and this turns null into an
        // ArgumentException, so a constructed instance always has a curve.
        FieldCurve fieldCurve = CertificateCodec2.LookupAlgorithm(d.GetAlgorithmId());
        if (fieldCurve == null)
        {
            throw new ArgumentException(StringTable2.Lookup(-2077822045), StringTable2.Lookup(-2077822016));
        }
        return fieldCurve;
    }

    public static FieldCurve LookupAlgorithm(int d)
    {
        if (!AlgorithmRegistry.IsSupported(d))
        {
            return null;
        }
        return FieldCurve.FromName(AlgorithmRegistry.GetName(d));
    }

    public IByteHolder GetContent()
    {
        return new CodecContent(this);
    }

    public Expression3 ParseKey(byte[] d)
    {
        return this.curve.GetCurve().DecodePoint(d);
    }

    public ScopedIdentity ReadEnvelope(byte[] d)
    {
        ScopedIdentity result;
        try
        {
            result = new ScopedIdentity(this.ParseKey(d), this.curve);
        }
        catch (IOException)
        {
            throw;
        }
        catch (Exception ex)
        {
            throw new CodecException2(47, ex);
        }
        return result;
    }

    public byte[] EncodeKey(Expression3 d)
    {
        return d.GetEncoded(false);
    }

    public byte[] EncodeEnvelope(ScopedIdentity d)
    {
        return this.EncodeKey(d.GetKey());
    }

    public QueryPair CreateGenerator()
    {
        PairBuilder builder = new PairBuilder();
        builder.Add(new ContextWrapper2(this.curve, this.source.GetRandom()));
        return builder.Build();
    }

    public static SharedSecret CreateCertificate(ByteSource3 d, ValueKey e, ScopedIdentity x)
    {
        BasicAgreement agreement = new BasicAgreement();
        agreement.Init(e);
        BigNumber d2 = agreement.CalculateAgreement(x);
        // Turns the agreement value into bytes sized by GetFieldSize before the source builds the
        // secret.
        byte[] d3 = BigIntegerHelpers.ToByteArrayPadded(agreement.GetFieldSize(), d2);
        return d.CreateSecret(d3);
    }

    public SharedSecret CreateSigned(ValueKey d, ScopedIdentity e)
    {
        return CertificateCodec2.CreateCertificate(this.source, d, e);
    }

    protected readonly ByteSource3 source;

    protected readonly FlagSet3 parameters;

    protected readonly FieldCurve curve;
}
