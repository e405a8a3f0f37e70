/*
 * Base for resampling kernels: a subclass supplies Weight and sets its radius through SetRadius,
 * and callers read it with GetRadius. CreateFilter maps each listed ResizeType to a new kernel
 * instance and throws ArgumentOutOfRangeException for any other value.
 */
using Aspose.PSD;

internal abstract class ResizeFilter
{
	#region Fields
	
	/// <summary>
	/// Zero until a subclass calls SetRadius.
	/// </summary>
	private double radius;	// the radius of the kernel

	#endregion

	#region Constructors and Destructors.

	/// <summary>
	/// Initializes a new instance of the ResizeFilter class.
	/// </summary>
	protected ResizeFilter()
	{
	}

	#endregion


	#region Methods

	public abstract double Weight(double x);

	public double GetRadius()
	{
		return this.radius;
	}

	protected void SetRadius(double value)
	{
		this.radius = value;
	}

    #endregion


    /// <summary>
    /// Each call creates a new filter, so callers never share an instance.
    /// </summary>
    public static ResizeFilter CreateFilter(ResizeType resizeType)
    {
        ResizeFilter t = null;
        switch (resizeType)
        {
            case ResizeType.CatmullRom:
                t = new CubicBSplineKernel2();
                break;
            case ResizeType.CubicConvolution:
                t = new CubicBSplineKernel3();
                break;
            case ResizeType.CubicBSpline:
                t = new CubicBSplineFilter();
                break;
            case ResizeType.Mitchell:
                t = new CubicBSplineKernel();
                break;
            case ResizeType.SinC:
                t = new LanczosWindow();
                break;
            case ResizeType.Bell:
                t = new BellFilter();
                break;
            default:
                throw new System.ArgumentOutOfRangeException(StringTable.DecodeString(2109729626), resizeType.ToString() + StringTable.DecodeString(2109729601));
        }
        return t;
    }
}
