/// <summary>
/// Holds six double values fixed at construction and read through accessor methods A to F;
/// constructor arguments map in order to a, b, c, d, e, f, not in the order the fields are
/// declared.
/// </summary>
internal sealed class AffineTransform2 : ObjectItem
{
    private double a;
    private double c;
    private double e;
    private double b;
    private double d;
    private double f;

    public AffineTransform2(
      double x,
      double xPrime,
      double y,
      double yPrime,
      double rx,
      double rxPrime)
    {
        this.a = x;
        this.b = xPrime;
        this.c = y;
        this.d = yPrime;
        this.e = rx;
        this.f = rxPrime;
    }

    public double A() => this.a;
    public double B() => this.b;
    public double C() => this.c;
    public double D() => this.d;
    public double E() => this.e;
    public double F() => this.f;
}
