/*
 * Copies the content of one document into another, either appended as whole sections or inserted
 * at a DocumentBuilder's position. ImportNode and AppendDocument each build a NodeImporter, which
 * later calls query for the source document and options. Each source section is imported with the
 * shared ListTracker as node replacer, then ProcessPastedParagraphs adjusts the tracked
 * paragraphs' lists before the section is placed. targetParagraph and cursorParagraph are set
 * before the section loop, and the list-merge helpers read them. Each path ends with edxv and then
 * fhbj on the importer.
 */
using System;
using ZenbeMex;
using ZenbeMex.Markup;

/// <summary>
/// This class encapsulates all the information needed to copy a document node from one document
/// to a place in another document.
/// </summary>
internal sealed partial class DocumentImporter3
{
		/// <summary>
		/// Builds a Document node importer from the specified Document object.
		/// This constructor is used to append documents.
		/// </summary>
		internal DocumentImporter3(Document document)
		{
				// The builder is not set here; Builder() creates one on this document the first
				// time it is needed.
				this.destination = document;
		}

		/// <summary>
		/// Builds a Document node importer from the specified DocumentBuilder object.
		/// This constructor is used to insert documents at the builder's position.
		/// </summary>
		internal DocumentImporter3(DocumentBuilder builder) : this(builder.Document)
		{
				this.builder = builder;
		}

		/// <summary>
		/// Inserts content of the external Document at the position of the builder.
		/// </summary>
		internal static Node ImportNodeWithBuilder(DocumentBuilder builder, Document source, ImportFormatMode mode, ImportFormatOptions options)
		{
				DocumentImporter3 importer = new DocumentImporter3(builder);
				return importer.ImportNode(source, mode, options);
		}

		/// <summary>
		/// Inserts content of the external Document after the insertion destination.
		/// Returns the pasted node, or null if no nodes were pasted.
		/// </summary>
		internal Node ImportNode(Document source, ImportFormatMode mode, ImportFormatOptions options)
		{
				// Multi-section sources are refused when the cursor's paragraph sits inside a
				// header/footer, footnote, comment, cell or shape.
				if (!this.CanPasteDirectly(source))
				{
						throw new InvalidOperationException(StringTable2.Lookup(-2076772990));
				}
				// Must run before any helper below, since SourceDocument() and Options() read
				// their values back from this importer.
				this.importer = new NodeImporter((DocumentBase) source, (DocumentBase) this.DestinationDocument(), mode, options);
				this.destination.fcym().dylc((SectionOptionsId) 22);
				using (new DocumentUpdateScope3(this.destination))
				{
						// When the builder's current node exists and its parent's fgzp() is kind
						// 6, the section bodies go straight into that parent beside the node;
						// otherwise whole sections are inserted.
						return (this.CurrentNode() != null && this.CurrentNode().ParentNode.fgzp() == (NodeKind5) 6) ? this.InsertIntoParent() : this.InsertDocument();
				}
		}

		/// <summary>
		/// Appends the sections of the external Document to the end of the destination document.
		/// </summary>
		internal void AppendDocument(Document source, ImportFormatMode mode, ImportFormatOptions options)
		{
				// A null options argument gets a fresh instance that is dropped afterwards, so
				// only a caller-supplied object needs SmartStyleBehavior restored.
				ImportFormatOptions int0 = (options != null) ? options : new ImportFormatOptions();
				bool isSmartStyleBehavior = int0.SmartStyleBehavior;
				// With SmartStyleBehavior forced on, ProcessPastedParagraphs applies source list
				// formatting only when the tracker reports a header.
				int0.SmartStyleBehavior = true;
				this.importer = new NodeImporter((DocumentBase) source, (DocumentBase) this.DestinationDocument(), mode, int0);
				// Taken before any section is appended, so list merging compares against the
				// destination's old last body paragraph.
				this.targetParagraph = this.GetLastBodyParagraph();
				this.destination.fcym().dylc((SectionOptionsId) 22);
				foreach (Section section in this.SourceDocument().Sections)
				{
						Section section2 = (Section) this.importer.fhbg(section, true, (INodeReplacer) this.listTracker);
						// For a source section whose figc() is true, when new pages are requested
						// but the imported start is not NewPage, key SectionPropertyKeys[0] is
						// removed from the imported section's properties.
						if (section.figc() && int0.AppendDocumentWithNewPage && section2.fifw().ehmy() != SectionStart.NewPage)
						{
								section2.fifw().Remove(DocumentImporter3.SectionPropertyKeys[0]);
						}
						// Runs on the tracker state left by the fhbg call above, before the
						// section joins the destination.
						this.ProcessPastedParagraphs();
						this.DestinationDocument().AppendChild<Section>(section2);
				}
				this.edxv();
				// Restores the caller's own options object to its earlier SmartStyleBehavior
				// value.
				if (options != null)
				{
						options.SmartStyleBehavior = isSmartStyleBehavior;
				}
				this.importer.fhbj();
		}

