/*
 * Wraps an IStreamBase picked by algorithm and forwards Value and ReadChunk to it. A name goes
 * straight to StreamFactory.dfzg. An AlgorithmIdentifier2 must match one of two known identifiers,
 * whose inner stream is built from the Asn1Encodable's parameters; any other identifier throws
 * ArgumentException with its czge() text appended.
 */
using System;

internal sealed class KeyedStream : IStreamBase
{
    private String algorithm;
    private IStreamBase inner;
    public KeyedStream(String d, BinaryItemBase e)
    {
        this.algorithm = d;
        this.inner = StreamFactory.dfzg(d, e);
    }

    /// <summary>
    /// Delegates to the three-argument form with null parameters.
    /// </summary>
    public KeyedStream(AlgorithmIdentifier2 d, BinaryItemBase e) : this(d, null, e)
    {
    }

    public KeyedStream(AlgorithmIdentifier2 d, Asn1Encodable e, BinaryItemBase x)
    {
        this.algorithm = d.czge();
        if (d.bqoy(CertificateAlgorithmIds.cbxf))
        {
            SecurityData data = SecurityData.expi(e);
            PairedWrapper wrapper;
            ICipherFactory factory;
            if (data.expj().GetPrimary().bqoy(CertificateAlgorithmIds.cbxg))
            {
                wrapper = PairedWrapper.FromObject(data.expj().GetSecondary());
                factory = new CipherEngine(data.expi().GetPrimary(), wrapper.GetPrimary());
            }
            else
            {
                factory = new CipherEngine(data.expi().GetPrimary(), data.expj().GetPrimary());
            }
            // copo's result must be an IStreamBase, or the cast throws InvalidCastException.
            this.inner = (IStreamBase)factory.copo(false, x);
            return;
        }
        if (d.bqoy(CertificateAlgorithmIds.cbwz))
        {
            SecurityData data2 = SecurityData.expi(e);
            if (data2.expj().GetPrimary().bqoy(CertificateAlgorithmIds.cbxg))
            {
                PairedWrapper wrapper2 = PairedWrapper.FromObject(data2.expj().GetSecondary());
                new CipherEngine(data2.expi().GetPrimary(), wrapper2.GetPrimary());
            }
            else
            {
                new CipherEngine(data2.expi().GetPrimary(), data2.expj().GetPrimary());
            }
            this.inner = new NullCipherStream(false, x);
            return;
        }
        throw new ArgumentException(StringTable.cgza(1246153420) + d.czge());
    }

    public object Value
    {
        get
        {
            return this.inner.Value;
        }
    }

    public ElementNode ReadChunk(byte[] d, int e, int x)
    {
        return this.inner.ReadChunk(d, e, x);
    }
}
