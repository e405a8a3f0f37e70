/// <summary>
/// Holds three x/y points plus a ShapeList tag. Copying, moving and transforming each act on all
/// three points at once, while the tag is only read and set through its accessors.
/// </summary>
internal sealed class CoordinatePair : ICloneablePath, System.ICloneable {
    private double x1;
    private double x2;
    private double x3;
    private double y1;
    private double y2;
    private double y3;
    private ShapeList tag;
    internal CoordinatePair(double x1, double y1, double x2, double y2, double x3, double y3) {
        this.x1 = x1;
        this.y1 = y1;
        this.x2 = x2;
        this.y2 = y2;
        this.x3 = x3;
        this.y3 = y3;
    }
    public double GetX1() { return x1; }
    internal void SetX1(double value) { x1 = value; }
    public double GetY1() { return y1; }
    internal void SetY1(double value) { y1 = value; }
    public double GetX2() { return x2; }
    internal void SetX2(double value) { x2 = value; }
    public double GetY2() { return y2; }
    internal void SetY2(double value) { y2 = value; }
    public double GetX3() { return x3; }
    internal void SetX3(double value) { x3 = value; }
    public double GetY3() { return y3; }
    internal void SetY3(double value) { y3 = value; }
    internal ShapeList GetTag() { return tag; }
    internal void SetTag(ShapeList value) { tag = value; }
    /// <summary>
    /// Both clone methods copy only the six coordinates and not the tag, so a clone starts with a
    /// null tag.
    /// </summary>
    public ICloneablePath Clone2() {
        return new CoordinatePair(x1, y1, x2, y2, x3, y3);
    }
    /// <summary>
    /// Adds the same offset to every point. For example, Move(2, -1) turns (1, 1) into (3, 0).
    /// </summary>
    public void Move(double dx, double dy) {
        x1 += dx;
        y1 += dy;
        x2 += dx;
        y2 += dy;
        x3 += dx;
        y3 += dy;
    }
    /// <summary>
    /// Each point is rewritten in place through the out parameters, and the tag is left untouched.
    /// </summary>
    public void Append(AffineTransform transform) {
        transform.TransformPoint(x1, y1, out x1, out y1);
        transform.TransformPoint(x2, y2, out x2, out y2);
        transform.TransformPoint(x3, y3, out x3, out y3);
    }
    public object Clone() {
        return new CoordinatePair(x1, y1, x2, y2, x3, y3);
    }
}
