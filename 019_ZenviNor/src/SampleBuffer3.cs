/*
 * Styled element tagged by the byte of '/' that carries a float sample array and a sample count
 * through plain accessors.
 */
using System;

internal sealed class SampleBuffer3: StyledElement
{
    private float[] samples;
    private int sampleCount;
    internal float[] GetSamples()
    {
        return this.samples;
    }

    internal void SetSamples(float[] value)
    {
        this.samples = value;
    }

    internal int GetSampleCount()
    {
        return this.sampleCount;
    }

    /// <summary>
    /// The count is stored on its own, and nothing ties it to the array's length.
    /// </summary>
    internal void SetSampleCount(int value)
    {
        this.sampleCount = value;
    }

    internal override byte GetKind()
    {
        return Convert.ToByte('/');
    }
}
