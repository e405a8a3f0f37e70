using System.Collections.Generic;
using System.Xml;

/// <summary>
/// A set of internal helpers that assist common XML tasks.
/// </summary>
/// <remarks>Internal use only.</remarks>
[MarkerAttribute2]
internal static class XmlHelper
{
	#region XML

	/// <summary>
	/// Gets the element nodes below an element node.
	/// </summary>
	/// <param name="node">The node.</param>
	/// <param name="deep">if set to <c>true</c>, the node itself is returned first.</param>
	/// <returns>List{XmlNode}.</returns>
	public static IEnumerable<XmlNode> EnumerateNodes(XmlNode node, bool deep)
	{
		// Only element nodes are walked; for any other node type nothing is returned, even when
		// deep is set.
		if (node.NodeType != XmlNodeType.Element)
		{
			yield break;
		}

		if (deep)
			yield return node;
		foreach (XmlNode childNode2 in EnumerateChildNodes(node))
			yield return childNode2;
	}

	/// <summary>
	/// Gets all element descendants of a node, depth first.
	/// </summary>
	/// <param name="node">The node.</param>
	/// <returns>List{XmlNode}.</returns>
	public static IEnumerable<XmlNode> EnumerateChildNodes(XmlNode node)
	{
		if (node.ChildNodes == null)
			yield break;

		// Descendants come depth first: each element is returned before its own subtree, and
		// non-element children are skipped but still searched below.
		foreach (XmlNode childNode in node.ChildNodes)
		{
			if (childNode.NodeType == XmlNodeType.Element)
				yield return childNode;

			foreach (XmlNode descendant in EnumerateChildNodes(childNode))
				yield return descendant;
		}
	}

	#endregion
}
