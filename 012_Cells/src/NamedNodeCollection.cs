/*
 * Collects, once at construction, the descendants of a root node whose name matches, and whose
 * namespace also matches when one is given. It then serves them by position, by name or by
 * enumeration, and the list is not rebuilt afterwards.
 */
using System.Collections;

internal sealed class NamedNodeCollection : AttributeValue
{
	private string elementName;

	private string namespaceName;

	private ArrayList nodes = new ArrayList();

	public NamedNodeCollection(Node2 root, string name)
		: base(root)
	{
		elementName = name;
		CollectNodes(root);
	}

	public NamedNodeCollection(Node2 root, string namespaceUri, string name)
		: base(root)
	{
		elementName = name;
		namespaceName = namespaceUri;
		CollectNodes(root);
	}

	public override IEnumerator GetEnumerator()
	{
		return nodes.GetEnumerator();
	}

	public override int Count()
	{
		return nodes.Count;
	}

	public override Node2 this[string name]
	{
		get
		{
			for (int i = 0; i < nodes.Count; i++)
			{
				Node2 node = (Node2)nodes[i];
				// Returns the first node whose apvu() equals the name, or null if none does.
				if (node.apvu() == name)
				{
					return node;
				}
			}
			return null;
		}
	}

	public override Node2 GetChild(int index)
	{
		return (Node2)nodes[index];
	}

	/// <summary>
	/// Walks the children depth first, and only kind 1 nodes are tested or searched into. A
	/// matching node is added without searching inside it, so matches nested under another match
	/// are left out.
	/// </summary>
	private void CollectNodes(Node2 parent)
	{
		for (Node2 child = parent.bwuv(); child != null; child = child.bwux())
		{
			if (child.bwuk != (NodeKind2)1)
			{
				continue;
			}
			if (child.bwum == elementName)
			{
				if (namespaceName != null)
				{
					if (namespaceName == child.bwul)
					{
						nodes.Add(child);
						continue;
					}
				}
				else
				{
					nodes.Add(child);
					continue;
				}
			}
			// Reached when the name differs, or when the name matches but the namespace does not.
			CollectNodes(child);
		}
	}
}
