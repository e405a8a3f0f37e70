/*
 * Passes the frame handler, stream reader, loader and bounds to TiffPixelLoaderBase, and keeps its
 * own readonly reference to the frame handler.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Tiff.FileManagement;

internal sealed class TiffPartialPixelReader : TiffPixelLoaderBase, IPartialPixelSource
{
	private readonly TiffFrameHandler frameHandler;

	public TiffPartialPixelReader(TiffFrameHandler frameHandler, TiffStreamReader reader, IPartialArgb32PixelLoader loader, Rectangle bounds)
		: base(frameHandler, reader, loader, bounds)
	{
		this.frameHandler = frameHandler;
	}
}
