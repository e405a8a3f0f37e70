/// <summary>
/// Creates frames for JPEG image containers.
/// </summary>
internal sealed class RasterFrameFactory : ChunkFactory2
{
    /// <summary>
    /// Initializes a new instance of the RasterFrameFactory class.
    /// </summary>
    public RasterFrameFactory()
    {
    }

    /// <summary>
    /// Creates a frame for the specified image container.
    /// </summary>
    /// <param name="imageWriter">Image data buffer.</param>
    /// <param name="container">Image container.</param>
    /// <param name="resW">Horizontal image resolution.</param>
    /// <param name="resH">Vertical image resolution.</param>
    /// <returns>The frame, or null if the container is not a JPEG codec.</returns>
    public ImageBase CreateFrame(ByteBuffer imageWriter, IImageData container, int resW, int resH)
    {
        ImageBase hf = null;
        JpegCodec pg;
        // Only JPEG codec containers get a frame; any other container returns null, so callers
        // must check for it.
        if ((pg = (container as JpegCodec)) != null)
        {
            hf = new GridSource(pg, resW, resH);
        }
        return hf;
    }
}
