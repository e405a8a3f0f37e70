/// <summary>
/// Base for operations that keep the PdfMetadataHandler passed at construction, expose it to
/// subclasses through GetContext, and do their work in Run.
/// </summary>
internal abstract class ContextualOperation
{
	private PdfMetadataHandler context;

	public abstract void Run();

	internal ContextualOperation(PdfMetadataHandler context)
	{
		SetContext(context);
	}

	protected PdfMetadataHandler GetContext()
	{
		return context;
	}

	private void SetContext(PdfMetadataHandler value)
	{
		context = value;
	}
}
