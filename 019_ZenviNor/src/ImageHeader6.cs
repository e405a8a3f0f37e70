/// <summary>
/// Holds twelve header values, each behind a plain getter and setter: one typed by
/// HeaderDescriptor, one by HeaderLayout, and the rest as 16-bit integers. Equality and hashing are
/// by value over all twelve fields, so any two instances with the same values compare equal and
/// hash alike.
/// </summary>
internal sealed class ImageHeader6 : RecordBase7
{
    private ushort identifier;
    private HeaderDescriptor descriptor;
    private HeaderLayout layout;
    private ushort count;
    private ushort step;
    private ushort rowOffset;
    private ushort columnOffset;
    private ushort stride;
    private short originX;
    private short originY;
    private short spacingX;
    private short spacingY;

    internal ushort GetIdentifier() => this.identifier;

    internal void SetIdentifier(ushort value) => this.identifier = value;

    internal HeaderDescriptor GetDescriptor() => this.descriptor;

    internal void SetDescriptor(HeaderDescriptor value) => this.descriptor = value;

    internal HeaderLayout GetLayout() => this.layout;

    internal void SetLayout(HeaderLayout value) => this.layout = value;

    internal ushort GetCount() => this.count;

    internal void SetCount(ushort value) => this.count = value;

    internal ushort GetStep() => this.step;

    internal void SetStep(ushort value) => this.step = value;

    internal ushort GetRowOffset() => this.rowOffset;

    internal void SetRowOffset(ushort value) => this.rowOffset = value;

    internal ushort GetColumnOffset() => this.columnOffset;

    internal void SetColumnOffset(ushort value) => this.columnOffset = value;

    internal ushort GetStride() => this.stride;

    internal void SetStride(ushort value) => this.stride = value;

    internal short GetOriginX() => this.originX;

    internal void SetOriginX(short value) => this.originX = value;

    internal short GetOriginY() => this.originY;

    internal void SetOriginY(short value) => this.originY = value;

    internal short GetSpacingX() => this.spacingX;

    internal void SetSpacingX(short value) => this.spacingX = value;

    internal short GetSpacingY() => this.spacingY;

    internal void SetSpacingY(short value) => this.spacingY = value;

    /// <summary>
    /// Compares every field, the two typed ones through == and an integer cast. A field added to
    /// the class must be added here and in GetHashCode, or equal headers will compare or hash
    /// differently.
    /// </summary>
    protected bool ContentEquals(ImageHeader6 other) => (int) this.identifier == (int) other.identifier && this.descriptor == other.descriptor && (int) this.layout == (int) other.layout && (int) this.count == (int) other.count && (int) this.step == (int) other.step && (int) this.rowOffset == (int) other.rowOffset && (int) this.columnOffset == (int) other.columnOffset && (int) this.stride == (int) other.stride && (int) this.originX == (int) other.originX && (int) this.originY == (int) other.originY && (int) this.spacingX == (int) other.spacingX && (int) this.spacingY == (int) other.spacingY;

    public override bool Equals(object obj)
    {
        if (obj == null)
            return false;
        if (this == obj)
            return true;
        // Requires the exact runtime type before comparing fields; a reference to the same
        // instance returns true at once.
        return !(obj.GetType() != this.GetType()) && this.ContentEquals((ImageHeader6) obj);
    }

    /// <summary>
    /// Folds the fields in declaration order: the running value is multiplied by 397 and XOR-ed
    /// with the next field's hash. In an unchecked context the products wrap on overflow, and with
    /// every field zero the result is 0.
    /// </summary>
    public override int GetHashCode() => (((((((((((int) this.identifier.GetHashCode() * 397 ^ (int) this.descriptor) * 397 ^ (int) this.layout) * 397 ^ (int) this.count.GetHashCode()) * 397 ^ (int) this.step.GetHashCode()) * 397 ^ (int) this.rowOffset.GetHashCode()) * 397 ^ (int) this.columnOffset.GetHashCode()) * 397 ^ (int) this.stride.GetHashCode()) * 397 ^ (int) this.originX.GetHashCode()) * 397 ^ (int) this.originY.GetHashCode()) * 397 ^ (int) this.spacingX.GetHashCode()) * 397 ^ (int) this.spacingY.GetHashCode();
}
