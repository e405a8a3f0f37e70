/*
 * Converts spreadsheet documents to PPTX. The CanSaveTo table pairs every spreadsheet file type
 * with the PPTX presentation type. WriteOutput casts the converted document to a
 * WorkbookProcessor, reads its spreadsheet load options, and saves the object returned by brsy()
 * to the output stream with PPTX save options. Saving a single page is rejected.
 */
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Load;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

internal sealed class DocumentSaver2 : ConversionJob
{
    // create pptx document concrete converter. Can generate pptx documents
    // from spreadsheet documents files
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = PairFileTypes(FileType.GetAll<SpreadsheetFileType>(),
        new FileType[] { PresentationFileType.Pptx });

    protected override void WriteOutput(IConvertibleDocument convertedDocument, Stream streamInformation, CancellationToken cancellationToken = default(CancellationToken))
    {
        // cast conversion data to spreadsheet one
        var sheetConversion = (WorkbookProcessor)convertedDocument;
        var quavaLioptions = sheetConversion.LoadOptions() as SpreadsheetLoadOptions;
        // When the load options are missing or are not spreadsheet options, all columns of a sheet
        // go onto one page; otherwise the option's own value decides.
        var AllColumnsInOnePagePerSheet = quavaLioptions == null || quavaLioptions.AllColumnsInOnePagePerSheet;

        // save instance to the stream
        var saveOptions = new Aspose.Cells.PptxSaveOptions();
        saveOptions.AllColumnsInOnePagePerSheet = AllColumnsInOnePagePerSheet;
        sheetConversion.brsy().Save(streamInformation, saveOptions);
    }

    protected override void WriteOutputPage(IConvertibleDocument convertedDocument, Stream streamInformation, int startPageNumber, CancellationToken cancellationToken = default(CancellationToken))
    {
        throw new NotSupportedException("Saving document to Pptx by page is not supported");
    }
}
