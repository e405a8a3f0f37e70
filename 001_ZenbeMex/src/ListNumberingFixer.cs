/// <summary>
/// Prepares a document's list collection for saving. The constructor decides once, through
/// HasIdGaps, whether list ids need renumbering; FixStyles and FixParagraphLists do nothing
/// otherwise, and when it is on they map each nonzero list reference through lists.fgko. Normalize
/// renumbers, drops definitions whose euwy() key repeats with a warning, adjusts levels, and sorts
/// if keys are not strictly rising. It then clears a flag on every list and removes repeated style
/// links. Warnings reach the callback only when one was given.
/// </summary>
internal sealed class ListNumberingFixer
{
		private readonly SaveContext2 saveContext;
		private readonly ZenbeMex.IWarningCallback warningCallback;
		private readonly ZenbeMex.Lists.ListCollection lists;
		private readonly bool needsRenumbering;

		internal ListNumberingFixer(ZenbeMex.Lists.ListCollection listCollection, SaveContext2 context, ZenbeMex.IWarningCallback callback)
		{
			lists = listCollection;
			needsRenumbering = HasIdGaps();
			saveContext = context;
			warningCallback = callback;
		}

		internal void FixStyles()
		{
			if (!needsRenumbering)
				return;
			foreach (ZenbeMex.Style style in lists.Document.Styles)
				UpdateListReference(style.fiuu());
		}

		internal void Normalize()
		{
			if (needsRenumbering)
				lists.fgkq();
			NodeList2<ListDefinition> seen = new NodeList2<ListDefinition>();
			int index = 0;
			while (index < lists.fgkn().Count)
			{
				ListDefinition definition = lists.fgkn()[index];
				// Keeps the first definition per key. RemoveAt without advancing lets the next
				// item slide into the same slot, so none is skipped.
				if (seen[definition.euwy()] != null)
				{
					Warn(ZenbeMex.WarningType.MinorFormattingLoss, StringTable.cgza(1247346964));
					lists.fgkn().RemoveAt(index);
				}
				else
				{
					seen.abdr(definition.euwy(), definition);
					index++;
				}
			}

			FixListLevels();
			if (!AreDefinitionsSorted())
				lists.fgkn().Sort();
			ResetListFlags();
			RemoveDuplicateStyleLinks();
		}

		private void RemoveDuplicateStyleLinks()
		{
			// Skipped when the OOXML options have fifs() set and the export mode is Ecma376.
			if (IsOoxmlOptionSet() && GetExportMode() == ExportMode3.Ecma376)
				return;
			UniqueSet<int> usedLinks = new UniqueSet<int>();
			foreach (ZenbeMex.Lists.List list in lists)
			{
				int link = list.fgjv();
				// A link of 0 means none. The second and later lists sharing a nonzero link are
				// set to 0, so only the first keeps it.
				if (link != 0)
				{
					LoadContext.cetk(saveContext.bxbr, LayoutMode3.ListStyleLinks);
					if (!usedLinks.eiea(link))
						usedLinks.eidy(link);
					else
						list.fgjs(0);
				}
			}
		}

		internal void FixParagraphLists(ZenbeMex.Paragraph paragraph)
		{
			if (needsRenumbering)
			{
				UpdateListReference(paragraph.fhlu());
				// When aqxp() holds, the format from aqxv().clsr() is remapped too.
				if (paragraph.fhlu().aqxp())
					UpdateListReference((ParagraphFormat3)paragraph.fhlu().aqxv().clsr());
			}
		}

		private void UpdateListReference(ParagraphFormat3 format)
		{
			// Reference 0 is left alone; any other is replaced by its entry in fgko().
			if (format.cghs() == 0)
				return;
			format.cghl(lists.fgko(format.cghs()));
		}

		private void FixListLevels()
		{
			// Loops over a ToArray snapshot of the definitions.
			foreach (ListDefinition definition in lists.fgkn().ToArray())
			{
				foreach (ZenbeMex.Lists.ListLevel level in definition.euxe())
				{
					// A bullet whose format starts with a character code 0 to 9 has its format
					// cleared.
					if (level.NumberStyle == ZenbeMex.NumberStyle.Bullet && IsControlCharFormat(level.NumberFormat))
						level.NumberFormat = string.Empty;
					if (level.NumberStyle == ZenbeMex.NumberStyle.Custom && !SupportsCustomNumbering())
					{
						Warn(ZenbeMex.WarningType.MinorFormattingLoss, string.Format(StringTable.cgza(1247346914), (object)level.NumberStyle, (object)saveContext.bxcx()));
						level.NumberStyle = ZenbeMex.NumberStyle.Arabic;
					}
				}

				ZenbeMex.Style style = definition.euxi();
				// Every link in the chain must be non-null; euxb(12) is called when the last
				// euxi() is null.
				if (style != null && style.List != null && style.List.fgjt() != null && style.List.fgjt().euxi() == null)
					definition.euxb(12);
			}
		}

		private void ResetListFlags()
		{
			for (int index = 0; index < lists.fgkl(); index++)
				lists.fgkp(index).femg(false);
		}

		private bool SupportsCustomNumbering()
		{
			ZenbeMex.SaveFormat format = saveContext.bxcx();
			// Custom numbering is refused when bxdf() and Ecma376 mode both hold, or for Doc, Dot,
			// WordML and Rtf.
			return !(saveContext.bxdf() && GetExportMode() == ExportMode3.Ecma376) && format != ZenbeMex.SaveFormat.Doc && format != ZenbeMex.SaveFormat.Dot && format != ZenbeMex.SaveFormat.WordML && format != ZenbeMex.SaveFormat.Rtf;
		}

		private static bool IsControlCharFormat(string format)
		{
			return format.Length > 0 && format[0] < '\n';
		}

		private void Warn(ZenbeMex.WarningType type, string description)
		{
			if (warningCallback != null)
				warningCallback.Warning(new ZenbeMex.WarningInfo(type, ZenbeMex.WarningSource.Validator, description));
		}

		private bool AreDefinitionsSorted()
		{
			if (lists.fgkj() == 0)
				return true;
			// Keys must rise strictly, so a repeat such as 3 after 3 returns false.
			int previous = int.MinValue;
			for (int index = 0; index < lists.fgkn().Count; index++)
			{
				ListDefinition definition = lists.fgkn()[index];
				if (definition.euwy() <= previous)
					return false;
				previous = definition.euwy();
			}

			return true;
		}

		private bool HasIdGaps()
		{
			if (lists.Count == 0)
				return false;
			// Any cursor step where evhq differs from evhr means gaps. Otherwise the value stored
			// under 1 decides, and evhg on it throws InvalidOperationException.
			ChangeCounter.RowKeyCursor cursor = lists.fgko().evhc();
			while (cursor.evhm())
			{
				if (cursor.evhq() != cursor.evhr())
					return true;
			}

			int first = lists.fgko()[1];
			if (ChangeCounter.evhg(first))
				throw new System.InvalidOperationException();
			return first != 1;
		}

		private ExportMode3 GetExportMode()
		{
			return LoadContext.cetk(saveContext.bxbr.fdcp(), saveContext.bxbu as ZenbeMex.Saving.OoxmlSaveOptions);
		}

		private bool IsOoxmlOptionSet()
		{
			ZenbeMex.Saving.OoxmlSaveOptions options = saveContext.bxbu as ZenbeMex.Saving.OoxmlSaveOptions;
			return options != null && options.fifs();
		}
}
