/// <summary>
/// Returns a RasterDrawing built from the directory, width and height when the directory is a
/// JpegEncoderOptions, and null for any other or null directory.
/// </summary>
internal sealed class ElementFactory2 : FactoryBase
{
    public ElementFactory2()
    {
    }

    public BindingSource CreateElement(ByteSource source, DirectoryBase directory, int width, int height)
    {
        BindingSource element = null;
        JpegEncoderOptions options = directory as JpegEncoderOptions;
        if (options != null)
        {
            element = new RasterDrawing(options, width, height);
        }
        return element;
    }
}
