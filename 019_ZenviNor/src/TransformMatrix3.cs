/// <summary>
/// Holds a 3x3 double matrix that is set to identity on construction. GetMatrix returns the live
/// array, so callers edit it in place. ResetToIdentity rewrites all nine entries, with ones on the
/// diagonal and zeros elsewhere.
/// </summary>
internal class TransformMatrix3 
{
    private double[,] matrix;

    public TransformMatrix3()
    {
        SetMatrix(new double[3, 3]);
        ResetToIdentity();
    }

    public double[,] GetMatrix()
    {
        return this.matrix;
    }

    protected void SetMatrix(double[,] value)
    {
        this.matrix = value;
    }

    public void ResetToIdentity()
    {
        this.GetMatrix()[0, 0] = 1.0;
        this.GetMatrix()[1, 1] = 1.0;
        this.GetMatrix()[2, 2] = 1.0;
        this.GetMatrix()[0, 1] = 0.0;
        this.GetMatrix()[0, 2] = 0.0;
        this.GetMatrix()[1, 0] = 0.0;
        this.GetMatrix()[1, 2] = 0.0;
        this.GetMatrix()[2, 0] = 0.0;
        this.GetMatrix()[2, 1] = 0.0;
    }
}
