/*
 * Turns document nodes into layout entities. BuildElement handles rows and paragraph marks,
 * sorting a paragraph into story end, section end, cell end or a plain end state.
 * CreateInlineElement maps inline node types to their entities, and the static
 * CreateElementForType maps numeric tags to run, symbol and state elements. Built entities get
 * their table nesting depth and settings from the ColorConverter2 node builder and are reported to
 * the rendering state's layout collector when one exists. Comment starts, ends and bodies with the
 * same id share one CommentParts.
 */
using System;

class LayoutElementFactory
{
	/// <summary>
	/// The node builder and paragraph converter share the same caches and rendering state. The type
	/// name of document.Sections is then hashed: starting from a seed, each char times a running
	/// power of 37 is XORed in with wrapping int arithmetic (name "A" gives 1398191914 ^ 65), and a
	/// null name uses a fixed value.
	/// </summary>
	internal LayoutElementFactory(ZenbeMex.Document document, RenderingState renderingState, MappingCaches caches) {
		layoutOptions = caches;
		layoutContext = renderingState;
		nodeBuilder = new ColorConverter2(document, GetLayoutOptions(), GetLayoutContext());
		textMetrics = new ParagraphConverter(GetLayoutOptions(), GetLayoutContext());
		compatibilityOptions = document.CompatibilityOptions;
		ZenbeMex.Document source = document;
		string typeName = null;
		int hash = 0;
		int multiplier = 0;
		int index = 0;
		typeName = source.Sections.GetType().Name;
		hash = 0;
		multiplier = 0;
		index = 0;
		int typeHash;
		if (typeName == null) {
			typeHash = 70609730;
		} else {
			hash = 1398191914;
			multiplier = 1;
			index = 0;
			for (; index < typeName.Length; index ++) {
				hash ^= typeName[index] * multiplier;
				multiplier *= 37;
			}
			typeHash = hash;
		}
		// The field is static, so the last factory built sets it for every factory and for
		// CreateElementForType.
		LayoutElementFactory.typeNameChanged = !(typeHash == -840049743);
	}
	/// <summary>
	/// Any node that is not a Row is cast to Paragraph, so other types throw InvalidCastException.
	/// Story end is tested before section end, and both require no frame (fgzh null); a cell end is
	/// tested whatever the frame.
	/// </summary>
	internal ParagraphSectionState BuildElement(ZenbeMex.Node node) {
		ParagraphSectionState state;
		if (ZenbeMex.NodeType.Row == node.NodeType) {
			state = this.CreateRowEnd((ZenbeMex.Tables.Row) node);
		}
		else {
			ZenbeMex.Paragraph paragraph = (ZenbeMex.Paragraph) node;
			bool noFrame = paragraph.fgzh() == null;
			if (noFrame && (paragraph.IsEndOfHeaderFooter || paragraph.fhff() || paragraph.IsEndOfDocument)) {
				state = this.CreateStoryEnd(paragraph);
			}
			else if (noFrame && (paragraph.IsEndOfSection || paragraph.fhfc() || paragraph.fhfd() || paragraph.fhfe())) {
				state = CreateSectionEnd(paragraph);
			}
			else if (paragraph.IsEndOfCell) {
				state = CreateCellEnd(paragraph);
			}
			else {
				state = new ParagraphSectionState(21537, paragraph);
			}
		}
		// The shift is adjusted before drzp copies it into the state, so these changes take
		// effect.
		BaselineShift shift = GetNodeBuilder().cbkb(node, true);
		state.SetFormat(ParagraphFormat3.dddb(GetTextMetrics().ConvertParagraph(node)));
		if (node.NodeType == ZenbeMex.NodeType.Row) {
			shift.drzn(state.GetFrame().bojh());
		}
		else if (!((ZenbeMex.Paragraph) node).IsEndOfCell && state.GetFormat().Frame().ewoq()) {
			shift.drzn(false);
		}
		state.SetDocument(BaselineShift.drzp(shift));
		state.SetJustification(NodeUtils.CountEnclosingTables(node));
		this.RegisterEntity(node, (LayoutEntity) state);
		// Only this path clears firstPass.
		this.SetFirstPass(false);
		return state;
	}
	/// <summary>
	/// A lighter variant that sets no format, does not register the entity and leaves firstPass
	/// unchanged.
	/// </summary>
	internal SectionBoundaryElement BuildParagraphBox(ZenbeMex.Node node) {
		ZenbeMex.Paragraph paragraph = (ZenbeMex.Paragraph) node;
		BaselineShift shift = GetNodeBuilder().cbkb(paragraph);
		SectionBoundaryElement element = new SectionBoundaryElement(paragraph);
		element.SetDocument(BaselineShift.drzp(shift));
		element.SetJustification(NodeUtils.CountEnclosingTables((ZenbeMex.Node) paragraph));
		return element;
	}
	/// <summary>
	/// SmartTag returns null before anything is registered; types not listed throw
	/// ArgumentException.
	/// </summary>
	internal LayoutEntity CreateInlineElement(ZenbeMex.Node node, bool inherit) {
		ZenbeMex.NodeType nodeType = node.NodeType;
		LayoutEntity entity;
		switch (nodeType) {
			case ZenbeMex.NodeType.SmartTag: {
				return null;
			}

			case ZenbeMex.NodeType.StructuredDocumentTag: {
				entity = new StructuredTagElement((ZenbeMex.Markup.StructuredDocumentTag) node);
				break;
			}

			case ZenbeMex.NodeType.BookmarkStart:
			case ZenbeMex.NodeType.BookmarkEnd: {
				entity = new BookmarkElement2(node);
				break;
			}

			case ZenbeMex.NodeType.CommentRangeStart: {
				// The comment id comes from IPositionable.GetX(), so the range start and end reach
				// the same CommentParts as the body.
				entity = this.GetCommentParts(((IPositionable) node).GetX()).CreatePart(FieldState.RangeStart);
				break;
			}

			case ZenbeMex.NodeType.CommentRangeEnd: {
				entity = this.GetCommentParts(((IPositionable) node).GetX()).CreatePart(FieldState.RangeEnd);
				break;
			}

			case ZenbeMex.NodeType.Comment: {
				CommentParts parts = this.GetCommentParts(((IPositionable) node).GetX());
				parts.SetComment((ZenbeMex.Comment) node);
				entity = parts.CreatePart(FieldState.Body);
				break;
			}

			case ZenbeMex.NodeType.Footnote: {
				entity = new FootnoteElement2((ZenbeMex.Notes.Footnote) node);
				break;
			}

			case ZenbeMex.NodeType.FieldStart:
			case ZenbeMex.NodeType.FieldSeparator:
			case ZenbeMex.NodeType.FieldEnd: {
				entity = new FieldMarker((ZenbeMex.Fields.FieldChar) node);
				break;
			}

			case ZenbeMex.NodeType.FormField: {
				entity = new FormFieldElement((ZenbeMex.Fields.FormField) node);
				break;
			}

			case ZenbeMex.NodeType.GroupShape:
			case ZenbeMex.NodeType.Shape:
			case ZenbeMex.NodeType.OfficeMath: {
				entity = new LinkedShape(node);
				// Shapes get settings from cbkb(node) here, and the inherit-aware settings are
				// applied below as well.
				entity.SetSettings(GetNodeBuilder().cbkb(node));
				break;
			}

			default: {
				throw new System.ArgumentException("node is not an inline element or footnote", "node");
			}
		}
		entity.SetJustification(NodeUtils.CountEnclosingTables(node));
		entity.SetDocument(BaselineShift.drzp(GetNodeBuilder().cbkb(node, inherit)));
		this.RegisterEntity(node, entity);
		return entity;
	}
	/// <summary>
	/// Tags are remapped in order: 21514 becomes 21513 when inline.ffyk().afgq() is non-zero, which
	/// needs a non-null inline, and then 21537 becomes 21514. So 21537 ends as
	/// ParagraphSectionState(21514, null) and never reaches 21513. Unknown tags throw
	/// InvalidOperationException.
	/// </summary>
	internal static LayoutEntity CreateElementForType(int tag, string text, CellRole role, ZenbeMex.Inline inline) {
		if (tag == 21514 && inline.ffyk().afgq() != 0) {
			tag = 21513;
		}
		if (tag == 21537) {
			tag = 21514;
		}
		LayoutEntity element;
		switch (tag) {
			case 12803: {
				// The static hash flag swaps which element tags 12803 and 10754 produce.
				if (LayoutElementFactory.typeNameChanged) {
					element = new TextRun4(text, role);
				}
				else {
					element = LeaderTabElement.FromInline(inline);
				}
				break;
			}

			case 10754: {
				if (LayoutElementFactory.typeNameChanged) {
					element = LeaderTabElement.FromInline(inline);
				}
				else {
					element = new BookmarkCheck(text.Length);
				}
				break;
			}

			case 21513:
			case 21514:
			case 21515:
			case 21779:
			case 21788: {
				element = new ParagraphSectionState(tag, null);
				break;
			}

			case 9238:
			case 9250:
			case 9251:
			case 9747:
			case 9752:
			case 9753:
			case 10768:
			case 10769:
			case 10770:
			case 10782:
			case 10783:
			case 10784:
			case 10785:
			case 11284:
			case 11285:
			case 11799: {
				element = new SpecialSymbol(tag);
				break;
			}

			case 9754: {
				element = new TextSegment(text);
				break;
			}

			case 9217: {
				// Reads text[0], so tag 9217 needs non-empty text; a SpecialChar inline starting
				// with char 5 or 2 gets its own element.
				bool isSpecial = text[0] == 5 || text[0] == 2;
				if (inline != null && inline.NodeType == ZenbeMex.NodeType.SpecialChar && isSpecial) {
					element = new SpecialCharElement(inline);
				}
				else {
					element = new TextRun4(text, role);
				}
				break;
			}

			case 9244: {
				element = new BoundedExtentNode();
				break;
			}

			case 9245: {
				element = new BreakElement();
				break;
			}

			default: {
				throw new System.InvalidOperationException("unhandled inline tag: " + tag);
			}
		}
		return element;
	}
	/// <summary>
	/// Run and paragraph props are set only when the parent is a Body, whose ParentNode is cast to
	/// Section.
	/// </summary>
	private ParagraphSectionState CreateStoryEnd(ZenbeMex.Paragraph paragraph) {
		ParagraphSectionState state = new ParagraphSectionState(21639, paragraph);
		if (paragraph.fgyy() is ZenbeMex.Body) {
			state.SetRunProps(BodyHelper.eeck(GetNodeBuilder().cbkb(paragraph.fgza())));
			state.SetParagraphProps(PageSetupData.cmif(GetNodeBuilder().cbkb((ZenbeMex.Section) paragraph.fgyy().ParentNode)));
		}
		return state;
	}
	private ParagraphSectionState CreateSectionEnd(ZenbeMex.Paragraph paragraph) {
		ParagraphSectionState state = new ParagraphSectionState(21857, paragraph);
		if (paragraph.fgyy().NodeType == ZenbeMex.NodeType.Body) {
			state.SetParagraphProps(PageSetupData.cmif(GetNodeBuilder().cbkb((ZenbeMex.Section) paragraph.fgyy().ParentNode)));
		}
		return state;
	}
	private ParagraphSectionState CreateRowEnd(ZenbeMex.Tables.Row row) {
		// Anchored to the last cell's last paragraph; the tag and the table style depend on
		// IsLastRow.
		ParagraphSectionState state = new ParagraphSectionState(row.IsLastRow ? 21595 : 21586, row.LastCell.LastParagraph);
		state.SetFrame(GetNodeBuilder().cbkb(row));
		if (row.IsLastRow) {
			ZenbeMex.Tables.Table table = (ZenbeMex.Tables.Table) row.fgyy();
			state.SetStyle(GetNodeBuilder().cbkb(table));
		}
		return state;
	}
	private ParagraphSectionState CreateCellEnd(ZenbeMex.Paragraph paragraph) {
		ParagraphSectionState state = new ParagraphSectionState(21577, paragraph);
		state.SetShading(GetNodeBuilder().cbkc((ZenbeMex.Node) paragraph));
		return state;
	}
	/// <summary>
	/// Does nothing when the rendering state has no layout collector.
	/// </summary>
	private void RegisterEntity(ZenbeMex.Node node, LayoutEntity entity) {
		ZenbeMex.Layout.LayoutCollector collector = GetLayoutContext().GetLayoutCollector();
		if (collector != null) {
			collector.ffzv(node, entity);
		}
	}
	/// <summary>
	/// When the list yields null for the id, a new CommentParts is stored with abea, so every part
	/// of one comment shares one instance.
	/// </summary>
	private CommentParts GetCommentParts(int id) {
		CommentParts parts = commentParts[id];
		if (parts == null) {
			parts = new CommentParts();
			commentParts.abea(id, parts);
		}
		return parts;
	}
	internal ZenbeMex.Settings.CompatibilityOptions GetCompatibilityOptions() {
		return compatibilityOptions;
	}
	internal ColorConverter2 GetNodeBuilder() {
		return nodeBuilder;
	}
	internal RenderingState GetLayoutContext() {
		return layoutContext;
	}
	internal MappingCaches GetLayoutOptions() {
		return layoutOptions;
	}
	internal ParagraphConverter GetTextMetrics() {
		return textMetrics;
	}
	internal bool IsFirstPass() {
		return firstPass;
	}
	internal void SetFirstPass(bool value) {
		firstPass = value;
	}
	internal bool IsInHeaderFooter() {
		return inHeaderFooter;
	}
	internal void SetInHeaderFooter(bool value) {
		inHeaderFooter = value;
	}
	internal bool IsInTableRow() {
		return inTableRow;
	}
	internal void SetInTableRow(bool value) {
		inTableRow = value;
	}
	internal bool IsListItem() {
		return listItem;
	}
	internal void SetListItem(bool value) {
		listItem = value;
	}
	private readonly ZenbeMex.Settings.CompatibilityOptions compatibilityOptions;
	private readonly ColorConverter2 nodeBuilder;
	private readonly RenderingState layoutContext;
	private readonly MappingCaches layoutOptions;
	private readonly ParagraphConverter textMetrics;
	/// <summary>
	/// Set false by BuildElement; the other three flags change only through their setters.
	/// </summary>
	private bool firstPass;
	private bool inHeaderFooter;
	private bool inTableRow;
	private bool listItem;
	private readonly IndexedList<CommentParts> commentParts = new IndexedList<CommentParts>();
	private static bool typeNameChanged;
}
