/// <summary>
/// Holds a float coefficient array and a scale as internal fields.
/// </summary>
internal sealed class FilterKernel : CodecFactoryBase
{
    internal float[] coefficients;
    internal float scale;
    public FilterKernel()
    {
    }
}