		/// <summary>
		/// Determines whether the document can be inserted at the builder's position.
		/// </summary>
		private bool CanPasteDirectly(Document source)
		{
				bool result;
				// A one-section source is accepted anywhere. Example: two sections with the cursor
				// in a table cell gives false, and ImportNode throws.
				if (source.Sections.Count == 1)
				{
						result = true;
				}
				else
				{
						NodeType nodeType = this.CurrentParagraph().ParentNode.NodeType;
						switch (nodeType)
						{
						case NodeType.HeaderFooter:
						case NodeType.Footnote:
						case NodeType.Comment:
						case NodeType.Cell:
						case NodeType.Shape:
								result = false;
								break;
						default:
								result = true;
								break;
						}
				}
				return result;
		}

		/// <summary>
		/// Normal behaviour to insert document.
		/// </summary>
		private Node InsertDocument()
		{
				Section section = this.CurrentParagraph().ParentSection;
				// flag is true only when the cursor's section passes figd() and has no content per
				// IsSectionEmpty; it later decides whether that section is replaced outright.
				bool flag = section.figd() && DocumentImporter3.IsSectionEmpty(section);
				StructuredDocumentTag structuredDocumentTag = (StructuredDocumentTag) this.CurrentParagraph().GetAncestor(NodeType.StructuredDocumentTag);
				// flag2 needs an SDT that itself has an SDT ancestor and is of PlainText type.
				bool flag2 = structuredDocumentTag != null && NodeUtils.HasAncestorOfType(structuredDocumentTag, NodeType.StructuredDocumentTag) && structuredDocumentTag.SdtType == SdtType.PlainText;
				// Recorded before GetInsertionParagraph, which may move the builder past bookmark
				// nodes.
				this.cursorParagraph = this.CurrentParagraph();
				this.targetParagraph = this.GetInsertionParagraph();
				foreach (Section section2 in this.SourceDocument().Sections)
				{
						Section section3 = (Section) this.importer.fhbg(section2, true, (INodeReplacer) this.listTracker);
						this.ProcessPastedParagraphs();
						// In a list or the nested plain-text SDT case, content goes into the
						// cursor's section, either by replacing it or through fgyz from the
						// imported body's first child; otherwise the imported section is placed
						// before it.
						if (this.listTracker.IsInList() || flag2)
						{
								if (flag && this.cursorParagraph.ParentStory.StoryType == StoryType.MainText)
								{
										this.ReplaceSection(section3, section);
								}
								else
								{
										this.cursorParagraph.fgyz(section3.Body.FirstChild, null);
								}
						}
						else
						{
								this.DestinationDocument().InsertBefore<Section>(section3, section);
								if (this.listTracker.IsInListStyle())
								{
										if (structuredDocumentTag != null)
										{
												StructuredDocumentTag.fgty(structuredDocumentTag);
										}
										// The imported section takes the destination section's
										// start type when the two differ.
										if (section3.PageSetup.SectionStart != section.PageSetup.SectionStart)
										{
												section3.fifw().ehmt(section.fifw().ehmy());
										}
										// fcnz is called on the imported body with the target
										// paragraph's parent's first child and the target's fkps,
										// placing nodes before the imported body's first child.
										section3.Body.fcnz(this.targetParagraph.ParentNode.FirstChild, ((Node) this.targetParagraph).fkps, section3.Body.FirstChild);
								}
						}
				}
				// The returned node comes from the target paragraph's fgzh() after all sections
				// are placed.
				Node result = this.targetParagraph.fgzh();
				this.edxv();
				this.importer.fhbj();
				return result;
		}

