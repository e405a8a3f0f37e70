/*
 * Defines the abstract base for resampling kernels, whose Weight returns a filter weight for a
 * distance. Create picks a concrete subclass from an ImageTransform value, and subclasses may
 * store a single number through the protected SetValue.
 */
using System;

internal abstract class Kernel
{
	private double value;

	public double GetValue()
	{
		return value;
	}

	protected void SetValue(double newValue)
	{
		value = newValue;
	}

	public static Kernel Create(ImageTransform transform)
	{
		Kernel result = null;
		// Each listed enum member maps to exactly the subclass written in its case, and a new
		// member needs its own case here.
		switch (transform)
		{
		case ImageTransform.CatmullRom:
			result = new CubicBSplineKernel();
			break;
		case ImageTransform.CubicConvolution:
			result = new CubicKernel2();
			break;
		case ImageTransform.CubicBSpline:
			result = new CubicKernelFilter();
			break;
		case ImageTransform.Mitchell:
			result = new CubicKernel();
			break;
		case ImageTransform.SinC:
			result = new SincKernel();
			break;
		case ImageTransform.Bell:
			result = new QuadraticKernel();
			break;
		default:
			// Any value without a case throws, with a message built from the transform's name.
			throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923739510), transform.ToString() + ResourceStrings2.GetString(-923739489));
		}
		return result;
	}

	public abstract double Weight(double distance);
}
