/// <summary>
/// Holds a 3 by 3 sharpen kernel with radius 1 and divisor 4.
/// </summary>
internal sealed class SharpenKernel
{
    public readonly double[] Kernel;
    public readonly double Divisor;
    public readonly int Size;
    public readonly int Radius;

    public SharpenKernel()
    {
        // Convolution matrix for sharpen
        Kernel = new double[] { 0, -1, 0, -1, 8, -1, 0, -1, 0 };
        // The kernel entries sum to 4, so dividing by 4 keeps a flat area unchanged: 8v minus 4v,
        // divided by 4, equals v.
        Divisor = 4;
        Size = 3;
        Radius = 1;
    }
}