		/// <summary>
		/// Appends the imported section, moves the properties of the destination section and the
		/// cursor's paragraph into it and removes the destination section.
		/// </summary>
		private void ReplaceSection(Section imported, Section destinationSection)
		{
				// The imported section goes at the end of the document, not at the replaced
				// section's place.
				this.DestinationDocument().AppendChild<Section>(imported);
				int[] array = DocumentImporter3.SectionPropertyKeys;
				for (int i = 0; i < array.Length; i++)
				{
						int num = array[i];
						// Every key in SectionPropertyKeys is moved from the old section to the
						// imported one, except key 2030 at index 0 when the source has two or more
						// sections.
						if (num != DocumentImporter3.SectionPropertyKeys[0] || this.SourceDocument().Sections.Count <= 1)
						{
								destinationSection.fifw().MoveTo(imported.fifw(), num);
						}
				}
				imported.Body.AppendChild<Paragraph>(this.cursorParagraph);
				if (this.listTracker.IsInListStyle())
				{
						imported.Body.PrependChild<Paragraph>(this.targetParagraph);
				}
				// Removed last, after its properties were moved and the cursor paragraph was taken
				// out of it.
				destinationSection.Remove();
		}

		/// <summary>
		/// A section counts as empty when its body is empty and either figd() holds while figc()
		/// does not, or all of its headers and footers are empty too.
		/// </summary>
		private static bool IsSectionEmpty(Section section)
		{
				bool result;
				if (!DocumentImporter3.IsStoryEmpty(section.Body))
				{
						result = false;
				}
				else if (section.figd() && !section.figc())
				{
						result = true;
				}
				else
				{
						foreach (Node node in section.HeadersFooters)
						{
								if (!DocumentImporter3.IsStoryEmpty((HeaderFooter) node))
								{
										return false;
								}
						}
						result = true;
				}
				return result;
		}

		/// <summary>
		/// The first paragraph met decides the answer: a paragraph failing fhgd() gives false,
		/// otherwise the result is whether it ends the section (main text) or the header/footer.
		/// Any other node before it must pass HasBoundaryType; a story with no nodes counts as
		/// empty.
		/// </summary>
		private static bool IsStoryEmpty(Story story)
		{
				foreach (Node node in story)
				{
						if (node.NodeType == NodeType.Paragraph)
						{
								Paragraph paragraph = (Paragraph) node;
								if (!paragraph.fhgd())
								{
										return false;
								}
								return (story.StoryType == StoryType.MainText) ? paragraph.IsEndOfSection : paragraph.IsEndOfHeaderFooter;
						}
						else
						{
								if (!NodeUtils.HasBoundaryType(node))
								{
										return false;
								}
						}
				}
				return true;
		}

		/// <summary>
		/// Inserts the bodies of the source sections into the parent of the current node.
		/// </summary>
		private Node InsertIntoParent()
		{
				// The previous sibling marks where inserted content starts: its new next sibling,
				// or the parent's first child when none existed.
				Node node = this.CurrentNode().PreviousSibling;
				foreach (Section section in this.SourceDocument().Sections)
				{
						if (!section.figc() || this.Options().AdjustSentenceAndWordSpacing)
						{
								DocumentImporter3.InsertRunBefore(this.CurrentNode());
						}
						// Each body's content is placed before the same current node, so sections
						// keep their source order.
						this.edxq((CompositeNode) section.Body, this.CurrentNode().ParentNode, this.CurrentNode());
				}
				// When AdjustSentenceAndWordSpacing is on and the last source section's body ends
				// with an SDT (via fcoh()), one more run is added after all the content.
				if (this.Options().AdjustSentenceAndWordSpacing && this.SourceDocument().LastSection.Body.fcoh().NodeType == NodeType.StructuredDocumentTag)
				{
						DocumentImporter3.InsertRunBefore(this.CurrentNode());
				}
				Node result;
				if (node != null)
				{
						result = node.NextSibling;
				}
				else
				{
						result = this.CurrentNode().ParentNode.FirstChild;
				}
				return result;
		}

		private Paragraph GetInsertionParagraph()
		{
				// Moves past BookmarkStart and BookmarkEnd nodes but stops on the last sibling, so
				// the builder never leaves the paragraph.
				while (this.CurrentNode() != null && this.CurrentNode().NextSibling != null && (this.CurrentNode().NodeType == NodeType.BookmarkStart || this.CurrentNode().NodeType == NodeType.BookmarkEnd))
				{
						this.Builder().MoveTo(this.CurrentNode().NextSibling);
				}
				return this.Builder().fczj();
		}

