/*
 * Loaded-document container combining the text, title and summary roles, with a header store, a
 * replaceable stream, block and table contents, and visitor registration.
 */
using System.IO;

internal interface IDocumentContainer : ITextSetting, ITitleHolder, ISummary
{
	bool GetIsLoaded();

	IStreamStore GetHeader();

	Stream GetStream();

	void SetStream(Stream stream);

	ContentKind GetBlocks();

	ContentCategory GetTables();

	void Register(IEntityVisitor3 visitor);

	void Register(IVisitor2 visitor);
}
