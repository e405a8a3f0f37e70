/*
 * Collects values in an ift and extensions in an EntryMap. Build then appends the signer's
 * algorithm and, when any extensions exist, a snapshot of them. It takes the resulting body, signs
 * it with qbo.dnxd, and wraps body, algorithm and signature in a DocumentModel2. Reset starts over
 * with a fresh ift and empty extensions.
 */
using System;
using System.Collections.Generic;

internal sealed class ValueBuilder
{
    private ift values = new ift();
    private readonly EntryMap extensions = new EntryMap();

    public void Reset()
    {
        this.values = new ift();
        this.extensions.Clear();
    }

    public void Add(tqc item)
    {
        this.values.byic(item.egnp);
    }

    public void Add(xcx item)
    {
        this.values.byic(moj.cvpf(item.eyme));
    }

    public void Add(BigNumber number)
    {
        this.values.byic(new AlgorithmId(number));
    }

    public void Add(DateTime time)
    {
        this.values.byic((SecondaryValue)DateConverter.eppi(time));
    }

    /// <summary>
    /// Unlike Add(DateTime), this goes through byid with DateConverter's result uncast.
    /// </summary>
    public void AddTimestamp(DateTime time)
    {
        this.values.byid(DateConverter.eppi(time));
    }

    public void Add(sym item)
    {
        this.values.byic(bww.amxt(item.yvv()));
    }

    public void Add(bool[] flags)
    {
        this.values.byic(xir.ezvy(flags));
    }

    /// <summary>
    /// Extensions are keyed by an AlgorithmIdentifier2 built from the id and stay apart from the
    /// values until Build.
    /// </summary>
    public void Add(string id, bool critical, Asn1Encodable value)
    {
        this.extensions.SetEntry(new AlgorithmIdentifier2(id), critical, value);
    }

    public void Add(string id, bool critical, byte[] value)
    {
        this.extensions.SetEntry(new AlgorithmIdentifier2(id), critical, value);
    }

    /// <summary>
    /// Build leaves the algorithm and extension snapshot in the values, so Reset is needed before
    /// building again.
    /// </summary>
    public DocumentModel2 Build(igo signer)
    {
        PairedWrapper algorithm = (PairedWrapper) signer.bqra();
        this.values.byic(algorithm);
        if (!this.extensions.IsEmpty())
        {
            this.values.byic(this.extensions.Snapshot());
        }
        xjp body = this.values.byic();
        Blob signature = qbo.dnxd(signer, (Asn1Encodable)body);
        return new DocumentModel2(new txn(body, algorithm, signature));
    }

    /// <summary>
    /// Reads nothing from this builder and just returns qbo.dnxd().
    /// </summary>
    public IEnumerable<string> GetNames()
    {
        return qbo.dnxd();
    }
}
