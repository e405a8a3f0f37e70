/// <summary>
/// Carries eight brush values with value equality, a hash consistent with that equality, a text
/// dump, and a byte size built from the source rectangle and the optional tertiary value.
/// </summary>
internal sealed class ImageState2 : BrushBase
{
    private BrushDataFlags key;
    private CmykColor3 secondary;
    private Composite2 tertiary;
    private FloatRect3 source;
    private int index;
    private int offset;
    private CmykColor3 extra;
    private WrapMode4 flags;

    public BrushDataFlags GetKey() => this.key;

    public void SetKey(BrushDataFlags value) => this.key = value;

    public CmykColor3 GetSecondary() => this.secondary;

    public void SetSecondary(CmykColor3 value) => this.secondary = value;

    public Composite2 GetTertiary() => this.tertiary;

    public void SetTertiary(Composite2 value) => this.tertiary = value;

    public FloatRect3 GetSource() => this.source;

    public void SetSource(FloatRect3 value) => this.source = value;

    internal int GetIndex() => this.index;

    internal void SetIndex(int value) => this.index = value;

    internal int GetOffset() => this.offset;

    internal void SetOffset(int value) => this.offset = value;

    public CmykColor3 GetExtra() => this.extra;

    public void SetExtra(CmykColor3 value) => this.extra = value;

    public WrapMode4 GetFlags() => this.flags;

    public void SetFlags(WrapMode4 value) => this.flags = value;

    /// <summary>
    /// Prints the eight fields in declaration order, each after its fixed label.
    /// </summary>
    public override string ToString() => string.Format("FontName : {0}, FullName: {1}, Path: {2}, Version: {3}, IsBold: {4}, IsItalic: {5}, Bounds: {6}, Diskspace {7}", (object)this.key, (object)this.secondary, (object)this.tertiary, (object)this.source, (object)this.index, (object)this.offset, (object)this.extra, (object)this.flags);

    /// <summary>
    /// Reference fields go through object.Equals, so two nulls match without a separate check; the
    /// remaining fields use ==.
    /// </summary>
    private bool FieldsEqual(ImageState2 other) => this.key == other.key && object.Equals((object)this.secondary, (object)other.secondary) && object.Equals((object)this.tertiary, (object)other.tertiary) && object.Equals((object)this.source, (object)other.source) && this.index == other.index && this.offset == other.offset && object.Equals((object)this.extra, (object)other.extra) && this.flags == other.flags;

    public override bool Equals(object obj)
    {
        if (obj == null)
            return false;
        if (this == obj)
            return true;
        return obj is ImageState2 other && this.FieldsEqual(other);
    }

    /// <summary>
    /// Uses the same 397 multiply-and-XOR fold; a null reference field adds 0, which keeps the hash
    /// consistent with FieldsEqual treating two nulls as equal.
    /// </summary>
    public override int GetHashCode() => ((((((((int) this.key * 397) ^ (this.secondary != null ? this.secondary.GetHashCode() : 0)) * 397 ^ (this.tertiary != null ? this.tertiary.GetHashCode() : 0)) * 397 ^ (this.source != null ? this.source.GetHashCode() : 0)) * 397 ^ this.index) * 397 ^ this.offset) * 397 ^ (this.extra != null ? this.extra.GetHashCode() : 0)) * 397 ^ (int) this.flags;

    internal override int GetSize()
    {
        // The size is a fixed 24 bytes plus the source's GetKind, so the source must be set or
        // this throws. With a source GetKind of 16 and no tertiary the size is 40; a tertiary
        // GetKind of 12 makes it 52.
        int num = 8 + this.source.GetKind() + 4 + 4 + 8;
        if (this.tertiary != null)
            num += this.tertiary.GetKind();
        return num;
    }
}
