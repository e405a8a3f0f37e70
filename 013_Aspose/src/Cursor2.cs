/*
 * Holds a subsampling descriptor and an integer value, both set once by the constructor and never
 * changed.
 */
using System;

internal sealed class Cursor2 : IByteTransform
{
    private readonly SubsamplingInfo subsampling;
    private readonly Int32 value;

    public Cursor2(SubsamplingInfo subsampling, Int32 value)
    {
        this.subsampling = subsampling;
        this.value = value;
    }
}
