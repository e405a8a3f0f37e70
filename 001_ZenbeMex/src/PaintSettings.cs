/*
 * Groups seven parts: a header, a pair, two certificate chains and a byte source are required, and
 * two collections are optional. FromObject, FromSource and FromSourceLenient build instances from
 * an argument list. Serialize writes the parts back in a fixed order.
 */
using System;

internal sealed partial class PaintSettings : NodeBase2
{
    private readonly HeaderBlock header;
    private readonly ItemPair pair;
    private readonly CertificateChain firstChain;
    private readonly Asn1Collection firstCollection;
    private readonly CertificateChain secondChain;
    private readonly ByteSource2 source;
    private readonly Asn1Collection secondCollection;

    public PaintSettings(HeaderBlock header, ItemPair pair, CertificateChain firstChain, Asn1Collection firstCollection, CertificateChain secondChain, ByteSource2 source, Asn1Collection secondCollection)
    {
        // Each required part throws ArgumentNullException when null; the two collections are
        // accepted as null.
        this.header = header ?? throw new ArgumentNullException(StringTable2.Lookup(-2077947823));
        this.pair = pair ?? throw new ArgumentNullException(StringTable2.Lookup(-2077947826));
        this.firstChain = firstChain ?? throw new ArgumentNullException(StringTable2.Lookup(-2077947781));
        this.firstCollection = firstCollection;
        this.secondChain = secondChain ?? throw new ArgumentNullException(StringTable2.Lookup(-2077947792));
        this.source = source ?? throw new ArgumentNullException(StringTable2.Lookup(-2077947795));
        this.secondCollection = secondCollection;
    }

    /// <summary>
    /// Null yields null, and an existing instance is returned as is; any other object is converted
    /// through ArgumentList.
    /// </summary>
    public static PaintSettings FromObject(object obj)
    {
        if (obj == null)
        {
            return null;
        }
        PaintSettings settings = obj as PaintSettings;
        if (settings != null)
        {
            return settings;
        }
        return new PaintSettings(ArgumentList.FromObject(obj));
    }

    public static PaintSettings FromSource(SourceStream stream, bool isExplicit) { return new PaintSettings(ArgumentList.FromStream(stream, isExplicit)); }

    /// <summary>
    /// Differs from FromSource only in the ArgumentList reader it uses.
    /// </summary>
    public static PaintSettings FromSourceLenient(SourceStream stream, bool isExplicit) { return new PaintSettings(ArgumentList.ReadFromStream(stream, isExplicit)); }

    public HeaderBlock GetPrimaryPart() { return header; }

    public ItemPair GetSecondPart() { return pair; }

    /// <summary>
    /// Getter names do not follow field order: this returns the first collection, and GetThirdPart
    /// returns the first chain.
    /// </summary>
    public Asn1Collection GetOptionalPart() { return firstCollection; }

    public CertificateChain GetThirdPart() { return firstChain; }

    public ByteSource2 GetContext() { return source; }

    public CertificateChain GetFourthPart() { return secondChain; }

    public Asn1Collection GetOptionalContext() { return secondCollection; }

    /// <summary>
    /// Writes the header, pair and first chain, then the first collection added with false and 0,
    /// then the second chain and source, and finally the second collection added with false and 1.
    /// </summary>
    public override AsnObject Serialize()
    {
        ItemList5 items = new ItemList5(7);
        items.Add(new NodeBase2[] { header, pair, firstChain });
        items.Add(false, 0, firstCollection);
        items.Add(secondChain, source);
        items.Add(false, 1, secondCollection);
        return new ValueCollection2(items);
    }
}
