/// <summary>
/// Gives access to a document's nodes and its root handle.
/// </summary>
internal interface IDocumentSource2
{
    ItemKey2 GetNodes();

    DocumentHandleBase GetRoot();
}
