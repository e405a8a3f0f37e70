/*
 * Holds a float array of samples; the copy constructor shares the same array reference, not a
 * cloned array. Its kind code is the byte of 'L'.
 */
using System;

internal class SampleBuffer6 : StyledElement
{
    private float[] samples;

    internal SampleBuffer6(SampleBuffer6 other)
        : base(other)
    {
        this.SetSamples(other.GetSamples());
    }

    internal float[] GetSamples()
    {
        return this.samples;
    }

    internal void SetSamples(float[] samples)
    {
        this.samples = samples;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override BoundedDrawable2 CreateContext()
    {
        // The drawable gets a copy of this buffer, but both still point at one samples array.
        return new PointCloudDrawable(new SampleBuffer6(this));
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override byte GetKind()
    {
        return Convert.ToByte('L');
    }
}
