/*
 * Checks whether a barcode appears in the pictures of chosen worksheets of an Aspose.Cells
 * workbook. Verify marks each barcode option invalid and then tests the sheets its page numbers
 * name, raising progress once per sheet. It returns the collection's own IsValid, so a document
 * that is not a Workbook leaves every option untouched.
 */
using System.Collections.Generic;
using System.IO;
using Aspose.Cells;
using GalnoRas.Signature.Options;

internal sealed class CellsSignatureVerifier : SingletonBase<CellsSignatureVerifier>, IVerifier
{
	public bool Verify(VerifyOptionsHolder verificationContext)
	{
		var workbook = verificationContext.GetDocument() as Workbook;
		if (workbook != null)
		{
			List<int> validateSlideNumbers;
			var invertedSearchConditions = false;
			foreach (VerifyOptions verifyOption in verificationContext.VerifyOptions().GetBarcodeOptions())
			{
				var cellsVerifyBarcodeOptions = verifyOption as CellsVerifyBarcodeOptions;
				cellsVerifyBarcodeOptions.SetValid(false);
				validateSlideNumbers = cellsVerifyBarcodeOptions.GetPageNumbers(workbook.Worksheets.Count);
				if (validateSlideNumbers != null && validateSlideNumbers.Count > 0)
				{
					// With a page selection every listed sheet must match, so the option starts
					// valid; without one a single match is enough, so it starts invalid.
					cellsVerifyBarcodeOptions.SetValid(cellsVerifyBarcodeOptions.HasPageSelection());
					foreach (var num in validateSlideNumbers)
					{
						// A sheet is searched only while the outcome is still open: after a
						// selected sheet fails, or an unselected search succeeds, the result is
						// carried forward unchecked.
						invertedSearchConditions = cellsVerifyBarcodeOptions.HasPageSelection() && cellsVerifyBarcodeOptions.IsValid ||
												   !cellsVerifyBarcodeOptions.HasPageSelection() && !cellsVerifyBarcodeOptions.IsValid;
						cellsVerifyBarcodeOptions.SetValid(invertedSearchConditions
							? this.verifySlide(cellsVerifyBarcodeOptions, workbook.Worksheets[num - 1])
							: cellsVerifyBarcodeOptions.IsValid);
						verificationContext.RaiseProgress();
					}
				}
			}
		}

		return verificationContext.VerifyOptions().IsValid;
	}

	private bool verifySlide(CellsVerifyBarcodeOptions searchableBarcodeOption, Worksheet worksheet)
	{
		var result = false;
		// Empty text never matches. Otherwise each picture's bytes are decoded in turn, stopping
		// at the first one that verifies.
		if (!string.IsNullOrEmpty(searchableBarcodeOption.Text))
		{
			foreach (Aspose.Cells.Drawing.Picture worksheetPicture in worksheet.Pictures)
			{
				using (var image = new MemoryStream(worksheetPicture.Data))
				{
					result = BarcodeHelper.VerifyBarcode(image, searchableBarcodeOption);
				}

				if (result)
				{
					break;
				}
			}
		}

		return result;
	}
}
