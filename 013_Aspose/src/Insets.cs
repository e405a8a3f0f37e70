/// <summary>
/// Insets structure
/// </summary>
internal struct Insets
{
    /// <summary>
    /// Edge distances are kept exactly as given, with no range or sign check. Each has a getter and
    /// a setter of the same name.
    /// </summary>
    private double left;
    private double top;
    private double right;
    private double bottom;

    /// <summary>
    /// this() zeroes every field first, so the struct is fully assigned before its setter methods
    /// run.
    /// </summary>
    public Insets(double left, double top, double right, double bottom) : this()
    {
        this.Left(left);
        this.Top(top);
        this.Right(right);
        this.Bottom(bottom);
    }

    public double Left()
    {
        return this.left;
    }

    public void Left(double value)
    {
        this.left = value;
    }

    public double Top()
    {
        return this.top;
    }

    public void Top(double value)
    {
        this.top = value;
    }

    public double Right()
    {
        return this.right;
    }

    public void Right(double value)
    {
        this.right = value;
    }

    public double Bottom()
    {
        return this.bottom;
    }

    public void Bottom(double value)
    {
        this.bottom = value;
    }
}
