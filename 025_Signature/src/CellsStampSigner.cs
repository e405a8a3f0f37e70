/*
 * Places image stamps on worksheets of a spreadsheet workbook. Sign takes the workbook from the
 * signing context, walks its stamp options and keeps only the spreadsheet-specific ones. For each
 * resolved 1-based sheet number it calls AddStamp and raises one progress step. AddStamp asks
 * CellAnchorCalculator for a placement, adds the option's image stream as a picture, and then sets
 * its size, position and optional rotation.
 */
using Aspose.Cells;
using Aspose.Cells.Drawing;
using GalnoRas.Signature.Config;
using GalnoRas.Signature.Handler;
using GalnoRas.Signature.Handler.Input;
using GalnoRas.Signature.Handler.Output;
using GalnoRas.Signature.Options;
using System;
using System.IO;

internal sealed class CellsStampSigner : SingletonBase<CellsStampSigner>, ISignHandler
{
    public CellsStampSigner()
    {
    }

    private void AddStamp(Worksheet a, CellsStampSignOptions options)
    {
        // The four returned values are used by position: the first two anchor the picture when it
        // is added, and the last two are then written to Top and Left, so the order of these
        // getters matters more than their names.
        PageMargins margins = CellAnchorCalculator.CalculateCellAnchor(a, options);
        Stream stream = options.EnsureImageStream();
        int num = a.Pictures.Add(margins.Left(), margins.Top(), stream);
        Picture item = a.Pictures[num];
        // Size is applied after insertion, overriding the size the picture was added with.
        item.Width = options.Width;
        item.Height = options.Height;
        item.Top = margins.Right();
        item.Left = margins.Bottom();
        // Zero leaves the picture's rotation untouched.
        if (options.RotationAngle != 0)
        {
            item.RotationAngle = (double)options.RotationAngle;
        }
    }

    public void Sign(SigningContext a)
    {
        Workbook workbook = a.GetDocument() as Workbook;
        // Documents that are not workbooks are ignored without error.
        if (null == workbook)
        {
            return;
        }
        foreach (SignOptions witem in a.GetOptions().GetStampOptions())
        {
            CellsStampSignOptions cellsStampSignOption = witem as CellsStampSignOptions;
            if (null == cellsStampSignOption)
            {
                continue;
            }
            try
            {
                // Page numbers are 1-based, hence the num - 1 when indexing the worksheet
                // collection.
                foreach (int num in witem.GetPageNumbers(workbook.Worksheets.Count))
                {
                    Worksheet worksheet = workbook.Worksheets[num - 1];
                    this.AddStamp(worksheet, cellsStampSignOption);
                    a.RaiseProgress();
                }
            }
            finally
            {
                // Runs even when a sheet fails, so this option releases its resources; the
                // exception still ends the whole Sign call and leaves later options unapplied.
                cellsStampSignOption.ClearResources();
            }
        }
    }
}
