/// <summary>
/// Holds a required trailing encodable and an optional leading one, and encodes them as a DER
/// sequence: either the trailing part alone, or the leading part wrapped in an ElementFactory3 with
/// true and 0, placed before the trailing part. The constructor throws ArgumentNullException for a
/// null trailing part. FromObject gives null for null and returns the same instance for an
/// ExpressionTerm. Otherwise it, like the two source factories, reads a sequence strictly or
/// loosely and uses it whole as the trailing part, leaving leading null.
/// </summary>
internal sealed class ExpressionTerm : Asn1Encodable
{
    private readonly EncodedSource leading;
    private readonly EncodedSource trailing;

    public ExpressionTerm(EncodedSource trailing) : this(null, trailing)
    {
    }

    public ExpressionTerm(EncodedSource leading, EncodedSource trailing)
    {
        this.leading = leading;
        this.trailing = trailing ?? throw new System.ArgumentNullException(StringTable.GetString(1245997408));
    }

    public static ExpressionTerm FromObject(object value)
    {
        if (value == null)
        {
            return null;
        }
        ExpressionTerm term = value as ExpressionTerm;
        if (term != null)
        {
            return term;
        }
        return new ExpressionTerm(Asn1Sequence.GetInstance(value));
    }

    public static ExpressionTerm FromSourceExact(Source2 source, bool explicitly)
    {
        return new ExpressionTerm(Asn1Sequence.GetInstance(source, explicitly));
    }

    public static ExpressionTerm FromSourceLoose(Source2 source, bool explicitly)
    {
        return new ExpressionTerm(Asn1Sequence.GetInstanceLoose(source, explicitly));
    }

    public EncodedSource GetLeading()
    {
        return leading;
    }

    public EncodedSource GetTrailing()
    {
        return trailing;
    }

    public override Asn1Object BuildTerm()
    {
        if (leading == null)
        {
            return new DerSequence((Asn1Encodable)trailing);
        }
        return new DerSequence(new ElementFactory3(true, 0, (Asn1Encodable)leading), (Asn1Encodable)trailing);
    }
}
