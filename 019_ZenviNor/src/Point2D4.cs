/// <summary>
/// Mutable pair of double coordinates; Clone returns a separate object with the same X and Y.
/// </summary>
internal sealed class Point2D4 {
    public double X;
    public double Y;

    public Point2D4(double x, double y) {
        this.X = x;
        this.Y = y;
    }

    public Point2D4 Clone() {
        return new Point2D4(X, this.Y);
    }
}
