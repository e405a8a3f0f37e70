/// <summary>
/// Builds a tree of dictionary-serialized nodes with parent, sibling and first/last child links;
/// AppendChild adds at the tail and sets all four affected links. The root writes a fixed type
/// entry, child bounds and a count. Other nodes write a label, falling back to a fixed one when the
/// entry's label is not valid, then parent, siblings, children and a count that is negated when the
/// node is closed. After that comes the entry's target, paired with the entry's parent when there
/// is one. The count adds every child and recurses only into open children: open A with two
/// children plus closed B with one gives 4. WriteExtra writes children in sibling order.
/// </summary>
internal sealed class FieldNode : BlockWriter
{
	private readonly NamedEntry2 entry;
	private readonly bool isOpen;
	private readonly bool isRoot;
	[ZenbeMex.XAttr.LinkAttribute]
	internal FieldNode Parent;
	[ZenbeMex.XAttr.LinkAttribute]
	internal FieldNode PreviousSibling;
	internal FieldNode NextSibling;
	internal FieldNode FirstChild;
	internal FieldNode LastChild;

	internal FieldNode(ElementContext context, NamedEntry2 entry, bool isOpen, bool isRoot) : base(context)
	{
		this.entry = entry;
		this.isOpen = isOpen;
		this.isRoot = isRoot;
	}

	protected override void EmitContent(IBinaryWriter writer)
	{
		writer.BeginDictionary();
		if (isRoot)
		{
			WriteRoot(writer);
		}
		else
		{
			WriteItem(writer);
		}
		writer.EndDictionary();
	}

	private void WriteRoot(IBinaryWriter writer)
	{
		writer.WriteStringEntry(StringTable2.Lookup(-2076965606), StringTable2.Lookup(-2076955837));
		if (FirstChild != null)
		{
			writer.WriteReferenceEntry(StringTable2.Lookup(-2076956745), FirstChild);
		}
		if (LastChild != null)
		{
			writer.WriteReferenceEntry(StringTable2.Lookup(-2076713319), LastChild);
		}
		if (FirstChild != null)
		{
			writer.WriteIntEntry(StringTable2.Lookup(-2076713323), CountOpenDescendants());
		}
	}

	private void WriteItem(IBinaryWriter writer)
	{
		string label = entry != null && StringHelper.IsValid(entry.GetLabel()) ? entry.GetLabel() : StringTable2.Lookup(-2076895500);
		writer.WriteUnicodeStringEntry(StringTable2.Lookup(-2076958552), label);
		writer.WriteReferenceEntry(StringTable2.Lookup(-2076713344), Parent);
		if (PreviousSibling != null)
		{
			writer.WriteReferenceEntry(StringTable2.Lookup(-2076713294), PreviousSibling);
		}
		if (NextSibling != null)
		{
			writer.WriteReferenceEntry(StringTable2.Lookup(-2076713298), NextSibling);
		}
		if (FirstChild != null)
		{
			writer.WriteReferenceEntry(StringTable2.Lookup(-2076956745), FirstChild);
		}
		if (LastChild != null)
		{
			writer.WriteReferenceEntry(StringTable2.Lookup(-2076713319), LastChild);
		}
		if (FirstChild != null)
		{
			int count = CountOpenDescendants();
			if (!isOpen)
			{
				count = -count;
			}
			writer.WriteIntEntry(StringTable2.Lookup(-2076713323), count);
		}
		if (entry != null && entry.GetTarget() != null)
		{
			if (entry.GetParent() != null)
			{
				writer.WriteKey(StringTable2.Lookup(-2076953610));
				new PairedElement(entry.GetTarget(), entry.GetParent()).WriteTo(writer);
				return;
			}
			writer.WriteKey(StringTable2.Lookup(-2076957850));
			entry.GetTarget().Serialize(writer);
		}
	}

	protected override void WriteExtra(IClipboardLoader loader)
	{
		for (FieldNode child = FirstChild; child != null; child = child.NextSibling)
		{
			child.WriteTo(loader);
		}
	}

	internal void AppendChild(FieldNode child)
	{
		if (FirstChild == null)
		{
			FirstChild = child;
		}
		else
		{
			LastChild.NextSibling = child;
			child.PreviousSibling = LastChild;
		}
		LastChild = child;
		child.Parent = this;
	}

	private int CountOpenDescendants()
	{
		int count = 0;
		for (FieldNode child = FirstChild; child != null; child = child.NextSibling)
		{
			count++;
			if (child.isOpen)
			{
				count += child.CountOpenDescendants();
			}
		}
		return count;
	}
}
