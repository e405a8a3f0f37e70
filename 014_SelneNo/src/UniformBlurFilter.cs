/// <summary>
/// Filter with a uniform 5x5 kernel.
/// </summary>
internal sealed class UniformBlurFilter : RectangularKernelFilter
{ 
    /// <summary>
    /// Constructor of 5x5 filter 
    /// </summary>
    public UniformBlurFilter()
        : base(5, 5, 41, 10)
    { 
    }

    /// <summary>
    /// Convolutional kernel of the filter.
    /// </summary>
    public override int[,] Kernel 
    {
        get
        {
            // Every weight is one, so each output pixel takes equal shares of the 25 pixels in its
            // 5x5 neighbourhood. A new array is returned on each call.
            return new int[ 5, 5]
            {
{1,1,1,1,1}, 
{1,1,1,1,1}, 
{1,1,1,1,1}, 
{1,1,1,1,1},
{1,1,1,1,1}
};
        }
    }
}
