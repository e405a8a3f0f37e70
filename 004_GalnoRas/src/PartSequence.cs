/// <summary>
/// Holds a three- or four-element DER sequence: three required parts and an optional UTF-8 text.
/// GetInstance accepts an existing instance or an EncodableSequence and decodes it through the
/// private constructor. GetContent rebuilds the sequence, adding the fourth element only when it is
/// present, so a decoded sequence keeps its length on re-encoding.
/// </summary>
internal sealed class PartSequence : AsnEncodable {
    private readonly clg first;
    private readonly CssValueTerm second;
    private readonly DerOctets2 third;
    private readonly Utf8Text fourth;
    /// <summary>
    /// Expects at least three elements at indexes 0 to 2. A fourth is read only when the count is
    /// above 3, and any further elements are ignored.
    /// </summary>
    private PartSequence(EncodableSequence sequence) {
        first = clg.aeil((object)sequence[0]);
        second = CssValueTerm.CreateFromObject((object)sequence[1]);
        third = DerOctets2.GetInstance((object)sequence[2]);
        if (sequence.GetCount() > 3) {
            fourth = Utf8Text.FromObject((object)sequence[3]);
        }
    }
    public PartSequence(clg first, CssValueTerm second, DerOctets2 third, Utf8Text fourth) {
        this.first = first;
        this.second = second;
        this.third = third;
        this.fourth = fourth;
    }
    public PartSequence(clg first, CssValueTerm second, DerOctets2 third) {
        this.first = first;
        this.second = second;
        this.third = third;
        this.fourth = null;
    }
    /// <summary>
    /// Null is returned as null and an existing PartSequence is returned as is. Any other type that
    /// is not an EncodableSequence throws ArgumentException naming the type.
    /// </summary>
    public static PartSequence GetInstance(object obj) {
        if (obj == null || obj is PartSequence) {
            return (PartSequence)obj;
        }
        if (obj is EncodableSequence) {
            return new PartSequence(EncodableSequence.FromObject(obj));
        }
        throw new System.ArgumentException("unknown object in GetInstance: " + obj.GetType().FullName, "obj");
    }
    public clg GetFirst() {
        return this.first;
    }
    public CssValueTerm GetSecond() {
        return this.second;
    }
    public DerOctets2 GetThird() {
        return this.third;
    }
    public Utf8Text GetFourth() {
        return this.fourth;
    }
    /// <summary>
    /// Always emits first, second and third in that order. The fourth element is appended only when
    /// it is non-null, so the three-argument constructor yields a three-element DerSequence.
    /// </summary>
    public override PdfObject GetContent() {
        AsnEncodable[] items = new AsnEncodable[3];
        items[0] = first;
        items[1] = second;
        items[2] = third;
        ItemList list = new ItemList(items);
        if (fourth != null) {
            AsnEncodable[] extra = new AsnEncodable[1];
            extra[0] = fourth;
            list.AddRange(extra);
        }
        return new DerSequence(list);
    }
}
