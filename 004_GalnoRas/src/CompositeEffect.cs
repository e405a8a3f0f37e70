/// <summary>
/// Pairs an object identifier with an optional second ASN.1 value, read from or written to a
/// sequence. The identifier comes first, and the second value, when present, sits inside a tagged
/// object.
/// </summary>
internal sealed class CompositeEffect : AsnEncodable
{
    private readonly ObjectIdentifier primary;
    private readonly AsnEncodable secondary;

    private CompositeEffect(EncodableSequence sequence)
    {
        this.primary = (ObjectIdentifier)sequence[0];
        // A one-element sequence leaves secondary null, and GetContent then omits it.
        if (sequence.GetCount() <= 1)
            return;
        this.secondary = ((Asn1TaggedObject)sequence[1]).GetBaseObject();
    } // .ctor

    public CompositeEffect(ObjectIdentifier primary, AsnEncodable secondary)
    {
        this.primary = primary;
        this.secondary = secondary;
    } // .ctor

    public static CompositeEffect Create(object obj)
    {
        if (obj is CompositeEffect)
            return (CompositeEffect)obj;
        if (obj is EncodableSequence)
            return new CompositeEffect((EncodableSequence)obj);
        // Only an existing instance, returned as is, or a sequence is accepted.
        throw new System.ArgumentException("Unknown object in factory: " + obj.GetType().FullName, nameof(obj));
    }

    public ObjectIdentifier GetPrimary() => primary;

    public AsnEncodable GetSecondary() => secondary;

    public override PdfObject GetContent()
    {
        ItemList items = new ItemList(new AsnEncodable[] { this.primary });
        // Before being added, the secondary value is wrapped in a ListSerializer built with 0, in
        // place of the tagged object that the parsing constructor unwraps.
        if (secondary != null)
            items.AddRange(new AsnEncodable[] { new ListSerializer(0, this.secondary) });
        return new BerSequence(items);
    }
}
