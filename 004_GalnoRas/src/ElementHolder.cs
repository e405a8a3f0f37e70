/// <summary>
/// Wraps one FailureInfo, which is set at construction and returned unchanged.
/// </summary>
internal sealed class ElementHolder
{
	private readonly FailureInfo source;

	public ElementHolder(FailureInfo entity)
	{
		this.source = entity;
	}

	public FailureInfo GetSource()
	{
		return this.source;
	}
}
