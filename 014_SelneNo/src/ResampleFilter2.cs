/*
 * Base for resampling kernels. Subclasses implement Apply to evaluate the kernel for one double
 * input and set their radius through the protected SetRadius. Create maps each of six ResizeType
 * values to a newly constructed kernel on every call.
 */
using System;
using SelneNo;

internal abstract class ResampleFilter2
{
    #region Fields

    private double radius;

    #endregion

    #region Methods

    public abstract double Apply(double p0);

    public double GetRadius()
    {
        return radius;
    }

    protected void SetRadius(double value)
    {
        radius = value;
    }

    public static ResampleFilter2 Create(ResizeType resizeType)
    {
        ResampleFilter2 filter = null;
        switch (resizeType)
        {
            case ResizeType.CatmullRom:
                filter = new CatmullRomFilter();
                return filter;
            case ResizeType.CubicConvolution:
                filter = new CubicWeightKernel();
                return filter;
            case ResizeType.CubicBSpline:
                filter = new CubicBSplineKernel();
                return filter;
            case ResizeType.Mitchell:
                filter = new CubicFilter();
                return filter;
            case ResizeType.SinC:
                filter = new WindowedSincFilter();
                return filter;
            case ResizeType.Bell:
                filter = new BellFilter();
                return filter;
        }

        // Any other ResizeType value, including an integer cast outside the enum, throws
        // ArgumentOutOfRangeException whose message starts with that value's ToString text.
        throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312820377), resizeType.ToString() + StringDecoder.DecodeString(312820396));
    }

    #endregion
}
