/*
 * Resizes an SVG document's canvas to the width and height in page-description-language conversion
 * options. The document passes through unchanged when the options are of another type or the
 * document is not an SvgDocumentLoader.
 */
using System.Threading;
using GalnoRas.Conversion.Options.Convert;

internal sealed class PageDescriptionSizer : IConvertProcessor {
	public IConvertibleDocument Process(IConvertibleDocument document, QuavaLioptions options, CancellationToken cancellationToken = default(CancellationToken))
	{
		PageDescriptionLanguageQuavaLioptions pageDescriptionLanguageQuavaLioptions = options as PageDescriptionLanguageQuavaLioptions;
		if (pageDescriptionLanguageQuavaLioptions == null)
		{
			return document;
		}
		SvgDocumentLoader svgDocument = document as SvgDocumentLoader;
		if (svgDocument == null)
		{
			return document;
		}
		// A zero width or height means no size was requested, so the canvas is left as it is.
		if (pageDescriptionLanguageQuavaLioptions.Width == 0 || pageDescriptionLanguageQuavaLioptions.Height == 0)
		{
			return document;
		}
		svgDocument.ResizeCanvas(pageDescriptionLanguageQuavaLioptions.Width, pageDescriptionLanguageQuavaLioptions.Height);
		return svgDocument;
	}
}
