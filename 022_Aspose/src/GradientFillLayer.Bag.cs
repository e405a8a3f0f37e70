/*
 * Builds a gradient transform sized to the layer rectangle or to the whole image, as
 * AlignWithLayer chooses.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers.FillSettings;
using Aspose.PSD.FileFormats.Psd.Layers.Gradient;

internal sealed class GradientFillLayer : ColorLayerBase
{
	private GradientFillTransform gradientFillTransform;

	private int layerAreaWidth;

	private int layerAreaHeight;

	public GradientFillLayer(Rectangle rectangle, IGradientFillSettings gradientFillSettings, int laWidth, int laHeight, Size imageSize)
	{
		int width;

		int height;
		// Only the image-aligned branch records the layer area size. With AlignWithLayer set, both
		// area fields stay zero.
		if (gradientFillSettings.AlignWithLayer)
		{
			width = rectangle.Width;
			height = rectangle.Height;
		}
		else
		{
			width = imageSize.Width;
			height = imageSize.Height;
			layerAreaWidth = laWidth;
			layerAreaHeight = laHeight;
		}
		// The transform is built only for a SolidGradient; for any other gradient the field stays
		// null.
		if (gradientFillSettings.Gradient is SolidGradient)
		{
			gradientFillTransform = new GradientFillTransform(gradientFillSettings, width, height);
		}
	}
}
