/*
 * Partial TIFF raster image built on TiffPredictorBase. It nests a decode state that tracks a
 * buffer window, strip and row progress, and its decoder.
 */
using Aspose.PSD;
using Aspose.PSD.ImageOptions;
internal sealed partial class TiffRasterImage : TiffPredictorBase
{
	private TiffRasterImage.TiffDecodeState decodeState;

	public TiffRasterImage(TiffOptions tiffOptions, int width, int height, LoadOptions loadOptions) : base(tiffOptions, width, height, loadOptions)
	{
	}

	private sealed partial class TiffDecodeState
	{
		private byte[] buffer;

		private int bufferOffset;

		private int bufferLength;

		private TiffRasterImage.TiffDecodeState.StripIndexState stripIndexState;

		private int currentRow;

		private int rowsInStrip;

		private IDecoder decoder;

		/// <summary>
		/// Only the decoder is set here. The buffer, offsets and counters start at their defaults.
		/// </summary>
		public TiffDecodeState(IDecoder decoder)
		{
			this.decoder = decoder;
		}
	}
}
