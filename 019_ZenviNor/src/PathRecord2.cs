/// <summary>
/// Holds a styled record made of a header box, a graphics mode, width, height, flag bits and a
/// text-record array, with setters that store values as given. Equality needs the exact same
/// runtime type and the base IsSameAs test. It then compares the headers with object.Equals, so two
/// null headers match, format and flags exactly, width and height with float Equals, and the items
/// through TextLayout2.ArraysEqual. GetHashCode feeds the base hash and each of those fields
/// through the multiply-by-397 pattern.
/// </summary>
internal sealed class PathRecord2 : StyleBase2 {
    private GridBox header;
    private GraphicsMode format;
    private float width;
    private float height;
    private uint flags;
    private TextRecord2[] items;

    public GridBox GetHeader() {
        return this.header;
    }

    public void SetHeader(GridBox value) {
        this.header = value;
    }

    public GraphicsMode GetFormat() {
        return this.format;
    }

    public void SetFormat(GraphicsMode value) {
        this.format = value;
    }

    public float GetWidth() {
        return this.width;
    }

    public void SetWidth(float value) {
        this.width = value;
    }

    public float GetHeight() {
        return this.height;
    }

    public void SetHeight(float value) {
        this.height = value;
    }

    public uint GetFlags() {
        return this.flags;
    }

    public void SetFlags(uint value) {
        this.flags = value;
    }

    public TextRecord2[] GetItems() {
        return this.items;
    }

    /// <summary>
    /// Only the array reference is kept, so later writes to the caller's array change this record's
    /// content and hash.
    /// </summary>
    public void SetItems(TextRecord2[] value) {
        this.items = value;
    }

    protected bool IsContentEqual(PathRecord2 pathRecord) {
        if (base.IsSameAs(pathRecord)) {
            if (!object.Equals(this.header, pathRecord.header)) {
                return false;
            }
            // Unlike ==, float Equals treats NaN as equal to NaN, so two records whose widths are
            // both NaN can still compare equal.
            if (format == pathRecord.format && width.Equals(pathRecord.width) && height.Equals(pathRecord.height) && flags == pathRecord.flags
                && TextLayout2.ArraysEqual<TextRecord2>(this.items, pathRecord.items)) {
                return true;
            }
        }
        return false;
    }

    public override bool Equals(object obj) {
        if (obj == null) {
            return false;
        }
        if (((object)this) == obj) {
            return true;
        }
        if (obj.GetType() != GetType()) {
            return false;
        }
        return IsContentEqual((PathRecord2)obj);
    }

    public override int GetHashCode() {
        int num = base.GetHashCode() * 397;
        num = (num ^ ((this.header != null) ? (header.GetHashCode()) : 0)) * 397;
        num = (num ^ (int)format) * 397;
        num = (num ^ width.GetHashCode()) * 397;
        num = (num ^ height.GetHashCode()) * 397;
        num = (num ^ (int)flags) * 397;
        // The items array adds a hash of its elements, matching how equality compares them.
        num = (num ^ ArrayHelper.GetArrayHashCode(this.items));
        return num;
    }
}
