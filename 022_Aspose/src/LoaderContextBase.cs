/// <summary>
/// Abstract base that stores the strip decoder and the load context, and copies the recovery mode
/// and background color from the load options when they are given.
/// </summary>
internal abstract class LoaderContextBase
{
    protected readonly TiffStripDecoder container;
    private readonly Aspose.PSD.DataRecoveryMode dataRecoveryMode;
    private readonly int backgroundColor;
    private ILoadContext loadContext;

    protected LoaderContextBase(TiffStripDecoder container, ILoadContext loadContext, Aspose.PSD.LoadOptions loadOptions)
    {
        this.container = container;
        this.loadContext = loadContext;
        // With null options, the recovery mode and background color keep their zero defaults.
        if (null != loadOptions)
        {
            this.dataRecoveryMode = loadOptions.DataRecoveryMode;
            this.backgroundColor = loadOptions.DataBackgroundColor.ToArgb();
        }
    }
}
