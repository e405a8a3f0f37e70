/// <summary>
/// Builds a tree from nodes added in order, placing each one by comparing its Index with the last
/// node added. A higher Index makes it a child of that node, and an equal one makes it a sibling. A
/// lower Index climbs to the first ancestor with a lower Index and appends there. WriteTo first
/// writes the root with a dictionary pointing to its first and last children. It then has each
/// top-level node write itself. The tree is empty until the root has a child.
/// </summary>
internal sealed class OutlineTree
{
	private readonly RenderContext2 context;

	private readonly NestedElementNode root;

	private NestedElementNode current;

	internal OutlineTree(RenderContext2 context)
	{
		this.context = context;
		root = new NestedElementNode(this.context, StringDecoder.DecodeString(312805015), -1, null);
		current = root;
	}

	internal void AddNode(string nodeName, int nodeData, TextDrawCommand nodeInfo)
	{
		NestedElementNode node = new NestedElementNode(context, nodeName, nodeData, nodeInfo);
		if (node.Index > current.Index)
		{
			current.AppendChild(node);
		}
		else if (node.Index < current.Index)
		{
			while (current.Index >= node.Index)
			{
				current = current.Parent;
			}
			current.AppendChild(node);
		}
		else
		{
			current.Parent.AppendChild(node);
		}
		current = node;
	}

	internal void WriteTo(IndexWriter writer)
	{
		writer.WriteEntry(root);
		writer.BeginDictionary();
		writer.WriteKeyValue(StringDecoder.DecodeString(312833292), StringDecoder.DecodeString(312833578));
		if (root.FirstChild != null)
		{
			writer.WriteKeyValue(StringDecoder.DecodeString(312805034), root.FirstChild.DescribeIndex());
		}
		if (root.LastChild != null)
		{
			writer.WriteKeyValue(StringDecoder.DecodeString(312805055), root.LastChild.DescribeIndex());
		}
		writer.EndDictionary();
		writer.WriteFooter();
		for (NestedElementNode node = root.FirstChild; node != null; node = node.Next)
		{
			node.Write(writer);
		}
	}

	internal bool IsEmpty()
	{
		return root.FirstChild == null;
	}

	internal string GetText()
	{
		return root.DescribeIndex();
	}
}
