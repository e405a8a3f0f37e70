/*
 * Event arguments carrying a ResourceBase array that is set at construction and returned as the
 * same reference.
 */
using System;

[TagAttribute]
internal sealed class NodesEventArgs : EventArgs
{
	private ResourceBase[] nodes;

	public NodesEventArgs(ResourceBase[] nodes)
	{
		SetNodes(nodes);
	}

	public ResourceBase[] GetNodes()
	{
		return nodes;
	}

	private void SetNodes(ResourceBase[] value)
	{
		nodes = value;
	}
}
