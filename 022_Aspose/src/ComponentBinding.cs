/// <summary>
/// Ties a ComponentInfo to an index and an offset, all readonly and fixed at construction.
/// </summary>
internal sealed class ComponentBinding : ChannelBase
{
	private readonly int index;
	private readonly ComponentInfo component;
	private readonly int offset;

	public ComponentBinding(ComponentInfo component, int index, int offset) 
	{
		this.component = component;
		this.index = index;
		this.offset = offset;
	}
}
