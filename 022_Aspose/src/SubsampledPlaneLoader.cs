/*
 * ShortPairRecord with horizontal and vertical subsampling fields and a value array. The
 * options-only constructor passes 3 and 1 as the pair.
 */
#pragma warning disable 108

internal sealed class SubsampledPlaneLoader : ShortPairRecord
{
    ushort horizontalSubsampling;
    ushort verticalSubsampling;

    ushort[] values;

    public SubsampledPlaneLoader(bqg options)
        : base(3, 1, options)
    {
    }

    public SubsampledPlaneLoader(ushort horizontal, ushort vertical, bqg options)
        : base(horizontal, vertical, options)
    {
    }
}

#pragma warning restore 108
