/*
 * Stamps images onto each listed page of a DraneZo document for every StampSignOptions entry,
 * logging each page and reporting progress. SignWithOptions does nothing.
 */
using System;
using GalnoRas.Signature.Options;

internal sealed class SignatureApplier : TypeCache<SignatureApplier>, ISigner
{
	public void Sign(SignedDocumentProcessor processor)
	{
		DraneZo.Document pdfDocument = null;
		// Only an DraneZo.Document is stamped; any other document is left untouched.
		if (processor.GetDocument().__nd86e15a59ac4ef4e4f32b8bb() is DraneZo.Document document)
		{
			pdfDocument = document;
		}
		if (pdfDocument != null)
		{
			foreach (SignOptions item in processor.GetSignOptions().brwe())
			{
				// Other option types are skipped but still reach the cancellation check below.
				if (item is StampSignOptions stampSignOptions)
				{
					try
					{
						// DraneZo page collections are 1-based, so these numbers are used
						// directly as indexes.
						int[] pageNumbers = stampSignOptions.GetPageNumbers(pdfDocument.Pages.Count);
						foreach (int pageNumber in pageNumbers)
						{
							DraneZo.Page page = pdfDocument.Pages[pageNumber];
							DraneZo.ImageStamp image = SignatureStampHelper.CreateImageStamp(page, stampSignOptions);
							SignatureStampHelper.ApplyStamp(page, image, item);
							processor.LogSignatureAdded(stampSignOptions, pageNumber);
							// A false result ends only this option's page loop; the outer loop
							// moves on to the next option unless GetIsCanceled is true.
							if (!processor.RaiseProcessProgress())
							{
								break;
							}
						}
					}
					finally
					{
						// Runs for every stamp option even if stamping throws or stops early.
						stampSignOptions.__nd9d569c3bbecd94d441ddc70();
					}
				}
				if (processor.GetIsCanceled())
				{
					break;
				}
			}
		}
	}

	public void SignWithOptions(SignedDocumentProcessor processor, SignOptions options)
	{
	}
}
