/*
 * Inserts QR-code pictures into Excel worksheets. ProcessWorkbook does nothing unless the document
 * is a Workbook. It goes through the options from context.dik().cxb(), skips any that are not
 * CellsQRCodeSignOptions, and inserts the cached image on each selected sheet, raising progress
 * once per sheet. ClearResources runs in a finally block, so it happens even when an insert
 * throws.
 */
using Aspose.Cells;
using Aspose.Cells.Drawing;
using GalnoRas.Signature.Options;

/// <summary>
/// Обработчик QR-кодов для Excel документов
/// </summary>
internal sealed class CellsQrCodeProcessor : SingletonBase<CellsQrCodeProcessor>, ISignHandler
{
    /// <summary>
    /// Вставка QR-кодов во все выбранные листы
    /// </summary>
    public void ProcessWorkbook(SigningContext context)
    {
        Workbook book = context.GetDocument() as Workbook;
        if (book != null)
        {
            foreach (SignOptions options in context.dik().cxb())
            {
                CellsQRCodeSignOptions qrOptions = options as CellsQRCodeSignOptions;
                if (qrOptions != null)
                {
                    try
                    {
                        // Page numbers are treated as 1-based, so number 1 maps to Worksheets[0].
                        foreach (int index in options.GetPageNumbers(book.Worksheets.Count))
                        {
                            Worksheet worksheet = book.Worksheets[index - 1];
                            this.Insert(worksheet, qrOptions);
                            context.RaiseProgress();
                        }
                    }
                    finally
                    {
                        qrOptions.ClearResources();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Вставка изображения QR-кода в лист
    /// </summary>
    private void Insert(Worksheet worksheet, CellsQRCodeSignOptions options)
    {
        PageMargins anchor = CellAnchorCalculator.CalculateCellAnchor(worksheet, options);
        int pictureIndex = worksheet.Pictures.Add(anchor.Left(), anchor.Top(), options.GetCachedStream());
        Picture picture = worksheet.Pictures[pictureIndex];

        // Установка позиции
        picture.Top = anchor.Right();
        picture.Left = anchor.Bottom();

        // Width, height and rotation are applied only when set, meaning a positive size or a
        // nonzero angle; otherwise the picture keeps the values it got when added.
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
