/// <summary>
/// A class exposing methods for transfering, converting and filling data with/by using
/// LUT (lock-up tables).
/// </summary>
internal sealed class CachedByteBlock : RegionProcessor2, IBufferEncoder
{
    private readonly IBufferEncoder outputDataStream;
    private readonly ComponentList outputParameters;

    #region Constructors

    /// <summary>Initializing class.</summary>
    /// <param name="sourceImage">Image source data.</param>
    /// <param name="portion">Bound in pixels.</param>
    /// <param name="outputStream">Output stream with coors.</param>
    /// <param name="outParameters">Parameters for output stream.</param>
    public CachedByteBlock(RasterImageBase sourceImage, BlockRegion portion, IBufferEncoder outputStream, ComponentList outParameters)
        : base(sourceImage, portion, null, false)
    {
        this.outputDataStream = outputStream;

        // Works on the result of lkc() rather than the caller's list, and validates it before
        // storing it.
        outParameters = outParameters.lkc();

        ProcessorBase3.d(outParameters);
        this.outputParameters = outParameters;
    }
    #endregion

    #region IBufferEncoder Members

    /// <summary>Converts the portion of buffer and passes it on.</summary>
    /// <param name="bnd">Bounding in pixels.</param>
    /// <param name="values">Values stream.</param>
    public void Encode(BlockRegion bnd, byte[] values, ColorBuffer bitsPerChannel,
        ColorBuffer combinedbitsPerChannel)
    {
        // Values are converted in place by qN, then passed on; the caller's array is therefore
        // modified.
        IIntProvider converter = this.CreateSource();
        qN.d(this).d(converter, bnd, values, this.outputParameters, null);

        this.outputDataStream.Encode(bnd, values, bitsPerChannel,
            combinedbitsPerChannel);
    }

    /// <summary>Converts the portion of buffer and passes it on.</summary>
    /// <param name="bnd">Bounding in pixels.</param>
    /// <param name="values">Values stream.</param>
    /// <param name="lead">Lead</param>
    public void Encode(BlockRegion bnd, byte[] values, ColorBuffer bitsPerChannel,
        ColorBuffer combinedbitsPerChannel, ConfigBase lead)
    {
        // The lead configuration is ignored; both overloads behave the same.
        Encode(bnd, values, bitsPerChannel,
            combinedbitsPerChannel);
    }
    #endregion
}
