/// <summary>
/// Immutable bundle for one partial raw-data load: the rows bounded by yFrom and yTo, a rectangle
/// width, the loader that takes the data, raw data settings and load options, each fixed by the
/// constructor.
/// </summary>
internal sealed class PartialRawDataRequest
{
    private readonly int yFrom;
    private readonly int yTo;
    private readonly int rectWidth;
    private readonly Aspose.PSD.IPartialRawDataLoader partialRawDataLoader;
    private readonly Aspose.PSD.RawDataSettings rawDataSettings;
    private readonly Aspose.PSD.LoadOptions options;

    public PartialRawDataRequest(int yFrom, int yTo, int rectWidth, Aspose.PSD.IPartialRawDataLoader partialRawDataLoader, Aspose.PSD.RawDataSettings rawDataSettings, Aspose.PSD.LoadOptions options)
    {
        this.yFrom = yFrom;
        this.yTo = yTo;
        this.rectWidth = rectWidth;
        this.partialRawDataLoader = partialRawDataLoader;
        this.rawDataSettings = rawDataSettings;
        this.options = options;
    }
}
