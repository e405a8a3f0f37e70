/*
 * Applies page settings from conversion options to every worksheet of a workbook. Process returns
 * any document that is not a WorkbookProcessor unchanged. Otherwise it checks the options
 * separately against three option interfaces: orientation, page size and margins. Each group is
 * applied only when the options implement that interface and carry a value for it. The workbook is
 * changed in place and then returned.
 */
using System;
using System.Threading;
using Aspose.Cells;

internal sealed class WorksheetPageSetupProcessor : IConvertProcessor
{
    public IConvertibleDocument Process(IConvertibleDocument document, GalnoRas.Conversion.Options.Convert.QuavaLioptions options, CancellationToken cancellationToken = default(CancellationToken))
    {
        // Non-workbook documents pass through untouched, so this processor can sit in a chain with
        // other processors.
        if (!(document is WorkbookProcessor workbookProcessor))
        {
            return document;
        }

        var pageOptions = options as GalnoRas.Conversion.Options.Convert.IPageOrientationQuavaLioptions;
        // Default leaves each sheet's existing orientation alone. Portrait maps to Portrait, and
        // any other non-Default value maps to Landscape.
        if (pageOptions != null && pageOptions.PageOrientation != GalnoRas.Conversion.Options.Convert.PageOrientation.Default)
        {
            foreach (Worksheet sheet in workbookProcessor.GetWorkbook().Worksheets)
            {
                sheet.PageSetup.Orientation = pageOptions.PageOrientation == GalnoRas.Conversion.Options.Convert.PageOrientation.Portrait
                    ? PageOrientationType.Portrait
                    : PageOrientationType.Landscape;
            }
        }

        var sizeOptions = options as GalnoRas.Conversion.Options.Convert.IPageSizeQuavaLioptions;
        // Unset leaves paper sizes as they are. Otherwise every sheet gets the same custom size.
        if (sizeOptions != null && sizeOptions.PageSize != GalnoRas.Conversion.Options.Convert.PageSize.Unset)
        {
            foreach (Worksheet sheet in workbookProcessor.GetWorkbook().Worksheets)
            {
                // The page width and height from the options are in points and are converted to
                // inches for CustomPaperSize. They do not depend on the sheet.
                double width = UnitConverter.PointsToInchesDouble(PageSizeExtensions.GetPageWidth(sizeOptions));
                double height = UnitConverter.PointsToInchesDouble(PageSizeExtensions.GetPageHeight(sizeOptions));

                sheet.PageSetup.CustomPaperSize(width, height);
            }
        }

        var marginOptions = options as GalnoRas.Conversion.Options.Convert.IPageMarginQuavaLioptions;
        // Margins need only the interface. Each side is then checked on its own.
        if (marginOptions != null)
        {
            foreach (Worksheet sheet in workbookProcessor.GetWorkbook().Worksheets)
            {
                // A margin without a value keeps the sheet's current setting, so options can set
                // the top margin alone.
                if (marginOptions.MarginTop.HasValue)
                {
                    sheet.PageSetup.TopMarginInch = UnitConverter.NullableToInches(marginOptions.MarginTop);
                }

                if (marginOptions.MarginBottom.HasValue)
                {
                    sheet.PageSetup.BottomMarginInch = UnitConverter.NullableToInches(marginOptions.MarginBottom);
                }

                if (marginOptions.MarginLeft.HasValue)
                {
                    sheet.PageSetup.LeftMarginInch = UnitConverter.NullableToInches(marginOptions.MarginLeft);
                }

                if (marginOptions.MarginRight.HasValue)
                {
                    sheet.PageSetup.RightMarginInch = UnitConverter.NullableToInches(marginOptions.MarginRight);
                }
            }
        }

        return workbookProcessor;
    }
}
