/*
 * Stores jux records in a list that is addressed by uint and linked into a tree through stored
 * indices. FindByName starts from the child that item 0 names in caim, and searches depth-first:
 * the node itself, then its caik subtree, then its cail subtree. SerializeToStream writes every
 * record and then pads the stream to a multiple of the header's window size.
 */
using System.Collections;
using System.IO;
using System.Text;

internal sealed class ItemStore
{
	private readonly ArrayList items = new ArrayList();

	internal jux this[uint index]
	{
		get
		{
			return (jux)items[(int)index];
		}
		set
		{
			items[(int)index] = value;
		}
	}

	internal int GetCount()
	{
		return items.Count;
	}

	internal void AddItem(jux item)
	{
		items.Add(item);
	}

	internal jux FindByName(string name)
	{
		return FindInSubtree(GetChildAt(this[0u], this[0u].caim), name);
	}

	private jux FindInSubtree(jux node, string name)
	{
		if (node.caih == name)
		{
			return node;
		}
		jux jux = GetChildAt(node, node.caik);
		if (jux != null)
		{
			jux found = FindInSubtree(jux, name);
			if (found != null)
			{
				return found;
			}
		}
		jux jux2 = GetChildAt(node, node.cail);
		if (jux2 != null)
		{
			jux jux3 = FindInSubtree(jux2, name);
			if (jux3 != null)
			{
				return jux3;
			}
		}
		return null;
	}

	internal jux GetChildAt(jux node, uint index)
	{
		// uint.MaxValue marks a missing link. Indices past the end also give null.
		if (index == uint.MaxValue || index < 0 || (long)index >= items.Count)
		{
			return null;
		}
		// A link that points back at the same node is treated as absent, which stops
		// self-recursion.
		if (node != this[index])
		{
			return this[index];
		}
		return null;
	}

	internal MemoryStream SerializeToStream(hpm header)
	{
		MemoryStream memoryStream = new MemoryStream();
		BinaryWriter bw = new BinaryWriter(memoryStream, Encoding.Unicode);
		for (uint num = 0u; num < items.Count; num++)
		{
			this[num].caiu(bw);
		}
		jux padding = new jux();
		// Empty jux records are appended until the stream length divides evenly by azyt.
		while (memoryStream.Length % (long)header.Window.azyt != 0)
		{
			padding.caiu(bw);
		}
		return memoryStream;
	}
}
