/*
 * Prepares spreadsheet signing by setting a cached workbook loader as the content handler and a
 * spreadsheet saver as the observer. Image export options then also set a workbook image reader as
 * the observer.
 */
using Aspose.Cells;
using GalnoRas.Signature.Options;

#nullable enable
internal sealed class WorkbookHandler : SignedDocumentProcessor, IWorkbookHolder
{
  public Workbook Workbook { get; set; }

  internal override void OnPrepare()
  {
    this.SetContentHandler(TypeCache<WorkbookLoader3>.GetOrCreate());
    this.SetObserver(TypeCache<SpreadsheetSaver2>.GetOrCreate());
    if (!(this.GetSaveOptions() is ExportImageSaveOptions))
      return;
    this.SetObserver(TypeCache<WorkbookImageReader>.GetOrCreate());
  }
}
