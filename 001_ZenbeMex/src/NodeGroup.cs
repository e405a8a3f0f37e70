/*
 * Wraps a fixed span of child ByteItems, empty for the parameterless constructor, and exposes it
 * directly or as a read-only view.
 */
using System.Collections.Generic;

internal class NodeGroup : ByteItem
{
	private readonly ArraySpan<ByteItem> children;

	internal NodeGroup(in ArraySpan<ByteItem> items)
	{
		children = items;
	}

	internal NodeGroup()
	{
		children = ArraySpan<ByteItem>.Empty();
	}

	internal ReadOnlyBuffer<ByteItem> GetChildrenView()
	{
		return GetChildren().AsReadOnly();
	}

	internal ArraySpan<ByteItem> GetChildren()
	{
		return children;
	}
}
