/// <summary>
/// Pairs a stream with its target document as an IStreamHolder that never reports finished and
/// offers no output stream; each ImportNodes call builds a new DocumentNodeImporter over both and
/// runs it.
/// </summary>
internal sealed class DocumentStreamSource : IStreamHolder
{
	internal DocumentStreamSource(System.IO.Stream stream, ZenbeMex.Document document)
	{
		this.stream = stream;
		this.document = document;
	}

	public bool IsFinished()
	{
		return false;
	}

	public System.IO.Stream OutputStream()
	{
		return null;
	}

	public void ImportNodes()
	{
		DocumentNodeImporter importer = new DocumentNodeImporter(this.stream, this.document);
		importer.Import();
	}

	private readonly System.IO.Stream stream;

	private readonly ZenbeMex.Document document;
}
