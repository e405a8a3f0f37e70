/// <summary>
/// Stores a record of thirteen fields: two GridBox areas, a MetafileSignature value, several
/// unsigned numeric settings and origin and extent sizes, each read and written through get/set
/// pairs that do no validation. GetBounds is the one computed member: it normalizes the footer box,
/// scales its position and size by the origin-to-extent ratio divided by 100, and rounds the result
/// to an IntRectangle. Equals, EqualsPage and GetHashCode cover the same fields, so two records
/// match only when every stored value matches.
/// </summary>
internal class PageSetup : RecordBase7 {
    private GridBox header;
    private GridBox footer;
    private MetafileSignature signature;
    private uint scale;
    private uint dpi;
    private uint offset;
    private ushort flags;
    private ushort level;
    private uint left;
    private uint right;
    private uint top;
    private PairSize origin;
    private PairSize extent;

    /// <summary>
    /// Scale starts at 65536 and every other numeric field at zero; header, footer, origin and
    /// extent get new objects, so their getters return non-null values until a setter is passed
    /// null.
    /// </summary>
    internal PageSetup() {
        scale = 65536u;
        header = new GridBox();
        footer = new GridBox();
        signature = default(MetafileSignature);
        origin = new PairSize();
        extent = new PairSize();
    }

    public GridBox GetHeader() {
        return header;
    }

    public void SetHeader(GridBox value) {
        header = value;
    }

    public GridBox GetFooter() {
        return footer;
    }

    public void SetFooter(GridBox value) {
        footer = value;
    }

    /// <summary>
    /// These accessors read and write the signature field, the one HasSignature tests.
    /// </summary>
    public MetafileSignature GetOrientation() {
        return signature;
    }

    public void SetOrientation(MetafileSignature value) {
        signature = value;
    }

    internal uint GetScale() {
        return scale;
    }

    internal void SetScale(uint value) {
        scale = value;
    }

    internal uint GetDpi() {
        return dpi;
    }

    internal void SetDpi(uint value) {
        dpi = value;
    }

    internal uint GetOffset() {
        return offset;
    }

    internal void SetOffset(uint value) {
        offset = value;
    }

    public ushort GetFlags() {
        return flags;
    }

    public void SetFlags(ushort value) {
        flags = value;
    }

    internal ushort GetLevel() {
        return level;
    }

    internal void SetLevel(ushort value) {
        level = value;
    }

    public uint GetLeft() {
        return left;
    }

    public void SetLeft(uint value) {
        left = value;
    }

    public uint GetRight() {
        return right;
    }

    public void SetRight(uint value) {
        right = value;
    }

    public uint GetTop() {
        return top;
    }

    public void SetTop(uint value) {
        top = value;
    }

    public PairSize GetOrigin() {
        return origin;
    }

    public void SetOrigin(PairSize value) {
        origin = value;
    }

    public PairSize GetExtent() {
        return extent;
    }

    public void SetExtent(PairSize value) {
        extent = value;
    }

    public bool HasSignature() {
        if (signature != MetafileSignature.ENHMETA_SIGNATURE) {
            return false;
        }
        return true;
    }

    public IntRectangle GetBounds() {
        float boundsTop;
        float boundsBottom;
        float boundsRight;
        // The footer corners may be stored in either order, so Min and Max rebuild a rectangle
        // whose X and Y are the smaller edges and whose width and height are non-negative.
        IntRectangle box = GetFooter().ToRectangle();
        IntRectangle imageBounds = IntRectangle.FromEdges(
            System.Math.Min(box.GetX(), box.GetRight()),
            System.Math.Min(box.GetY(), box.GetBottom()),
            System.Math.Max(box.GetX(), box.GetRight()),
            System.Math.Max(box.GetY(), box.GetBottom())
        );
        // Each value is multiplied by the origin and divided by the extent times 100, using
        // heights for vertical values and widths for horizontal ones; origin width 1000, extent
        // width 10 and X 50 give 1000 * 50 / 1000 = 50.
        boundsTop = ScaleCoordinate((int)origin.GetHeight(), (int)GetExtent().GetHeight(), (int)imageBounds.GetY());
        float boundsLeft = ScaleCoordinate((int)origin.GetWidth(), (int)GetExtent().GetWidth(), (int)imageBounds.GetX());
        boundsBottom = ScaleCoordinate((int)origin.GetHeight(), (int)GetExtent().GetHeight(), (int)imageBounds.GetHeight());
        boundsRight = ScaleCoordinate((int)origin.GetWidth(), (int)GetExtent().GetWidth(), (int)imageBounds.GetWidth());
        // This FloatRect constructor takes position and size, so the last two arguments are the
        // scaled width and height, each widened by 1 before CreateRounded turns the float
        // rectangle into integers.
        return IntRectangle.CreateRounded(new FloatRect(boundsLeft, boundsTop, boundsRight + 1f, boundsBottom + 1f));
    }

