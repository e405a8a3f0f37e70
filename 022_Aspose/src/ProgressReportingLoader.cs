/*
 * Base for image loaders that keeps the progress handler given through IProgressHost and returns
 * the same handler through IProgressReporter. The handler is null until set, and subclasses supply
 * CanLoad and LoadWithPalette.
 */
using Aspose.PSD;

internal abstract class ProgressReportingLoader : IImageProbe, IProgressHost, IProgressReporter
{
	private ProgressEventHandler progressEventHandler;

    public abstract bool CanLoad(StreamContainer container);

    public abstract IStreamSaver LoadWithPalette(StreamContainer container, IColorPalette palette);

    ProgressEventHandler IProgressReporter.ProgressEventHandler
    {
        get
        {
            return progressEventHandler;
        }
    }


    protected ProgressReportingLoader()
	{
	}
	void IProgressHost.SetProgressHandler(ProgressEventHandler handler)
	{
		progressEventHandler = handler;
	}
}
