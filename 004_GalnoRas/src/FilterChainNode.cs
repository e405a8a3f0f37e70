/// <summary>
/// An ASN.1 sequence node with these elements in order: an optional source tagged 0, a mode
/// algorithm, a generalized time, a range sequence, and an optional extension tagged 1. Create and
/// FromSource parse a sequence through the private constructor. When the first element is not a
/// suitable tagged object, the source falls back to a shared default. GetContent re-encodes the
/// node as DER. It omits the source when it equals the default and was not read explicitly, so a
/// parsed sequence keeps its shape.
/// </summary>
internal sealed class FilterChainNode : AsnEncodable
{
    /// <summary>
    /// Set only by the sequence constructor, so a source read from input is written back even when
    /// it equals the default; the public constructor leaves it false.
    /// </summary>
    private readonly bool _hasExplicitSource;

    private readonly OctetStringWrapper _source;

    private readonly AlgorithmIdentifier _mode;

    private readonly Asn1GeneralizedTime _target;

    private readonly EncodableSequence _range;

    private readonly Asn1Extension _extra;

    public FilterChainNode(OctetStringWrapper source, AlgorithmIdentifier mode, Asn1GeneralizedTime target, EncodableSequence range, Asn1Extension extra)
    {
        _source = source;
        _mode = mode;
        _target = target;
        _range = range;
        _extra = extra;
    }

    private FilterChainNode(EncodableSequence sequence)
    {
        int num = 0;
        AsnEncodable first = sequence[0];
        if (first is Asn1TaggedObject)
        {
            Asn1TaggedObject tagged = (Asn1TaggedObject)first;
            // Only a tagged object whose Size() is 0 counts as the source. Any other first element
            // leaves the index at 0, so that element is read as the mode.
            if (tagged.Size() == 0)
            {
                _hasExplicitSource = true;
                _source = OctetStringWrapper.GetInstance(tagged, true);
                num++;
            }
            else
            {
                _source = DefaultSource;
            }
        }
        else
        {
            _source = DefaultSource;
        }

        _mode = AlgorithmIdentifier.Wrap(sequence[num++]);
        // The time and range elements are cast directly, so an element of another type throws
        // InvalidCastException.
        _target = (Asn1GeneralizedTime)sequence[num++];
        _range = (EncodableSequence)sequence[num++];
        // At most one element after the range is read, as the tagged extension; any further
        // elements are ignored.
        if (sequence.GetCount() > num)
        {
            _extra = Asn1Extension.anpr((Asn1TaggedObject)sequence[num], true);
        }
    }

    /// <summary>
    /// Serves both as the fallback source and as the reference value GetContent compares against.
    /// </summary>
    private static readonly OctetStringWrapper DefaultSource = new OctetStringWrapper(0);

    public static FilterChainNode FromSource(Asn1TaggedObject tagged, bool explicitly)
    {
        return Create(EncodableSequence.FromParser(tagged, explicitly));
    }

    /// <summary>
    /// Null is returned as null and an existing node is returned unchanged. Any type other than
    /// EncodableSequence throws an ArgumentException carrying the type name.
    /// </summary>
    public static FilterChainNode Create(object obj)
    {
        if (obj == null || obj is FilterChainNode)
        {
            return (FilterChainNode)obj;
        }

        if (obj is EncodableSequence)
        {
            return new FilterChainNode((EncodableSequence)obj);
        }

        throw new System.ArgumentException("unknown object in factory: " + obj.GetType().Name, "obj");
    }

    public OctetStringWrapper GetSource()
    {
        return _source;
    }

    public AlgorithmIdentifier GetMode()
    {
        return _mode;
    }

    public Asn1GeneralizedTime GetTarget()
    {
        return _target;
    }

    public EncodableSequence GetRange()
    {
        return _range;
    }

    public Asn1Extension GetExtra()
    {
        return _extra;
    }

    public override PdfObject GetContent()
    {
        ItemList items = new ItemList(new AsnEncodable[0]);
        // Example: a node parsed without a source holds DefaultSource with the explicit flag
        // false, so the output again has no source element.
        if (_hasExplicitSource || !_source.Equals(DefaultSource))
        {
            items.AddRange(new AsnEncodable[1] { new ByteValueEntry(true, 0, _source) });
        }

        items.AddRange(new AsnEncodable[3] { _mode, _target, _range });
        if (_extra != null)
        {
            items.AddRange(new AsnEncodable[1] { new ByteValueEntry(true, 1, _extra) });
        }

        return new DerSequence(items);
    }
}
