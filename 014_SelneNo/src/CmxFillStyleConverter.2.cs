/*
 * Turns a CMX fill style into an IImageCropper by switching on its fill type. Uniform fills
 * convert Color1 at once, while fountain fills pass the gradient and the shared color converter to
 * GradientBrushFactory. The three image-based kinds go through helpers that check their inputs
 * first. When a check fails, and for texture or any other fill type, a HatchBrushFactory with a
 * fixed color is returned rather than an exception.
 */
using SelneNo;
using SelneNo.FileFormats.Cmx.ObjectModel.Enums;
using SelneNo.FileFormats.Cmx.ObjectModel.Styles;

internal sealed class CmxFillStyleConverter : IConverter2<CmxFillStyle, IImageCropper>
{
 /// <summary>
 /// The resolution and logger given to the constructor are passed on unchanged to the image-based
 /// fills; only the full-color pattern fill receives the logger.
 /// </summary>
 private readonly IDisposableProvider logger;
 private readonly IConverter2<CmxColor, ArgbColor> colorConverter;
 private readonly ResolutionSetting resolution;

 /// <summary>
 /// Initializes a new instance of the CmxFillStyleConverter class.
 /// </summary>
 /// <param name="colors">The color converter.</param>
 /// <param name="resolution">The resolution settings.</param>
 /// <param name="logger">The logger.</param>
 public CmxFillStyleConverter(IConverter2<CmxColor, ArgbColor> colors, ResolutionSetting resolution, IDisposableProvider logger)
 {
	colorConverter = colors;
	this.resolution = resolution;
	this.logger = logger;
 }

 public IImageCropper Convert(CmxFillStyle fill)
 {
	switch (fill.FillType)
	{
		case FillTypes.Uniform:
			{
				return new FillFactory2(colorConverter.Convert(fill.Color1));
			}

		case FillTypes.Fountain:
			{
				return new GradientBrushFactory(fill.Gradient, colorConverter);
			}

		case FillTypes.ImportedBitmap:
			{
				return CreateBitmapFill(fill.ImageFill, fill.Transform);
			}

		case FillTypes.FullColorPattern:
			{
				return CreateFullColorPatternFill(fill.ImageFill, fill.Transform);
			}

		case FillTypes.TwoColorPattern:
			{
				return CreateTwoColorPatternFill(fill.ImageFill, fill.Transform, fill.Color1, fill.Color2);
			}

		case FillTypes.Texture:
			{
				return new HatchBrushFactory(ArgbColor.ColorFFFF8C00); 
			}

		default:
			{
				return new HatchBrushFactory(ArgbColor.ColorFF0000FF); 
			}
	}
 }

 private IImageCropper CreateBitmapFill(CmxImageFill fill, Matrix transform)
 {
	// Null or empty Images yields a fixed-color hatch, so a zero-length array never reaches
	// ImageFillBrush.
	if (fill.Images == null || fill.Images.Length == 0)
	{
		return new HatchBrushFactory(ArgbColor.ColorFF008000); 
	}

	return new ImageFillBrush(fill, transform, resolution);
 }

 private IImageCropper CreateFullColorPatternFill(CmxImageFill fill, Matrix transform)
 {
	// Only Procedure is checked here; Images is not examined for this fill type.
	if (fill.Procedure == null)
	{
		return new HatchBrushFactory(ArgbColor.ColorFF7FFFD4); 
	}

	return new CmxRasterFill(fill, transform, resolution, logger);
 }

 private IImageCropper CreateTwoColorPatternFill(CmxImageFill fill, Matrix transform, CmxColor color1, CmxColor color2)
 {
	// Missing images, a null Color1 or a null Color2 each lead to the hatch; the two colors are
	// converted only after all four checks pass.
	if (fill.Images == null || fill.Images.Length == 0 || color1 == null || color2 == null)
	{
		return new HatchBrushFactory(ArgbColor.ColorFFFFFF00);
	}

	return new PatternFillRenderer(fill, transform, colorConverter.Convert(color1), colorConverter.Convert(color2), resolution);
 }
}