		private void ProcessPastedParagraphs()
		{
				// Both steps work on the paragraphs the tracker collected from the section just
				// imported.
				if (this.Options().MergePastedLists)
				{
						this.MergeLists();
				}
				if (!this.Options().SmartStyleBehavior || this.listTracker.IsInHeader())
				{
						foreach (Paragraph paragraph in this.listTracker.GetParagraphs())
						{
								this.ApplySourceListFormatting(paragraph);
						}
				}
		}

		private void MergeLists()
		{
				if (this.Options().MergePastedLists)
				{
						if (this.ShouldMergeLists())
						{
								// When the first imported node is a table, only the first tracked
								// paragraph is considered, and only if its fhev() is that table.
								if (this.listTracker.IsFirstNodeTable())
								{
										Paragraph paragraph = (Paragraph) this.listTracker.GetParagraphs()[0];
										if (paragraph.fhev() == this.listTracker.GetFirstNode())
										{
												DocumentImporter3.ApplyListFrom(paragraph, this.targetParagraph);
										}
								}
								else
								{
										foreach (Paragraph paragraph2 in this.listTracker.GetParagraphs())
										{
												if (!paragraph2.IsInCell)
												{
														// When the tracker has list ids, only paragraphs
														// that are list items take the target's list;
														// without ids, every paragraph outside a cell does.
														if (!this.listTracker.HasListIds() || paragraph2.IsListItem)
														{
																DocumentImporter3.ApplyListFrom(paragraph2, this.targetParagraph);
														}
												}
										}
								}
						}
						// When the pasted content ends in an SDT and the cursor paragraph still
						// has content, the cursor paragraph's list is duplicated so it is numbered
						// separately.
						if (this.listTracker.IsInList() && this.listTracker.IsLastNodeSdt() && !this.IsCursorParagraphEmpty())
						{
								DocumentImporter3.CopyListForParagraph(this.cursorParagraph);
						}
				}
		}

		private void MergeWithPreviousParagraph()
		{
				if (this.cursorParagraph != null)
				{
						Paragraph paragraph = this.cursorParagraph.PreviousSibling as Paragraph;
						if (paragraph != null)
						{
								if (this.cursorParagraph.fhgd())
								{
										paragraph.fcoa(this.cursorParagraph.FirstChild, null, paragraph.LastChild);
										this.cursorParagraph.Remove();
								}
								else
								{
										this.cursorParagraph.fcnz(paragraph.FirstChild, null, this.cursorParagraph.FirstChild);
										paragraph.Remove();
								}
						}
				}
		}

		/// <summary>
		/// Moves the content of the source paragraph to the start of the destination one.
		/// </summary>
		private void MoveParagraphContent(Paragraph source, Paragraph target)
		{
				Style style = this.SourceDocument().FirstSection.Body.FirstParagraph.fhey();
				Style style2 = this.DestinationDocument().Styles.fiqp(style);
				FontProperties int0 = style2.finj((FontSlot) 1);
				ParagraphFormatData2 int2 = style2.finj((ParagraphPropertyId) 1);
				if (style2.StyleIdentifier != StyleIdentifier.Normal)
				{
						foreach (Node node in target)
						{
								Inline inline = node as Inline;
								if (inline != null)
								{
										inline.ffyh(inline.ffyh((FontSlot) 1));
										inline.ffyk().FillMissingFrom(int0);
								}
						}
				}
				while (source.LastChild != null)
				{
						if (source.fhey().Name != style2.Name)
						{
								Inline inline2 = source.LastChild as Inline;
								if (inline2 != null)
								{
										inline2.ffyh(inline2.ffyh((FontSlot) 1));
										inline2.ffyk().FillMissingFrom(int0);
								}
						}
						target.PrependChild<Node>(source.LastChild);
				}
				FontProperties int3 = target.fheo((FontSlot) 1);
				int3.FillMissingFrom(int0);
				target.fheo(int3);
				ParagraphFormatData2 int4 = target.fheo((ParagraphPropertyId) 1);
				int4.FillMissingFrom(int2);
				target.fheo(int4);
				target.fhfa()[1000] = style2.finn();
		}

		private static void InsertRunBefore(Node node)
		{
				if (node != null && node.ParentNode != null)
				{
						node.ParentNode.InsertBefore<Run>(new Run(node.Document, StringTable2.Lookup(-2076895500)), node);
				}
		}

