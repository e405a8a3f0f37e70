/// <summary>
/// Returns the node's Inner() result, or null when the node is null.
/// </summary>
internal static class NodeParentHelper
{
	public static ProxyChain GetParent(ProxyChain node)
	{
		ProxyChain result = null;
		if (node != null)
		{
			result = node.Inner();
		}
		return result;
	}
}
