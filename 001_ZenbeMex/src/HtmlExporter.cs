/*
 * Turns a document tree into HTML by acting as the sink and callback target for a NodeVisitor.
 * BeginExport builds the CSS writer, the helper writers and the output stream. The Write* methods
 * emit the head, the body or a frameset, the sections and their headers and footers, while the
 * Visit* overrides handle paragraphs, content controls, fields, math, footnotes, comments and
 * shapes as the visitor reaches them. EndExport adds the stylesheet and flushes the part. When
 * DocumentSplitCriteria is set, a SplitDocumentIterator marks where each part ends, and
 * WriteSection or StartNewPart closes the current part and opens the next one in the middle of the
 * traversal. Paragraphs are handled in groups that IsGroupBoundary delimits: only a group's first
 * paragraph does the start work and only its last paragraph does the end work.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;
using ZenbeMex.Markup;
using ZenbeMex.Math;
using ZenbeMex.Saving;
using ZenbeMex.Notes;
using ZenbeMex.Properties;
using ZenbeMex.Tables;

/// <summary>
/// Implements IExportSink and INodeVisitor3 and passes itself to most helper writers built in
/// CreateWriters, so they can call back for the current writer, part path, style context, hyperlink
/// remapping and deferred actions.
/// </summary>
internal sealed class HtmlExporter : IExportSink, INodeVisitor3
{
	/// <summary>
	/// Non-null only for Azw3 and Mobi; for those formats FlushPart appends each finished part's
	/// writer here and does not serialize it to a stream.
	/// </summary>
	internal List<HtmlWriter> PartWriters;

	/// <summary>
	/// Holds, for each HeaderFooterType index, the last own (not linked) header or footer seen;
	/// GetHeaderFooter falls back to it for sections whose own one is missing or linked.
	/// </summary>
	private HeaderFooter[] headerFootersByType;

	/// <summary>
	/// Holds, for each type, the header or footer most recently written, so WriteHeaderFooter can
	/// tell when a section merely repeats an inherited one.
	/// </summary>
	private HeaderFooter[] writtenHeaderFooters;

	/// <summary>
	/// Created lazily the first time a header or footer needs checking.
	/// </summary>
	private HeaderFooterFilter headerFooterFilter;

	private readonly Document document;

	private readonly HtmlSaveOptions saveOptions;

	private readonly SaveContext2 saveContext;

	private readonly Stream outputStream;

	private readonly string fileName;

	private HtmlWriter writer;

	/// <summary>
	/// Stream for the part now being written; OpenPartStream replaces it at every part boundary.
	/// </summary>
	private PartStream partStream;

	/// <summary>
	/// Part now being written when splitting, otherwise null. Its EndMarker is used as the part's
	/// file name and path, and reaching its EndNode makes WriteSection or VisitParagraphStart move
	/// on to the next part.
	/// </summary>
	private NodeRangeInfo currentPart;

	private HtmlParagraphExporter paragraphExporter;

	private FootnoteWriter2 footnoteWriter;

	private CommentWriter commentWriter;

	private CssStyleWriter cssStyleWriter;

	private CssWriter cssWriter;

	private CssStylesheetWriter stylesheetWriter;

	private HtmlExporter3 styleExporter;

	private SplitDocumentIterator splitIterator;

	/// <summary>
	/// Built from the save context; Adopt uses it to rename hyperlink targets and checks it for
	/// null first.
	/// </summary>
	private readonly StringKeyedDictionary<string> uniqueNames;

	private MetaWriter metaWriter;

	private NodeVisitor nodeVisitor;

	private SavingNotifier savingNotifier;

	private ColorStack colorStack;

	private FieldWriter fieldWriter;

	private ChartRenderer2 chartRenderer;

	private BookmarkWriter bookmarkWriter;

	private InlineStyleWriter inlineStyleWriter;

	private readonly ParagraphVisitor2 paragraphVisitor;

	private readonly IOutputStream outputSink;

	private WarningCollector warnings;

	private HtmlTableWriter tableWriter;

	private ParagraphFormatWriter paragraphFormatWriter;

	private FontWriter fontWriter;

	private ContentWriter5 contentWriter;

	private CssClassTracker cssClassTracker;

	private FontSpanWriter fontSpanWriter;

	private HtmlShapeWriter shapeWriter;

	/// <summary>
	/// Actions that FlushPart runs in queue order before serializing a part; Append keeps at most
	/// one action per operand.
	/// </summary>
	private readonly Queue<DeferredAction> deferredActions;

	/// <summary>
	/// Layouts for every shape and group shape with WrapType.None, built once per export by
	/// CollectFloatingShapes; null when there are none.
	/// </summary>
	private ShapeLayout[] shapeLayouts;

	/// <summary>
	/// One entry per content-control start, exported or not, so each end visit pops exactly the
	/// scope its start pushed.
	/// </summary>
	private readonly Stack<HtmlExporter.TagScope> tagScopes;

	private ParagraphBorderWalker borderWalker;

	/// <summary>
	/// True when WriteNode exports a single node other than a whole Document; CreateWriters hands
	/// it to the stylesheet and table writers, so it must be set before BeginExport.
	/// </summary>
	private bool isPartialExport;

	/// <summary>
	/// Read and cleared by EndParagraphContent: when set, the next group end skips
	/// paragraphFormatWriter.EndParagraph once.
	/// </summary>
	private bool skipParagraphEnd;

	/// <summary>
	/// Group start of the paragraph holding the first field start seen since the last group end;
	/// EndParagraphContent uses it in place of the paragraph's own group start and then clears it.
	/// </summary>
	private Paragraph fieldStartParagraph;

	/// <summary>
	/// Only created for Azw3 and Mobi; the stylesheet, chart, shape and font helpers all share this
	/// one instance.
	/// </summary>
	private readonly NameSequencer nameSequencer;

	private ChangeListener fontSaver;

	private TextShaper2 textShaper;

	/// <summary>
	/// Size of both per-type header/footer arrays, taken from EnumHelper2.CheckEnumCount with the
	/// HeaderFooterType enum and 6; the arrays are indexed by the enum value cast to int.
	/// </summary>
	private static readonly int HeaderFooterTypeCount = EnumHelper2.CheckEnumCount(typeof(HeaderFooterType), 6);

	/// <summary>
	/// Only stores its arguments and creates the empty collections; every writer is built later in
	/// BeginExport, so no visit may happen before WriteDocument or WriteNode.
	/// </summary>
	internal HtmlExporter(Document doc, Stream stream, string path, HtmlSaveOptions options, SaveContext2 context, IOutputStream sink, ParagraphVisitor2 visitor)
	{
		document = doc;
		outputStream = stream;
		fileName = path;
		saveOptions = options;
		saveContext = context;
		outputSink = sink;
		paragraphVisitor = visitor;
		uniqueNames = XmlDocumentWriter.MakeUniqueNames(saveContext.bxce);
		deferredActions = new Queue<DeferredAction>();
		tagScopes = new Stack<HtmlExporter.TagScope>();
		// The same format test guards the use of PartWriters in FlushPart, so the list is never
		// touched while null.
		if (saveContext.bxcx() == SaveFormat.Azw3 || saveContext.bxcx() == SaveFormat.Mobi)
		{
			nameSequencer = new NameSequencer(saveContext.bxcx());
			PartWriters = new List<HtmlWriter>();
		}
		else
		{
			nameSequencer = null;
			PartWriters = null;
		}
	}

	/// <summary>
	/// A full export always counts as non-partial: head, then body or frameset, then stylesheet and
	/// flush.
	/// </summary>
	internal void WriteDocument()
	{
		isPartialExport = false;
		BeginExport();
		WriteHtml();
		EndExport();
	}

	internal void WriteNode(Node node)
	{
		// Set before BeginExport because CreateWriters reads it; only the Document case resets it
		// to false.
		isPartialExport = true;
		switch (node.NodeType)
		{
		// A Document node is written exactly as WriteDocument writes it.
		case NodeType.Document:
			isPartialExport = false;
			BeginExport();
			WriteHtml();
			EndExport();
			break;
		// A Section gets its section wrapper and its headers and footers, but WriteHtml is not
		// called, so no head or body start comes from this case.
		case NodeType.Section:
		{
			BeginExport();
			Section section = (Section)node;
			WriteSectionStart(section);
			WriteStory(section.Body);
			WriteSectionEnd(section);
			EndExport();
			break;
		}
		case NodeType.GlossaryDocument:
			throw new InvalidOperationException(StringTable.cgza(1247800259));
		case NodeType.BuildingBlock:
			throw new InvalidOperationException(StringTable.cgza(1247800219));
		// Visited through fhcw with the node visitor, so the aozg call that AcceptNode adds
		// afterwards does not happen here.
		case NodeType.StructuredDocumentTagRangeStart:
			BeginExport();
			((StructuredDocumentTagRangeStart)node).fhcw(nodeVisitor);
			EndExport();
			break;
		case NodeType.Table:
		case NodeType.Cell:
		case NodeType.Paragraph:
		case NodeType.BookmarkStart:
		case NodeType.BookmarkEnd:
		case NodeType.GroupShape:
		case NodeType.Shape:
		case NodeType.Comment:
		case NodeType.Footnote:
		case NodeType.Run:
		case NodeType.FieldStart:
		case NodeType.FieldSeparator:
		case NodeType.FieldEnd:
		case NodeType.FormField:
		case NodeType.SpecialChar:
		case NodeType.SmartTag:
		case NodeType.StructuredDocumentTag:
		case NodeType.CommentRangeStart:
		case NodeType.CommentRangeEnd:
		case NodeType.OfficeMath:
		case NodeType.SubDocument:
		case NodeType.System:
		case NodeType.Null:
		case NodeType.HeaderFooter:
		case NodeType.Any:
		case NodeType.Body:
		case NodeType.Row:
			// Every other listed kind, including Body, Row and HeaderFooter, is visited through
			// AcceptNode; a kind not listed here throws.
			BeginExport();
			AcceptNode(node);
			EndExport();
			break;
		default:
			throw new InvalidOperationException(StringTable.cgza(1246949699));
		}
	}

	/// <summary>
	/// Levels 1 to 6 each map to their own table string; every other value, including 0 and
	/// negatives, gets the same fallback string.
	/// </summary>
	internal static string GetHeadingTag(int level)
	{
		switch (level)
		{
		case 1:
			return StringTable.cgza(1247609144);
		case 2:
			return StringTable.cgza(1247609143);
		case 3:
			return StringTable.cgza(1247609134);
		case 4:
			return StringTable.cgza(1247609125);
		case 5:
			return StringTable.cgza(1247609116);
		case 6:
			return StringTable.cgza(1247609099);
		default:
			return StringTable.cgza(1247024177);
		}
	}

	/// <summary>
	/// Does start work only for the first paragraph of a group. The steps run in a set order: the
	/// part split comes before anything is written, the frame opens before border and bookmark
	/// state, and empty section-break and whitespace-only paragraphs leave early with SkipThisNode.
	/// Other paragraphs continue, so their runs are still visited into the paragraph that is
	/// already open.
	/// </summary>
	internal override VisitorAction VisitParagraphStart(Paragraph paragraph)
	{
		ParagraphFormat3 format = CharClass.camq(paragraph);
		Paragraph previous = paragraph.fhfz() as Paragraph;
		ParagraphFormat3 previousFormat = CharClass.camq(previous);
		Paragraph next = paragraph.fhga() as Paragraph;
		ParagraphFormat3 nextFormat = CharClass.camq(next);
		// A paragraph inside a group returns Continue without writing a start of its own, so its
		// children join the group's open paragraph.
		if (paragraph != GetGroupStart(paragraph, format))
		{
			return VisitorAction.Continue;
		}
		// Must come first so that everything this paragraph writes goes to the new part's writer.
		if (StartsNewPart(paragraph))
		{
			StartNewPart(paragraph);
		}
		bool isVisible = IsVisibleParagraph(paragraph);
		fontWriter.aiuo(paragraph, isVisible);
		// A frame wrapper opens only when the previous paragraph is not in the same frame, so a
		// run of paragraphs sharing a frame gets one wrapper; WriteFrameEnd and EndSpacerParagraph
		// close it with the mirror test.
		if (StartsFrame(paragraph, format, previous, previousFormat))
		{
			paragraphExporter.aozg();
			WriteFrameStart(format);
		}
		borderWalker.EnterParagraph(paragraph);
		bookmarkWriter.ahhx(paragraph, format, saveOptions.ExportRoundtripInformation);
		// The bookmark and border state opened just above is closed again here before skipping,
		// because this path writes nothing more for the paragraph.
		if (IsSkippedSectionBreakParagraph(paragraph))
		{
			bookmarkWriter.ahhx(paragraph);
			borderWalker.ExitParagraph(paragraph);
			return VisitorAction.SkipThisNode;
		}
		ParagraphListInfo listInfo = ParagraphListInfo.evtl(paragraph);
		// This path writes a cleaned clone through the visitor, then closes bookmarks, borders and
		// any frame itself before skipping the original.
		if (IsWhitespaceOnly(paragraph))
		{
			WriteSpacerParagraph(paragraph, listInfo, format, next, nextFormat);
			EndSpacerParagraph(paragraph, format, next, nextFormat);
			return VisitorAction.SkipThisNode;
		}
		// Pushed here and popped by colorStack.ecjs() in VisitParagraphEnd, so start and end must
		// stay paired per group.
		colorStack.ecjs(paragraph.fhlu().cgjn());
		WriteLeadingBreaks(paragraph, listInfo, format);
		// List paragraphs are started by paragraphExporter.bkbp; all other paragraphs first call
		// aozg and are then started by paragraphFormatWriter.ExportParagraph.
		if (listInfo.evto())
		{
			paragraphExporter.bkbp(paragraph, format, bookmarkWriter.ahhy(), isVisible);
		}
		else
		{
			paragraphExporter.aozg();
			paragraphFormatWriter.ExportParagraph(paragraph, format, bookmarkWriter.ahhy(), isVisible);
		}
		footnoteWriter.cltl();
		commentWriter.FlushCurrentComment();
		fieldWriter.epvm();
		return VisitorAction.Continue;
	}

	/// <summary>
	/// Does end work only for the last paragraph of a group and undoes, in this order, the font and
	/// color state pushed at the group's start before closing the paragraph, frame, block,
	/// bookmarks and borders.
	/// </summary>
	internal override VisitorAction VisitParagraphEnd(Paragraph paragraph)
	{
		ParagraphFormat3 format = CharClass.camq(paragraph);
		Paragraph next = paragraph.fhga() as Paragraph;
		ParagraphFormat3 nextFormat = CharClass.camq(next);
		Paragraph groupEnd = GetGroupEnd(paragraph, format);
		if (paragraph != groupEnd)
		{
			return VisitorAction.Continue;
		}
		fontWriter.aiuo();
		colorStack.ecjs();
		// Decides whether the paragraph mark's own font is written; see NeedsParagraphBreakFont
		// for the cases.
		if (NeedsParagraphBreakFont(paragraph))
		{
			fontWriter.aiuo(paragraph.ParagraphBreakFont, ApplyFlags.All);
		}
		fieldWriter.epvn();
		cssClassTracker.afsm();
		if (inlineStyleWriter != null)
		{
			inlineStyleWriter.cocj();
		}
		eis.aylc(writer.ciyt());
		// True when the group start is a list paragraph; that result is passed on to
		// paragraphExporter.aozg(paragraph) after the rest of the closing work.
		bool result = EndParagraphContent(paragraph, format);
		WriteFrameEnd(paragraph, format, next, nextFormat);
		CloseBlockIfNeeded();
		bookmarkWriter.ahhx(paragraph);
		borderWalker.ExitParagraph(paragraph);
		if (result)
		{
			paragraphExporter.aozg(paragraph);
		}
		return VisitorAction.Continue;
	}

	/// <summary>
	/// Exports a wrapper only when round-trip information is on and the tag is not at Row or Cell
	/// level. The wrapper uses the block tag string when writer.ciyt() is null or the tag is
	/// block-level, and the inline string otherwise. A scope is pushed either way so that the end
	/// visit stays balanced.
	/// </summary>
	internal override void VisitStructuredDocumentTagStart(StructuredDocumentTag tag)
	{
		if (saveOptions.ExportRoundtripInformation && tag.Level != MarkupLevel.Row && tag.Level != MarkupLevel.Cell)
		{
			cssClassTracker.afsm();
			bool isBlock = writer.ciyt() == null || tag.Level == MarkupLevel.Block;
			if (isBlock)
			{
				paragraphExporter.aozg();
				borderWalker.FlushTopFrame();
			}
			writer.ciyq(isBlock ? StringTable.cgza(1247037694) : StringTable.cgza(1247103157));
			PropertyBag7 attributes = new PropertyBag7();
			// The tag value is always written; the title is added only when StringHelper.dwlf
			// accepts it, and a fixed flag is added only while placeholder text is showing.
			attributes.fbpi(StringTable.cgza(1247676004), tag.Tag, true);
			if (StringHelper.dwlf(tag.Title))
			{
				attributes.fbpj(StringTable.cgza(1247675978), tag.Title);
			}
			if (tag.IsShowingPlaceholderText)
			{
				attributes.fbpi(StringTable.cgza(1247675966), StringTable.cgza(1246925642));
			}
			writer.ciyq(attributes.fbpk());
			tagScopes.Push(new HtmlExporter.TagScope(tag, true, isBlock));
		}
		else
		{
			tagScopes.Push(new HtmlExporter.TagScope(tag, false, false));
		}
	}

	/// <summary>
	/// Pops the scope pushed by the matching start and closes with the same block or inline choice
	/// made there; starts and ends must arrive strictly nested.
	/// </summary>
	internal override void VisitStructuredDocumentTagEnd(StructuredDocumentTag tag)
	{
		HtmlExporter.TagScope scope = tagScopes.Pop();
		if (scope.IsExported())
		{
			if (scope.IsBlock())
			{
				paragraphExporter.aozg();
				borderWalker.FlushTopFrame();
				writer.ciyr(StringTable.cgza(1247037694));
			}
			else
			{
				writer.ciyr(StringTable.cgza(1247103157));
			}
		}
	}

	internal override void VisitSpecialChar(SpecialChar specialChar)
	{
		footnoteWriter.cltk(specialChar);
	}

	/// <summary>
	/// Only the first field start after a group end is recorded, so the group end uses the
	/// paragraph group where that field began.
	/// </summary>
	internal override void VisitFieldStart(FieldStart fieldStart)
	{
		if (fieldStartParagraph == null)
		{
			Paragraph parentParagraph = fieldStart.ParentParagraph;
			ParagraphFormat3 format = CharClass.camq(parentParagraph);
			fieldStartParagraph = GetGroupStart(parentParagraph, format);
		}
	}

	internal override void VisitTextNode(TypedOleControl control)
	{
		writer.ciys(control.GetClsidText());
	}

	/// <summary>
	/// MathML writes the math directly through vmy.eooi and skips the children. Image and any
	/// unlisted mode also skip the children. Text continues, so the math's runs are visited as
	/// ordinary text.
	/// </summary>
	internal override VisitorAction VisitOfficeMathStart(OfficeMath officeMath)
	{
		switch (saveOptions.OfficeMathOutputMode)
		{
		case HtmlOfficeMathOutputMode.MathML:
		{
			// Calls fontSpanWriter.banm or bann with blank arguments when fhen or fhem is set, and
			// afterwards calls banm() with no arguments; WriteShapeDrawing repeats this same
			// sequence for shapes that map to math.
			if (officeMath.fhen())
			{
				fontSpanWriter.banm(false, false, string.Empty, DateTime.MinValue, false);
			}
			if (officeMath.fhem())
			{
				fontSpanWriter.bann(false, false, string.Empty, DateTime.MinValue, false);
			}
			TextWriterAdapter adapter = new TextWriterAdapter(writer);
			vmy.eooi(officeMath, adapter);
			fontSpanWriter.banm();
			return VisitorAction.SkipThisNode;
		}
		case HtmlOfficeMathOutputMode.Image:
			return VisitorAction.SkipThisNode;
		case HtmlOfficeMathOutputMode.Text:
			return VisitorAction.Continue;
		default:
			return VisitorAction.SkipThisNode;
		}
	}

	/// <summary>
	/// Opens an inline element and styles it with a fixed property plus the given width and height
	/// in points; EndCurrentBlock closes it with the same tag string.
	/// </summary>
	internal override void VisitDimensions(double width, double height)
	{
		writer.ciyq(StringTable.cgza(1247103157), AttrKind.Inline);
		PropertyBag7 style = new PropertyBag7();
		style.fbpi(StringTable.cgza(1247615198), StringTable.cgza(1247012613));
		style.fbpi(StringTable.cgza(1247139337), width, LengthUnit.Point);
		style.fbpi(StringTable.cgza(1247139313), height, LengthUnit.Point);
		styleExporter.bynx(style);
	}

	internal override void EndCurrentBlock()
	{
		writer.ciyr(StringTable.cgza(1247103157));
	}

	internal override VisitorAction VisitFootnoteStart(Footnote footnote)
	{
		return footnoteWriter.cltk(footnote);
	}

	internal override VisitorAction VisitFootnoteEnd(Footnote footnote)
	{
		// aozg runs before the footnote writer finishes, as it does for comments.
		paragraphExporter.aozg();
		return footnoteWriter.cltl(footnote);
	}

	internal override VisitorAction VisitCommentStart(Comment comment)
	{
		return commentWriter.VisitComment(comment);
	}

	internal override VisitorAction VisitCommentEnd(Comment comment)
	{
		paragraphExporter.aozg();
		return commentWriter.EndVisitComment(comment);
	}

	/// <summary>
	/// EPUB output drops comment range markers entirely; every other format passes them to the
	/// comment writer.
	/// </summary>
	internal override VisitorAction VisitCommentRangeStart(CommentRangeStart commentRangeStart)
	{
		if (saveOptions.SaveFormat == SaveFormat.Epub)
		{
			return VisitorAction.SkipThisNode;
		}
		return commentWriter.VisitCommentRangeStart(commentRangeStart);
	}

	internal override VisitorAction VisitCommentRangeEnd(CommentRangeEnd commentRangeEnd)
	{
		if (saveOptions.SaveFormat == SaveFormat.Epub)
		{
			return VisitorAction.SkipThisNode;
		}
		return commentWriter.VisitCommentRangeEnd(commentRangeEnd);
	}

	internal override void WriteShapeDrawing(ShapeBase shape, bool isInline, bool isLinked, string alternativeText, BlockKind3 blockKind, RectangleF bounds, GroupShape4 group)
	{
		// Shapes that the save context maps to an OfficeMath get the same banm/bann sequence as
		// MathML math around the shape output.
		OfficeMath officeMath = saveContext.bxcx(shape);
		if (officeMath != null)
		{
			if (officeMath.fhen())
			{
				fontSpanWriter.banm(false, false, string.Empty, DateTime.MinValue, false);
			}
			if (officeMath.fhem())
			{
				fontSpanWriter.bann(false, false, string.Empty, DateTime.MinValue, false);
			}
		}
		shapeWriter.WriteShape(shape, isInline, isLinked, alternativeText, blockKind, bounds, group);
		fontSpanWriter.banm();
	}

	internal override void WriteShapeImage(ShapeBase shape, byte[] imageBytes, RectangleF bounds, bool resize)
	{
		// Re-encodes the bytes to the shape's Width and Height only when asked; otherwise the
		// bytes are passed through unchanged.
		if (resize)
		{
			imageBytes = ResizeImage(imageBytes, shape.Width, shape.Height);
		}
		shapeWriter.WriteShapeContent(shape, imageBytes, bounds);
	}

	/// <summary>
	/// Writes a horizontal-rule shape and queues a MathGroupMerger on the element just opened,
	/// which FlushPart runs before serializing the part. With saveOptions.fibw() set, size,
	/// alignment margins and full-width color go into style properties; otherwise the height and
	/// alignment are written by the writer.ciyq/ciyr overloads that take a value.
	/// </summary>
	internal override void WriteShape(Shape shape)
	{
		PropertyBag7 ruleAttributes = shapeWriter.BuildHorizontalRuleAttributes(shape);
		writer.ciyq(StringTable.cgza(1247137388), AttrKind.Block);
		Append(new MathGroupMerger(writer.ciyt()));
		PropertyBag7 style = new PropertyBag7();
		HorizontalRuleFormat ruleFormat = shape.fenp();
		// When MathUtil.adyp rejects the rule's own height, the shape width converted by
		// UnitConverter4.dorq and given in pixels is used for this property instead.
		if (!MathUtil.adyp(ruleFormat.Height()))
		{
			style.fbpj(StringTable.cgza(1247139337), ruleFormat.Height());
		}
		else
		{
			style.fbpi(StringTable.cgza(1247139337), (double)UnitConverter4.dorq(shape.Width), LengthUnit.Pixel);
		}
		if (saveOptions.fibw())
		{
			style.fbpi(StringTable.cgza(1247139313), shape.Height, LengthUnit.Point);
			// Only Left and Right alignments add a zero margin; any other alignment adds none.
			switch (ruleFormat.Alignment())
			{
			case HorizontalRuleAlignment.Left:
				style.fbpi(StringTable.cgza(1247618061), 0.0);
				break;
			case HorizontalRuleAlignment.Right:
				style.fbpi(StringTable.cgza(1247615968), 0.0);
				break;
			}
			if (ruleFormat.FullWidth())
			{
				style.fbpi(StringTable.cgza(1247139333), shape.fevh().ajsn());
				style.fbpi(StringTable.cgza(1247104974), shape.fevh().ajsn());
				style.fbpi(StringTable.cgza(1247618134), 0.0);
			}
		}
		else
		{
			writer.ciyq(StringTable.cgza(1247183844), UnitConverter4.dorq(shape.Height));
			writer.ciyr(StringTable.cgza(1247604661), CharClass.camk(ruleFormat.Alignment()));
			if (ruleFormat.FullWidth())
			{
				writer.ciyr(StringTable.cgza(1247609646), string.Empty);
				style.fbpi(StringTable.cgza(1247139333), shape.fevh().ajsn());
				style.fbpi(StringTable.cgza(1247104974), shape.fevh().ajsn());
			}
		}
		styleExporter.bynx(style);
		writer.ciyr(StringTable.cgza(1247137388));
		styleExporter.bynx(ruleAttributes);
		writer.ciyr(StringTable.cgza(1247037694));
	}

	internal override void VisitAbsolutePositionTab(AbsolutePositionTab tab)
	{
		warnings.enkg(WarningType.MinorFormattingLoss, StringTable.cgza(1247800190));
	}

	internal override void VisitFont(Font font)
	{
		fontWriter.aiuo(font, ApplyFlags.None);
	}

	/// <summary>
	/// Rewrites hyperlink keys that pass anqw(). The name is first swapped for its entry in
	/// uniqueNames when one exists. Then, if the original name belongs to a split part other than
	/// the current one, the key is rebuilt with that part's EndMarker so the link crosses files.
	/// Keys that fail anqw and anqx but pass anqy are replaced by anqz().
	/// </summary>
	HyperlinkKey INodeVisitor3.Adopt(HyperlinkKey key)
	{
		if (key.anqw())
		{
			string text = key.anqv();
			if (uniqueNames != null)
			{
				string uniqueName = uniqueNames[text];
				if (uniqueName != null)
				{
					key = new HyperlinkKey((string)null, uniqueName);
				}
			}
			if (splitIterator != null)
			{
				NodeRangeInfo part = splitIterator.GetByName(text);
				if (part != null && part != currentPart)
				{
					key = new HyperlinkKey(part.EndMarker, key.anqv());
				}
			}
		}
		else if (!key.anqx() && key.anqy())
		{
			key = key.anqz();
		}
		return key;
	}

	void INodeVisitor3.Insert(Node node)
	{
		node.Accept(nodeVisitor);
	}

	/// <summary>
	/// Linear scan: an action is dropped when SameOperand matches any queued one, so each operand
	/// gets at most one deferred action per part.
	/// </summary>
	public void Append(DeferredAction action)
	{
		foreach (DeferredAction item in deferredActions)
		{
			if (action.SameOperand(item))
			{
				return;
			}
		}
		deferredActions.Enqueue(action);
	}

	/// <summary>
	/// Only looks up the layout whose shape is the same instance as the argument; it never adds to
	/// shapeLayouts and returns null when nothing matches or no layouts exist.
	/// </summary>
	public ShapeLayout AddShape(ShapeBase shape)
	{
		ShapeLayout[] array = shapeLayouts;
		if (array == null)
		{
			return null;
		}
		foreach (ShapeLayout layout in array)
		{
			if (layout.GetShape() == shape)
			{
				return layout;
			}
		}
		return null;
	}

	HtmlWriter INodeVisitor3.GetRoot()
	{
		return writer;
	}

	/// <summary>
	/// Empty when not splitting; otherwise it is the current part's file name, which OpenPartStream
	/// may have replaced via the saving callback.
	/// </summary>
	string INodeVisitor3.GetPath()
	{
		if (currentPart == null)
		{
			return string.Empty;
		}
		return currentPart.EndMarker;
	}

	HtmlExporter3 INodeVisitor3.GetContext()
	{
		return styleExporter;
	}

	/// <summary>
	/// Reads the image through psx.dluu with the document, calls eofn(width, height, true) unless
	/// both eofn checks pass, and returns the bytes from eofn(PrettyFormat); the text shaper is
	/// passed to one more eofn call before the stream is disposed.
	/// </summary>
	private byte[] ResizeImage(byte[] imageBytes, double width, double height)
	{
		using (MemoryStream memoryStream = new MemoryStream(imageBytes))
		{
			vlw image = psx.dluu(memoryStream, document);
			if (!image.eofn() || !image.eofn(width, height))
			{
				image.eofn(width, height, true);
			}
			imageBytes = image.eofn(saveOptions.PrettyFormat);
			image.eofn(textShaper);
		}
		return imageBytes;
	}

	/// <summary>
	/// True only for a paragraph with no children, or only bookmarks that IsHiddenBookmarksOnly
	/// accepts, that ends a section which is not the last one and whose story fails fisw().
	/// NeedsParagraphBreakFont returns fisw() for the same section-end case, so the two tests stay
	/// complementary.
	/// </summary>
	private static bool IsSkippedSectionBreakParagraph(Paragraph paragraph)
	{
		if (!paragraph.HasChildNodes || IsHiddenBookmarksOnly(paragraph))
		{
			if (paragraph.IsEndOfSection && !paragraph.IsEndOfDocument)
			{
				return !paragraph.ParentStory.fisw();
			}
			return false;
		}
		return false;
	}

	private static bool StartsFrame(Paragraph paragraph, ParagraphFormat3 format, Paragraph previous, ParagraphFormat3 previousFormat)
	{
		return CharClass.camk(paragraph, format) && !ShareFrame(previous, previousFormat, paragraph, format);
	}

	/// <summary>
	/// Width and height are converted with UnitConverter4.dosq and written in points only when cgiu
	/// and cgix are set; otherwise a fixed keyword is used. A float side is set only when wrapping
	/// is not None: one value for Right and Outside, the other for every other alignment. The style
	/// is applied to the block element opened just before it.
	/// </summary>
	private void WriteFrameStart(ParagraphFormat3 format)
	{
		double width = UnitConverter4.dosq(format.cgit());
		double height = UnitConverter4.dosq(format.cgiv());
		PropertyBag7 style = new PropertyBag7();
		if (format.cgiu())
		{
			style.fbpi(StringTable.cgza(1247139337), width, LengthUnit.Point);
		}
		else
		{
			style.fbpi(StringTable.cgza(1247139337), StringTable.cgza(1247159308));
		}
		if (format.cgix())
		{
			style.fbpi(StringTable.cgza(1247139313), height, LengthUnit.Point);
		}
		else
		{
			style.fbpi(StringTable.cgza(1247139313), StringTable.cgza(1247159308));
		}
		if (format.cgjc() != WrapType.None)
		{
			if (format.cgil() == HorizontalAlignment.Right || format.cgil() == HorizontalAlignment.Outside)
			{
				style.fbpi(StringTable.cgza(1247194453), StringTable.cgza(1247259727));
			}
			else
			{
				style.fbpi(StringTable.cgza(1247194453), StringTable.cgza(1247104941));
			}
		}
		writer.ciyq(StringTable.cgza(1247037694));
		styleExporter.bynx(style);
	}

	/// <summary>
	/// Renders a cleaned copy so the source paragraph is never changed. The first run's text is
	/// swapped for a fixed string only while the clone's start is visited, then restored before the
	/// runs are visited. The runs lose underline and strike-through and get ColorValue.azgt when
	/// their color fails azhc(). The clone's end is visited only at a group boundary, so a grouped
	/// spacer stays open for the next paragraph.
	/// </summary>
	private void WriteSpacerParagraph(Paragraph paragraph, ParagraphListInfo listInfo, ParagraphFormat3 format, Paragraph next, ParagraphFormat3 nextFormat)
	{
		Paragraph clone = (Paragraph)paragraph.Clone(isCloneChildren: true);
		clone.fhfz((Node)paragraph.ParentNode);
		if (listInfo.evto())
		{
			clone.fhli(paragraph);
		}
		// Two paragraph-format values on the clone are zeroed before it is visited.
		clone.ParagraphFormat.fhni(0.0);
		clone.ParagraphFormat.fhnj(0.0);
		Run firstRun = clone.fhmq();
		string text = firstRun.Text;
		firstRun.Text = StringTable.cgza(1247800097);
		clone.AcceptStart(nodeVisitor);
		firstRun.Text = text;
		foreach (Run run in clone.Runs)
		{
			if (!run.Font.ffwx().azhc())
			{
				run.Font.ffwr(ColorValue.azgt);
			}
			if (run.Font.Underline != ZenbeMex.Underline.None)
			{
				run.Font.Underline = ZenbeMex.Underline.None;
			}
			if (run.Font.StrikeThrough)
			{
				run.Font.StrikeThrough = false;
			}
			if (run.Font.DoubleStrikeThrough)
			{
				run.Font.DoubleStrikeThrough = false;
			}
			run.Accept(nodeVisitor);
		}
		if (IsGroupBoundary(paragraph, format, next, nextFormat))
		{
			clone.AcceptEnd(nodeVisitor);
		}
	}

	/// <summary>
	/// Returns whether the group start is a list paragraph and always clears fieldStartParagraph.
	/// EndParagraph is skipped when skipParagraphEnd was set, and also for a list paragraph while
	/// paragraphExporter.IsInsideListItem is false.
	/// </summary>
	private bool EndParagraphContent(Paragraph paragraph, ParagraphFormat3 format)
	{
		Paragraph groupStart = fieldStartParagraph;
		if (groupStart == null)
		{
			groupStart = GetGroupStart(paragraph, format);
		}
		bool result = ParagraphListInfo.evtl(groupStart).evto();
		fieldStartParagraph = null;
		if (skipParagraphEnd)
		{
			skipParagraphEnd = false;
		}
		else
		{
			if (result && !paragraphExporter.IsInsideListItem())
			{
				return result;
			}
			paragraphFormatWriter.EndParagraph();
		}
		return result;
	}

	/// <summary>
	/// Only a Block flag from the bookmark writer triggers the extra aozg call.
	/// </summary>
	private void CloseBlockIfNeeded()
	{
		if (bookmarkWriter.ahhy() == ParagraphFlags.Block)
		{
			paragraphExporter.aozg();
		}
	}

	/// <summary>
	/// Closes the frame wrapper when the next paragraph is not in the same frame. Frames with no
	/// wrapping or top-and-bottom wrapping also get a following empty block with a fixed attribute,
	/// written after the wrapper closes.
	/// </summary>
	private void WriteFrameEnd(Paragraph paragraph, ParagraphFormat3 format, Paragraph next, ParagraphFormat3 nextFormat)
	{
		if (CharClass.camk(paragraph, format) && !ShareFrame(paragraph, format, next, nextFormat))
		{
			paragraphExporter.aozg();
			writer.ciyr(StringTable.cgza(1247037694));
			if (format.cgjc() == WrapType.None || format.cgjc() == WrapType.TopBottom)
			{
				writer.ciyq(StringTable.cgza(1247258081), AttrKind.Block);
				PropertyBag7 attributes = new PropertyBag7();
				attributes.fbpi(StringTable.cgza(1247252494), StringTable.cgza(1247183712));
				writer.ciyq(attributes.fbpk());
				writer.ciyr(StringTable.cgza(1247258081));
			}
		}
	}

	/// <summary>
	/// The order matters: the font saver must exist before CreateWriters hands it to TextShaper2;
	/// page and body rules go into the CSS writer before any content; savingNotifier is passed into
	/// NodeVisitor by CreateWriters; and OpenPartStream needs the currentPart that CreateWriters
	/// sets.
	/// </summary>
	private void BeginExport()
	{
		colorStack = new ColorStack();
		cssWriter = new CssWriter(document, saveOptions, colorStack);
		if (saveOptions.ExportFontResources)
		{
			fontSaver = CreateFontSaver();
			fontSaver.dcqy();
		}
		if (document.fdcu())
		{
			document.fdcs();
		}
		AddPageRules();
		AddBodyRules();
		savingNotifier = new SavingNotifier(document, saveOptions, SavingStageType.Saving);
		CreateWriters();
		OpenPartStream();
	}

	/// <summary>
	/// Embedded fonts are added to the CSS before the stylesheet is saved, and the stylesheet is
	/// written before FlushPart serializes the writer. Exports that are not split notify the
	/// paragraph visitor once here with nulls; split ones notify per part in FlushPart.
	/// </summary>
	private void EndExport()
	{
		if (fontSaver != null)
		{
			EmbeddedFontInfo[] fonts = fontSaver.dcqz();
			cssWriter.crfc(fonts);
		}
		WriteStylesheet();
		FlushPart();
		if (splitIterator == null && paragraphVisitor != null)
		{
			paragraphVisitor.dfvw((string)null, (string)null);
		}
		savingNotifier.ciyl();
	}

	/// <summary>
	/// Fresh header/footer arrays mean inherited headers are never carried over between exports.
	/// Each helper is built after the helpers it takes as arguments, so reordering these
	/// constructors breaks the wiring.
	/// </summary>
	private void CreateWriters()
	{
		headerFootersByType = new HeaderFooter[HeaderFooterTypeCount];
		writtenHeaderFooters = new HeaderFooter[HeaderFooterTypeCount];
		warnings = new WarningCollector(document);
		colorStack = new ColorStack();
		metaWriter = new MetaWriter(document, saveOptions.ExportLanguageInformation, this);
		fontSpanWriter = new FontSpanWriter(document.LayoutOptions.RevisionOptions, this);
		stylesheetWriter = new CssStylesheetWriter(fileName, saveOptions, document, isPartialExport, outputSink, warnings, nameSequencer);
		cssClassTracker = new CssClassTracker(uniqueNames, saveOptions, this);
		fieldWriter = new FieldWriter(document, saveOptions.fibq(), saveOptions.RemoveJavaScriptFromLinks, this, cssClassTracker);
		textShaper = new TextShaper2(fontSaver);
		chartRenderer = new ChartRenderer2(this, fieldWriter, saveOptions.fibx(), CreateImageSaver(), outputSink, document.fcry(), textShaper, !saveOptions.ExportOriginalUrlForLinkedImages, saveOptions.PrettyFormat, saveOptions.Encoding, nameSequencer);
		styleExporter = new HtmlExporter3(document, cssWriter, this, saveOptions, colorStack, chartRenderer);
		paragraphFormatWriter = new ParagraphFormatWriter(document, this, saveOptions, paragraphVisitor, metaWriter, colorStack);
		fontWriter = new FontWriter(document, this, metaWriter, saveOptions);
		shapeWriter = new HtmlShapeWriter(this, styleExporter, fontSpanWriter, saveOptions, saveContext, warnings, nameSequencer);
		footnoteWriter = new FootnoteWriter2(this, fieldWriter, cssClassTracker, fontWriter, document.FootnoteOptions, document.EndnoteOptions, saveOptions.ExportRoundtripInformation);
		commentWriter = new CommentWriter(document, this, fieldWriter, cssClassTracker, saveContext);
		contentWriter = new ContentWriter5(fontWriter, this);
		qvg styleFlags = qvg.Basic;
		if (saveOptions.ExportLanguageInformation)
		{
			styleFlags |= qvg.Language;
		}
		cssStyleWriter = new CssStyleWriter(contentWriter, document.CompatibilityOptions, styleFlags, saveOptions.ReplaceBackslashWithYenSign);
		StateTracker stateTracker = new StateTracker(this, cssClassTracker);
		paragraphExporter = new HtmlParagraphExporter(document, saveOptions, metaWriter, this, paragraphFormatWriter, cssStyleWriter, fontSpanWriter, cssWriter, paragraphVisitor, stateTracker);
		borderWalker = new ParagraphBorderWalker(this, document.fdeu(), saveOptions.ExportRoundtripInformation, paragraphExporter);
		tableWriter = new HtmlTableWriter(document, this, metaWriter, saveOptions, borderWalker, isPartialExport, contentWriter);
		bookmarkWriter = new BookmarkWriter(this, paragraphExporter);
		if (saveOptions.CssStyleSheetType == CssStyleSheetType.Inline)
		{
			inlineStyleWriter = new InlineStyleWriter(this, saveOptions.ExportRoundtripInformation);
		}
		eey listWriter = new eey(document, saveOptions, cssStyleWriter, fieldWriter, this, fontWriter, cssClassTracker);
		// The first part is fetched now so that OpenPartStream has a part name and end node to
		// work with.
		if (saveOptions.DocumentSplitCriteria != DocumentSplitCriteria.None)
		{
			splitIterator = new SplitDocumentIterator(document, fileName, saveOptions, listWriter, saveOptions.CssStyleSheetType == CssStyleSheetType.Inline);
			currentPart = splitIterator.Next();
		}
		wej shapeExporter = new wej(this, chartRenderer, paragraphExporter);
		nodeVisitor = new NodeVisitor(document, paragraphExporter, this, listWriter, cssClassTracker, tableWriter, colorStack, shapeExporter, stateTracker, savingNotifier);
		// Runs last, after every helper exists; AddShape reads the result during traversal.
		CollectFloatingShapes();
	}

	private void WriteLeadingBreaks(Paragraph paragraph, ParagraphListInfo listInfo, ParagraphFormat3 format)
	{
		if (listInfo.evto() || (format.cghw() != 0 && saveOptions.DocumentSplitCriteria != DocumentSplitCriteria.PageBreak && saveOptions.DocumentSplitCriteria != DocumentSplitCriteria.ColumnBreak && !CharClass.caml(paragraph)))
		{
			if (tableWriter.dane())
			{
				return;
			}
			for (Node node = paragraph.fcvb(); node != null; node = node.fhgb())
			{
				if (!(node is Inline))
				{
					break;
				}
				string text = node.GetText();
				for (int i = 0; i < text.Length; i++)
				{
					char c = text[i];
					if (c != '\f' && c != '\u000e')
					{
						return;
					}
					WriteBreak(c == '\u000e');
				}
			}
		}
	}

	/// <summary>
	/// Without splitting, the caller's stream is wrapped. With splitting, the part-saving callback
	/// may rename the part and supply a stream, which is an error when an output sink is also set.
	/// Otherwise the first part goes to the caller's stream, later parts go to a memory stream when
	/// there is a sink, or to a new file beside fileName named after the part. Each call also
	/// starts a fresh HtmlWriter.
	/// </summary>
	private void OpenPartStream()
	{
		if (splitIterator == null)
		{
			partStream = new PartStream(outputStream, true);
		}
		else
		{
			PartStream stream = null;
			if (saveOptions.DocumentPartSavingCallback != null)
			{
				DocumentPartSavingArgs documentPartSavingArgs = new DocumentPartSavingArgs(document, currentPart.EndMarker);
				saveOptions.DocumentPartSavingCallback.DocumentPartSaving(documentPartSavingArgs);
				if (outputSink != null && documentPartSavingArgs.fhxh())
				{
					throw new InvalidOperationException(StringTable.cgza(1247800085));
				}
				currentPart.EndMarker = documentPartSavingArgs.DocumentPartFileName;
				if (documentPartSavingArgs.fhxh())
				{
					stream = documentPartSavingArgs.fhxi();
				}
			}
			if (stream == null)
			{
				// partStream is still null only before the first part is opened, so only that part
				// reuses outputStream.
				if (partStream == null && outputStream != null)
				{
					stream = new PartStream(outputStream, true);
				}
				else if (outputSink != null)
				{
					stream = new PartStream(new MemoryStream(), true);
				}
				else
				{
					// Creating a file for a part needs a non-empty fileName to take the directory
					// from.
					if (!StringHelper.dwlf(fileName))
					{
						throw new InvalidOperationException(StringTable.cgza(1247799904));
					}
					stream = new PartStream(File.Create(Path.Combine(Path.GetDirectoryName(fileName), currentPart.EndMarker)), false);
				}
			}
			partStream = stream;
		}
		writer = new HtmlWriter();
	}

	/// <summary>
	/// Runs the deferred actions, then the position pass (skipped when negative indents are
	/// allowed) and wka.etwd on the root node. Azw3 and Mobi stop there after storing the writer.
	/// Other formats serialize the tree into the part stream; split parts are also handed to the
	/// output sink as bytes, finished with atpd, and reported to the paragraph visitor.
	/// </summary>
	private void FlushPart()
	{
		while (deferredActions.Count != 0)
		{
			deferredActions.Dequeue().MergeSiblings();
		}
		if (!saveOptions.AllowNegativeIndent && writer.ciyu() != null)
		{
			HtmlPositionWriter.Save(writer.ciyu(), cssWriter.crfd(), saveOptions, document.WarningCallback);
		}
		if (writer.ciyu() != null)
		{
			wka.etwd(writer.ciyu());
		}
		if (saveContext.bxcx() == SaveFormat.Azw3 || saveContext.bxcx() == SaveFormat.Mobi)
		{
			PartWriters.Add(writer);
			if (splitIterator != null && paragraphVisitor != null)
			{
				paragraphVisitor.dfvw(currentPart.EndMarker, currentPart.aljx);
			}
			return;
		}
		Stream stream = partStream.atpc();
		if (writer.ciyu() != null)
		{
			IMarkupVisitor markupVisitor = new IMarkupVisitor(stream, saveOptions);
			writer.ciyu().ajta(markupVisitor);
			markupVisitor.dxxl();
		}
		if (splitIterator != null)
		{
			if (outputSink != null)
			{
				byte[] buffer = StreamHelper2.ReadAllBytes(partStream.atpc());
				ufw dataObject = new ufw(saveOptions.Encoding, saveOptions.fibv(), currentPart.EndMarker, buffer, 0, buffer.Length);
				outputSink.dkki(dataObject);
			}
			partStream.atpd();
			if (paragraphVisitor != null)
			{
				paragraphVisitor.dfvw(currentPart.EndMarker, currentPart.aljx);
			}
		}
	}

	/// <summary>
	/// An empty images folder or alias falls back to the resource folder or alias; empty strings
	/// mean the option is not set.
	/// </summary>
	private xtg CreateImageSaver()
	{
		string imagesFolder = ((saveOptions.ImagesFolder != string.Empty) ? saveOptions.ImagesFolder : saveOptions.ResourceFolder);
		string imagesFolderAlias = ((saveOptions.ImagesFolderAlias != string.Empty) ? saveOptions.ImagesFolderAlias : saveOptions.ResourceFolderAlias);
		return new xtg(fileName, outputSink, imagesFolder, imagesFolderAlias, StringTable.cgza(1247799692), UseResourceFolderForImages(), saveOptions.ImageSavingCallback);
	}

	private ChangeListener CreateFontSaver()
	{
		string fontsFolder = ((saveOptions.FontsFolder != string.Empty) ? saveOptions.FontsFolder : saveOptions.ResourceFolder);
		string fontsFolderAlias = ((saveOptions.FontsFolderAlias != string.Empty) ? saveOptions.FontsFolderAlias : saveOptions.ResourceFolderAlias);
		return new ChangeListener(fileName, outputSink, fontsFolder, fontsFolderAlias, StringTable.cgza(1247799421), UseCssFolderForFonts(), UseResourceFolderForFonts(), nameSequencer, document, saveOptions, new NonAsciiFileRenamer(StringTable.cgza(1247801194)));
	}

	/// <summary>
	/// True only when a resource folder or alias is set, neither a fonts folder nor a fonts alias
	/// is set, the stylesheet is external, and the stylesheet file name has no directory part. For
	/// example, ResourceFolder "res" with CssStyleSheetFileName "style.css" gives true, and
	/// "css\style.css" gives false.
	/// </summary>
	private bool UseCssFolderForFonts()
	{
		if ((saveOptions.ResourceFolder != string.Empty || saveOptions.ResourceFolderAlias != string.Empty) && saveOptions.FontsFolder == string.Empty && saveOptions.FontsFolderAlias == string.Empty && saveOptions.CssStyleSheetType == CssStyleSheetType.External)
		{
			return GetCssFolder() == string.Empty;
		}
		return false;
	}

	/// <summary>
	/// Fonts go to the resource folder only when one of the resource settings is set and both
	/// font-specific settings are empty; images follow the same rule below.
	/// </summary>
	private bool UseResourceFolderForFonts()
	{
		if ((saveOptions.ResourceFolder != string.Empty || saveOptions.ResourceFolderAlias != string.Empty) && saveOptions.FontsFolder == string.Empty)
		{
			return saveOptions.FontsFolderAlias == string.Empty;
		}
		return false;
	}

	private bool UseResourceFolderForImages()
	{
		if ((saveOptions.ResourceFolder != string.Empty || saveOptions.ResourceFolderAlias != string.Empty) && saveOptions.ImagesFolder == string.Empty)
		{
			return saveOptions.ImagesFolderAlias == string.Empty;
		}
		return false;
	}

	/// <summary>
	/// Returns the directory of the stylesheet file name, or an empty string when no stylesheet
	/// file name is set.
	/// </summary>
	private string GetCssFolder()
	{
		if (saveOptions.CssStyleSheetFileName != string.Empty)
		{
			return Path.GetDirectoryName(saveOptions.CssStyleSheetFileName);
		}
		return string.Empty;
	}

	/// <summary>
	/// With saveOptions.fibw() set, metaWriter.dnkx runs here before the head; otherwise
	/// WriteBodyStart calls it when language information is exported.
	/// </summary>
	private void WriteHtml()
	{
		writer.ciyq();
		if (saveOptions.fibw())
		{
			metaWriter.dnkx();
		}
		WriteHead();
		if (document.Frameset != null)
		{
			WriteFrameset();
		}
		else
		{
			WriteBody();
		}
	}

	/// <summary>
	/// Writes the head: an http-equiv meta for Html4, Xhtml and Epub3 or a charset meta for Html5,
	/// then subject and keywords when non-empty, the generator name when enabled, and the title,
	/// which is always written even when empty. Document properties are embedded as XML when
	/// enabled, and a fixed custom property is copied out when present. WriteSection and
	/// StartNewPart call this again for each new part.
	/// </summary>
	private void WriteHead()
	{
		writer.ciyq(StringTable.cgza(1247148166));
		switch (saveOptions.fibz())
		{
		case cyn.Html4:
		case cyn.Xhtml:
		case cyn.Epub3:
			WriteHttpEquivMeta();
			break;
		case cyn.Html5:
			WriteCharsetMeta();
			break;
		}
		WriteMeta(StringTable.cgza(1247179057), document.BuiltInDocumentProperties.Subject);
		WriteMeta(StringTable.cgza(1246936194), document.BuiltInDocumentProperties.Keywords);
		if (saveOptions.ExportGeneratorName)
		{
			WriteMeta(StringTable.cgza(1247103911), StringTable.cgza(1247641068));
		}
		writer.ciyq(StringTable.cgza(1247037779));
		writer.ciyt(document.BuiltInDocumentProperties.Title);
		writer.ciyr(StringTable.cgza(1247037779));
		// An empty title only produces a hint warning when fibw() is set; the title element is
		// still written.
		if (saveOptions.fibw() && document.BuiltInDocumentProperties.Title == string.Empty)
		{
			warnings.enkg(WarningType.Hint, StringTable.cgza(1247801179));
		}
		if (saveOptions.ExportDocumentProperties)
		{
			MemoryStream stream = new MemoryStream();
			XmlDocumentWriter xmlWriter = new XmlDocumentWriter(stream, saveOptions.PrettyFormat);
			DocumentInfoExporter.WriteDocumentProperties(document, xmlWriter, true);
			xmlWriter.Flush();
			// Rewound so that the reader gets the XML that was just written instead of reading
			// from the end of the stream.
			stream.Position = 0L;
			string text = new StreamReader(stream).ReadToEnd();
			writer.ciyu(StringTable.cgza(1247801075));
			writer.ciyq(StringTable.cgza(1247034026));
			writer.ciyq(text, true);
			writer.ciyr(StringTable.cgza(1247034026));
			writer.ciys();
		}
		DocumentProperty documentProperty = document.CustomDocumentProperties[StringTable.cgza(1247677862)];
		if (documentProperty != null)
		{
			writer.ciyq(StringTable.cgza(1247257040), AttrKind.Block);
			writer.ciyr(StringTable.cgza(1247108533), documentProperty.ToString());
			writer.ciyr(StringTable.cgza(1247257040));
		}
		writer.ciyr(StringTable.cgza(1247148166));
	}

	private void WriteHttpEquivMeta()
	{
		writer.ciyq(StringTable.cgza(1247103993), AttrKind.Block);
		writer.ciyr(StringTable.cgza(1247103990), StringTable.cgza(1247103973));
		// Uses fibv() when StringHelper.dwlf accepts it and a fixed default otherwise, formatted
		// together with the encoding's WebName.
		string value = (StringHelper.dwlf(saveOptions.fibv()) ? saveOptions.fibv() : StringTable.cgza(1247036448));
		writer.ciyr(StringTable.cgza(1247103946), string.Format(StringTable.cgza(1247801059), value, saveOptions.Encoding.WebName));
		writer.ciyr(StringTable.cgza(1247103993));
		writer.ciyq(StringTable.cgza(1247103993), AttrKind.Block);
		writer.ciyr(StringTable.cgza(1247103990), StringTable.cgza(1247801044));
		writer.ciyr(StringTable.cgza(1247103946), StringTable.cgza(1247103875));
		writer.ciyr(StringTable.cgza(1247103993));
	}

	private void WriteCharsetMeta()
	{
		writer.ciyq(StringTable.cgza(1247103993), AttrKind.Block);
		writer.ciyr(StringTable.cgza(1247592992), saveOptions.Encoding.WebName);
		writer.ciyr(StringTable.cgza(1247103993));
	}

	/// <summary>
	/// Nothing is written when StringHelper.dwlf rejects the content, so empty subject or keywords
	/// leave no tag.
	/// </summary>
	private void WriteMeta(string name, string content)
	{
		if (StringHelper.dwlf(content))
		{
			writer.ciyq(StringTable.cgza(1247103993), AttrKind.Block);
			writer.ciyr(StringTable.cgza(1247144043), name);
			writer.ciyr(StringTable.cgza(1247103946), content);
			writer.ciyr(StringTable.cgza(1247103993));
		}
	}

	/// <summary>
	/// Adds the page orientation rule only when fibq() is set and the orientation kind is nonzero.
	/// A 100 value is added for a displayed, filled picture background. cssWriter.crfc() is called
	/// only for stylesheets that are not inline.
	/// </summary>
	private void AddBodyRules()
	{
		if (saveOptions.fibq())
		{
			LengthValue2 orientation = BorderHelper2.ToOrientationKind(document.FirstSection.PageSetup.fhkp());
			if (orientation != 0)
			{
				PropertyBag7 style = new PropertyBag7();
				style.fbpi(StringTable.cgza(1247801011), BorderHelper2.ToOrientationName(orientation));
				CssRuleEntry rule = new CssRuleEntry(ClassSelectorFactory.axsw(StringTable.cgza(1247036432)), style);
				cssWriter.crfc(rule);
			}
		}
		if (document.ViewOptions.DisplayBackgroundShape && document.BackgroundShape != null && document.BackgroundShape.Filled && document.BackgroundShape.fevh().bkzv() == ToneKind.Picture)
		{
			PropertyBag7 backgroundStyle = new PropertyBag7();
			backgroundStyle.fbpj(StringTable.cgza(1247139313), 100.0);
			CssRuleEntry backgroundRule = new CssRuleEntry(ClassSelectorFactory.axsw(StringTable.cgza(1247036432)), backgroundStyle);
			cssWriter.crfc(backgroundRule);
		}
		if (saveOptions.CssStyleSheetType != CssStyleSheetType.Inline)
		{
			cssWriter.crfc();
		}
	}

	/// <summary>
	/// Builds one page rule and one block rule per section, with names numbered from 1 and
	/// formatted in the current culture, so the first section (index 0) gets the suffix "1".
	/// Round-trip information adds numbering and header/footer distances to the page rule, and the
	/// margins are given in points.
	/// </summary>
	private void AddPageRules()
	{
		if (!saveOptions.ExportPageSetup && !saveOptions.ExportPageMargins)
		{
			return;
		}
		for (int i = 0; i < document.Sections.Count; i++)
		{
			PropertyBag7 style = new PropertyBag7();
			string text = cssWriter.crfc(StringTable.cgza(1247800986) + FormatHelper.FormatIntCurrent(i + 1));
			PageSetup pageSetup = document.Sections[i].PageSetup;
			if (saveOptions.ExportPageSetup)
			{
				PropertyBag7 pageStyle = new PropertyBag7();
				BorderHelper2.WritePageSetup(pageSetup, pageStyle);
				if (saveOptions.ExportRoundtripInformation)
				{
					WritePageNumbering(pageSetup, pageStyle);
					WriteHeaderFooterDistances(pageSetup, pageStyle);
				}
				cssWriter.crfc(new ConfigEntry(new hyo(new string[] { text }), pageStyle.fbpk()));
				style.fbpi(StringTable.cgza(1247259847), text);
			}
			if (saveOptions.ExportPageMargins)
			{
				style.fbpi(StringTable.cgza(1247615929), pageSetup.TopMargin, LengthUnit.Point);
				style.fbpi(StringTable.cgza(1247618061), pageSetup.LeftMargin, LengthUnit.Point);
				style.fbpi(StringTable.cgza(1247615968), pageSetup.RightMargin, LengthUnit.Point);
				style.fbpi(StringTable.cgza(1247615912), pageSetup.BottomMargin, LengthUnit.Point);
			}
			cssWriter.crfc(new CssRuleEntry(ClassSelectorFactory.axsw(StringTable.cgza(1247037694)).dbcz(text), style));
		}
	}

	/// <summary>
	/// With fibw() set, the frameset is written through ixn inside a body element, with CSS rules
	/// that give html, body and the row and column classes their 100 values and zero box values.
	/// Otherwise FramesetWriter2 writes it.
	/// </summary>
	private void WriteFrameset()
	{
		IFrameSourceResolver frameSources = new IFrameSourceResolver(fileName, outputSink);
		if (saveOptions.fibw())
		{
			writer.ciyq(StringTable.cgza(1247037775));
			PropertyBag7 htmlStyle = new PropertyBag7();
			htmlStyle.fbpj(StringTable.cgza(1247139313), 100.0);
			CssRuleEntry htmlRule = new CssRuleEntry(ClassSelectorFactory.axsw(StringTable.cgza(1247036432)), htmlStyle);
			cssWriter.crfc(htmlRule);
			PropertyBag7 bodyStyle = new PropertyBag7();
			bodyStyle.fbpj(StringTable.cgza(1247139313), 100.0);
			bodyStyle.fbpi(0.0, 0.0, 0.0, 0.0);
			CssRuleEntry bodyRule = new CssRuleEntry(ClassSelectorFactory.axsw(StringTable.cgza(1247037775)), bodyStyle);
			cssWriter.crfc(bodyRule);
			string rowsClass = cssWriter.crfc(StringTable.cgza(1247800971));
			string colsClass = cssWriter.crfc(StringTable.cgza(1247800957));
			PropertyBag7 frameStyle = new PropertyBag7();
			frameStyle.fbpj(StringTable.cgza(1247139337), 100.0);
			frameStyle.fbpj(StringTable.cgza(1247139313), 100.0);
			CssRuleEntry rowsRule = new CssRuleEntry(ClassSelectorFactory.axsx(rowsClass), frameStyle);
			CssRuleEntry colsRule = new CssRuleEntry(ClassSelectorFactory.axsx(colsClass), frameStyle);
			cssWriter.crfc(rowsRule);
			cssWriter.crfc(colsRule);
			ixn framesWriter = new ixn(writer, frameSources, warnings, rowsClass, colsClass);
			framesWriter.Export(document);
			writer.ciyr(StringTable.cgza(1247037775));
		}
		else
		{
			new FramesetWriter2(writer, frameSources).WriteDocument(document);
		}
	}

	/// <summary>
	/// Every top-level child is cast to Section, so a different child type throws
	/// InvalidCastException.
	/// </summary>
	private void WriteBody()
	{
		WriteBodyStart();
		for (Node node = document.FirstChild; node != null; node = node.NextSibling)
		{
			WriteSection((Section)node);
		}
		WriteBodyEnd();
	}

	private void WriteBodyStart()
	{
		writer.ciyq(StringTable.cgza(1247037775));
		if (!saveOptions.fibw() && saveOptions.ExportLanguageInformation)
		{
			metaWriter.dnkx();
		}
		WriteBackground();
	}

	/// <summary>
	/// Frames, footnotes and comments collected for the part are written at the end of each part's
	/// body, before the body closes.
	/// </summary>
	private void WriteBodyEnd()
	{
		borderWalker.FlushAllFrames();
		footnoteWriter.cltk();
		commentWriter.WriteComments(saveOptions.ExportRoundtripInformation);
		writer.ciyr();
	}

	private void WriteStylesheet()
	{
		stylesheetWriter.Save(cssWriter, writer);
	}

	private void WriteBackground()
	{
		styleExporter.WriteBackgroundStyle();
		Shape backgroundShape = document.BackgroundShape;
		if (backgroundShape != null && backgroundShape.Filled)
		{
			Shading shading = new Shading();
			shading.firb(backgroundShape.fevh().ajsn());
			colorStack.ecjs(shading);
		}
	}

	/// <summary>
	/// When this section is the end node of the current part, the open part is finished and the
	/// next is opened before the section starts. startsPart then suppresses the separator block.
	/// When nodeVisitor.fdif() is true, no section wrapper or header/footer is written, but the
	/// body is still visited.
	/// </summary>
	private void WriteSection(Section section)
	{
		bool startsPart = false;
		if (splitIterator != null && currentPart.EndNode == section)
		{
			paragraphExporter.aozg();
			WriteBodyEnd();
			WriteStylesheet();
			FlushPart();
			currentPart = splitIterator.Next();
			startsPart = currentPart != null;
			OpenPartStream();
			writer.ciyq();
			WriteHead();
			WriteBodyStart();
		}
		if (!nodeVisitor.fdif())
		{
			// The separator is written unless this section starts a part, section.fhgd() is true,
			// or fibq() is set.
			if (!startsPart && !section.fhgd() && !saveOptions.fibq())
			{
				writer.ciyq(StringTable.cgza(1247258081), AttrKind.Block);
				PropertyBag7 style = new PropertyBag7();
				BorderHelper2.WriteSectionStart(section.PageSetup.SectionStart, style);
				styleExporter.bynx(style);
				writer.ciyr(StringTable.cgza(1247258081));
			}
			WriteSectionStart(section);
		}
		WriteStory(section.Body);
		if (!nodeVisitor.fdif())
		{
			WriteSectionEnd(section);
		}
	}

	private void WriteSectionStart(Section section)
	{
		writer.ciyq(StringTable.cgza(1247037694));
		writer.ciyt().ejhh(z.Section);
		styleExporter.WriteSection(section);
		metaWriter.dnkx(section);
		WriteHeaderFooter(section, true);
	}

	private void WriteSectionEnd(Section section)
	{
		WriteHeaderFooter(section, false);
		writer.ciyr(StringTable.cgza(1247037694));
	}

	private void WriteStory(Body body)
	{
		if (body != null)
		{
			AcceptNode(body);
		}
	}

	/// <summary>
	/// PerSection uses the primary header or footer. FirstSectionHeaderLastSectionFooter uses the
	/// primary one too, but keeps the header only when fhgd() holds and the footer only when fhgc()
	/// holds. FirstPageHeaderFooterPerSection uses the first-page ones. Any other mode writes
	/// nothing. Linked or missing ones are inherited through GetHeaderFooter, and
	/// headerFooterFilter may still veto the result.
	/// </summary>
	private void WriteHeaderFooter(Section section, bool isHeader)
	{
		HeaderFooter headerFooter = null;
		switch (saveOptions.ExportHeadersFootersMode)
		{
		case ExportHeadersFootersMode.PerSection:
		{
			HeaderFooterType primaryType = (isHeader ? HeaderFooterType.HeaderPrimary : HeaderFooterType.FooterPrimary);
			headerFooter = GetHeaderFooter(section, primaryType);
			break;
		}
		case ExportHeadersFootersMode.FirstSectionHeaderLastSectionFooter:
		{
			HeaderFooterType edgeType = (isHeader ? HeaderFooterType.HeaderPrimary : HeaderFooterType.FooterPrimary);
			headerFooter = GetHeaderFooter(section, edgeType);
			if ((edgeType == HeaderFooterType.HeaderPrimary && !section.fhgd()) || (edgeType == HeaderFooterType.FooterPrimary && !section.fhgc()))
			{
				headerFooter = null;
			}
			break;
		}
		case ExportHeadersFootersMode.FirstPageHeaderFooterPerSection:
		{
			HeaderFooterType firstType = (isHeader ? HeaderFooterType.HeaderFirst : HeaderFooterType.FooterFirst);
			headerFooter = GetHeaderFooter(section, firstType);
			break;
		}
		}
		if (headerFooter != null)
		{
			if (headerFooterFilter == null)
			{
				headerFooterFilter = new HeaderFooterFilter(document.fdcv().yfv());
			}
			if (!headerFooterFilter.ezxu(section, headerFooter.HeaderFooterType))
			{
				headerFooter = null;
			}
		}
		if (headerFooter == null)
		{
			return;
		}
		// Every type the three modes can produce has a label here, so a header or footer that
		// reaches this point always gets a wrapper.
		string text = string.Empty;
		switch (headerFooter.HeaderFooterType)
		{
		case HeaderFooterType.HeaderPrimary:
			text = StringTable.cgza(1247803696);
			break;
		case HeaderFooterType.HeaderFirst:
			text = StringTable.cgza(1247803675);
			break;
		case HeaderFooterType.FooterPrimary:
			text = StringTable.cgza(1247803656);
			break;
		case HeaderFooterType.FooterFirst:
			text = StringTable.cgza(1247803635);
			break;
		}
		if (StringHelper.dwlf(text))
		{
			writer.ciyq(StringTable.cgza(1247037694));
			writer.ciyt().ejhh(z.HeaderFooter);
			HeaderFooter ownHeaderFooter = section.HeadersFooters[headerFooter.HeaderFooterType];
			// When the section has no own header or footer of this type, or its own is linked, and
			// the inherited one is the one written last time, the label is replaced with a fixed
			// repeat marker.
			if ((ownHeaderFooter == null || ownHeaderFooter.IsLinkedToPrevious) && headerFooter == writtenHeaderFooters[(int)headerFooter.HeaderFooterType])
			{
				text = StringTable.cgza(1247674623);
			}
			PropertyBag7 attributes = new PropertyBag7();
			if (saveOptions.ExportRoundtripInformation)
			{
				attributes.fbpi(StringTable.cgza(1247803753), text);
				if (section.PageSetup.DifferentFirstPageHeaderFooter)
				{
					attributes.fbpi(StringTable.cgza(1247674538), StringTable.cgza(1247031850));
				}
			}
			attributes.fbpi(StringTable.cgza(1247252494), StringTable.cgza(1247183712));
			styleExporter.bynx(attributes);
		}
		AcceptNode(headerFooter);
		// Recorded after writing, so the next section can detect that it is repeating this one.
		writtenHeaderFooters[(int)headerFooter.HeaderFooterType] = headerFooter;
		if (StringHelper.dwlf(text))
		{
			writer.ciyr(StringTable.cgza(1247037694));
		}
	}

	/// <summary>
	/// A section's own unlinked header or footer replaces the remembered one for its type; a
	/// missing or linked one returns the remembered one, which is null when no earlier section had
	/// one.
	/// </summary>
	private HeaderFooter GetHeaderFooter(Section section, HeaderFooterType type)
	{
		HeaderFooter headerFooter = section.HeadersFooters[type];
		if (headerFooter != null && !headerFooter.IsLinkedToPrevious)
		{
			headerFootersByType[(int)type] = headerFooter;
		}
		else
		{
			headerFooter = headerFootersByType[(int)type];
		}
		return headerFooter;
	}

	/// <summary>
	/// Every visit through here is followed by aozg, so whatever the visit leaves open is handled
	/// once it returns.
	/// </summary>
	private void AcceptNode(Node node)
	{
		node.Accept(nodeVisitor);
		paragraphExporter.aozg();
	}

	/// <summary>
	/// Calls contentWriter.ecbi and paragraphExporter.aozg first, so the break block is written
	/// after the content before it is handled.
	/// </summary>
	private void WriteBreak(bool isColumnBreak)
	{
		contentWriter.ecbi();
		paragraphExporter.aozg();
		writer.ciyq(StringTable.cgza(1247258081), AttrKind.Block);
		PropertyBag7 style = new PropertyBag7();
		if (isColumnBreak)
		{
			style.fbpi(StringTable.cgza(1247608915), StringTable.cgza(1247103347));
			style.fbpi(StringTable.cgza(1247252494), StringTable.cgza(1247183712));
		}
		else
		{
			style.fbpi(StringTable.cgza(1247612251), StringTable.cgza(1247103347));
			style.fbpi(StringTable.cgza(1247252494), StringTable.cgza(1247183712));
		}
		styleExporter.bynx(style);
		writer.ciyr(StringTable.cgza(1247258081));
	}

	/// <summary>
	/// Only the paragraph that is the current part's end node starts a new part, and only while
	/// splitting.
	/// </summary>
	private bool StartsNewPart(Paragraph paragraph)
	{
		if (splitIterator != null)
		{
			return currentPart.EndNode == paragraph;
		}
		return false;
	}

	/// <summary>
	/// Finishes the part in a strict order: close the open paragraph and bookmarks, close any open
	/// content controls while remembering them, end the section and body, write the stylesheet and
	/// flush. It then opens the next part with a head, body and section start, reopens the same
	/// content controls, and restores this paragraph's bookmarks.
	/// </summary>
	private void StartNewPart(Paragraph paragraph)
	{
		paragraphExporter.aozg();
		bookmarkWriter.ahhx();
		Stack<StructuredDocumentTag> openTags = CloseOpenTags();
		WriteSectionEnd(paragraph.ParentSection);
		WriteBodyEnd();
		WriteStylesheet();
		FlushPart();
		currentPart = splitIterator.Next();
		OpenPartStream();
		writer.ciyq();
		WriteHead();
		WriteBodyStart();
		WriteSectionStart(paragraph.ParentSection);
		ReopenTags(openTags);
		bookmarkWriter.ahhx(paragraph, saveOptions.ExportRoundtripInformation);
	}

	/// <summary>
	/// Paragraphs are grouped only with an inline stylesheet; for other stylesheet types every
	/// paragraph is its own group. A missing neighbor, the start of a new part, a paragraph that
	/// IsBookmarksOnly accepts, or CharClass.camk on the pair also ends a group.
	/// </summary>
	private bool IsGroupBoundary(Paragraph paragraph, ParagraphFormat3 format, Paragraph next, ParagraphFormat3 nextFormat)
	{
		if (paragraph == null || next == null)
		{
			return true;
		}
		if (saveOptions.CssStyleSheetType != CssStyleSheetType.Inline || StartsNewPart(next) || IsBookmarksOnly(paragraph) || IsBookmarksOnly(next) || CharClass.camk(paragraph, format, next, nextFormat))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Walks back through fhfw while no boundary separates the paragraphs, then walks forward past
	/// childless paragraphs inside the group. For an empty paragraph A grouped with a text
	/// paragraph B, the result is B, so A's start visit returns Continue and B does the start work.
	/// </summary>
	private Paragraph GetGroupStart(Paragraph paragraph, ParagraphFormat3 format)
	{
		Paragraph current = paragraph;
		ParagraphFormat3 currentFormat = format;
		for (Paragraph previous = current.fhfw() as Paragraph; !IsGroupBoundary(previous, CharClass.camq(previous), current, currentFormat); current = previous, currentFormat = CharClass.camq(current), previous = current.fhfw() as Paragraph)
		{
		}
		Paragraph next = current.fhgb() as Paragraph;
		ParagraphFormat3 nextFormat = CharClass.camq(next);
		while (!IsGroupBoundary(current, currentFormat, next, nextFormat) && !current.HasChildNodes)
		{
			current = next;
			currentFormat = nextFormat;
			next = current.fhgb() as Paragraph;
			nextFormat = CharClass.camq(next);
		}
		return current;
	}

	/// <summary>
	/// Walks forward through fhgb to the last paragraph before a boundary; a paragraph that is its
	/// own group returns itself.
	/// </summary>
	private Paragraph GetGroupEnd(Paragraph paragraph, ParagraphFormat3 format)
	{
		Paragraph current = paragraph;
		ParagraphFormat3 currentFormat = format;
		Paragraph next = paragraph.fhgb() as Paragraph;
		for (ParagraphFormat3 nextFormat = CharClass.camq(next); !IsGroupBoundary(current, currentFormat, next, nextFormat); current = next, currentFormat = nextFormat, next = current.fhgb() as Paragraph, nextFormat = CharClass.camq(next))
		{
		}
		return current;
	}

	/// <summary>
	/// Deep search, so shapes nested inside group shapes are collected alongside their groups when
	/// their WrapType is None.
	/// </summary>
	private void CollectFloatingShapes()
	{
		List<ShapeBase> list = new List<ShapeBase>();
		foreach (ShapeBase shape in document.GetChildNodes(NodeType.Shape, isDeep: true))
		{
			if (shape.WrapType == WrapType.None)
			{
				list.Add(shape);
			}
		}
		foreach (ShapeBase groupShape in document.GetChildNodes(NodeType.GroupShape, isDeep: true))
		{
			if (groupShape.WrapType == WrapType.None)
			{
				list.Add(groupShape);
			}
		}
		if (list.Count != 0)
		{
			shapeLayouts = ShapeLayout.CreateFor(document, list);
		}
		else
		{
			shapeLayouts = null;
		}
	}

	/// <summary>
	/// Closes the frame wrapper with the same test as WriteFrameEnd, but without the aozg call or
	/// the trailing block that WriteFrameEnd adds.
	/// </summary>
	private void EndSpacerParagraph(Paragraph paragraph, ParagraphFormat3 format, Paragraph next, ParagraphFormat3 nextFormat)
	{
		bookmarkWriter.ahhx(paragraph);
		borderWalker.ExitParagraph(paragraph);
		if (CharClass.camk(paragraph, format) && !ShareFrame(paragraph, format, next, nextFormat))
		{
			writer.ciyr(StringTable.cgza(1247037694));
		}
	}

	/// <summary>
	/// VisitStructuredDocumentTagEnd pops each scope, so the loop ends when tagScopes is empty.
	/// Pushing from innermost to outermost leaves the outermost tag on top, so ReopenTags restarts
	/// them in their original nesting order.
	/// </summary>
	private Stack<StructuredDocumentTag> CloseOpenTags()
	{
		Stack<StructuredDocumentTag> stack = new Stack<StructuredDocumentTag>();
		while (tagScopes.Count > 0)
		{
			StructuredDocumentTag structuredDocumentTag = tagScopes.Peek().GetTag();
			stack.Push(structuredDocumentTag);
			VisitStructuredDocumentTagEnd(structuredDocumentTag);
		}
		return stack;
	}

	private void ReopenTags(Stack<StructuredDocumentTag> tags)
	{
		while (tags.Count > 0)
		{
			VisitStructuredDocumentTagStart(tags.Pop());
		}
	}

	/// <summary>
	/// When fcuw() is false, the result is false for an end-of-cell paragraph whose fhfz() is a
	/// Table, fisw() for a paragraph ending a non-final section, and true otherwise. When fcuw() is
	/// true, the result is true only if the paragraph holds only inline shapes, ends with a line
	/// break, or holds only field ends.
	/// </summary>
	private static bool NeedsParagraphBreakFont(Paragraph paragraph)
	{
		if (!paragraph.fcuw())
		{
			if (paragraph.IsEndOfCell && paragraph.fhfz() is Table)
			{
				return false;
			}
			if (paragraph.IsEndOfSection && !paragraph.IsEndOfDocument)
			{
				return paragraph.ParentStory.fisw();
			}
			return true;
		}
		return HasOnlyInlineShapes(paragraph) || EndsWithLineBreak(paragraph) || HasOnlyFieldEnds(paragraph);
	}

	/// <summary>
	/// Bookmarks are ignored and any other non-shape child gives false. A shape for which wej.esqq
	/// is true must also have WrapType None and pass wej.esqr. An empty or bookmarks-only paragraph
	/// gives false.
	/// </summary>
	private static bool HasOnlyInlineShapes(Paragraph paragraph)
	{
		bool result = false;
		for (Node node = paragraph.FirstChild; node != null; node = node.NextSibling)
		{
			if (node.NodeType == NodeType.BookmarkStart || node.NodeType == NodeType.BookmarkEnd)
			{
				continue;
			}
			if (!(node is ShapeBase))
			{
				return false;
			}
			ShapeBase shapeBase = (ShapeBase)node;
			if (wej.esqq(shapeBase))
			{
				if (shapeBase.WrapType != WrapType.None || !wej.esqr(shapeBase))
				{
					return false;
				}
			}
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Uses the run returned by fhmr and an ordinal comparison; a paragraph without that run gives
	/// false.
	/// </summary>
	private static bool EndsWithLineBreak(Paragraph paragraph)
	{
		Run run = paragraph.fhmr();
		if (run == null)
		{
			return false;
		}
		return run.Text.EndsWith(ControlChar.LineBreak, StringComparison.Ordinal);
	}

	/// <summary>
	/// False for an empty paragraph, and false as soon as any child is not a FieldEnd.
	/// </summary>
	private static bool HasOnlyFieldEnds(Paragraph paragraph)
	{
		bool result = false;
		for (Node node = paragraph.FirstChild; node != null; node = node.NextSibling)
		{
			if (node.NodeType != NodeType.FieldEnd)
			{
				return false;
			}
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Both paragraphs must exist, both must pass CharClass.camk, and their cgip() and cgir()
	/// values must be equal.
	/// </summary>
	private static bool ShareFrame(Paragraph paragraph, ParagraphFormat3 format, Paragraph other, ParagraphFormat3 otherFormat)
	{
		if (paragraph != null && other != null && CharClass.camk(paragraph, format) && CharClass.camk(other, otherFormat) && format.cgip() == otherFormat.cgip())
		{
			return format.cgir() == otherFormat.cgir();
		}
		return false;
	}

	/// <summary>
	/// Needs at least one run; every direct child must be a run whose text StringHelper.dwlh
	/// accepts, or a bookmark whose name CssClassTracker.afsk accepts. Any other child, such as a
	/// shape or field, gives false.
	/// </summary>
	private static bool IsWhitespaceOnly(Paragraph paragraph)
	{
		if (paragraph.Runs.Count == 0)
		{
			return false;
		}
		NodeCollection childNodes = paragraph.GetChildNodes(NodeType.Any, isDeep: false);
		for (int i = 0; i < childNodes.Count; i++)
		{
			Node node = childNodes[i];
			if ((node.NodeType != NodeType.Run || !StringHelper.dwlh(((Run)node).Text)) && ((node.NodeType != NodeType.BookmarkStart && node.NodeType != NodeType.BookmarkEnd) || !CssClassTracker.afsk(((INamed2)node)?.Name)))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// True when every child is a bookmark and at least one has a name that afsk rejects;
	/// IsHiddenBookmarksOnly below instead requires every name to pass afsk.
	/// </summary>
	private static bool IsBookmarksOnly(Paragraph paragraph)
	{
		bool result = false;
		for (Node node = paragraph.FirstChild; node != null; node = node.NextSibling)
		{
			if (node.NodeType != NodeType.BookmarkStart && node.NodeType != NodeType.BookmarkEnd)
			{
				return false;
			}
			if (!CssClassTracker.afsk(((INamed2)node)?.Name))
			{
				result = true;
			}
		}
		return result;
	}

	private static bool IsHiddenBookmarksOnly(Paragraph paragraph)
	{
		bool result = false;
		for (Node node = paragraph.FirstChild; node != null; node = node.NextSibling)
		{
			if (node.NodeType != NodeType.BookmarkStart && node.NodeType != NodeType.BookmarkEnd)
			{
				return false;
			}
			if (!CssClassTracker.afsk(((INamed2)node)?.Name))
			{
				return false;
			}
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Writes only values that differ from the defaults: a non-Arabic number style, a separator
	/// other than a hyphen, a positive chapter heading level, and a starting number only when
	/// numbering restarts.
	/// </summary>
	private static void WritePageNumbering(PageSetup pageSetup, PropertyBag7 style)
	{
		if (pageSetup.PageNumberStyle != NumberStyle.Arabic)
		{
			style.fbpi(StringTable.cgza(1247735458), EnumTextMaps.FormatNumberStyle(pageSetup.PageNumberStyle));
		}
		if (pageSetup.ChapterPageSeparator != ChapterPageSeparator.Hyphen)
		{
			style.fbpi(StringTable.cgza(1247735437), FootnoteRuleMapper.FormatChapterPageSeparator(pageSetup.ChapterPageSeparator, true));
		}
		if (pageSetup.HeadingLevelForChapter > 0)
		{
			style.fbpi(StringTable.cgza(1247735396), (double)pageSetup.HeadingLevelForChapter);
		}
		if (pageSetup.RestartPageNumbering)
		{
			style.fbpi(StringTable.cgza(1247735359), (double)pageSetup.PageStartingNumber);
		}
	}

	private static void WriteHeaderFooterDistances(PageSetup pageSetup, PropertyBag7 style)
	{
		style.fbpi(StringTable.cgza(1247735322), pageSetup.HeaderDistance, LengthUnit.Point);
		style.fbpi(StringTable.cgza(1247735296), pageSetup.FooterDistance, LengthUnit.Point);
	}

	/// <summary>
	/// A paragraph with a hidden paragraph mark still counts as visible unless IsBookmarksOnly
	/// accepts it, so hidden marks on paragraphs with text do not hide them here.
	/// </summary>
	private static bool IsVisibleParagraph(Paragraph paragraph)
	{
		if (paragraph.ParagraphBreakFont.Hidden)
		{
			return !IsBookmarksOnly(paragraph);
		}
		return true;
	}

	internal override bool SupportsNodeSkipping()
	{
		return false;
	}

	public bool IsAttached()
	{
		return nodeVisitor.azaw();
	}

	/// <summary>
	/// Immutable record of one content-control start: the tag, whether a wrapper was written, and
	/// whether that wrapper used the block tag string.
	/// </summary>
	private sealed class TagScope
	{
		private readonly StructuredDocumentTag tag;

		private readonly bool isExported;

		private readonly bool isBlock;

		internal TagScope(StructuredDocumentTag tag, bool isExported, bool isBlock)
		{
			this.tag = tag;
			this.isExported = isExported;
			this.isBlock = isBlock;
		}

		internal StructuredDocumentTag GetTag()
		{
			return tag;
		}

		internal bool IsExported()
		{
			return isExported;
		}

		internal bool IsBlock()
		{
			return isBlock;
		}
	}
}