		/// <summary>
		/// Returns true if list merge should be performed.
		/// </summary>
		private bool ShouldMergeLists()
		{
				bool result;
				// Example for AppendDocument: cursorParagraph stays null, so
				// IsTargetParagraphEmpty is true and merging proceeds if the last destination
				// paragraph is a list item and the other checks pass.
				if (this.targetParagraph == null || !this.targetParagraph.IsListItem)
				{
						result = false;
				}
				else if (this.Options().AdjustSentenceAndWordSpacing && this.listTracker.IsLastNodeSdt())
				{
						result = false;
				}
				else if (!this.IsTargetParagraphEmpty() && !this.listTracker.IsFirstNodeTable())
				{
						result = false;
				}
				else
				{
						// With list ids present, merging needs exactly one id and either the first
						// or the last tracked node being a list-item paragraph; with no ids it
						// always merges.
						if (this.listTracker.HasListIds())
						{
								if (this.listTracker.HasSingleListId())
								{
										Paragraph paragraph = this.listTracker.GetFirstNode() as Paragraph;
										if (paragraph != null && paragraph.IsListItem)
										{
												return true;
										}
										paragraph = (this.listTracker.GetLastNode() as Paragraph);
										if (paragraph != null && paragraph.IsListItem)
										{
												return true;
										}
								}
								result = false;
						}
						else
						{
								result = true;
						}
				}
				return result;
		}

		private static void ApplyListFrom(Paragraph paragraph, Paragraph listSource)
		{
				// Key 1120 holds the list id, as CopyListForParagraph compares it with ListId.
				int num = (int) ((ILegacyCollection) listSource).GetLength(1120);
				paragraph.fhfa()[1120] = num;
				// Only paragraphs in the Normal style are switched to the ListParagraph style of
				// listSource's document.
				if (paragraph.fhey().StyleIdentifier == StyleIdentifier.Normal)
				{
						paragraph.fhfa()[1000] = listSource.Document.Styles.fiqf(StyleIdentifier.ListParagraph).finn();
				}
		}

		/// <summary>
		/// Copies the list of the paragraph and points this and the following paragraphs
		/// of the same list to the copy.
		/// </summary>
		private static void CopyListForParagraph(Paragraph paragraph)
		{
				int num = (int) ((ILegacyCollection) paragraph).GetLength(1120);
				// Zero means the paragraph has no list, so nothing is copied.
				if (num != 0)
				{
						DocumentBase document = paragraph.Document;
						ZenbeMex.Lists.List listByListId = document.Lists.GetListByListId(num);
						ZenbeMex.Lists.List list = document.Lists.AddCopy(listByListId);
						Paragraph current = paragraph;
						// Walks from the paragraph through successive NodeUtils.GetFirstParagraph
						// results until null, repointing only paragraphs that still use the
						// original list id.
						while (current != null)
						{
								if ((int) current.fhfa().GetValueOrDefault(1120) == listByListId.ListId)
								{
										current.fhfa().SetValue(1120, list.ListId);
								}
								current = NodeUtils.GetFirstParagraph(current);
						}
				}
		}

		/// <summary>
		/// Applies the list formatting of the paragraph's source style to the paragraph.
		/// </summary>
		private void ApplySourceListFormatting(Paragraph paragraph)
		{
				Style style = this.GetSourceStyle(paragraph);
				if (style != null)
				{
						ParagraphFormatData2 int0 = paragraph.fhfa();
						int num = (int) ((ILegacyCollection) style).GetLength(1120);
						// Applies only when the source style has a list and the paragraph is not
						// marked as having none; a zero paragraph list id first gets one from fgdl
						// for the style's list.
						if (num != 0 && !int0.HasNoList())
						{
								if (int0.GetListId() == 0)
								{
										int0.SetListId(this.DestinationDocument().Lists.fgdl(this.importer.fhbm(), num));
								}
								// The list id as of the Original revision view is mapped through
								// the importer's table.
								int num2 = (int) paragraph.fheq(1120, RevisionsView.Original);
								int num3 = this.importer.fhbm().dcta().evme(num2);
								// If IsMissing rejects the mapped id, the style's own list id is used
								// instead.
								if (ChangeList.IsMissing(num3))
								{
										num3 = num;
								}
								int num4 = (int) paragraph.fheq(1110, RevisionsView.Original);
								// The paragraph's value is put into the style under key 1110 only
								// long enough to resolve the style's paragraph format, then
								// removed from both, leaving the style as it was.
								bool flag = style.finy().ContainsKey(1110);
								if (!flag)
								{
										style.finy()[1110] = num4;
								}
								ParagraphFormatData2 int2 = style.finj((ParagraphPropertyId) 1);
								if (!flag)
								{
										style.finy().Remove(1110);
										int2.Remove(1110);
								}
								// When the mapped list differs from the style's, that list's entry
								// for the paragraph's 1110 value is copied into the format.
								if (num3 != num)
								{
										this.SourceDocument().Lists.GetListByListId(num3).fgdc(num4).fggz().CopyEntriesTo(int2);
								}
								int0.CopyEntriesTo(int2);
								// KeepDifferentStyles keeps all of the paragraph's own keys from
								// being overwritten by the fill below; other modes protect only
								// key 1000.
								int[] value = (this.importer.fhbm().dcsy() == ImportFormatMode.KeepDifferentStyles) ? int0.GetKeys() : new int[] { 1000 };
								ParagraphFormatData2 int3 = paragraph.fheo((ParagraphPropertyId) 128);
								int2.FillMissingFromExcept(int3, value);
								paragraph.fheo(int2);
						}
				}
		}

