/// <summary>
/// Abstract ItemResult that passes its flag to the base constructor and exposes a ResourceHandle
/// fixed at construction.
/// </summary>
internal abstract class OptionsHolderBase : ItemResult
{
	private readonly ResourceHandle options;

	internal OptionsHolderBase(bool value, ResourceHandle options)
		: base(value)
	{
		this.options = options;
	}

	public ResourceHandle GetOptions()
	{
		return this.options;
	}
}
