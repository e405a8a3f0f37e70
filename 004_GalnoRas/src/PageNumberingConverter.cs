/*
 * Adds page numbers only when the load options request page numbering, the target options are PDF
 * and the document is a PdfPageStamper. In every other case the document is returned unchanged.
 */
using GalnoRas.Conversion.Options.Convert;
using GalnoRas.Conversion.Options.Load;
using System.Threading;

internal sealed class PageNumberingConverter : IConvertProcessor
{
	public IConvertibleDocument Process(IConvertibleDocument document, QuavaLioptions options, CancellationToken cancellationToken = default(CancellationToken))
	{
		if ((document.LoadOptions() is IPageNumberingLoadOptions iPageNumberingLoadOptions) && iPageNumberingLoadOptions.PageNumbering && options is PdfQuavaLioptions)
		{
			if (document is PdfPageStamper stamper)
			{
				stamper.AddPageNumbers();
				return stamper;
			}
			return document;
		}
		return document;
	}
}
