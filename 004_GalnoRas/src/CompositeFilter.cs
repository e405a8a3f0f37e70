/// <summary>
/// Holds a record of six parts plus a small integer header, and converts it to and from an
/// encodable sequence. One constructor builds the record from its parts and derives the header. The
/// other reads a parsed sequence in a fixed order. FromObject chooses between passing a value
/// through, parsing it or rejecting it. GetContent writes the fields back in the same order the
/// sequence constructor reads them, so its output can be read back through FromObject.
/// </summary>
internal sealed class CompositeFilter : AsnEncodable
{
    private OctetStringWrapper header;
    private SignerIdentifier source;
    private CssValueTerm target;
    private Asn1Collection filter;
    private CssValueTerm fallback;
    private DerOctets2 options;
    private Asn1Collection extra;

    public CompositeFilter(SignerIdentifier source, CssValueTerm target, Asn1Collection filter, CssValueTerm fallback, DerOctets2 options, Asn1Collection extra)
    {
        // The header value follows the source: it is 3 when the source carries an issuer and
        // serial, and 1 otherwise.
        if (source.HasIssuerAndSerial())
        {
            header = new OctetStringWrapper(3);
        }
        else
        {
            header = new OctetStringWrapper(1);
        }
        this.source = source;
        this.target = target;
        this.filter = filter;
        this.fallback = fallback;
        this.options = options;
        this.extra = extra;
    }

    public CompositeFilter(EncodableSequence sequence)
    {
        // Elements are read by position: header, source, target, an optional tagged filter,
        // fallback, options, then an optional tagged extra. A valid sequence therefore holds five
        // to seven elements.
        System.Collections.IEnumerator e = sequence.GetEnumerator();
        e.MoveNext();
        header = (OctetStringWrapper)e.Current;
        e.MoveNext();
        source = SignerIdentifier.Parse(e.Current);
        e.MoveNext();
        target = CssValueTerm.CreateFromObject(e.Current);
        e.MoveNext();
        object current = e.Current;
        // Only the filter slot is tagged at this position. A tagged fourth element is the filter,
        // and the fallback follows it; an untagged one is the fallback itself.
        if (current is Asn1TaggedObject)
        {
            filter = Asn1Collection.GetInstance((Asn1TaggedObject)current, false);
            e.MoveNext();
            fallback = CssValueTerm.CreateFromObject(e.Current);
        }
        else
        {
            filter = null;
            fallback = CssValueTerm.CreateFromObject(current);
        }

        e.MoveNext();
        options = DerOctets2.GetInstance(e.Current);
        // Any element after options is taken as the tagged extra set. The false flag matches the
        // one GetContent passes when writing tag 1.
        if (e.MoveNext())
        {
            extra = Asn1Collection.GetInstance((Asn1TaggedObject)e.Current, false);
        }
        else
        {
            extra = null;
        }
    }

    public static CompositeFilter FromObject(object obj)
    {
        // Null and existing instances come back unchanged; any other type that is not a sequence
        // raises ArgumentException.
        if (obj == null || obj is CompositeFilter)
        {
            return (CompositeFilter)obj;
        }

        if (obj is EncodableSequence)
        {
            return new CompositeFilter((EncodableSequence)obj);
        }

        throw new System.ArgumentException("Unknown object in factory: " + obj.GetType().FullName, "obj");
    }

    public OctetStringWrapper GetHeader()
    {
        return header;
    }

    public SignerIdentifier GetSource()
    {
        return source;
    }

    public Asn1Collection GetFilter()
    {
        return filter;
    }

    public CssValueTerm GetTarget()
    {
        return target;
    }

    public DerOctets2 GetOptions()
    {
        return options;
    }

    public CssValueTerm GetFallback()
    {
        return fallback;
    }

    public Asn1Collection GetExtra()
    {
        return extra;
    }

    public override PdfObject GetContent()
    {
        AsnEncodable[] first = new AsnEncodable[3];
        first[0] = header;
        first[1] = source;
        first[2] = target;
        ItemList list = new ItemList(first);
        // Filter and extra are written only when set, under tags 0 and 1. With neither set, the
        // sequence holds five elements.
        if (filter != null)
        {
            AsnEncodable[] filterItems = new AsnEncodable[1];
            filterItems[0] = new ByteValueEntry(false, 0, (AsnEncodable)filter);
            list.AddRange(filterItems);
        }

        AsnEncodable[] middle = new AsnEncodable[2];
        middle[0] = fallback;
        middle[1] = options;
        list.AddRange(middle);
        if (extra != null)
        {
            AsnEncodable[] extraItems = new AsnEncodable[1];
            extraItems[0] = new ByteValueEntry(false, 1, (AsnEncodable)extra);
            list.AddRange(extraItems);
        }

        return new DerSequence(list);
    }
}
