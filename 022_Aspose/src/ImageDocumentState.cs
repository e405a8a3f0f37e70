/// <summary>
/// Holds a reader, two integer values, and a pixel buffer and store that are constructed with each
/// instance.
/// </summary>
internal sealed class ImageDocumentState : AiSectionBase, CodecFactoryBase
{
    private ReaderBase2 reader;
    private int primaryValue;
    private int secondaryValue;
    private PixelBuffer pixelBuffer = new PixelBuffer();
    private CfuStore store = new CfuStore();

    public ImageDocumentState()
    {
    }
}
