/// <summary>
/// Abstract base that requires Apply overloads for PdfWriter and FontStream, and holds one
/// ContentHandler through a Context getter and setter pair.
/// </summary>
internal abstract class ContextHolder2
{
	[MarkerAttribute2(true)]
	public abstract void Apply(PdfWriter stream);

	[MarkerAttribute2(true)]
	public abstract void Apply(FontStream stream);

	public ContentHandler Context()
	{
		return this.context;
	}

	public void Context(ContentHandler value)
	{
		this.context = value;
	}

	[IndexAttribute]
	private ContentHandler context;
}
