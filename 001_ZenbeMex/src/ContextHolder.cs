/// <summary>
/// Holds the SizeScaler that InitializeOptions fetches through aghx().clyq(); GetDocumentOptions
/// returns the field as it is, which stays null until that override has run.
/// </summary>
internal sealed class ContextHolder : AbstractBase
{
	private SizeScaler documentOptions;

	public ContextHolder()
	{
	}

	protected override void InitializeOptions()
	{
		SetDocumentOptions(aghx().clyq());
	}

	public SizeScaler GetDocumentOptions()
	{
		return documentOptions;
	}

	private void SetDocumentOptions(SizeScaler node)
	{
		documentOptions = node;
	}
}
