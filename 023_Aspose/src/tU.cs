/*
 * An empty ItemRecord collection type and an abstract Layer base that forwards its source.
 */
using System.Collections.ObjectModel;

internal sealed class ItemCollection6 : Collection<ItemRecord>
{
	public ItemCollection6() {
	}
}

internal abstract class BaseLayer : Layer
{
	protected BaseLayer(HandleSource source)
		: base(source)
	{
	}
}
