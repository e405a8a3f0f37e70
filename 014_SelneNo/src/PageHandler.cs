/// <summary>
/// Reading a page body only sets the page's Id from the document's current PageCount; non-page
/// objects are skipped and nothing is read from the stream.
/// </summary>
internal sealed class PageHandler : CdrObjectReader
{
  protected override void ReadObjectBody(
    ChunkStreamReader reader,
    CdrImageLoader loader,
    SelneNo.FileFormats.Cdr.Objects.CdrObject cdrObject,
    int frameEndPosition)
  {
    SelneNo.FileFormats.Cdr.Objects.CdrPage cdrPage = cdrObject as SelneNo.FileFormats.Cdr.Objects.CdrPage;
    if (cdrPage == null)
      return;
    cdrPage.Id = loader.CdrDocument.PageCount;
  }
}
