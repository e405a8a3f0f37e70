/// <summary>
/// Abstract loader that stores a frame size plus row and column cursors, and passes the decoder,
/// context, load options and area to its base.
/// </summary>
internal abstract class FrameLoader : rf
{
    private readonly int frameSize;
    private int rowIndex;
    private int columnIndex;
    protected FrameLoader(int size, TiffStripDecoder decoder, ILoadContext context, Aspose.PSD.LoadOptions loadOptions, Aspose.PSD.Rectangle area)
        : base(decoder, context, loadOptions, area)
    {
        frameSize = size;
    }
}
