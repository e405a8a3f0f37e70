/// <summary>
/// Mutable point with double coordinates that can be shifted or mapped through an AffineMatrix, and
/// that remembers an owning ItemCollection6. Duplicate and Clone copy only the coordinates, so
/// copies have no owner.
/// </summary>
internal sealed class Point2D2 : IGeometry, System.ICloneable {
    private double x;

    private double y;

    private ItemCollection6 owner;

    public Point2D2(double x, double y) {
        this.x = x;
        this.y = y;
    }

    public double GetX() {
        return x;
    }

    public void SetX(double value) {
        x = value;
    }

    public double GetY() {
        return y;
    }

    public void SetY(double value) {
        y = value;
    }

    internal ItemCollection6 GetOwner() {
        return owner;
    }

    internal void SetOwner(ItemCollection6 value) {
        owner = value;
    }

    public IGeometry Duplicate() {
        return new Point2D2(x, y);
    }

    public void Translate(double dx, double dy) {
        x += dx;
        y += dy;
    }

    public void ApplyTransform(AffineMatrix matrix) {
        // The matrix writes its results back into x and y through the out arguments.
        matrix.TransformPoint(x, y, out x, out y);
    }

    public object Clone() {
        return new Point2D2(x, y);
    }
}
