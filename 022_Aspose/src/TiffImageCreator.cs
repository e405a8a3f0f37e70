/*
 * TIFF saver built from TiffOptions that also implements IByteTransform.
 */
using Aspose.PSD.ImageOptions;

internal sealed class TiffImageCreator : TiffSaverBase, IByteTransform
{
	public TiffImageCreator(TiffOptions options) : base(options)
	{
	}
}
