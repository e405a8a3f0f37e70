/// <summary>
/// Exposes a single PdfObject as its content through GetContent.
/// </summary>
internal interface IContentProvider
{
  PdfObject GetContent();
}
