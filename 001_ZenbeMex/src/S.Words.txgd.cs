/// <summary>
/// Contract with one method that returns a DocumentModel.
/// </summary>
internal interface IDocumentSource
{
  DocumentModel GetDocument();
}