    /// <summary>
    /// The arithmetic is in float, so a zero denominator gives infinity or NaN instead of throwing.
    /// </summary>
    private static float ScaleCoordinate(int numerator, int denominator, int coordinate) {
        return (((float)numerator) * coordinate) / (denominator * 100f);
    }

    public override string ToString() {
        // The format receives the fields in declaration order as {0} to {12}; a placeholder index
        // above 12 makes string.Format throw FormatException.
        string format = ResourceStrings2.GetString(-923735666);
        object[] args = new object[13];
        args[0] = header;
        args[1] = footer;
        args[2] = signature;
        args[3] = scale;
        args[4] = dpi;
        args[5] = offset;
        args[6] = flags;
        args[7] = level;
        args[8] = left;
        args[9] = right;
        args[10] = top;
        args[11] = origin;
        args[12] = extent;
        string result = string.Format(format, args);
        return result;
    }

    /// <summary>
    /// object.Equals treats two null boxes or sizes as equal and null against non-null as
    /// different; other must be non-null, which Equals checks first.
    /// </summary>
    protected bool EqualsPage(PageSetup other) {
        if (!object.Equals(header, other.header)) {
            return false;
        }
        if (!object.Equals(footer, other.footer)) {
            return false;
        }

        return
            signature == other.signature &&
            scale == other.scale &&
            dpi == other.dpi &&
            offset == other.offset &&
            flags == other.flags &&
            level == other.level &&
            left == other.left &&
            right == other.right &&
            top == other.top &&
            object.Equals(origin, other.origin) &&
            object.Equals(extent, other.extent);
    }

    public override bool Equals(object obj) {
        if (obj == null) {
            return false;
        }
        if (this == obj) {
            return true;
        }
        // Only the exact runtime type matches, so a PageSetup never equals an instance of a
        // derived class even when every field matches.
        if (obj.GetType() != GetType()) {
            return false;
        }

        return EqualsPage((PageSetup)obj);
    }

    public override int GetHashCode() {
        // Folds in the same fields as EqualsPage by multiplying by 397 and XOR-ing each one, with
        // null references adding 0, so equal records hash equally as long as the component types
        // keep their Equals and GetHashCode consistent.
        int hash = this.header == null ? 0 : this.header.GetHashCode();
        hash *= 397;
        hash ^= this.footer == null ? 0 : this.footer.GetHashCode();
        hash *= 397;
        hash ^= (int)this.signature;
        hash *= 397;
        hash ^= (int)this.scale;
        hash *= 397;
        hash ^= (int)this.dpi;
        hash *= 397;
        hash ^= (int)this.offset;
        hash *= 397;
        hash ^= this.flags.GetHashCode();
        hash *= 397;
        hash ^= this.level.GetHashCode();
        hash *= 397;
        hash ^= (int)this.left;
        hash *= 397;
        hash ^= (int)this.right;
        hash *= 397;
        hash ^= (int)this.top;
        hash *= 397;
        hash ^= (this.origin != null ? this.origin.GetHashCode() : 0);
        hash *= 397;
        hash ^= (this.extent != null ? this.extent.GetHashCode() : 0);
        return hash;
    }
}
