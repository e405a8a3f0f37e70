/*
 * Walks a document tree as a visitor and writes each node through one shared element writer
 * obtained from the export context. During traversal all output goes into an in-memory buffer.
 * When the document ends, the writer is redirected to the target stream, the document-level
 * preamble is written, and the buffered body is copied after it. Some state spans several
 * callbacks and has to stay balanced: a row-exporter stack for nested stories, a field-start
 * stack, a cell style stack, a math nesting counter, and a list of range markers held back until a
 * flush point.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;
using ZenbeMex.Markup;
using ZenbeMex.Math;
using ZenbeMex.Tables;
using Fields = ZenbeMex.Fields;

internal sealed class FlatOpcSaveVisitor : DocumentVisitor, IPageSaver
{
	/// <summary>
	/// Created in Save around the memory buffer; every write in this class goes through its writer
	/// (see GetWriter).
	/// </summary>
	private ExportContext context;

	/// <summary>
	/// Receives all output produced while nodes are visited; VisitDocumentEnd copies it to
	/// targetStream after the preamble.
	/// </summary>
	private MemoryStream buffer;

	/// <summary>
	/// Final destination, taken from the save context. It is written to directly only from
	/// VisitDocumentEnd onward.
	/// </summary>
	private Stream targetStream;

	private SectionWriter3 sectionWriter;

	private TableRowExporter rowExporter;

	/// <summary>
	/// Saves the enclosing row exporter while a footnote, comment or shape with children is written
	/// with a fresh one; each push is matched by a pop in the corresponding end handler.
	/// </summary>
	private Stack<TableRowExporter> rowExporterStack;

	/// <summary>
	/// Captured in VisitSectionStart and used when choosing header/footer groups for that section's
	/// headers and footers.
	/// </summary>
	private bool oddAndEvenHeaders;

	/// <summary>
	/// While true, run text is appended to linkText instead of being written; it is set only for
	/// link fields whose separator carries an object.
	/// </summary>
	private bool isCollectingLinkText;

	private StringBuilder linkText;

	/// <summary>
	/// Reset per section. It lets a body skipped on its first visit be written when VisitSectionEnd
	/// accepts it again.
	/// </summary>
	private bool isBodyVisited;

	/// <summary>
	/// Start of the index or TOC entry field being traversed. WriteTocEntry and WriteIndexEntry
	/// read it, and VisitRun consults it to filter TOC entry text.
	/// </summary>
	private Fields.FieldStart entryFieldStart;

	/// <summary>
	/// Depth of nested OfficeMath nodes; the outer math group is opened only at 0 and closed only
	/// on return to 0.
	/// </summary>
	private int mathDepth;

	private IWarningCallback warningCallback;

	/// <summary>
	/// True only while WriteIndexEntry walks the entry's range, so WriteText flags those runs as
	/// index entry text.
	/// </summary>
	private bool isWritingIndexEntry;

	/// <summary>
	/// Temporary child inserted into an empty group shape; removed and cleared in
	/// VisitGroupShapeEnd.
	/// </summary>
	private ZenbeMex.Drawing.Shape placeholderShape;

	/// <summary>
	/// Bookmark, comment range and editable range markers whose kind is not IsWordReader;
	/// FlushPendingNodes writes them in insertion order at the next flush point.
	/// </summary>
	private readonly List<Node> pendingNodes = new List<Node>();

	/// <summary>
	/// Pushed on every field start and popped on every field end, so nested fields pair up last-in,
	/// first-out.
	/// </summary>
	private readonly Stack<Fields.FieldStart> fieldStartStack = new Stack<Fields.FieldStart>();

	/// <summary>
	/// One entry per open cell, pushed in VisitCellStart and popped in VisitCellEnd;
	/// VisitParagraphStart peeks the innermost.
	/// </summary>
	private readonly Stack<string> cellStyleStack = new Stack<string>();

	private readonly IndexList commentIds = new IndexList();

	/// <summary>
	/// Sets up all per-save state before traversal starts, so the same visitor instance holds the
	/// state for one save.
	/// </summary>
	ZenbeMex.Saving.SaveOutputParameters IPageSaver.Save(SaveContext2 ws)
	{
		ws.bxdd();
		warningCallback = ws.bxbr.WarningCallback;
		targetStream = ws.bxbs;
		buffer = new MemoryStream();
		context = new ExportContext(ws, this, new StreamTextWriter(buffer));
		sectionWriter = new SectionWriter3(context);
		rowExporter = new TableRowExporter(context);
		rowExporterStack = new Stack<TableRowExporter>();
		isCollectingLinkText = false;
		linkText = new StringBuilder();
		// Runs before the styles are handed to the context and before traversal, so the rewritten
		// sizes are in place when styles are exported.
		NormalizeDefaultStyleFontSizes();
		context.agcf(ws.bxbr.Styles.fiwx());
		// Traversal begins here; the rest of the output is produced by the visit callbacks and
		// finished in VisitDocumentEnd.
		context.agbn().Accept(this);
		return new ZenbeMex.Saving.SaveOutputParameters(StringTable.cgza(1247034102));
	}

	/// <summary>
	/// For paragraph styles whose fiuk() equals 12287, each font size and bidi size is read and
	/// assigned back through its setter; other styles are left untouched.
	/// </summary>
	private void NormalizeDefaultStyleFontSizes()
	{
		foreach (ZenbeMex.Style style in context.agbn().Styles)
		{
			if (style.Type == ZenbeMex.StyleType.Paragraph && style.fiuk() == 12287)
			{
				style.Font.Size = style.Font.Size;
				style.Font.SizeBi = style.Font.SizeBi;
			}
		}
	}

	public override VisitorAction VisitDocumentStart(Document d)
	{
		context.agcb().fatu(context);
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitDocumentEnd(Document d)
	{
		GetWriter().bjzk();
		// From here on the writer targets the real stream, so the preamble written next lands
		// ahead of the buffered body copied in at buffer.WriteTo.
		GetWriter().bjza((IOutputTarget)new StreamTextWriter(targetStream));
		GetWriter().bjzg();
		DocumentSettingsWriter2.WriteDocument(context);
		DocumentPropertyWriter.WriteDocumentProperties(context);
		WriteXmlNamespaceTable();
		sectionWriter.cwfm();
		DocumentSettingsWriter.WriteDocumentSettings(context, warningCallback);
		WriteBackground();
		WriteDocumentVariables();
		GetWriter().bjzk();
		buffer.WriteTo(targetStream);
		DocumentExporter.ExportToPart(context);
		PackageWriter.byjk(context);
		// Custom XML is written when the collection has parts, which are serialized, or when
		// fgyu() returns stored bytes, which are used as they are; serialized parts take
		// precedence.
		if (d.CustomXmlParts.Count > 0 || d.CustomXmlParts.fgyu() != null)
		{
			GetWriter().bjzb();
			GetWriter().bjzb(StringTable.cgza(1247392757));
			GetWriter().bjzd();
			byte[] ba = ((d.CustomXmlParts.Count > 0) ? CustomXmlSerializer.dole(d.CustomXmlParts) : d.CustomXmlParts.fgyu());
			GetWriter().bjza(ba);
			GetWriter().bjzi();
		}
		GetWriter().bjzh();
		GetWriter().bjzk();
		return VisitorAction.Continue;
	}

	/// <summary>
	/// Writes nothing when the namespace list is empty. Otherwise each entry is written as its
	/// integer id followed by its name, in the sorted list's enumeration order.
	/// </summary>
	private void WriteXmlNamespaceTable()
	{
		SortedStringList<int> eda = context.agbs().bxca;
		if (eda.Count == 0)
		{
			return;
		}
		GetWriter().bjzb();
		GetWriter().bjzb(StringTable.cgza(1247392730));
		foreach (KeyValuePair<string, int> item in eda)
		{
			GetWriter().bjzg();
			int id = item.Value;
			GetWriter().bjza(StringTable.cgza(1247304175), id);
			string name = item.Key;
			GetWriter().bjze(name);
			GetWriter().bjzh();
		}
		GetWriter().bjzi();
		GetWriter().bjzb();
	}

	private void WriteBackground()
	{
		ZenbeMex.Drawing.Shape shape = context.agbn().BackgroundShape;
		if (shape != null)
		{
			GetWriter().bjzb();
			GetWriter().bjzb(StringTable.cgza(1247392712));
			context.agcb().fatw(shape);
			GetWriter().bjzi();
			GetWriter().bjzb();
		}
	}

	/// <summary>
	/// The surrounding separators are written only when at least one variable exists; each variable
	/// becomes a group holding a key subgroup and a value subgroup.
	/// </summary>
	private void WriteDocumentVariables()
	{
		if (context.agbn().Variables.Count > 0)
		{
			GetWriter().bjzb();
		}
		foreach (KeyValuePair<string, string> variable in context.agbn().Variables)
		{
			GetWriter().bjzb(StringTable.cgza(1247392700));
			GetWriter().bjzg();
			GetWriter().bjze(variable.Key);
			GetWriter().bjzh();
			GetWriter().bjzg();
			GetWriter().bjze(variable.Value);
			GetWriter().bjzh();
			GetWriter().bjzi();
		}
		if (context.agbn().Variables.Count > 0)
		{
			GetWriter().bjzb();
		}
	}

	/// <summary>
	/// Gives nested content a fresh row exporter so its tables start with depth zero, and the
	/// enclosing table's exporter is restored by PopRowExporter.
	/// </summary>
	private void PushRowExporter()
	{
		rowExporterStack.Push(rowExporter);
		rowExporter = new TableRowExporter(context);
	}

	private void PopRowExporter()
	{
		rowExporter = rowExporterStack.Pop();
	}

	/// <summary>
	/// Sections for which fdif() reports true produce no section output. Otherwise section
	/// properties are written, and the odd/even header setting is captured for the header/footer
	/// visits that follow.
	/// </summary>
	public override VisitorAction VisitSectionStart(Section section)
	{
		if (fdif())
		{
			return VisitorAction.Continue;
		}
		isBodyVisited = false;
		GetWriter().bjzb();
		sectionWriter.cwfm(section.fimt());
		GetWriter().bjzb();
		oddAndEvenHeaders = section.PageSetup.OddAndEvenPagesHeaderFooter;
		return VisitorAction.Continue;
	}

	/// <summary>
	/// When fhgc() is false, VisitBodyStart skipped the body on its first visit. Accepting it here
	/// writes it at the section end. Example: the first VisitBodyStart sets isBodyVisited and
	/// skips, then this call re-enters VisitBodyStart, sees the flag and continues.
	/// </summary>
	public override VisitorAction VisitSectionEnd(Section section)
	{
		if (fdif())
		{
			return VisitorAction.Continue;
		}
		if (!section.Body.fhgc())
		{
			section.Body.Accept(this);
		}
		GetWriter().bjzb();
		return VisitorAction.Continue;
	}

	/// <summary>
	/// Linked headers/footers open no group; their content still flows through the visitor, and
	/// VisitHeaderFooterEnd closes a group only for the unlinked case.
	/// </summary>
	public override VisitorAction VisitHeaderFooterStart(HeaderFooter footer)
	{
		if (!footer.IsLinkedToPrevious)
		{
			context.agbk(isInTable: true);
			GetWriter().bjzb();
			GetWriter().bjzb(BorderStyleMapper.brqj(footer.HeaderFooterType, oddAndEvenHeaders));
		}
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitHeaderFooterEnd(HeaderFooter footer)
	{
		// Deferred markers are written before the group closes so they stay inside this header or
		// footer.
		FlushPendingNodes();
		if (!footer.IsLinkedToPrevious)
		{
			context.agbk(isInTable: false);
			GetWriter().bjzi();
			GetWriter().bjzb();
		}
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitBodyStart(Body body)
	{
		if (isBodyVisited)
		{
			return VisitorAction.Continue;
		}
		isBodyVisited = true;
		if (!body.fhgc())
		{
			return VisitorAction.SkipThisNode;
		}
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitBodyEnd(Body body)
	{
		FlushPendingNodes();
		return VisitorAction.Continue;
	}

	/// <summary>
	/// Markers of kind IsWordReader are written at once; others wait in pendingNodes until a flush
	/// point such as the next paragraph start.
	/// </summary>
	public override VisitorAction VisitEditableRangeStart(EditableRangeStart editableRangeStart)
	{
		if (editableRangeStart.fhgj() == NodeKind8.IsWordReader)
		{
			HeaderWriter2.dhaa(context, editableRangeStart);
		}
		else
		{
			pendingNodes.Add(editableRangeStart);
		}
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitEditableRangeEnd(EditableRangeEnd editableRangeEnd)
	{
		if (editableRangeEnd.fhgj() == NodeKind8.IsWordReader)
		{
			HeaderWriter2.dhaa(context, editableRangeEnd);
		}
		else
		{
			pendingNodes.Add(editableRangeEnd);
		}
		return VisitorAction.Continue;
	}

	internal override VisitorAction VisitRevisionStart(EntryBase2 node)
	{
		NodeMarkerWriter.aaof(context, node, BindingState.Start);
		return VisitorAction.Continue;
	}

	internal override VisitorAction VisitRevisionEnd(EntryBase2 node)
	{
		NodeMarkerWriter.aaof(context, node, BindingState.End);
		return VisitorAction.Continue;
	}

	internal override VisitorAction VisitRevisionStart(DocumentNodeBase node)
	{
		NodeMarkerWriter.aaof(context, node, BindingState.Start);
		return VisitorAction.Continue;
	}

	internal override VisitorAction VisitRevisionEnd(DocumentNodeBase node)
	{
		NodeMarkerWriter.aaof(context, node, BindingState.End);
		return VisitorAction.Continue;
	}

	/// <summary>
	/// Writes paragraph properties in a fixed order: table nesting flag and depth, merged numbering
	/// format, cell conditional style, character properties and list label. Deferred markers are
	/// then flushed so they follow the properties.
	/// </summary>
	public override VisitorAction VisitParagraphStart(Paragraph para)
	{
		if (fdif())
		{
			return VisitorAction.Continue;
		}
		GetWriter().bjzb();
		rowExporter.FlushPending();
		GetWriter().bjza(StringTable.cgza(1247294921));
		GetWriter().bjza(StringTable.cgza(1247289660));
		// Nesting comes from the current row exporter, so inside a footnote or comment the depth
		// restarts at 0 because of PushRowExporter.
		GetWriter().bjza(StringTable.cgza(1247294729), rowExporter.GetNestingDepth() > 0);
		GetWriter().bjza(StringTable.cgza(1247294917), rowExporter.GetNestingDepth());
		ParagraphFormat3 bitmask = para.fhli(MeasureUnit2.Resolved);
		// When aqxp() holds, formatting resolved from numbering is merged into the resolved
		// paragraph format before it is written.
		if (bitmask.aqxp())
		{
			bitmask.aqxv().clss(para.fhli(MeasureUnit2.Numbering));
		}
		context.agbx().atlj(bitmask, widow: true, keepWithNext: false);
		if (para.fhln() != null)
		{
			// Peek needs VisitCellStart to have pushed an entry for the enclosing cell; Stack.Peek
			// throws InvalidOperationException on an empty stack.
			GetWriter().bjza(cellStyleStack.Peek());
		}
		// agch() selects resolved character attributes; otherwise only direct ones are written.
		PropertyBag4 attributes = (context.agch() ? para.fhls().fiuf(ContentKey.Resolved) : para.fhls().fiuf(ContentKey.Direct));
		context.agbw().cesn(attributes, copyParaRunAttrs: true);
		if (para.fhmt() || para.fhmu())
		{
			WriteListLabel(para);
		}
		FlushPendingNodes();
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitParagraphEnd(Paragraph para)
	{
		if (fdif())
		{
			return VisitorAction.Continue;
		}
		WriteParagraphEnd(para);
		return VisitorAction.Continue;
	}

	/// <summary>
	/// After the mark, a paragraph for which fhlk() holds also ends its row. The row is the second
	/// fhfs() ancestor, and row properties are built from the paragraph's direct attributes plus
	/// key 12 from the row.
	/// </summary>
	private void WriteParagraphEnd(Paragraph para)
	{
		WriteParagraphMark(para);
		if (para.fhlk())
		{
			Row row = (Row)para.fhfs().fhfs();
			PropertyBag4 rowAttrs = para.fhli(ContentKey.Direct);
			row.fjbi().eeky(rowAttrs, 12);
			// Key 130 mirrors the row's bjer() state: set to true when it holds, removed
			// otherwise, so a stale value from the paragraph cannot carry over.
			if (row.fjbi().bjer())
			{
				rowAttrs[130] = BoolValue.True;
			}
			else
			{
				rowAttrs.bedi(130);
			}
			WriteRowEnd(row, rowAttrs);
		}
		GetWriter().bjzb();
	}

	/// <summary>
	/// Nothing is written when fhlw() or fhlx() holds. Otherwise the mark token depends on
	/// position: cell end (nested or top level), section end, or ordinary paragraph. The final
	/// paragraph of the document uses the ordinary token rather than the section-end one.
	/// </summary>
	private void WriteParagraphMark(Paragraph para)
	{
		if (para.fhlw() || para.fhlx())
		{
			return;
		}
		GetWriter().bjzg();
		context.agbw().cesn(para.fhli(ContentKey.Direct));
		if (para.IsEndOfCell)
		{
			if (rowExporter.IsNested())
			{
				GetWriter().bjza(StringTable.cgza(1247410355));
				GetWriter().bjzb(StringTable.cgza(1247292986));
				GetWriter().bjzd(StringTable.cgza(1247410395));
				GetWriter().bjzi();
			}
			else
			{
				GetWriter().bjza(StringTable.cgza(1247410415));
			}
		}
		else if (para.IsEndOfSection)
		{
			GetWriter().bjza(para.IsEndOfDocument ? StringTable.cgza(1247410395) : StringTable.cgza(1247410419));
		}
		else
		{
			GetWriter().bjza(StringTable.cgza(1247410395));
		}
		GetWriter().bjzh();
	}

	/// <summary>
	/// Nested rows are wrapped in their own group and return early, so table style options and the
	/// list level entry are written only for top-level rows.
	/// </summary>
	private void WriteRowEnd(Row row, PropertyBag4 rowAttrs)
	{
		if (rowExporter.IsNested())
		{
			GetWriter().bjzb(StringTable.cgza(1247392684));
			rowExporter.WriteRow(row);
			context.agbw().cesn(rowAttrs, copyParaRunAttrs: true);
			GetWriter().bjza(StringTable.cgza(1247410339));
			GetWriter().bjzi();
			return;
		}
		if (row.fjbi().bedl(5015))
		{
			// The stored level index is mapped through abik() and written one-based; if abik
			// returns 0, 1 is written.
			int levelIndex = (int)row.fjbi().eekw(5015);
			GetWriter().bjza(StringTable.cgza(1247294921));
			GetWriter().bjza(StringTable.cgza(1247294893), context.agbn().fdeu().abik(levelIndex) + 1);
		}
		GetWriter().bjzg();
		rowExporter.WriteRow(row);
		WriteTableStyleOptions(row);
		context.agbw().cesn(rowAttrs, copyParaRunAttrs: true);
		GetWriter().bjza(StringTable.cgza(1247410384));
		GetWriter().bjzh();
	}

	/// <summary>
	/// fdif() guards start and end alike, so StartTable and EndTable stay paired on the same row
	/// exporter.
	/// </summary>
	public override VisitorAction VisitTableStart(Table table)
	{
		if (fdif())
		{
			return VisitorAction.Continue;
		}
		GetWriter().bjzb();
		rowExporter.StartTable(table);
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitTableEnd(Table table)
	{
		if (fdif())
		{
			return VisitorAction.Continue;
		}
		rowExporter.EndTable();
		GetWriter().bjzb();
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitRowStart(Row row)
	{
		if (fdif())
		{
			return VisitorAction.Continue;
		}
		GetWriter().bjzb();
		rowExporter.BeginRow(row);
		WriteTableStyleOptions(row);
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitRowEnd(Row row)
	{
		if (fdif())
		{
			return VisitorAction.Continue;
		}
		GetWriter().bjzb();
		return VisitorAction.Continue;
	}

	/// <summary>
	/// The conditional style string for the cell is computed once here and reused by every
	/// paragraph inside it.
	/// </summary>
	public override VisitorAction VisitCellStart(ZenbeMex.Tables.Cell cell)
	{
		cellStyleStack.Push(GetConditionalStyleControls(cell));
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitCellEnd(ZenbeMex.Tables.Cell cell)
	{
		cellStyleStack.Pop();
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitAbsolutePositionTab(AbsolutePositionTab tab)
	{
		GetWriter().bjzb(DocumentFormatConverter.ItemKindToString(tab.fckg()));
		GetWriter().bjza(DocumentFormatConverter.BuildKeyCode(tab.fcke(), tab.fckf()));
		GetWriter().bjzi();
		return VisitorAction.Continue;
	}

	/// <summary>
	/// Every field start is pushed before its kind is examined, so RestoreFieldStartContext can pop
	/// it regardless of type.
	/// </summary>
	public override VisitorAction VisitFieldStart(Fields.FieldStart fieldStart)
	{
		fieldStartStack.Push(fieldStart);
		GetWriter().bjzb();
		switch (fieldStart.FieldType)
		{
		case Fields.FieldType.FieldIndexEntry:
		case Fields.FieldType.FieldTOCEntry:
		{
			// Index and TOC entry fields open a run group whose attributes have key 130 forced to
			// true. The group is closed in VisitFieldEnd after the entry is written.
			PropertyBag4 attributes = fieldStart.fgfd(ContentKey.Direct);
			GetWriter().bjzg();
			attributes.eekw(130, BoolValue.True);
			context.agbw().cesn(attributes);
			if (!fdif())
			{
				entryFieldStart = fieldStart;
			}
			fdid();
			break;
		}
		// Link fields with a separator object switch run text into linkText. Other link fields are
		// handled like ordinary fields.
		case Fields.FieldType.FieldLink:
			if (HasFieldSeparatorObject(fieldStart))
			{
				isCollectingLinkText = true;
			}
			else
			{
				context.agca().cqem(fieldStart.IsLocked, fieldStart.IsDirty);
			}
			break;
		default:
			context.agca().cqem(fieldStart.IsLocked, fieldStart.IsDirty);
			break;
		}
		return VisitorAction.Continue;
	}

	/// <summary>
	/// The per-type result is written first, and then the matching start is popped, which may
	/// re-emit paragraph or section properties.
	/// </summary>
	public override VisitorAction VisitFieldEnd(FieldEnd fieldEnd)
	{
		if (fieldEnd.FieldType == Fields.FieldType.FieldIncludePicture)
		{
			context.agbl(value: false);
		}
		switch (fieldEnd.FieldType)
		{
		case Fields.FieldType.FieldTOCEntry:
			// The entry is written before entryFieldStart is cleared, because WriteTocEntry builds
			// the field from it.
			fdie();
			WriteTocEntry(fieldEnd);
			entryFieldStart = null;
			GetWriter().bjzh();
			break;
		case Fields.FieldType.FieldIndexEntry:
			fdie();
			WriteIndexEntry(fieldEnd);
			GetWriter().bjzh();
			break;
		case Fields.FieldType.FieldLink:
			if (HasFieldSeparatorObject(fieldEnd))
			{
				isCollectingLinkText = false;
				OleObjectWriter.WriteEmptyObject(context);
			}
			else
			{
				context.agca().cqem(fieldEnd.HasSeparator || fieldEnd.IsDeleteRevision);
			}
			break;
		case Fields.FieldType.FieldAutoNumLegal:
		case Fields.FieldType.FieldAutoNum:
		case Fields.FieldType.FieldListNum:
			WriteListNumFieldResult(fieldEnd);
			break;
		default:
			context.agca().cqem(fieldEnd.HasSeparator || fieldEnd.IsDeleteRevision);
			break;
		}
		RestoreFieldStartContext(fieldEnd);
		return VisitorAction.Continue;
	}

	/// <summary>
	/// The display result is written unless the field is a delete revision; the closing call with
	/// deleteSequence runs in both cases.
	/// </summary>
	private void WriteListNumFieldResult(FieldEnd fieldEnd)
	{
		if (!fieldEnd.IsDeleteRevision)
		{
			Fields.Field field = fieldEnd.GetField();
			context.agca().cqem();
			WriteText(fieldEnd.fgfd(ContentKey.Resolved), field.DisplayResult);
		}
		context.agca().cqem(deleteSequence: true);
	}

	/// <summary>
	/// When a field spans paragraphs or sections, the start handler of the container holding the
	/// end is rerun, so its properties are written again before the output that follows the field.
	/// </summary>
	private void RestoreFieldStartContext(FieldEnd fieldEnd)
	{
		Fields.FieldStart fieldStart = fieldStartStack.Pop();
		Paragraph paragraphFromStart = (Paragraph)fieldStart.GetAncestor(NodeType.Paragraph);
		Paragraph paragraphFromEnd = (Paragraph)fieldEnd.GetAncestor(NodeType.Paragraph);
		if (paragraphFromStart != paragraphFromEnd)
		{
			VisitParagraphStart(paragraphFromEnd);
		}
		Section sectionFromStart = (Section)fieldStart.GetAncestor(NodeType.Section);
		Section sectionFromEnd = (Section)fieldEnd.GetAncestor(NodeType.Section);
		if (sectionFromStart != sectionFromEnd)
		{
			VisitSectionStart(sectionFromEnd);
		}
	}

	/// <summary>
	/// Bookmarks whose names pass IsTocBookmarkName are written on both sides of the entry text:
	/// between the field start and the text range, and between the range end and the field end. The
	/// range itself is walked through this visitor.
	/// </summary>
	private void WriteTocEntry(FieldEnd node)
	{
		if (fdif())
		{
			return;
		}
		FieldDescriptor descriptor = new FieldDescriptor((Fields.FieldTC)FieldBuilder.aknq(entryFieldStart, (Fields.FieldSeparator)null, node));
		string cn = (descriptor.GetOmitPageNumber() ? StringTable.cgza(1247301921) : StringTable.cgza(1247301931));
		GetWriter().bjzb(cn);
		WriteTocBookmarks(entryFieldStart, false, descriptor.GetFieldType().StartCursor().bhvd(), !descriptor.GetFieldType().IsStartInsideNode());
		descriptor.GetFieldType().WalkRange(this, new RangeVisitorAdapter(descriptor.GetFieldType()), VisitOptions.IncludeAll);
		WriteTocBookmarks(descriptor.GetFieldType().EndCursor().bhvd(), !descriptor.GetFieldType().IsEndInsideNode(), node, false);
		// A start offset of 1 is not written; any other value is written explicitly.
		if (descriptor.GetStartOffset() != 1)
		{
			GetWriter().bjza(StringTable.cgza(1247410101), descriptor.GetStartOffset());
		}
		if (StringHelper.dwlf(descriptor.GetTypeIdentifier()))
		{
			// Only the first character of the type identifier is written, as its integer code.
			GetWriter().bjza(StringTable.cgza(1247410082), (int)descriptor.GetTypeIdentifier()[0]);
		}
		if (StringHelper.dwlf(descriptor.GetSwitches()))
		{
			GetWriter().bjze(descriptor.GetSwitches());
		}
		GetWriter().bjzi();
	}

	/// <summary>
	/// While the entry text range is walked through this visitor, isWritingIndexEntry makes
	/// WriteText mark those runs. The flags and optional texts of the entry follow.
	/// </summary>
	private void WriteIndexEntry(FieldEnd node)
	{
		if (fdif())
		{
			return;
		}
		IndexEntry indexEntry = new IndexEntry((Fields.FieldXE)FieldBuilder.aknq(entryFieldStart, (Fields.FieldSeparator)null, node));
		GetWriter().bjzb(StringTable.cgza(1247301918));
		NodeRange range = indexEntry.crlm();
		isWritingIndexEntry = true;
		range.WalkRange(this, new IndexVisitorAdapter(range), VisitOptions.IncludeAll);
		isWritingIndexEntry = false;
		if (indexEntry.crlo())
		{
			GetWriter().bjza(StringTable.cgza(1247296322));
		}
		if (indexEntry.crlp())
		{
			GetWriter().bjza(StringTable.cgza(1247296319));
		}
		if (StringHelper.dwlf(indexEntry.crlq()))
		{
			GetWriter().bjza(StringTable.cgza(1247296308), (int)indexEntry.crlq()[0]);
		}
		if (StringHelper.dwlf(indexEntry.crlv()))
		{
			GetWriter().bjzb(StringTable.cgza(1247301908));
			GetWriter().bjzd(indexEntry.crlv());
			GetWriter().bjzi();
		}
		if (StringHelper.dwlf(indexEntry.crls()))
		{
			GetWriter().bjzb(StringTable.cgza(1247301889));
			GetWriter().bjzd(indexEntry.crls());
			GetWriter().bjzi();
		}
		if (StringHelper.dwlf(indexEntry.crlx()))
		{
			GetWriter().bjza(StringTable.cgza(1247296289), indexEntry.crlx());
		}
		GetWriter().bjzi();
	}

	public override VisitorAction VisitFormField(FormField formField)
	{
		if (fdif())
		{
			return VisitorAction.Continue;
		}
		// Form fields that are not input fields are skipped together with their children.
		if (!FieldRules.IsFormInputField(formField.Type))
		{
			return VisitorAction.SkipThisNode;
		}
		GetWriter().bjzb();
		context.agca().cqem(formField);
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitShapeStart(ZenbeMex.Drawing.Shape shape)
	{
		if (fdif())
		{
			return VisitorAction.Continue;
		}
		// A math shape opens an extra outer group here. VisitShapeEnd closes it with a second
		// bjzi.
		if (IsMathShape(shape))
		{
			GetWriter().bjzb(StringTable.cgza(1247292936));
		}
		GetWriter().bjzb();
		context.agcb().fatu(shape);
		// Shapes with children carry their own text, so a fresh row exporter isolates their
		// tables; VisitShapeEnd pops under the same HasChildNodes test.
		if (shape.HasChildNodes)
		{
			PushRowExporter();
		}
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitShapeEnd(ZenbeMex.Drawing.Shape shape)
	{
		if (fdif())
		{
			return VisitorAction.Continue;
		}
		if (shape.HasChildNodes)
		{
			PopRowExporter();
		}
		context.agcb().fatv(shape);
		GetWriter().bjzb();
		if (IsMathShape(shape))
		{
			GetWriter().bjzi();
			GetWriter().bjzi();
		}
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitGroupShapeStart(GroupShape groupShape)
	{
		if (fdif())
		{
			return VisitorAction.Continue;
		}
		GetWriter().bjzb();
		// An empty group gets a 1x1 rectangle with full transparency and no stroke as a child, so
		// the group has content to write. VisitGroupShapeEnd removes it.
		if (!groupShape.HasChildNodes)
		{
			DocumentBuilder documentBuilder = new DocumentBuilder(groupShape.fhfu());
			documentBuilder.MoveTo(groupShape);
			placeholderShape = documentBuilder.InsertShape(ShapeType.Rectangle, 1.0, 1.0);
			placeholderShape.Fill.Transparency = 1.0;
			placeholderShape.Stroked = false;
			groupShape.AppendChild(placeholderShape);
		}
		context.agcb().fatu(groupShape);
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitGroupShapeEnd(GroupShape groupShape)
	{
		if (fdif())
		{
			return VisitorAction.Continue;
		}
		if (placeholderShape != null)
		{
			placeholderShape.Remove();
			placeholderShape = null;
		}
		context.agcb().fatv(groupShape);
		GetWriter().bjzb();
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitBookmarkStart(BookmarkStart bookmarkStart)
	{
		if (fdif())
		{
			return VisitorAction.Continue;
		}
		if (bookmarkStart.fhgj() == NodeKind8.IsWordReader)
		{
			WriteBookmarkStart(bookmarkStart);
		}
		else
		{
			pendingNodes.Add(bookmarkStart);
		}
		return VisitorAction.Continue;
	}

	/// <summary>
	/// When fcpg() holds, two extra values are written before the name; the second is fcpi() plus
	/// one, so 0 becomes 1.
	/// </summary>
	private void WriteBookmarkStart(BookmarkStart bookmarkStart)
	{
		GetWriter().bjzb();
		GetWriter().bjzb(StringTable.cgza(1247392633));
		if (bookmarkStart.fcpg())
		{
			GetWriter().bjza(StringTable.cgza(1247303947), bookmarkStart.fcph());
			GetWriter().bjza(StringTable.cgza(1247303931), bookmarkStart.fcpi() + 1);
		}
		GetWriter().bjze(bookmarkStart.Name);
		GetWriter().bjzi();
	}

	public override VisitorAction VisitBookmarkEnd(BookmarkEnd bookmarkEnd)
	{
		if (fdif())
		{
			return VisitorAction.Continue;
		}
		if (bookmarkEnd.fhgj() == NodeKind8.IsWordReader)
		{
			WriteBookmarkEnd(bookmarkEnd);
		}
		else
		{
			pendingNodes.Add(bookmarkEnd);
		}
		return VisitorAction.Continue;
	}

	private void WriteBookmarkEnd(BookmarkEnd bookmarkEnd)
	{
		GetWriter().bjzb(StringTable.cgza(1247392622));
		GetWriter().bjze(bookmarkEnd.Name);
		GetWriter().bjzi();
		GetWriter().bjzb();
	}

	/// <summary>
	/// Each footnote or endnote is written with its own row exporter and increments its own
	/// counter. The reference mark is split: its first character is written here, before the note
	/// group, and the rest after the group in VisitFootnoteEnd.
	/// </summary>
	public override VisitorAction VisitFootnoteStart(ZenbeMex.Notes.Footnote footnote)
	{
		PushRowExporter();
		IncrementNoteCount(footnote);
		GetWriter().bjzb();
		GetWriter().bjzg();
		context.agbw().cesn(footnote.fgfy(ContentKey.Direct), copyParaRunAttrs: true);
		if (footnote.IsAuto)
		{
			GetWriter().bjza(StringTable.cgza(1247409700));
		}
		else if (footnote.ReferenceMark == ControlChar.ParagraphBreak)
		{
			GetWriter().bjza(StringTable.cgza(1247027844));
		}
		else
		{
			// Only the first character goes before the note text. A longer mark raises a data loss
			// warning, but its remainder is still written at the end.
			if (footnote.ReferenceMark.Length > 1)
			{
				RaiseWarning(WarningType.DataLoss, StringTable.cgza(1247392605));
			}
			GetWriter().bjze(footnote.ReferenceMark[0].ToString());
		}
		GetWriter().bjzb(StringTable.cgza(1247302615));
		GetWriter().bjza(StringTable.cgza(1247298621), footnote.FootnoteType == ZenbeMex.Notes.FootnoteType.Endnote);
		return VisitorAction.Continue;
	}

	/// <summary>
	/// Footnotes and endnotes are counted separately in the context; any other note type throws.
	/// </summary>
	private void IncrementNoteCount(ZenbeMex.Notes.Footnote footnote)
	{
		switch (footnote.FootnoteType)
		{
		case ZenbeMex.Notes.FootnoteType.Footnote:
		{
			int footnoteCount = context.agcc();
			context.agbk(footnoteCount + 1);
			break;
		}
		case ZenbeMex.Notes.FootnoteType.Endnote:
		{
			int endnoteCount = context.agcd();
			context.agbl(endnoteCount + 1);
			break;
		}
		default:
			throw new InvalidOperationException(StringTable.cgza(1246931401));
		}
	}

	public override VisitorAction VisitFootnoteEnd(ZenbeMex.Notes.Footnote footnote)
	{
		FlushPendingNodes();
		GetWriter().bjzi();
		if (!footnote.IsAuto)
		{
			// Writes the reference mark minus its first character, which VisitFootnoteStart
			// already wrote. A one-character mark yields an empty string here.
			GetWriter().bjze(footnote.ReferenceMark.Substring(1, footnote.ReferenceMark.Length - 1));
		}
		GetWriter().bjzh();
		GetWriter().bjzb();
		PopRowExporter();
		return VisitorAction.Continue;
	}

	/// <summary>
	/// Writes the comment's initial, author, optional id and optional date, then registers its id.
	/// A reply also writes a relative value computed from its parent's lookup in commentIds.
	/// </summary>
	public override VisitorAction VisitCommentStart(Comment comment)
	{
		if (fdif())
		{
			return VisitorAction.Continue;
		}
		PushRowExporter();
		GetWriter().bjzb();
		GetWriter().bjzb(StringTable.cgza(1247392497), comment.Initial);
		GetWriter().bjzb(StringTable.cgza(1247392482), comment.Author);
		GetWriter().bjza(StringTable.cgza(1247409687));
		GetWriter().bjzb(StringTable.cgza(1247392471));
		if (context.agbs().bxcw(comment))
		{
			GetWriter().bjzb(StringTable.cgza(1247392443), comment.Id);
		}
		// DateTime.MinValue marks an absent date, so no date entry is written.
		if (comment.fcsz() != DateTime.MinValue)
		{
			GetWriter().bjzb(StringTable.cgza(1247392427), DateFormatter2.cxll(comment.fcsz()).ToString());
		}
		commentIds.djhr(comment.Id);
		if (comment.ParentId != -1)
		{
			int parentCommentIndex = commentIds.djhx(comment.ParentId);
			// The value is the parent's djhx(ParentId) result minus djhx() minus one; with results
			// 2 and 5 it is 2 - 4 = -2.
			GetWriter().bjzb(StringTable.cgza(1247392410), parentCommentIndex - (commentIds.djhx() - 1));
		}
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitCommentEnd(Comment comment)
	{
		if (fdif())
		{
			return VisitorAction.Continue;
		}
		FlushPendingNodes();
		GetWriter().bjzi();
		GetWriter().bjzb();
		PopRowExporter();
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitCommentRangeStart(CommentRangeStart commentRangeStart)
	{
		if (fdif())
		{
			return VisitorAction.Continue;
		}
		if (commentRangeStart.fhgj() == NodeKind8.IsWordReader)
		{
			WriteCommentRangeStart(commentRangeStart);
		}
		else
		{
			pendingNodes.Add(commentRangeStart);
		}
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitCommentRangeEnd(CommentRangeEnd commentRangeEnd)
	{
		if (fdif())
		{
			return VisitorAction.Continue;
		}
		if (commentRangeEnd.fhgj() == NodeKind8.IsWordReader)
		{
			WriteCommentRangeEnd(commentRangeEnd);
		}
		else
		{
			pendingNodes.Add(commentRangeEnd);
		}
		return VisitorAction.Continue;
	}

	/// <summary>
	/// Run text is collected into linkText while a link field with an object is open. Otherwise it
	/// is written with resolved attributes after the fit-text continuation flag is set.
	/// </summary>
	public override VisitorAction VisitRun(Run run)
	{
		if (fdif())
		{
			return VisitorAction.Continue;
		}
		if (isCollectingLinkText)
		{
			linkText.Append(run.Text);
		}
		else
		{
			string runText = run.Text;
			// Inside a TOC entry, occurrences of that string are removed from the text, and a run
			// left empty produces no output at all.
			if (entryFieldStart != null && entryFieldStart.FieldType == Fields.FieldType.FieldTOCEntry)
			{
				runText = runText.Replace(StringTable.cgza(1247027844), string.Empty);
				if (runText == string.Empty)
				{
					return VisitorAction.Continue;
				}
			}
			context.agce(IsFitTextContinuation(run));
			WriteText(run.fgfd(ContentKey.Resolved), runText);
		}
		return VisitorAction.Continue;
	}

	/// <summary>
	/// True only when this run and its preceding sibling are both runs with key 880 present, this
	/// run's fhgd() is false, and both cqnd() values match. A run whose previous sibling is a field
	/// node therefore returns false.
	/// </summary>
	private static bool IsFitTextContinuation(Run run)
	{
		if (!run.fgfg().bedl(880))
		{
			return false;
		}
		if (run.fhgd())
		{
			return false;
		}
		if (run.PreviousSibling == null || run.PreviousSibling.NodeType != NodeType.Run)
		{
			return false;
		}
		Run previousRun = (Run)run.PreviousSibling;
		if (!previousRun.fgfg().bedl(880))
		{
			return false;
		}
		FitTextInfo hh = (FitTextInfo)run.fgfg()[880];
		FitTextInfo prevLfHh = (FitTextInfo)previousRun.fgfg()[880];
		return hh.cqnd() == prevLfHh.cqnd();
	}

	public override VisitorAction VisitOfficeMathStart(OfficeMath officeMath)
	{
		// Nested math objects share the single outer group opened at depth 0.
		if (mathDepth == 0)
		{
			GetWriter().bjzb(StringTable.cgza(1247392399));
		}
		mathDepth++;
		MathWriter.euze(officeMath, context);
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitOfficeMathEnd(OfficeMath officeMath)
	{
		MathWriter.euze(GetWriter());
		mathDepth--;
		// A math shape right after this node closes the outer group in VisitShapeEnd instead.
		if (mathDepth == 0 && !(officeMath.NextSibling is ZenbeMex.Drawing.Shape && IsMathShape((ZenbeMex.Drawing.Shape)officeMath.NextSibling)))
		{
			GetWriter().bjzi();
		}
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitSubDocument(ZenbeMex.SubDocument subDocument)
	{
		// Each subdocument is appended to the context list and referenced by the new list count,
		// so the first writes 1 and the second writes 2.
		context.agbp().Add(subDocument.fixs());
		GetWriter().bjza(StringTable.cgza(1247410332), context.agbp().Count);
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitSpecialChar(SpecialChar specialChar)
	{
		if (fdif())
		{
			return VisitorAction.Continue;
		}
		WriteText(specialChar.fgfd(ContentKey.Direct), specialChar.GetText());
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitStructuredDocumentTagStart(StructuredDocumentTag sdt)
	{
		RaiseWarning(WarningType.DataLoss, StringTable.cgza(1247392378));
		return base.VisitStructuredDocumentTagStart(sdt);
	}

	/// <summary>
	/// Each text piece becomes its own group. In math mode an inner property group, opened by
	/// WriteMathRunProperties, wraps the text and is closed here after it.
	/// </summary>
	private void WriteText(PropertyBag4 attributes, string text)
	{
		GetWriter().bjzb();
		GetWriter().bjzg();
		context.agbw().cesn(attributes);
		if (mathDepth > 0)
		{
			WriteMathRunProperties(attributes);
			text = ConvertMathItalicLetters(text);
		}
		GetWriter().bjza(text, (isWritingIndexEntry ? RunFlags.IndexEntry : RunFlags.None));
		if (mathDepth > 0)
		{
			GetWriter().bjzi();
		}
		GetWriter().bjzh();
	}

	private static string ConvertMathItalicLetters(string input)
	{
		StringBuilder sb = new StringBuilder();
		bool collectingSurrogate = false;
		foreach (char c in input)
		{
			if (c == '\uD835')
			{
				collectingSurrogate = true;
				continue;
			}
			if (collectingSurrogate && c >= '\uDC4E' && c <= '\uDC67')
			{
				sb.Append((char)(c - 56398 + 97));
			}
			else
			{
				if (collectingSurrogate)
				{
					sb.Append('\uD835');
				}
				sb.Append(c);
			}
			collectingSurrogate = false;
		}
		return sb.ToString();
	}

	/// <summary>
	/// Opens a group that WriteText closes after the text, so the italic, roman and ital values and
	/// any field data describe exactly that text.
	/// </summary>
	private void WriteMathRunProperties(PropertyBag4 attributes)
	{
		GetWriter().bjzb(StringTable.cgza(1247302957));
		GetWriter().bjza(StringTable.cgza(1247289765), attributes.Italic());
		GetWriter().bjza(StringTable.cgza(1247289745), (int)attributes.Roman());
		GetWriter().bjza(StringTable.cgza(1247289741), (int)attributes.Ital());
		if (attributes.Field() != null)
		{
			MathWriter.euze(attributes.Field(), GetWriter());
		}
	}

	/// <summary>
	/// Writes the list label as its own group: level format, label text, then a tab or space
	/// according to the level's trailing character. Any other trailing character adds nothing.
	/// </summary>
	private void WriteListLabel(Paragraph para)
	{
		GetWriter().bjzb(StringTable.cgza(1247293028));
		GetWriter().bjza(StringTable.cgza(1247294921));
		GetWriter().bjza(StringTable.cgza(1247289660));
		// Numbered paragraphs that are not delete revisions use fgma() for the label text and pass
		// true to fhlk; all others use fglz().
		bool isListNumberParagraph = para.fhmz() && !para.IsDeleteRevision;
		ZenbeMex.Lists.ListLevel parentStyleListLevel = para.fhlk(isListNumberParagraph);
		// 12287 is treated as "not set", so the value is written only when it differs.
		if (parentStyleListLevel.fgnk() != 12287)
		{
			GetWriter().bjza(StringTable.cgza(1247105432), parentStyleListLevel.fgnk());
		}
		context.agbx().atlj(parentStyleListLevel.fgnv(), false, false);
		ZenbeMex.Lists.ListLabel label = para.ListLabel;
		context.agbw().cesn(label.fglo(true, ContentKey.Resolved));
		GetWriter().bjze(isListNumberParagraph ? label.fgma() : label.fglz());
		switch (parentStyleListLevel.TrailingCharacter)
		{
		case ZenbeMex.Lists.ListTrailingCharacter.Tab:
			GetWriter().bjze(ControlChar.Tab);
			break;
		case ZenbeMex.Lists.ListTrailingCharacter.Space:
			GetWriter().bjze(ControlChar.fcxi);
			break;
		}
		GetWriter().bjzi();
	}

	public override VisitorAction VisitSmartTagStart(SmartTag smartTag)
	{
		// Deferred markers are flushed after the tag start, so they land inside the tag's output.
		WriteSmartTagStart(smartTag.Uri, StringTable.cgza(1247304072), smartTag.Element, smartTag.Properties);
		FlushPendingNodes();
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitSmartTagEnd(SmartTag smartTag)
	{
		WriteSmartTagEnd();
		return VisitorAction.Continue;
	}

	/// <summary>
	/// Without a registered callback, warnings are dropped. Every warning is reported with
	/// WarningSource.Rtf.
	/// </summary>
	internal void RaiseWarning(WarningType warningType, string description)
	{
		if (warningCallback != null)
		{
			warningCallback.Warning(new WarningInfo(warningType, WarningSource.Rtf, description));
		}
	}

	internal void RaiseUnexpectedContent(string wordDescription)
	{
		RaiseWarning(WarningType.UnexpectedContent, wordDescription);
	}

	/// <summary>
	/// Returns an empty string when the cell has no parent table or fivd() is false. Otherwise it
	/// concatenates the mapped token of each conditional style that applies to the cell, plus a
	/// suffix carrying fiuj() when that value is not 11.
	/// </summary>
	private static string GetConditionalStyleControls(ZenbeMex.Tables.Cell cell)
	{
		string conditionalStyles = string.Empty;
		Table parentTable = cell.fizr();
		if (parentTable != null)
		{
			TableStyle parentTableStyle = (TableStyle)parentTable.Style;
			if (parentTableStyle.fivd())
			{
				StringBuilder sb = new StringBuilder();
				foreach (ConditionalStyle conditionalStyle in parentTableStyle.ConditionalStyles.fcwx())
				{
					if (parentTableStyle.fiys(cell, conditionalStyle))
					{
						sb.Append(OptionMappings.dxsu(conditionalStyle.fcwi()));
					}
				}
				if (parentTableStyle.fiuj() != 11)
				{
					sb.Append(StringTable.cgza(1247409069));
					sb.Append(parentTableStyle.fiuj());
				}
				conditionalStyles = sb.ToString();
			}
		}
		return conditionalStyles;
	}

	/// <summary>
	/// The first and last row and column flags are written when set. Row and column banding are
	/// inverted: their tokens are written when the flag is absent. For example, FirstRow|RowBands
	/// writes only the first-row token and the column-band token.
	/// </summary>
	private void WriteTableStyleOptions(Row row)
	{
		ZenbeMex.Tables.TableStyleOptions styleOptions = row.fjbi().bjcx();
		if ((styleOptions & ZenbeMex.Tables.TableStyleOptions.FirstRow) != 0)
		{
			GetWriter().bjza(StringTable.cgza(1247411502));
		}
		if ((styleOptions & ZenbeMex.Tables.TableStyleOptions.LastRow) != 0)
		{
			GetWriter().bjza(StringTable.cgza(1247411474));
		}
		if ((styleOptions & ZenbeMex.Tables.TableStyleOptions.FirstColumn) != 0)
		{
			GetWriter().bjza(StringTable.cgza(1247411434));
		}
		if ((styleOptions & ZenbeMex.Tables.TableStyleOptions.LastColumn) != 0)
		{
			GetWriter().bjza(StringTable.cgza(1247411462));
		}
		if ((styleOptions & ZenbeMex.Tables.TableStyleOptions.RowBands) == 0)
		{
			GetWriter().bjza(StringTable.cgza(1247411303));
		}
		if ((styleOptions & ZenbeMex.Tables.TableStyleOptions.ColumnBands) == 0)
		{
			GetWriter().bjza(StringTable.cgza(1247411273));
		}
	}

	private void WriteSmartTagStart(string uri, string oldElementName, string newElementName, ZenbeMex.Markup.CustomXmlPropertyCollection customXmlProperties)
	{
		if (!fdif())
		{
			GetWriter().bjzb(StringTable.cgza(1247392324));
			WriteNamespaceId(StringTable.cgza(1247304175), uri);
			GetWriter().bjzb(oldElementName, newElementName);
			foreach (CustomXmlProperty customXmlProperty in customXmlProperties)
			{
				WriteSmartTagProperty(customXmlProperty);
			}
			GetWriter().bjzi();
		}
	}

	private void WriteSmartTagEnd()
	{
		if (!fdif())
		{
			GetWriter().bjzb(StringTable.cgza(1247392299));
			GetWriter().bjzi();
		}
	}

	private void WriteSmartTagProperty(CustomXmlProperty property)
	{
		GetWriter().bjzb(StringTable.cgza(1247304035));
		WriteNamespaceId(StringTable.cgza(1247303972), property.Uri);
		GetWriter().bjzb(StringTable.cgza(1247301970), property.Name);
		GetWriter().bjzb(StringTable.cgza(1247301959), property.Value);
		GetWriter().bjzi();
	}

	private void WriteNamespaceId(string rtfControl, string namespaceUri)
	{
		// An empty or null namespace yields id 0 without a lookup; otherwise the id comes from the
		// context's namespace list.
		int id = (StringHelper.dwlf(namespaceUri) ? context.agbs().bxca[namespaceUri] : 0);
		GetWriter().bjza(rtfControl, id);
	}

	/// <summary>
	/// Scans only siblings, moving left from a field end and right from a start or separator, up to
	/// the opposite field boundary or the end of the sibling chain. The first separator found
	/// decides the result, and a field with no separator among the siblings returns false.
	/// </summary>
	private static bool HasFieldSeparatorObject(Node node)
	{
		if (node.NodeType != NodeType.FieldStart && node.NodeType != NodeType.FieldSeparator && node.NodeType != NodeType.FieldEnd)
		{
			return false;
		}
		bool moveLeft = node.NodeType == NodeType.FieldEnd;
		for (Node curNode = node; curNode != null && curNode.NodeType != (moveLeft ? NodeType.FieldStart : NodeType.FieldEnd); curNode = (moveLeft ? curNode.PreviousSibling : curNode.NextSibling))
		{
			if (curNode.NodeType == NodeType.FieldSeparator)
			{
				return ((Fields.FieldSeparator)curNode).ffqh() != null;
			}
		}
		return false;
	}

	/// <summary>
	/// A shape counts as math only when it directly follows an OfficeMath sibling and bedm(780)
	/// holds on fevz().
	/// </summary>
	private static bool IsMathShape(ZenbeMex.Drawing.Shape shape)
	{
		if (shape.PreviousSibling != null && shape.PreviousSibling.NodeType == NodeType.OfficeMath)
		{
			return shape.fevz().bedm(780);
		}
		return false;
	}

	/// <summary>
	/// The list is cleared after writing, so each deferred marker is written once. The six types
	/// added in this class are all handled, so the throw is reached only for other node types.
	/// </summary>
	private void FlushPendingNodes()
	{
		foreach (Node node in pendingNodes)
		{
			switch (node.NodeType)
			{
			case NodeType.BookmarkStart:
				WriteBookmarkStart((BookmarkStart)node);
				break;
			case NodeType.BookmarkEnd:
				WriteBookmarkEnd((BookmarkEnd)node);
				break;
			case NodeType.CommentRangeStart:
				WriteCommentRangeStart((CommentRangeStart)node);
				break;
			case NodeType.CommentRangeEnd:
				WriteCommentRangeEnd((CommentRangeEnd)node);
				break;
			case NodeType.EditableRangeStart:
				HeaderWriter2.dhaa(context, (EditableRangeStart)node);
				break;
			case NodeType.EditableRangeEnd:
				HeaderWriter2.dhaa(context, (EditableRangeEnd)node);
				break;
			default:
				throw new InvalidOperationException(StringTable.cgza(1246949699));
			}
		}
		pendingNodes.Clear();
	}

	private void WriteCommentRangeStart(CommentRangeStart commentRangeStart)
	{
		GetWriter().bjzb(StringTable.cgza(1247392281), commentRangeStart.Id);
	}

	private void WriteCommentRangeEnd(CommentRangeEnd commentRangeEnd)
	{
		GetWriter().bjzb(StringTable.cgza(1247392270), commentRangeEnd.Id);
	}

	/// <summary>
	/// Requires the name to start with the string-table prefix and the text after the first four
	/// characters to be numeric.
	/// </summary>
	private static bool IsTocBookmarkName(string bookmarkName)
	{
		if (!bookmarkName.StartsWith(StringTable.cgza(1247392253), StringComparison.Ordinal))
		{
			return false;
		}
		return FormatHelper.IsNumericString(bookmarkName.Substring(4));
	}

	/// <summary>
	/// Walks siblings from firstNode, or the node after it, up to lastNode, or the node after it.
	/// Only bookmark starts and ends with TOC-style names are written.
	/// </summary>
	private void WriteTocBookmarks(Node firstNode, bool includeFirstNode, Node lastNode, bool includeLastNode)
	{
		if (firstNode == null || lastNode == null)
		{
			return;
		}
		Node node = (includeFirstNode ? firstNode : firstNode.NextSibling);
		Node stopNode = (includeLastNode ? lastNode.NextSibling : lastNode);
		// Guards the case where the range is empty. Example: firstNode == lastNode with both
		// excluded gives node = last.NextSibling and stopNode = last, and without this return the
		// loop would run past last to the end of the siblings.
		if (!includeLastNode && stopNode.NextSibling == node)
		{
			return;
		}
		while (node != null && node != stopNode)
		{
			switch (node.NodeType)
			{
			case NodeType.BookmarkStart:
			{
				BookmarkStart bookmarkStart = (BookmarkStart)node;
				if (IsTocBookmarkName(bookmarkStart.Name))
				{
					WriteBookmarkStart(bookmarkStart);
				}
				break;
			}
			case NodeType.BookmarkEnd:
			{
				BookmarkEnd bookmarkEnd = (BookmarkEnd)node;
				if (IsTocBookmarkName(bookmarkEnd.Name))
				{
					WriteBookmarkEnd(bookmarkEnd);
				}
				break;
			}
			}
			node = node.NextSibling;
		}
	}

	private ElementWriter GetWriter()
	{
		return context.agbu();
	}
}
