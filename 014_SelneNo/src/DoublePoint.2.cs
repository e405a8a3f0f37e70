/// <summary>
/// Point holding two doubles that are set once by the constructor and read through GetX and GetY.
/// </summary>
internal sealed class DoublePoint : PointBase {
    private double x;
    private double y;
    public DoublePoint(double a, double b) {
        x = a;
        y = b;
    }
    public double GetX() {
        return x;
    }
    public double GetY() {
        return y;
    }
}
