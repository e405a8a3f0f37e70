/// <summary>
/// A mutable pair of short coordinates built from an IntPoint. Each cast truncates out-of-range
/// values, so 40000 becomes -25536. Equality compares both coordinates, so X or Y must not change
/// while an instance is a hash key.
/// </summary>
internal sealed class ShortPoint2 : RecordBase2
{
    private short x;
    private short y;

    internal ShortPoint2(IntPoint a)
    {
        this.x = (short) a.GetX();
        this.y = (short) a.GetY();
    }

    public short GetX() => this.x;

    public void SetX(short a) => this.x = a;

    public short GetY() => this.y;

    public void SetY(short a) => this.y = a;

    public override string ToString() => string.Format(ResourceStrings2.GetString(-923733488), (object) this.x, (object) this.y);

    private bool IsEqual(ShortPoint2 a) => (int) this.x == (int) a.x && (int) this.y == (int) a.y;

    public override bool Equals(object a) => a != null && ((object) this == a || a is ShortPoint2 && this.IsEqual((ShortPoint2) a));

    /// <summary>
    /// x's hash is multiplied by 397 before the XOR, so swapped coordinates do not simply cancel
    /// into the same value.
    /// </summary>
    public override int GetHashCode() => (int) this.x.GetHashCode() * 397 ^ this.y.GetHashCode();

    public override Offset2D ToPointF() => new Offset2D((float) this.x, (float) this.y);

    internal override int GetKind() => 4;
}
