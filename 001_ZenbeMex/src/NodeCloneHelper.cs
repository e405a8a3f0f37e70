/*
 * Deep-copies a composite node. The container is copied through CopyWithChildren(false, …). Each
 * child is then cloned with the same dictionary, has its ids updated and is appended. Finally the
 * copy is flattened.
 */
using System.Collections.Generic;

internal static class NodeCloneHelper
{
	public static CompositeNode4 CloneTree(CompositeNode4 node)
	{
		return CloneTree(node, false);
	}

	public static CompositeNode4 CloneTree(CompositeNode4 node, bool keepOapsParaId)
	{
		Dictionary<object, object> dictionary = new Dictionary<object, object>();
		CompositeNode4 clone = node.CopyWithChildren(false, dictionary);
		for (int i = 0; i < node.ChildCount(); i++)
		{
			LayoutNode2 child = node[i].Clone(dictionary);
			NodeUpdater.UpdateIds(child, keepOapsParaId, true, true);
			clone.AppendChild(child);
		}
		NodeFlattener.Flatten(clone);
		return clone;
	}
}
