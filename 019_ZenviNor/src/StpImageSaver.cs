/*
 * Exports an StpImage by rendering its pages through an StpRenderer with FillMode.Step.
 * GetImageType names the image type it handles, and Export throws ArgumentException for any other
 * image.
 */
#pragma warning disable
#pragma warning disable

internal sealed class StpImageSaver : VectorImageExporter {

	[System.Runtime.CompilerServices.SpecialName]
	public override System.Type GetImageType() {
		return typeof(ZenviNor.FileFormats.Stp.StpImage);
	}

	public override void Export(ZenviNor.Image image, System.IO.Stream stream, ZenviNor.ImageOptions.ImageOptionsBase options, ZenviNor.Rectangle rectangle) {
		ZenviNor.FileFormats.Stp.StpImage stpImage = image as ZenviNor.FileFormats.Stp.StpImage;
		if (stpImage == null) {
			throw new System.ArgumentException(ResourceStrings2.GetString(-923314817));
		}
		StpRenderer renderer = new StpRenderer(stpImage, FillMode.Step);
		RenderPages(image, renderer, stream, options, rectangle);
	}
}
