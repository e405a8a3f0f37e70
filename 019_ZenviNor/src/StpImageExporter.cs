/*
 * Exports STEP images by casting the image and options and handing the image to a StepWriter. Both
 * Export overloads do the same thing, and the rectangle is ignored.
 */
using System.IO;
using ZenviNor;
using ZenviNor.FileFormats.Stp;
using ZenviNor.ImageOptions;

internal sealed class StpImageExporter : IImageExporter
{
	private void ExportStep(StpImage image, Stream stream, StpOptions options)
	{
		// The options are not read; the writer always gets high quality and the image's item
		// count.
		new StepWriter(image, RasterizationQualityValue.High, image.Items.Count).Write(stream, false);
	}

	public void Export(Image image, Stream stream, ImageOptionsBase options)
	{
		ExportStep((StpImage)image, stream, (StpOptions)options);
	}

	public void Export(Image image, Stream stream, ImageOptionsBase options, Rectangle rectangle)
	{
		ExportStep((StpImage)image, stream, (StpOptions)options);
	}

	/// <summary>
	/// The size always comes from the rasterization options' page width and height, in millimetres.
	/// </summary>
	public SizeF CalculateSize(PageSizingOptions pageSizingOptions, Image image, CadRasterizationOptions rasterizationOptions, ImageOptionsBase options, int pageIndex, IRasterizer rasterizer, SizeF size)
	{
		return new SizeF(rasterizationOptions.PageWidth, rasterizationOptions.PageHeight);
	}

	public UnitType GetUnitType(ImageOptionsBase options)
	{
		return UnitType.Millimeter;
	}
}
