/// <summary>
/// Static helpers for merging PDF documents: saving a document into a fresh memory stream, cutting
/// unlicensed documents down to three pages, turning on the outline view, and copying one page's
/// bookmarks into a target. CopyBookmarks does nothing unless the target's page mode is already
/// UseOutlines, so EnableOutlines has to run on the target first.
/// </summary>
internal abstract class PageEditorBase
{
  internal static System.IO.Stream SaveToStream(DraneZo.Document document, DocumentFormat format)
  {
    DraneZo.SaveOptions saveOptions = SaveOptionsFactory.CreateCellsOptions(SaveFormatMapper2.ToPdfFormat(format));
    System.IO.Stream memoryStream = (System.IO.Stream) new System.IO.MemoryStream();
    document.Save(memoryStream, saveOptions);
    try
    {
      StreamUtilities2.SeekToStart(memoryStream);
      StreamUtilities2.ResetPosition(memoryStream);
    }
    catch (System.ObjectDisposedException)
    {
      // ToArray still works on a disposed MemoryStream, so the saved bytes are copied into a new,
      // open stream positioned at zero.
      memoryStream = (System.IO.Stream) new System.IO.MemoryStream(((System.IO.MemoryStream) memoryStream).ToArray());
    }
    return memoryStream;
  }

  internal static void ApplyTrialLimit(DraneZo.Document document)
  {
    if (GalnoRas.Merger.License.IsLicensed || document.Pages.Count <= 3)
      return;
    // Pages are numbered from 1 and deleted from the end, so the lower page numbers stay valid.
    // For example, a 5-page document loses page 5, then page 4, leaving 3 pages.
    for (int index = document.Pages.Count; index > 3; --index)
      document.Pages.Delete(index);
  }

  internal static void EnableOutlines(DraneZo.Document document, SourceItem item)
  {
    if (!(item.vkl() is SwitchOption option) || !option.GetEnabled() || document.PageMode == DraneZo.PageMode.UseOutlines)
      return;
    document.PageMode = DraneZo.PageMode.UseOutlines;
  }

  internal static void CopyBookmarks(
    DraneZo.Document target,
    int pageNumber,
    DraneZo.Document source,
    DraneZo.Page page)
  {
    if (target.PageMode != DraneZo.PageMode.UseOutlines)
      return;
    DraneZo.Facades.PdfBookmarkEditor pdfBookmarkEditor = new DraneZo.Facades.PdfBookmarkEditor();
    ((DraneZo.Facades.Facade) pdfBookmarkEditor).BindPdf(source);
    foreach (DraneZo.Facades.Bookmark item in (System.Collections.Generic.List<DraneZo.Facades.Bookmark>) pdfBookmarkEditor.ExtractBookmarks())
    {
      DraneZo.Facades.Bookmark bookmark = item;
      // Only bookmarks that point at pageNumber in the source are copied. Each becomes a top-level
      // outline that jumps to page.
      if (pageNumber.Equals(bookmark.PageNumber))
      {
        DraneZo.OutlineItemCollection pdfOutlineItemCollection = new DraneZo.OutlineItemCollection(target.Outlines);
        pdfOutlineItemCollection.Title = bookmark.Title;
        pdfOutlineItemCollection.Italic = bookmark.ItalicFlag;
        pdfOutlineItemCollection.Bold = bookmark.BoldFlag;
        pdfOutlineItemCollection.Open = bookmark.Open;
        pdfOutlineItemCollection.Action = (DraneZo.Annotations.PdfAction) new DraneZo.Annotations.GoToAction(page);
        target.Outlines.Add(pdfOutlineItemCollection);
      }
    }
  }
}
