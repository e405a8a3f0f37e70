/// <summary>
/// BuildKernel passes GMiFd(), ZMiFd() and the current scale to JM.d, so a scale set after
/// construction affects later builds.
/// </summary>
internal sealed class ScaledKernel : js
{
    private double scale;

    public ScaledKernel(int size, double spread, double scale)
        : base(size, spread)
    {
        this.Scale(scale);
    }

    public double Scale()
    {
        return this.scale;
    }

    public void Scale(double value)
    {
        this.scale = value;
    }

    public override ColorEntry[,] BuildKernel()
    {
        return JM.d(GMiFd(), ZMiFd(), this.Scale());
    }
}
