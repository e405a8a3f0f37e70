/// <summary>
/// Supplies a document as IIdentityProperties together with a separate source name string.
/// </summary>
internal interface IDocumentSource{IIdentityProperties GetDocument();string GetSourceName();}
