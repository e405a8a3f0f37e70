/*
 * Handles SVG images: it reports Svg as its only format, accepts only SvgImage instances, and
 * wraps one page of such an image in an SvgDocumentInfo returned as an IRangeSet.
 */
#pragma warning disable
#pragma warning disable

internal sealed class SvgImageHandler : ImageHandlerBase {

	[System.Runtime.CompilerServices.SpecialName]
	public System.Collections.Generic.List<ZenviNor.FileFormat> GetSupportedFormats() {
		return new System.Collections.Generic.List<ZenviNor.FileFormat>() { ZenviNor.FileFormat.Svg };
	}

	public bool CanDecode(ZenviNor.Image image) {
		return image is ZenviNor.FileFormats.Svg.SvgImage;
	}

	public IRangeSet Convert(ZenviNor.Image image, int pageIndex) {
		// The cast throws for an image that isn't an SvgImage, so CanDecode should pass first.
		SvgDocumentInfo info = new SvgDocumentInfo((ZenviNor.FileFormats.Svg.SvgImage)image, pageIndex);
		return info;
	}
}
