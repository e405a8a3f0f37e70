/*
 * Writes the named content's tree as indented markup. MarkLevels first sets each node's level, the
 * number of times its element is written. WriteNode then emits each node that many times, passing
 * the repeat index to value lookups so each copy gets its own values. Nodes left without a level
 * produce no output.
 */
using System.IO;

using Aspose.Cells.GridDesktop;

sealed class WorkbookExporter
{
	[TrackedAttribute]
	private Workbook workbook;
	[TrackedAttribute]
	private ContentRun content;
	[TrackedAttribute]
	private Stream stream;

	internal WorkbookExporter(Workbook book, string name, Stream output)
	{
		workbook = book;
		content = book.GetWorksheets().bcya().nvf(name);
		stream = output;
	}

	internal void WriteOutput()
	{
		if (content == null)
			return;
		TreeNode4 root = (TreeNode4)content.GetTable()[StringPool.Lookup(-187744852) + content.GetFullName()];
		MarkLevels(root);
		MarkupWriter writer = StreamFactory.CreateWriter(stream, true);
		writer.thg(SavedState.Indented);
		writer.thg('\t');
		writer.thj(true);
		WriteNode(writer, root);
		writer.thj();
		writer.thk();
	}

	private void MarkLevels(TreeNode4 node)
	{
		// A node with a value that is shown, or whose bchd() is true, is written once and passes
		// bchc() up as the repeat count. Attribute entries with xxz() and bchd() are flagged xxy
		// for WriteAttributes.
		if (node.HasValue())
		{
			NodeValue value = node.bkze;
			if (!node.isHidden || value.bchd())
			{
				node.level = 1;
				PropagateLevel(node.parent, value.bchc());
			}
		}
		foreach (CategoryEntry entry in node.attributes)
		{
			if (entry.xxz())
			{
				NodeValue entryValue = entry.xxx;
				if (entryValue.bchd())
				{
					entry.xxy = true;
					PropagateLevel(entry.xxp, entryValue.bchc());
				}
			}
		}
		foreach (TreeNode4 child in node.subNodes)
		{
			MarkLevels(child);
		}
	}

	/// <summary>
	/// Walks up until a node already has a level. The first node with showMarker takes count, nodes
	/// below it get 1, and the ancestor above it gets 1. For example, count 3 with a plain parent
	/// and a marked grandparent gives parent 1, grandparent 3 and great-grandparent 1.
	/// </summary>
	private static void PropagateLevel(TreeNode4 node, int count)
	{
		if (node == null || node.HasLevel())
			return;
		if (node.showMarker)
		{
			node.level = count;
			PropagateLevel(node.parent, 1);
		}
		else
		{
			node.level = 1;
			PropagateLevel(node.parent, count);
		}
	}

	private void WriteNode(MarkupWriter writer, TreeNode4 node)
	{
		if (node.HasLevel())
		{
			for (int index = 0; index < node.level; index++)
			{
				writer.thj(node.name);
				// Only the root element receives the namespace attributes, and the prefix loses
				// its last character.
				if (node.parent == null)
				{
					string prefix = content.GetPrefix();
					if (!string.IsNullOrEmpty(prefix))
						writer.thh(StringPool.Lookup(-187813348) + prefix.Substring(0, prefix.Length - 1), content.GetNamespace());
					writer.thh(StringPool.Lookup(-187813149), StringPool.Lookup(-187813133));
				}
				WriteAttributes(writer, node, index);
				foreach (TreeNode4 child in node.subNodes)
				{
					if (!child.HasLevel())
						continue;
					// Leaves without attributes become text elements, written unless they are
					// hidden and have no value at this index. Leaves with attributes are written
					// here only when they are locked.
					if (child.subNodes.Count == 0)
					{
						if (child.attributes.Count == 0)
						{
							string text = null;
							if (child.bkze.bchd())
								text = child.bkze.bcha(index);
							if (!child.isHidden || text != null)
							{
								writer.thj(child.name);
								if (text != null)
									writer.thh(text);
								writer.thh();
							}
						}
						else if (child.isLocked)
						{
							bool visible = !child.isHidden;
							if (!visible)
							{
								foreach (CategoryEntry entry in child.attributes)
								{
									if (entry.xxy && entry.xxx.bchd() && entry.xxx.bcha(index) != null)
									{
										visible = true;
										break;
									}
								}
							}
							if (visible)
							{
								writer.thj(child.name);
								WriteAttributes(writer, child, index);
								writer.thh();
							}
						}
					}
				}
				// Unlocked children with sub-nodes or attributes recurse, so an unlocked leaf with
				// attributes is handled here rather than above.
				foreach (TreeNode4 nested in node.subNodes)
				{
					if (!nested.isLocked)
					{
						if (nested.subNodes.Count > 0 || nested.attributes.Count > 0)
							WriteNode(writer, nested);
					}
				}
				writer.thh();
			}
		}
	}

	private void WriteAttributes(MarkupWriter writer, TreeNode4 node, int index)
	{
		string text = null;
		foreach (CategoryEntry entry in node.attributes)
		{
			if (entry.xxy && entry.xxx.bchd())
			{
				string value = entry.xxx.bcha(index);
				if (value != null)
				{
					// An entry flagged xxv supplies element text instead of an attribute. The last
					// such value wins, and it is written after the loop so every attribute comes
					// before it.
					if (entry.xxv)
						text = value;
					else
						writer.thh(entry.xxs, value);
				}
			}
		}
		if (text != null)
			writer.thh(text);
	}
}
