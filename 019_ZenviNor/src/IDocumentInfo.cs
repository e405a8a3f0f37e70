/// <summary>
/// Getter-only document metadata: title, author, subject, keywords, comments, creator and a
/// read-only flag.
/// </summary>
internal interface IDocumentInfo
{
	string GetTitle();

	string GetAuthor();

	string GetSubject();

	string GetKeywords();

	string GetComments();

	bool GetIsReadOnly();

	string GetCreator();
}
