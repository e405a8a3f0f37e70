using ZenbeMex;

/// <summary>
/// Document here resolves to ZenbeMex.Document through the using directive.
/// </summary>
internal interface IWordsDocumentHost
{
	CssTextCollection Context();

	Document Document();

	void SetDocument(Document document);

	DocumentNode Merge(DocumentNode node);

	void Append(System.Text.StringBuilder builder, DocumentKind2 kind);

	void Apply(DocumentKind2 kind);

	HierarchyNode Find(DocumentKind2 kind);
}
