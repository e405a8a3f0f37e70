/// <summary>
/// Walks elements by first, last, previous and next, and counts them as a long.
/// </summary>
internal interface IHandleSource
{
    IDocumentStore GetFirstElement();
    IDocumentStore GetLastElement();
    IDocumentStore GetPreviousElement();
    IDocumentStore GetNextElement();
    long GetElementCount();
}
