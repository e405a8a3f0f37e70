///  <summary>
/// Wraps a partial ARGB32 pixel loader and saves the loaded pixels.
///  </summary>
internal sealed class PixelLoaderWrapper : SelneNo.IPartialArgb32PixelLoader
{
    private readonly IArgbPixelWriter writer;
    private readonly SelneNo.IPartialArgb32PixelLoader loader;

    public PixelLoaderWrapper(IArgbPixelWriter writer, SelneNo.IPartialArgb32PixelLoader loader)
    {
        this.writer = writer;
        this.loader = loader;
    }

    /// <summary>
    /// For stateful loaders, the state is saved before processing and restored if processing
    /// throws, and then the exception is rethrown.
    /// </summary>
    public void Process(SelneNo.Rectangle rect, int[] pixels, SelneNo.Point imageTopLeft, SelneNo.Point newImageTopLeft)
    {
        if (!(loader is IStateful))
        {
            ProcessAndSave(rect, pixels, imageTopLeft, newImageTopLeft);
            return;
        }

        var stateful = (IStateful)loader;

        object state = stateful.eF2S0xZXFKgpu();

        try
        {
            ProcessAndSave(rect, pixels, imageTopLeft, newImageTopLeft);
        }
        catch
        {
            stateful.sWngON8WqoD5jYJ2Ka3jSRn(state);

            throw;
        }
    }

    ///  <summary>
    /// Processes the specified <see cref="SelneNo.Rectangle"/> of ARGB32 pixels.
    ///  </summary>
    ///  <param name="rect">The rectangle.</param>
    ///  <param name="pixels">The pixels.</param>
    ///  <param name="imageTopLeft">Top left point of entire image.</param>
    ///  <param name="newImageTopLeft">Top left point of rectangle.</param>
    public void ProcessAndSave(SelneNo.Rectangle rect, int[] pixels, SelneNo.Point imageTopLeft, SelneNo.Point newImageTopLeft)
    {
        loader.Process(rect, pixels, imageTopLeft, newImageTopLeft);

        // Pixels from a resample filter are not saved here.
        if (loader is ResampleFilter)
        {
            return;
        }

        writer.SaveArgb32Pixels(rect, pixels);
    }
}
