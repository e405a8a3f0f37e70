/*
 * Holds elliptic-curve domain parameters. They are built either by parsing a five- or six-element
 * sequence or from a curve object and its values. GetContent re-encodes them as a DER sequence in
 * the same element order the parser reads. When parsing, the field identifier comes from element
 * 1; when built directly, it is derived from the curve's type.
 */
using System;

internal sealed class CurveParameters : AsnEncodable
{
    private ConditionTerm fieldId;
    private FormatBase curve;
    private EllipticCurvePoint generator;
    private BigNumber order;
    private BigNumber cofactor;
    private byte[] seed;

    public CurveParameters(EncodableSequence seq)
    {
        // Element 0 must be an integer wrapper holding 1; any other value or type is rejected
        // before the rest of the sequence is read.
        if (!(seq[0] is OctetStringWrapper) || !((OctetStringWrapper) seq[0]).ToBigInteger().Equals(BigNumber.One))
            throw new ArgumentException("bad version in X9ECParameters");
        EcDomainParameters domainParameters;
        // Element 1 is used as the field identifier directly if it is already decoded, otherwise
        // it is wrapped from its raw sequence.
        this.fieldId = seq[1] as ConditionTerm ?? new ConditionTerm((EncodableSequence) seq[1]);
        if (seq[2] is EcDomainParameters)
        {
            domainParameters = (EcDomainParameters) seq[2];
        }
        else
        {
            // A raw element 2 is decoded against a field built from element 1, and the curve and
            // seed are both taken from the result.
            domainParameters = new EcDomainParameters(new ConditionTerm((EncodableSequence) seq[1]), (EncodableSequence) seq[2]);
        }
        this.curve = domainParameters.GetCurve();
        if (seq[3] is ContentWrapper)
        {
            this.generator = ((ContentWrapper) seq[3]).GetContentSource();
        }
        else
        {
            // A raw point in element 3 is decoded against the curve obtained just above, so the
            // curve has to be set first.
            this.generator = new ContentWrapper(this.curve, (DerOctets2) seq[3]).GetContentSource();
        }
        this.order = ((OctetStringWrapper) seq[4]).ToBigInteger();
        this.seed = domainParameters.GetSeed();
        // Only a six-element sequence carries a cofactor; with five elements the field stays null
        // and Cofactor() reports one.
        if (seq.GetCount() == 6)
        {
            this.cofactor = ((OctetStringWrapper) seq[5]).ToBigInteger();
        }
    }

    public CurveParameters(FormatBase curve, EllipticCurvePoint generator, BigNumber order, BigNumber cofactor, byte[] seed)
    {
        this.curve = curve;
        this.generator = generator;
        this.order = order;
        this.cofactor = cofactor;
        this.seed = seed;
        // A CurvePoint2 yields the field identifier from its coordinate value, and an
        // EllipticCurve from its degree and K1, K2 and K3; any other curve type leaves it null.
        if (curve is CurvePoint2)
        {
            this.fieldId = new ConditionTerm(((CurvePoint2) curve).GetCoordinate());
            return;
        }
        if (curve is EllipticCurve)
        {
            EllipticCurve ellipticCurve = (EllipticCurve) curve;
            this.fieldId = new ConditionTerm(ellipticCurve.GetDegree(), ellipticCurve.GetK1(), ellipticCurve.GetK2(), ellipticCurve.GetK3());
        }
    }

    public FormatBase Curve() => this.curve;

    public EllipticCurvePoint Generator() => this.generator;

    public BigNumber Order() => this.order;

    public BigNumber Cofactor()
    {
        if (this.cofactor == null)
            return BigNumber.One;
        return this.cofactor;
    }

    public byte[] Seed() => this.seed;

    public override PdfObject GetContent()
    {
        // The elements are written in the parsing order: version 1, field, curve with seed,
        // generator and order.
        AsnEncodable[] items = new AsnEncodable[5];
        items[0] = new OctetStringWrapper(1);
        items[1] = this.fieldId;
        items[2] = new EcDomainParameters(this.curve, this.seed);
        items[3] = new ContentWrapper(this.generator);
        items[4] = new OctetStringWrapper(this.order);
        ItemList itemList = new ItemList(items);
        // The cofactor is appended only when it is set, so a parsed five-element sequence encodes
        // back to five elements.
        if (this.cofactor != null)
            itemList.AddRange(new AsnEncodable[] { new OctetStringWrapper(this.cofactor) });
        return new DerSequence(itemList);
    }
}
