/*
 * Preview processor for PDF signatures; it holds a loaded PDF document and returns its pages by
 * number.
 */
using System;
using System.Diagnostics;
using DraneZo;
using GalnoRas.Signature;

internal sealed class PdfPageSource2 : PreviewProcessor, ISignatureHandler2
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Document pdfDocument;

	internal PdfPageSource2(SignatureSettings settings)
		: base(TypeCache<PreviewGenerator2>.GetOrCreate(), TypeCache<ComparisonCacheHolder>.GetOrCreate(), TypeCache<PdfMetadataReader2>.GetOrCreate(), settings)
	{
		// The PDF loader is set as the content handler after base construction and comes from the
		// same type cache as the other collaborators.
		base.SetContentHandler(TypeCache<PdfDocumentLoader3>.GetOrCreate());
	}

	public Document PdfDocument()
	{
		return this.pdfDocument;
	}

	public void PdfDocument(Document document)
	{
		this.pdfDocument = document;
	}

	/// <summary>
	/// Page numbers are 1-based. A null, zero, negative or past-the-end number, or no loaded
	/// document, gives null; for example, page 3 of a 2-page document is null.
	/// </summary>
	internal Page GetPage(int? pageNumber)
	{
		Page result = null;
		if (this.PdfDocument() != null && pageNumber.HasValue)
		{
			if (pageNumber.Value > 0 && pageNumber.Value <= this.PdfDocument().Pages.Count)
			{
				result = this.PdfDocument().Pages[pageNumber.Value];
			}
		}
		return result;
	}
}
