/// <summary>
/// Stores six doubles: four coefficients (M11, M12, M21, M22) and two offsets (Dx, Dy), each with
/// its own getter and setter. Nothing here is validated or computed. ToArray and FromArray move the
/// same six values to and from an array in one fixed order, so a round trip keeps every value.
/// </summary>
internal sealed class AffineMatrix
{
    private double x1;
    private double x2;
    private double x3;
    private double x4;
    private double x5;
    private double x6;

    public AffineMatrix()
    {
    }

    /// <summary>
    /// order is X1, X2, X3, X4, X5, X6
    /// </summary>
    internal static readonly string[] MatrixComponentNames = new string[] { "X1", "X2", "X3", "X4", "X5", "X6" };

    public double M11()
    {
        return x1;
    }

    public void SetM11(double value)
    {
        x1 = value;
    }

    public double M12()
    {
        return x2;
    }

    public void SetM12(double value)
    {
        x2 = value;
    }

    public double M21()
    {
        return x3;
    }

    public void SetM21(double value)
    {
        x3 = value;
    }

    public double M22()
    {
        return x4;
    }

    public void SetM22(double value)
    {
        x4 = value;
    }

    public double Dx()
    {
        return x5;
    }

    public void SetDx(double value)
    {
        x5 = value;
    }

    public double Dy()
    {
        return x6;
    }

    public void SetDy(double value)
    {
        x6 = value;
    }

    /// <summary>
    /// Array order is M11, M12, M21, M22, Dx, Dy, which lines up with MatrixComponentNames X1 to
    /// X6.
    /// </summary>
    internal double[] ToArray()
    {
        return new double[] { M11(), M12(), M21(), M22(), Dx(), Dy() };
    }

    /// <summary>
    /// Reads indexes 0 to 5 with no length check. An array shorter than six throws
    /// IndexOutOfRangeException, and any elements past index 5 are ignored.
    /// </summary>
    internal void FromArray(double[] m)
    {
        SetM11(m[0]);
        SetM12(m[1]);
        SetM21(m[2]);
        SetM22(m[3]);
        SetDx(m[4]);
        SetDy(m[5]);
    }
}
