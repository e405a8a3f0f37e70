using System;
using System.Collections.Generic;
using System.Globalization;

using ZenbeMex;
using ZenbeMex.Comparing;
using ZenbeMex.Lists;
using ZenbeMex.Markup;
using ZenbeMex.Tables;

using Section = ZenbeMex.Section;
using Table = ZenbeMex.Tables.Table;

/// <summary>
/// Merges the two compared documents into the new one. It covers comment ids, variables,
/// properties, styles, the body, per-section headers and footers, and remaining lists.
/// </summary>
internal sealed class DocumentMerger
	{
		private readonly ComparisonOptions context;

		#region Конструктор

		private DocumentMerger(ComparisonOptions context)
		{
			this.context = context;
		}

		#endregion

		#region Поля

		private static readonly HeaderFooterType[] HeaderFooterTypes =
			{
				HeaderFooterType.HeaderPrimary, HeaderFooterType.HeaderFirst,
				HeaderFooterType.HeaderEven, HeaderFooterType.FooterPrimary,
				HeaderFooterType.FooterFirst, HeaderFooterType.FooterEven
			};

		#endregion

		private void CompareDocuments()
		{
			Document newDoc = context.etfn();
			Document oldDoc = context.etfo();
			HeaderFooter newHeaderFooter;
			HeaderFooter oldHeaderFooter;

			// Ensure that there are no comments that overlap, or we will end up with comments having the same id.
			foreach (Comment c in newDoc.GetChildNodes(NodeType.Comment, true))
				context.etes = Math.Max(context.etes, c.Id);

			// The old document is scanned as well, so etes ends at the highest comment id in
			// either document.
			foreach (Comment c in oldDoc.GetChildNodes(NodeType.Comment, true))
				context.etes = Math.Max(context.etes, c.Id);

			// Variables and the listed built-in properties are taken only when the new document is
			// the target. A variable already in the new document keeps its value.
			if (context.etet.Target == ComparisonTargetType.New)
			{
				// Take variables from the source (old) document.
				foreach (KeyValuePair<string, string> v in oldDoc.Variables)
				{
					if (!newDoc.Variables.Contains(v.Key))
						newDoc.Variables.Add(v.Key, v.Value);
				}

				// Take some built in document properties from the source (old) document.
				foreach (string propName in new[]
					{
						StringTable.cgza(1247084814),
						StringTable.cgza(1247084794),
						StringTable.cgza(1247273323),
						StringTable.cgza(1247279074),
						StringTable.cgza(1247273316),
						StringTable.cgza(1247084789),
						StringTable.cgza(1247273302)
					})
				{
					newDoc.BuiltInDocumentProperties[propName].fhpc(oldDoc.BuiltInDocumentProperties[propName].ToString());
				}

				// Take the settings for linked style headers/footers.
				qff oldAttr = oldDoc.fdfb().cwkz.finn().cety(StringTable.cgza(1247273274));
				// If only the old document has this setting, it is added to the new one. If both
				// have it, the new one takes the old one's value.
				if (oldAttr != null)
				{
					qff newAttr = newDoc.fdfb().cwkz.finn().cety(StringTable.cgza(1247273274));
					if (newAttr != null)
						newAttr.dorj(oldAttr.dorl());
					else
						newDoc.fdfb().cwkz.finn().cety(oldAttr.dorm());
				}
			}

			// Take what's left of the old shape numbering properties, not present in the new.
			newDoc.fdfb().cwji |= oldDoc.fdfb().cwji;

			// Add revisions for themes (styles, lists etc).
			StyleImporter2 fta = new StyleImporter2(context);
			fta.ImportAllStyles();

			// Add revisions to the main body.
			NodeComparer.eljq(newDoc, oldDoc, context);

			// A childless clone of the old document, given a minimal section by EnsureMinimum. It
			// hosts a temporary old counterpart for headers/footers that exist only in the new
			// document, without touching the old document itself.
			Document oldDocClone = (Document)context.etfo().Clone(false);
			oldDocClone.EnsureMinimum();

			// Headers and footers are the same in each section.
			// We can compare them by keeping the the parallel flow of sections in the basic and target source documents.
			// Header and footers have two special cases:
			//  1) Inserting a new section in the Document
			//  2) Deleting a section in the Document
			for (int i = 0, j = 0; i < newDoc.Sections.Count; i++)
			{
				// i walks every new section, while j advances only at the end of a full pass.
				// Sections left through continue therefore do not consume an old section.
				Section newSection = newDoc.Sections[i];
				Section oldSection = oldDoc.Sections[j];

				// A null old section skips this new section without advancing j.
				if (oldSection == null)
					continue;

				bool isNonHeader = false;

				IBoundedLayout pa = newSection.Body.LastParagraph;
				if (pa != null && pa.Tail() != null)
					isNonHeader = true;

				// These sections only get their headers/footers copied, with no comparison, and j
				// is not advanced.
				if (isNonHeader)
				{
					// Just perform general headers/footers handling and exit
					if (!context.etet.IgnoreHeadersAndFooters)
					{
						foreach (HeaderFooterType hfType in HeaderFooterTypes)
						{
							newHeaderFooter = newSection.HeadersFooters[hfType];
							if (newHeaderFooter != null)
								DocumentNodeCopier.CopyNodeOrFootnote(newHeaderFooter, context);
						}
					}

					continue;
				}

				if (!context.etet.IgnoreHeadersAndFooters)
				{
					// Test each type of header and footer for added, deleted or modified.
					foreach (HeaderFooterType hft in HeaderFooterTypes)
					{
						newHeaderFooter = newSection.HeadersFooters[hft];
						oldHeaderFooter = oldSection == null ? null : oldSection.HeadersFooters[hft];

						if (ArgumentGuard.byjn(newHeaderFooter, oldHeaderFooter))
							continue;

						if (oldHeaderFooter == null)
						{
							// A linked header/footer is skipped when it has no old counterpart.
							if (!newHeaderFooter.IsLinkedToPrevious)
							{
								// Only in the new document: an empty one is put into the scratch
								// clone so the comparison has an old side. It is removed right
								// after, so the clone holds no header/footer for the next type.
								oldHeaderFooter = this.CreateHeaderFooter(oldDocClone, newHeaderFooter);

								// The clone gets the new document's Header or Footer style, the
								// same style CreateHeaderFooter puts on the empty paragraph.
								oldDocClone.Styles.fixn(context.etfn().Styles[newHeaderFooter.IsHeader ? StyleIdentifier.Header : StyleIdentifier.Footer]);
								oldDocClone.FirstSection.InsertBefore(oldHeaderFooter, oldDocClone.FirstSection.Body);

								NodeComparer.eljq(newHeaderFooter, oldHeaderFooter, context);
								oldHeaderFooter.Remove();
							}
						}
						else if (newHeaderFooter == null)
						{
							// Only in the old document: an empty one is inserted before the new
							// section's body and compared against the old content.
							newHeaderFooter = this.CreateHeaderFooter(context.etfn(), oldHeaderFooter);
							newSection.InsertBefore(newHeaderFooter, newSection.Body);

							NodeComparer.eljq(newHeaderFooter, oldHeaderFooter, context);
						}
						else if (newHeaderFooter.IsLinkedToPrevious || newHeaderFooter.fcvb() == null)
						{
							// The old children are cloned into the new one instead of being
							// compared.
							foreach (Node node in oldHeaderFooter.GetChildNodes(NodeType.Any, false))
							{
								var toInsert = DocumentNodeCopier.CloneNodeForContext(node, context, true);
								newHeaderFooter.AppendChild(toInsert);
							}
						}
						else
						{
							NodeComparer.eljq(newHeaderFooter, oldHeaderFooter, context);
						}
					}
				}

				// j advances only after a section has gone through the comparison above.
				j++;
			}

			// Take remainders from the source (old) document.
			if (context.etfl() && context.etfm())
			{
				// Each list id in etfc is cloned from the old document and written over its slot
				// in the new collection. Level and list style ids are remapped through etfl on the
				// way.
				ListCollection newLists = context.etfn().Lists;
				ListCollection oldLists = context.etfo().Lists;

				foreach (int id in context.etfc)
				{
					ListDefinition oldList = oldLists.fgkj(id);
					// The replacement writes to this index, so the id has to resolve to a valid
					// slot in the new collection.
					int newIndex = newLists.fgkm(id);

					// We are cloning the list and then making changes to it.
					// This is in case multiple sources/revisions use it.
					ListDefinition currentList = oldList.euwx(context.etfn(), id);

					// Update the style identifier to the new style name.
					if (currentList.euxh() != 0x2FFF)
						currentList.euxb(context.etfl(currentList.euxh()));

					foreach (ListLevel level in currentList.euxe())
					{
						// Update the level style identifier to the new style name.
						if (level.fgnk() != 0x2FFF)
							level.fgnl(context.etfl(level.fgnk()));
					}

					// Some of the operations called on the list take time, especially updating the list item indexes.
					// We can speed things up by replacing the list quickly using an internal method. 
					newLists.fgkn()[newIndex] = currentList;
					newLists.fgkn(id);
				}
			}

			// Update the list of lists in the destination document. This method performs a scan of the document for mapping
			// lists to list items that is costly in terms of processing time but is only called once here.
			context.etfn().fdel();
		}

		/// <summary>
		/// Builds an empty header/footer of e's type, owned by d. Its one paragraph carries the new
		/// document's Header or Footer style.
		/// </summary>
		private HeaderFooter CreateHeaderFooter(Document d, HeaderFooter e)
		{
			HeaderFooter newHeaderFooter = new HeaderFooter(d, e.HeaderFooterType);
			// The paragraph has to exist before FirstParagraph is used below.
			newHeaderFooter.AppendParagraph(null);

			Style style = context.etfn().Styles.fiwt(e.IsHeader ? StyleIdentifier.Header : StyleIdentifier.Footer, true);

			newHeaderFooter.FirstParagraph.fhlu().cghf(style.fiuj());

			return newHeaderFooter;
		}

		/// <summary>
		/// Word is unable to accept revisions in structured text document.
		/// Removing of one paragraph structured text document causes the exception.
		/// </summary>
		private static void RemoveMultiParagraphPlainTextTags(Document d)
		{
			int nonEmptyParas;
			List<StructuredDocumentTag> sdts = new List<StructuredDocumentTag>();

			foreach (StructuredDocumentTag sdt in d.GetChildNodes(NodeType.StructuredDocumentTag, true))
			{
				if (sdt.SdtType != SdtType.PlainText)
					continue;

				nonEmptyParas = 0;

				foreach (Paragraph p in sdt.GetChildNodes(NodeType.Paragraph, true))
				{
					if (p.HasChildNodes)
						nonEmptyParas++;
				}

				// Only plain-text tags with two or more non-empty paragraphs are unwrapped. Tags
				// with zero or one are kept.
				if (nonEmptyParas > 1)
					sdts.Add(sdt);
			}

			// Removal waits until the scan is done, so the node collection is not changed while it
			// is being enumerated.
			foreach (StructuredDocumentTag sdt in sdts)
				sdt.RemoveSelfOnly();
		}

		#region contentComparison

		private static void MatchTables(ComparisonOptions context)
		{
			DebugTrace.TraceLine(StringTable.cgza(1247273250));
			DebugTrace.IncreaseIndent();

			String key;
			StringKeyedDictionary<Table> newTableDictionary = new StringKeyedDictionary<Table>();
			foreach (Table table in context.etfn().GetChildNodes(NodeType.Table, true))
			{
				// Tables with identical text share one key, and the last one in document order
				// wins.
				newTableDictionary[table.GetText()] = table;
			}

			string escapedKey;
			foreach (Table table in context.etfo().GetChildNodes(NodeType.Table, true))
			{
				key = table.GetText();
				if (newTableDictionary.ContainsKey(key))
				{
					Table table1 = newTableDictionary[key];
					if (DebugTrace.IsEnabled)
					{
						escapedKey = DebugTrace.EscapeText(key);
						// Traced text is cut to 30 characters.
						DebugTrace.TraceLine(String.Format(StringTable.cgza(1247273224), table1, table, escapedKey.Length > 30 ? escapedKey.Substring(0, 30) + StringTable.cgza(1247179704) : escapedKey));
					}

					if (!context.etfb.ddzi(key))
					{
						context.etfb[key] = context.etfb.ddzn() + 1;
					}
				}
			}

			DebugTrace.DecreaseIndent();
		}

		#endregion

		/// <summary>
		/// Explode revisions that have common part in the text.
		/// </summary>
		private static void ExplodeRevisions(Document d)
		{
			// Example: deleted " hello world " and inserted "hello world." give commonText "hello
			// world", with start1 1 and start2 0. The extension stops at ' ' against '.', leaving
			// length 11, which is over 10, so both groups are split.
			foreach (BlendSegment group in FindPairedRevisions(d))
			{
				RevisionGroup delGroup = (RevisionGroup)group.aehd();
				RevisionGroup insGroup = (RevisionGroup)group.aehe();

				string commonText = GetRevisionKey(delGroup);
				int commonTextLength = commonText.Length;
				int start1 = delGroup.Text.IndexOf(commonText, StringComparison.Ordinal);
				int start2 = insGroup.Text.IndexOf(commonText, StringComparison.Ordinal);

				// Extends the shared text forward while the next characters match in both groups.
				for (; start1 + commonTextLength < delGroup.Text.Length && start2 + commonTextLength < insGroup.Text.Length && delGroup.Text[start1 + commonTextLength] == insGroup.Text[start2 + commonTextLength];
					 commonTextLength++)
				{
				}

				// Shared text of 10 characters or fewer is left unsplit.
				if (commonTextLength <= 10)
					continue;

				NodeRange span1 = SplitRange(delGroup.fhvl(), start1, commonTextLength);
				MarkRevisionRange(delGroup, span1, d.fdcm());

				NodeRange span2 = SplitRange(insGroup.fhvl(), start2, commonTextLength);
				MarkRevisionRange(insGroup, span2, d.fdcm());

				pzi.dnkj(span2, span1, d.fdcm().dcqr(), d.fdcm().dcqs());
			}

			// remove self-fake revisions (in this case exploding changes revision index will be broken).
			d.Revisions.fhul();
		}

		/// <summary>
		/// Keys ignore leading and trailing spaces, dots and carriage returns. A later deletion
		/// with the same key replaces an earlier one, so several insertions can pair with one
		/// deletion.
		/// </summary>
		private static List<BlendSegment> FindPairedRevisions(Document d)
		{
			// find paired revisions whose text differs only in whitespaces
			Dictionary<string, RevisionGroup> dels = new Dictionary<string, RevisionGroup>();
			List<BlendSegment> pairs = new List<BlendSegment>();

			foreach (RevisionGroup group in d.Revisions.Groups)
			{
				string key = GetRevisionKey(group);
				if (group.RevisionType == RevisionType.Deletion && HasOnlyInlineNodes(group))
					dels[key] = group;
			}

			foreach (RevisionGroup ins in d.Revisions.Groups)
			{
				string key = GetRevisionKey(ins);
				if (ins.RevisionType == RevisionType.Insertion && HasOnlyInlineNodes(ins) && dels.ContainsKey(key))
					pairs.Add(new BlendSegment(dels[key], ins));
			}

			return pairs;
		}

		private static string GetRevisionKey(RevisionGroup group)
		{
			return group.Text.Trim(' ', '.', '\r');
		}

		private static void MarkRevisionRange(RevisionGroup group, NodeRange r, TrackedChangeInfo comparison)
		{
			int idKey = group.RevisionType == RevisionType.Insertion ? 14 : 12;
			int idValue = group.RevisionType == RevisionType.Insertion ? 15 : 13;
			BindingState id = (BindingState)(group.RevisionType == RevisionType.Insertion ? 1 : 0);

			bool started = false;
			// Marking starts at the range's start node and stops after its end node. If the end
			// node never appears, marking runs to the end of the group.
			foreach (Node scanNode in group.fhvl())
			{
				if (started || scanNode == r.StartCursor().bhvd())
				{
					started = true;
					PropertyBag4 par = GetRevisionAttributes(scanNode);

					if (par != null)
					{
						par.bedi(idKey);
						TrackedRevision rev = new TrackedRevision(id, comparison.dcqr(), comparison.dcqs());
						par.eekw(idValue, rev);
					}

					if (scanNode == r.EndCursor().bhvd())
						return;
				}
			}
		}

		/// <summary>
		/// Finds the nodes whose text starts at start and ends at start + length. A node crossing a
		/// boundary must be a Run, or the cast throws. Example: runs "abc" and "defgh" with start 5
		/// and length 3 split "defgh" at offset 2. End 8 falls exactly at its end, so no end split
		/// is needed.
		/// </summary>
		private static NodeRange SplitRange(List<Node> nodes, int start, int length)
		{
			Node startNode = null;
			Node endNode = null;

			int pos = 0;
			int end = start + length;

			foreach (Node node in nodes)
			{
				string text = node.IsComposite ? ((CompositeNode)node).fcvf() : node.GetText();

				if (startNode == null && pos == start)
					startNode = node;

				// This check runs before the split below, so a node ending exactly at the boundary
				// is never split.
				if (endNode == null && pos + text.Length == end)
					endNode = node;

				if (startNode == null && pos + text.Length > start)
				{
					Run run = (Run)node;
					run.fhwj(start - pos);
					startNode = run;
				}

				if (endNode == null && pos + text.Length > end)
				{
					Run run = (Run)node;
					run.fhwk(start + length - pos);
					endNode = run;
				}

				pos += text.Length;
			}

			return new NodeRange(startNode, endNode);
		}

		/// <summary>
		/// An empty group counts as inline.
		/// </summary>
		private static bool HasOnlyInlineNodes(RevisionGroup revisionGroup)
		{
			foreach (Node node in revisionGroup.fhvl())
			{
			switch (node.NodeType)
			{
				case NodeType.Paragraph:
				case NodeType.Run:
				case NodeType.FieldStart:
				case NodeType.FieldSeparator:
				case NodeType.FieldEnd:
					continue;

				default:
					return false;
			}
			}
			return true;
		}

		/// <summary>
		/// Returns null for any other node type, and those nodes are then left unmarked.
		/// </summary>
		private static PropertyBag4 GetRevisionAttributes(Node node)
		{
			switch (node.NodeType)
			{
				case NodeType.Paragraph:
					return ((Paragraph)node).fhlv();
				case NodeType.Run:
				case NodeType.FieldStart:
				case NodeType.FieldSeparator:
				case NodeType.FieldEnd:
					return ((Inline)node).fgfg();
				default:
					return null;
			}
		}

		/// <summary>
		/// All mapped tags with an empty store id whose part is found share one generated id. The
		/// part with the empty id is then renamed to it.
		/// </summary>
		private static void UpdateXmlMappingIds(Document d)
		{
			string newId = string.Empty;

			foreach (StructuredDocumentTag sdt in d.GetChildNodes(NodeType.StructuredDocumentTag, true))
			{
				if (sdt.XmlMapping.IsMapped)
				{
					CustomXmlPart xmlPart = d.CustomXmlParts.GetById(sdt.XmlMapping.StoreItemId);

					if (string.IsNullOrEmpty(sdt.XmlMapping.StoreItemId) && xmlPart != null)
					{
						if (string.IsNullOrEmpty(newId))
						{
							newId = GuidFactory.byod().ToString().ToUpper(CultureInfo.InvariantCulture);
						}

						sdt.XmlMapping.fhdx(newId);
					}
				}
			}

			if (!string.IsNullOrEmpty(newId))
			{
				d.CustomXmlParts.GetById(string.Empty).Id = newId;
			}
		}
	}
