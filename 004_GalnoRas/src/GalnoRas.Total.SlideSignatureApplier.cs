/*
 * Walks the sign options of a presentation slide by slide, reporting progress and stopping early
 * when the document is cancelled. A document that is not a presentation is left untouched.
 */
using System;
using Aspose.Slides;
using GalnoRas.Signature.Options;

internal sealed class SlideSignatureApplier : TypeCache<SlideSignatureApplier>, ISigner
{
	public void Sign(SignedDocumentProcessor document)
	{
		Presentation presentation = document.GetDocument().GetDocumentObject() as Presentation;
		if (presentation == null)
		{
			return;
		}
		foreach (SignOptions item in document.GetSignOptions().GetItems())
		{
			if (item != null)
			{
				try
				{
					foreach (int num in item.GetPageNumbers(presentation.Slides.Count))
					{
						// A slide whose number differs from the option's page number resets the
						// option's page.
						if (presentation.Slides[num].SlideNumber != item.PageNumber)
						{
							item.ResetPage();
						}
						// A false result from progress reporting ends the slide loop for this
						// option only. The outer loop stops only when the document reports
						// cancellation.
						if (!document.RaiseProcessProgress())
						{
							break;
						}
					}
				}
				finally
				{
					// Runs even when the slide loop throws, so each option leaves with its page
					// reset.
					item.ResetPage();
				}
			}
			if (document.GetIsCanceled())
			{
				break;
			}
		}
	}

	public void SignWithOptions(SignedDocumentProcessor document, SignOptions signOptions)
	{
	}
}
