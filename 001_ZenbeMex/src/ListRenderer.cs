/*
 * Reads list markup from the context's token reader into nodes under parent. WriteNodes reads the
 * list attributes, sets the czjf flag and resolves the list source, then WriteChildren raises the
 * czjg level and loops over child elements of two kinds. Each kind goes through WriteBranch, which
 * hands content elements to sye.eckn and recurses into WriteNodes for nested lists, so the level
 * rises once per nesting. The context's level, czjf, czjq and pending text are shared state that
 * these methods set and restore in order.
 */
using ZenbeMex;
using ZenbeMex.Lists;

internal static class ListRenderer
{
	internal static void WriteNodes(DocumentContext3 context, CompositeNode parent, ListSource list)
	{
		int listMode = ReadListAttributes(context);
		// At level -1 the flag follows the attribute mode: 1 sets czjf true, 0 sets it false, and
		// -1 (no matching attribute) leaves it unchanged; at any other level it is forced true.
		if (context.czjg() == -1)
		{
			if (listMode == 1)
			{
				context.czjf(true);
			}
			if (listMode == 0)
			{
				context.czjf(false);
			}
		}
		else
		{
			context.czjf(true);
		}
		// ReadListAttributes clears the pending text first, so a non-null value here was set while
		// attributes were read; the list is looked up again when none was given or its dvuv()
		// differs.
		if (list == null || context.GetPendingText() != null && context.GetPendingText() != list.dvuv())
		{
			list = context.GetStyles().eyog(context.GetPendingText(), null, context.cziw()) as ListSource;
		}
		WriteChildren(context, parent, list);
		if (context.czjg() == -1)
		{
			context.czjf(false);
		}
	}
	
	internal static void WriteChildren(DocumentContext3 context, CompositeNode parent, ListSource list)
	{
		TokenReader4 reader = context.GetCurrentToken();
		DocumentContext3 current = context;
		int level = current.czjg();
		// The level is raised for the loop and lowered at 420; the branches below index list
		// levels by it.
		current.czir(level + 1);
		while (reader.aaux(StringTable.cgza(1247038764)))
		{
			string name = reader.aavj();
			if (name == StringTable.cgza(1247345125))
			{
				context.czjq(true);
				CheckParagraphAttributes(context);
				WriteBranch(context, parent, StringTable.cgza(1247345125), list);
				context.czjq(false);
			}
			else if (name == StringTable.cgza(1247610228))
			{
				bool hasManifest = context.HasManifest();
				context.czjq(true);
				WriteRunBranch(context, parent, list);
				// After a run branch czjq stays true only when the parent is a footnote and
				// HasManifest() held before the branch.
				context.czjq((parent.NodeType == NodeType.Footnote) & hasManifest);
			}
			else
			{
				reader.aauy();
			}
			// Set after every child, including skipped ones.
			context.czjf(true);
		}
		DocumentContext3 restored = context;
		level = restored.czjg();
		restored.czir(level - 1);
	}
	
	private static int ReadListAttributes(DocumentContext3 context)
	{
		context.SetPendingText(null);
		TokenReader4 reader = context.GetCurrentToken();
		int mode = -1;
		while (reader.aavb())
		{
			// Attributes that czir(reader) accepts are consumed there; only the rest are matched
			// by name.
			if (!context.czir(reader))
			{
				string name = reader.aavj();
				if (name == StringTable.cgza(1247345099))
				{
					// The attribute's value decides the mode: the table string gives 1, anything
					// else 0, while the attribute at 439 gives 1 whatever its value.
					mode = (reader.aavm() == StringTable.cgza(1247031850)) ? 1 : 0;
				}
				else if (name == StringTable.cgza(1247345074))
				{
					mode = 1;
				}
				else if (name == StringTable.cgza(1247139446))
				{
					context.czir(WarningType.MajorFormattingLoss, false, StringTable.cgza(1247345062));
				}
				else
				{
					// Any other attribute is passed to czir together with the element name.
					context.czir(StringTable.cgza(1247038764), reader.aavj());
				}
			}
		}
		return mode;
	}
	
	private static void CheckParagraphAttributes(DocumentContext3 context)
	{
		TokenReader4 reader = context.GetCurrentToken();
		while (reader.aavb())
		{
			if (reader.aavj() == StringTable.cgza(1247139446))
			{
				context.czir(WarningType.MajorFormattingLoss, false, StringTable.cgza(1247345046));
			}
		}
	}
	
	private static void WriteRunBranch(DocumentContext3 context, CompositeNode parent, ListSource list)
	{
		ApplyListProperties(context, list);
		WriteBranch(context, parent, StringTable.cgza(1247610228), list);
	}
	
	private static void ApplyListProperties(DocumentContext3 context, ListSource list)
	{
		TokenReader4 reader = context.GetCurrentToken();
		while (reader.aavb())
		{
			string name = reader.aavj();
			if (name == StringTable.cgza(1247345023))
			{
				if (list == null)
				{
					// Without a list, the start value is skipped rather than applied.
					continue;
				}
				// The list definition is replaced by a copy added to the document, so the new
				// start value changes only this list's copy.
				list.dvth(context.GetDocument().Lists.AddCopy(list.dvth()));
				int startAt = reader.aavn();
				// Indexed by the level WriteChildren already raised for this element.
				ListLevel level = list.dvth().ListLevels[context.czjg()];
				// If fgnq accepts startAt it becomes the level's StartAt; otherwise, unless fgjw
				// reports an entry for fgnm(), an Item carrying startAt with citk true is added
				// through fgjs().
				if (ListLevel.fgnq(startAt))
				{
					level.StartAt = startAt;
				}
				else if (!list.dvth().fgjw(level.fgnm()))
				{
					Item item = new Item(context.GetDocument(), level.fgnm());
					item.citj = startAt;
					item.citk = true;
					list.dvth().fgjs().atic(item);
				}
			}
			else if (name == StringTable.cgza(1247345005) || name == StringTable.cgza(1247139446))
			{
				context.czir(WarningType.MajorFormattingLoss, false, StringTable.cgza(1247344976));
			}
			else
			{
				context.czir(StringTable.cgza(1247610228), reader.aavj());
			}
		}
	}
	
	private static void WriteBranch(DocumentContext3 context, CompositeNode parent, string branch, ListSource list)
	{
		TokenReader4 reader = context.GetCurrentToken();
		bool isFirst = true;
		while (reader.aaux(branch))
		{
			string name = reader.aavj();
			if (name == StringTable.cgza(1247024177) || name == StringTable.cgza(1247024233))
			{
				// isFirst is true only for the first content element of this branch.
				sye.eckn(context, reader.aavj(), branch, parent, list, isFirst);
				isFirst = false;
			}
			else if (name == StringTable.cgza(1247038764))
			{
				// A nested list recurses with the same parent and list, raising the level again.
				WriteNodes(context, parent, list);
			}
			else if (name == StringTable.cgza(1247344955) || name == StringTable.cgza(1246923766))
			{
				context.czir(WarningType.DataLoss, true, branch);
			}
			else
			{
				reader.aauy();
			}
		}
	}
}
