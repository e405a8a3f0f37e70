using System;
using System.Collections.Generic;
using System.IO;
using GalnoRas.Signature.Options;

/// <summary>
/// Exports spreadsheet pages as an image.
/// </summary>
internal sealed class ImageExportHandler : SingletonBase<ImageExportHandler>, ISaveHandler
{
    private int pageIndex;

    /// <summary>
    /// Gets or sets the page index.
    /// </summary>
    public int PageIndex
    {
        get { return pageIndex; }
        set { pageIndex = value; }
    }

    public object Export(SignatureOperation operation)
    {
        if (operation is CellsSignatureContext)
        {
            CellsSignatureContext cellsContext = operation as CellsSignatureContext;
            string fileName = ImagesSaveOptions.ResolveFormatName(
                (cellsContext.GetSaveOptions() as ExportImageSaveOptions).FileFormat,
                StringDecryptor.GetString(-2029206384));
            Stream stream = cellsContext.GetOutputHandler().CreateStream(fileName);
            Export(stream, operation);
        }
        return null;
    }

    public object Export(Stream stream, SignatureOperation operation)
    {
        return ExportToStream(stream, operation, false);
    }

    public object ExportToStream(Stream stream, SignatureOperation operation, object state)
    {
        object document = operation.GetDocument();
        CellsSignatureContext cellsContext = operation as CellsSignatureContext;
        ExportImageSaveOptions saveOptions = cellsContext.GetSaveOptions() as ExportImageSaveOptions;
        if (saveOptions != null)
        {
            List<int> pagesToExport = saveOptions.SelectExportPages(cellsContext.Workbook.Worksheets.Count);
            SelneNo.Image image = SelneNo.Image.Load(
                new MemoryStream(DocumentLoader.ExportWorkbookImages(cellsContext.Workbook, saveOptions, pagesToExport)));
            SelneNo.ImageOptionsBase imageOptions = ImagesSaveOptions.CreateImageOptions(
                cellsContext.GetLoadOptions(), cellsContext.GetSaveOptions(), image);
            image.Save(stream, imageOptions);
            cellsContext.GetSaveOptions().TrackStreamSize(stream);
            image.Dispose();
        }
        return document;
    }
}
