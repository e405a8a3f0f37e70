/*
 * Builds Aspose.Slides TIFF options with LZW compression, the requested resolutions and the
 * hidden-slide setting from the load options.
 */
using Aspose.Slides;
using Aspose.Slides.Export;
using GalnoRas.Conversion.Options.Convert;
using GalnoRas.Conversion.Options.Load;

internal sealed class TiffExportOptionsFactory : LoadConverterBase<Presentation, TiffOptions>
{
    public override TiffOptions ConvertItem(Presentation presentation, QuavaLioptions quavaLioptions)
    {
		// Throws InvalidCastException unless the options passed in are ImageQuavaLioptions.
		ImageQuavaLioptions imageQuavaLioptions = (ImageQuavaLioptions)quavaLioptions;
		TiffOptions Tiffoptions = new TiffOptions()
		{
			DpiX = (uint)imageQuavaLioptions.HorizontalResolution,
			DpiY = (uint)imageQuavaLioptions.VerticalResolution,
			CompressionType = TiffCompressionTypes.LZW
		};

		// Falls back to new default load options when LoadOptions is null or is not presentation
		// load options.
		PresentationLoadOptions loadOptions = LoadOptions as PresentationLoadOptions ?? new PresentationLoadOptions();
		Tiffoptions.ShowHiddenSlides = loadOptions.ShowHiddenSlides;

		return Tiffoptions;
	}
}
