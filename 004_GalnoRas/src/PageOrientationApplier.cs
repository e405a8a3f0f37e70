/*
 * Sets the page orientation on chosen worksheets of a spreadsheet and returns it as a new stream.
 * The workbook is loaded with the source's format and password. Each listed page number then gets
 * portrait or landscape. The password is cleared, and the workbook is trimmed and saved in the
 * same format. Any other orientation mode throws before anything is saved.
 */
using System.IO;
using Aspose.Cells;
using GalnoRas.Merger.Exceptions;

internal sealed class PageOrientationApplier : IStreamTransformer
{
    public Stream Transform(Stream stream, ConversionOptions2 source)
    {
        WorkbookLoadRequest loadOptions = new WorkbookLoadRequest(source.GetFileFormat(), source.GetPassword());

        using (WorkbookDocument processor = new WorkbookDocument(stream, loadOptions, true))
        {
            PageOrientation3 mode = source.GetOrientation();

            switch (mode)
            {
                case PageOrientation3.Portrait:
                    PageOrientationType orientationType = PageOrientationType.Portrait;
                    // Page numbers are 1-based, so page 1 maps to Worksheets[0].
                    foreach (int index in source.GetPageNumbers())
                    {
                        processor.resource.Worksheets[index - 1].PageSetup.Orientation = orientationType;
                    }
                    break;
                case PageOrientation3.Landscape:
                    orientationType = PageOrientationType.Landscape;
                    foreach (int index in source.GetPageNumbers())
                    {
                        processor.resource.Worksheets[index - 1].PageSetup.Orientation = orientationType;
                    }
                    break;
                default:
                    // Any mode other than portrait or landscape ends the transform here.
                    throw new GalnoRasMergerException($"There is no orientation mode for {source.GetOrientation()}");
            }

            // Clearing the password means the returned workbook is saved without the input's
            // password.
            processor.resource.Settings.Password = string.Empty;
            WorkbookTrimmer.TrimWorksheets(processor.resource);

            // The saved stream is made before the using block disposes the loaded workbook.
            return WorkbookTrimmer.SaveWorkbookToStream(processor.resource, source.GetFileFormat());
        }
    }
}
