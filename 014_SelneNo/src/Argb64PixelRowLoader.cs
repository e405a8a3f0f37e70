/// <summary>
/// Partial pixel loader that also processes 64-bit ARGB rows.
/// </summary>
internal sealed class Argb64PixelRowLoader : PartialArgb32Loader2, SelneNo.IPartialArgb64PixelLoader, SelneNo.IPartialArgb32PixelLoader
{
    /// <summary>
    /// Initializes a new instance of the <see cref="Argb64PixelRowLoader" /> class.
    /// </summary>
    /// <param name="image">The image.</param>
    /// <param name="imageRect">The image rectangle.</param>
    /// <param name="partialArgb64PixelLoaderDelegate">The partial argb64 pixel loader delegate.</param>
    /// <param name="options">The load options.</param>
    public Argb64PixelRowLoader(SelneNo.RasterImage image, SelneNo.Rectangle imageRect, SelneNo.IPartialArgb64PixelLoader partialArgb64PixelLoaderDelegate, SelneNo.ImageOptionsBase options)
        : base(image, imageRect, partialArgb64PixelLoaderDelegate, options)
    {
    }

    /// <summary>
    /// Processes a row of 64-bit pixels.
    /// </summary>
    /// <param name="rowRect">The row rectangle.</param>
    /// <param name="pixelsRow">The pixels row.</param>
    /// <param name="loadPoint">The load point.</param>
    /// <param name="savePoint">The save point.</param>
    public void Process64(SelneNo.Rectangle rowRect, long[] pixelsRow, SelneNo.Point loadPoint, SelneNo.Point savePoint)
    {
        object[] args = new object[5];
        args[0] = this;
        args[1] = rowRect;
        args[2] = pixelsRow;
        args[3] = loadPoint;
        args[4] = savePoint;
        ScriptResourceLoader.GetSharedEngine().nzs(ScriptResourceLoader.GetResourceStream(), "", args);
    }
}
