/*
 * Serves as the abstract base for GIF block loaders: subclasses decide CanLoad and Load, while
 * this base keeps the progress handler set through IProgressTarget and returns it through
 * IProgressSource2.
 */
using SelneNo;
using SelneNo.FileFormats.Gif;

internal abstract class GifBlockLoader : IGifBlockLoaderDescriptor, IProgressTarget, IProgressSource2
{
	private ProgressEventHandler progressEventHandler;

	ProgressEventHandler IProgressSource2.ProgressEventHandler => progressEventHandler;

	public abstract bool CanLoad(StreamContainer stream);

	public abstract IGifBlock Load(StreamContainer stream, IColorPalette pallete);

	void IProgressTarget.__n9fee7bfdeac1ac398296786d(ProgressEventHandler value)
	{
		progressEventHandler = value;
	}
}
