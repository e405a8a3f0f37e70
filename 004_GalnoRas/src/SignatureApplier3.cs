/*
 * Signs Excel workbooks by rendering only barcode sign options, skipping non-workbook documents.
 * Each barcode option's resources are released in a finally block even if rendering throws, and
 * cancellation is checked after each option.
 */
using Aspose.Cells;
using GalnoRas.Signature.Options;

internal sealed class SignatureApplier3 : TypeCache<SignatureApplier3>, ISigner
{
	public void Sign(SignedDocumentProcessor processor)
	{
		Workbook workbook = processor.GetDocument().GetInnerDocument() as Workbook;

		if (workbook == null)
		{
			return;
		}

		foreach (SignOptions item in processor.GetSignOptions().GetOptions())
		{
			BarcodeSignOptions barcodeOptions = item as BarcodeSignOptions;

			if (barcodeOptions != null)
			{
				try
				{
					SignatureRenderer.Render(processor, item, workbook, new SignatureRenderer.RenderCallback(barcodeOptions.RenderBarcode));
				}
				finally
				{
					barcodeOptions.ReleaseResources();
				}
			}

			if (processor.GetIsCanceled())
			{
				return;
			}
		}
	}

	public void SignWithOptions(SignedDocumentProcessor processor, SignOptions options)
	{
	}
}
