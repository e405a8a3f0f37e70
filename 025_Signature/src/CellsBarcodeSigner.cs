/*
 * Inserts a cached barcode image as a picture into worksheets of an Aspose.Cells workbook. Apply
 * runs only when the context's document is a Workbook, and skips every option that is not
 * CellsBarcodeSignOptions. For each matching option it places one picture on each selected sheet
 * and raises progress once per sheet. AddBarcodePicture gets the anchor from CellAnchorCalculator
 * and then applies the option's size and rotation to the picture.
 */
using System;
using Aspose.Cells;
using GalnoRas.Signature.Options;
using Font = Aspose.Cells.Font;

/// <summary>
/// Represents CELLS barcode image signing processing subhandler
/// </summary>
internal sealed class CellsBarcodeSigner : SingletonBase<CellsBarcodeSigner>, ISignHandler
{
    public CellsBarcodeSigner()
    {
    }

    /// <summary>
    /// Signs CELLS with aspose barcode image.
    /// </summary>
    /// <param name="signatureResult">Signature result</param>
    public void Apply(SigningContext signatureResult)
    {
        Workbook workbook = signatureResult.GetDocument() as Workbook;
        if (workbook != null)
        {
            foreach (var option in signatureResult.GetSignOptions().GetOptions())
            {
                CellsBarcodeSignOptions barcodeSignOptions = option as CellsBarcodeSignOptions;
                if (barcodeSignOptions != null)
                {
                    try
                    {
                        // Selected page numbers are 1-based and worksheet indexes are 0-based, so
                        // page 1 maps to Worksheets[0].
                        foreach (var pageNumber in option.GetPageNumbers(workbook.Worksheets.Count))
                        {
                            Worksheet worksheet = workbook.Worksheets[pageNumber - 1];
                            AddBarcodePicture(worksheet, barcodeSignOptions);
                            signatureResult.RaiseProgress();
                        }
                    }

                    finally
                    {
                        // The option's resources are released in finally, so they are cleared even
                        // when placing a picture throws partway through the sheets.
                        barcodeSignOptions.ClearResources();
                    }
                }
            }
        }
    }

    private void AddBarcodePicture(Worksheet worksheet, CellsBarcodeSignOptions options)
    {
        PageMargins position = CellAnchorCalculator.CalculateCellAnchor(worksheet, options);
        var pictureIndex = worksheet.Pictures.Add(position.Left(), position.Top(), options.GetCachedStream());
        Aspose.Cells.Drawing.Picture picture = worksheet.Pictures[pictureIndex];
        picture.Top = position.Right();
        picture.Left = position.Bottom();
        // Width, height and rotation are only overridden when they are set: a width or height of
        // zero or less, or an angle of 0, leaves the picture's own value.
        if (options.Width > 0)
        {
            picture.Width = options.Width;
        }

        if (options.Height > 0)
        {
            picture.Height = options.Height;
        }

        if (options.RotationAngle != 0)
        {
            picture.RotationAngle = options.RotationAngle;
        }
    }
}
