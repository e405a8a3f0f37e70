/// <summary>
/// A tree node with parent, sibling and first/last child links; AppendChild links a new node after
/// the current last child and sets its parent. Write emits the node's handle, name, parent index
/// and any neighbour and child indices. It then writes the child count, negated when Index is at
/// least InfoProvider.anoz().anqg(), then the drawn body and footer, and finally each child in
/// order, a pre-order walk of the subtree. Parent is used without a check, so a node must be
/// appended under another before it is written.
/// </summary>
internal sealed class NestedElementNode : ContentNodeBase
{
	internal string Name;

	internal int Index;

	internal TextDrawCommand Body;

	internal NestedElementNode Parent;

	internal NestedElementNode Previous;

	internal NestedElementNode Next;

	internal NestedElementNode FirstChild;

	internal NestedElementNode LastChild;

	internal NestedElementNode(RenderContext2 context, string name, int index, TextDrawCommand body)
		: base(context)
	{
		Name = name;
		Index = index;
		Body = body;
	}

	public override void Write(IndexWriter writer)
	{
		writer.bffb(GetHandle());
		writer.WriteEntry(this);
		writer.bfeo();
		writer.bfes(StringDecoder.DecodeString(312804166), Name);
		writer.bfeq(StringDecoder.DecodeString(312805043), Parent.DescribeIndex());
		if (Previous != null)
		{
			writer.bfeq(StringDecoder.DecodeString(312804933), Previous.DescribeIndex());
		}
		if (Next != null)
		{
			writer.bfeq(StringDecoder.DecodeString(312804953), Next.DescribeIndex());
		}
		if (FirstChild != null)
		{
			writer.bfeq(StringDecoder.DecodeString(312805034), FirstChild.DescribeIndex());
		}
		if (LastChild != null)
		{
			writer.bfeq(StringDecoder.DecodeString(312805055), LastChild.DescribeIndex());
		}
		if (FirstChild != null)
		{
			int value = CountChildren();
			if (Index >= InfoProvider.anoz().anqg())
			{
				value = -value;
			}
			writer.bfeq(StringDecoder.DecodeString(312804973), value);
		}
		writer.bfek(StringDecoder.DecodeString(312833379));
		Body.Draw(writer);
		writer.bfep();
		writer.WriteFooter();
		for (NestedElementNode child = FirstChild; child != null; child = child.Next)
		{
			child.Write(writer);
		}
	}

	internal void AppendChild(NestedElementNode node)
	{
		if (FirstChild == null)
		{
			FirstChild = node;
		}
		else
		{
			LastChild.Next = node;
			node.Previous = LastChild;
		}
		LastChild = node;
		node.Parent = this;
	}

	private int CountChildren()
	{
		int count = 0;
		for (NestedElementNode child = FirstChild; child != null; child = child.Next)
		{
			count++;
		}
		return count;
	}
}
