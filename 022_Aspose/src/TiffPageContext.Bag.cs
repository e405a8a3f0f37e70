/*
 * Passes options, index, level and load options to its base; offset and pageDecoder start unset.
 */
using Aspose.PSD;
using Aspose.PSD.ImageOptions;
using SeekOrigin = Aspose.PSD.SeekOrigin;

internal sealed class TiffPageContext : TiffPredictorBase
{
	private int offset;

	private TiffPageDecoder pageDecoder;

	public TiffPageContext(TiffOptions options, int index, int level, LoadOptions loadOptions) : base(options, index, level, loadOptions)
	{
	}
}
