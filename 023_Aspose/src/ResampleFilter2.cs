/*
 * Base for resampling kernels. Each subclass implements Evaluate and stores its support value
 * through SetSupport, which stays 0 until it does. Create maps six ResampleFilter values to new
 * kernel instances and throws ArgumentOutOfRangeException for any other value.
 */
using System;

internal abstract class ResampleFilter2
{
	private double support;

	public abstract double Evaluate(double x);

	public double GetSupport()
	{
		return support;
	}

	protected void SetSupport(double value)
	{
		support = value;
	}

	public static ResampleFilter2 Create(ResampleFilter filter)
	{
		return filter switch
		{
			ResampleFilter.CatmullRom => new CubicFilter2(), 
			ResampleFilter.CubicConvolution => new CubicKernel(), 
			ResampleFilter.CubicBSpline => new CubicSplineKernel(), 
			ResampleFilter.Mitchell => new BicubicKernel(), 
			ResampleFilter.SinC => new qU(), 
			ResampleFilter.Bell => new kU(), 
			_ => throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405837879), filter.ToString() + ResourceStrings.GetString(-1405837860)), 
		};
	}
}
