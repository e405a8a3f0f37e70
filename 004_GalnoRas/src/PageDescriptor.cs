/// <summary>
/// Holds seven encodable parts of a page description and converts between them and a DER sequence.
/// The parts come either straight from the first constructor or from an EncodableSequence read in a
/// fixed order: header, margins, content, an optional tagged background, footer, metadata, and an
/// optional tagged overlay. GetContent writes the parts back in that same order. It adds the two
/// optional collections only when they are present, so the element order matches what the sequence
/// constructor reads.
/// </summary>
internal sealed class PageDescriptor : AsnEncodable {
    private OctetStringWrapper header;
    private MarginSet margins;
    private CssValueTerm content;
    private Asn1Collection background;
    private CssValueTerm footer;
    private DerOctets2 metadata;
    private Asn1Collection overlay;
    public PageDescriptor(OctetStringWrapper header, MarginSet margins, CssValueTerm content, Asn1Collection background, CssValueTerm footer, DerOctets2 metadata, Asn1Collection overlay) {
        this.header = header;
        this.margins = margins;
        this.content = content;
        this.background = background;
        this.footer = footer;
        this.metadata = metadata;
        this.overlay = overlay;
    }
    /// <summary>
    /// Expects at least five elements, namely header, margins, content, footer and metadata, in
    /// that order. The first is cast directly and the others go through their factory methods.
    /// </summary>
    public PageDescriptor(EncodableSequence sequence) {
        System.Collections.IEnumerator e = sequence.GetEnumerator();
        e.MoveNext();
        header = (OctetStringWrapper)e.Current;
        e.MoveNext();
        margins = MarginSet.aeah(e.Current);
        e.MoveNext();
        content = CssValueTerm.CreateFromObject(e.Current);
        e.MoveNext();
        // The fourth element decides the layout. A tagged object is the background, and the footer
        // follows it; anything else is already the footer, and background stays null. Example:
        // header, margins, content, footer, metadata gives background null and overlay null.
        object next = e.Current;
        if (next is Asn1TaggedObject) {
            background = Asn1Collection.GetInstance((Asn1TaggedObject)next, false);
            e.MoveNext();
            footer = CssValueTerm.CreateFromObject(e.Current);
        } else {
            background = null;
            footer = CssValueTerm.CreateFromObject(next);
        }
        e.MoveNext();
        metadata = DerOctets2.GetInstance(e.Current);
        // Any element after metadata is read as the tagged overlay; without one, overlay stays
        // null.
        if (e.MoveNext()) {
            overlay = Asn1Collection.GetInstance((Asn1TaggedObject)e.Current, false);
            return;
        }
        overlay = null;
    }
    /// <summary>
    /// Returns an existing PageDescriptor unchanged and parses an EncodableSequence; any other type
    /// causes an ArgumentException that names the type.
    /// </summary>
    public static PageDescriptor FromObject(object obj) {
        if (obj is PageDescriptor) {
            return (PageDescriptor)obj;
        }
        if (obj is EncodableSequence) {
            return new PageDescriptor((EncodableSequence)obj);
        }
        throw new System.ArgumentException("Unknown object in factory: " + obj.GetType().FullName, "obj");
    }
    public OctetStringWrapper GetHeader() {
        return header;
    }
    public MarginSet GetMargins() {
        return margins;
    }
    public Asn1Collection GetBackground() {
        return background;
    }
    public CssValueTerm GetContent10() {
        return content;
    }
    public DerOctets2 GetMetadata() {
        return metadata;
    }
    public CssValueTerm GetFooter() {
        return footer;
    }
    public Asn1Collection GetOverlay() {
        return overlay;
    }
    public override PdfObject GetContent() {
        AsnEncodable[] a = new AsnEncodable[3];
        a[0] = header;
        a[1] = margins;
        a[2] = content;
        ItemList b = new ItemList(a);
        // Background and overlay are wrapped in ByteValueEntry with 0 and 1 respectively, so
        // footer and metadata stay between them as in the parsed order.
        if (background != null) {
            AsnEncodable[] c = new AsnEncodable[1];
            c[0] = new ByteValueEntry(false, 0, (AsnEncodable)background);
            b.AddRange(c);
        }
        AsnEncodable[] l = new AsnEncodable[2];
        l[0] = footer;
        l[1] = metadata;
        b.AddRange(l);
        if (overlay != null) {
            AsnEncodable[] s = new AsnEncodable[1];
            s[0] = new ByteValueEntry(false, 1, (AsnEncodable)overlay);
            b.AddRange(s);
        }
        return new DerSequence(b);
    }
}
