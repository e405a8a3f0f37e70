/// <summary>
/// Base for items that keep the OwnerContext they were built with and that must supply a caption.
/// </summary>
internal abstract class ContextBoundItem
{
	private readonly OwnerContext context;

	internal abstract string GetCaption();

	protected ContextBoundItem(OwnerContext context)
	{
		this.context = context;
	}

	internal OwnerContext GetContext()
	{
		return context;
	}
}