		/// <summary>
		/// Returns proper list style for the paragraph in case of merging lists.
		/// </summary>
		private Style GetSourceStyle(Paragraph paragraph)
		{
				Style style = paragraph.fhey();
				StyleCollection styles = this.SourceDocument().Styles;
				// The style's finn() value is passed through the importer's style map;
				// int.MinValue means no mapping and the source style is found by fiqp instead.
				int num = this.importer.fhbm().dcsz().edmn(style.finn());
				Style result;
				if (num == -2147483648)
				{
						result = styles.fiqp(style);
				}
				else
				{
						result = styles.fipv(num, false);
				}
				return result;
		}

		private Paragraph CurrentParagraph()
		{
				return this.Builder().CurrentParagraph;
		}

		private Node CurrentNode()
		{
				return this.Builder().CurrentNode;
		}

		private Document SourceDocument()
		{
				return (Document) this.importer.fhbm().dcss();
		}

		private Document DestinationDocument()
		{
				return this.destination;
		}

		/// <summary>
		/// Created lazily so the Document-only constructor can still reach builder-based helpers.
		/// </summary>
		private DocumentBuilder Builder()
		{
				if (this.builder == null)
				{
						this.builder = new DocumentBuilder(this.destination);
				}
				return this.builder;
		}

		private ImportFormatOptions Options()
		{
				return this.importer.fhbm().dcti();
		}

		private bool IsTargetParagraphEmpty()
		{
				// A null target or cursor paragraph counts as empty, which lets merging proceed.
				return this.targetParagraph == null || this.cursorParagraph == null || this.targetParagraph.fhgd();
		}

		private bool IsCursorParagraphEmpty()
		{
				return this.cursorParagraph == null || this.cursorParagraph.fhgd();
		}

		private Node GetLastBodyNode()
		{
				Node result;
				if (this.DestinationDocument().LastSection == null || this.DestinationDocument().LastSection.Body == null)
				{
						result = null;
				}
				else
				{
						result = this.DestinationDocument().LastSection.Body.fcoh();
				}
				return result;
		}

		private Paragraph GetLastBodyParagraph()
		{
				Paragraph result;
				// Null when the destination has no last section or it has no body.
				if (this.DestinationDocument().LastSection == null || this.DestinationDocument().LastSection.Body == null)
				{
						result = null;
				}
				else
				{
						result = this.DestinationDocument().LastSection.Body.LastParagraph;
				}
				return result;
		}

		/// <summary>
		/// Shared across all sections of one import; fhbg fills it and the list helpers read it.
		/// </summary>
		private readonly ListTracker listTracker = new ListTracker();

		private readonly Document destination;

		private ZenbeMex.DocumentBuilder builder;

		private ZenbeMex.NodeImporter importer;

		/// <summary>
		/// Section property keys; the one at index 0 is dropped in AppendDocument and sometimes not
		/// moved in ReplaceSection.
		/// </summary>
		private static readonly int[] SectionPropertyKeys = new int[]
		{
				2030,
				2350,
				2360,
				2370,
				2060,
				2380
		};

		/// <summary>
		/// The paragraph that pasted lists are merged with.
		/// </summary>
		private ZenbeMex.Paragraph targetParagraph;

		/// <summary>
		/// The builder's paragraph before insertion started; it stays null on the append path.
		/// </summary>
		private ZenbeMex.Paragraph cursorParagraph;
}
