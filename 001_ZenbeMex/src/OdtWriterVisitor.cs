/*
 * Writes a document out as an OpenDocument package, either ODT or OTT, as the visitor that the
 * save pipeline drives through ISaveOptionsResolver.SaveHtml. SaveHtml resets per-save flags and
 * calls WritePackage. WritePackage builds the style indexes, the part lists and a set of helper
 * writers, each of which gets this visitor and reads or changes its state through the internal
 * accessors at the end of the class. It then prepares styles, writes the document parts, runs a
 * preflight check and walks the document. After that it post-processes, optionally encrypts and
 * signs, and saves the archive. Most Visit callbacks forward to a helper, and the current layout
 * mode decides which branches actually write output.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ZenbeMex;
using ZenbeMex.BuildingBlocks;
using ZenbeMex.DigitalSignatures;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;
using ZenbeMex.Markup;
using ZenbeMex.Math;
using ZenbeMex.Notes;
using ZenbeMex.Saving;
using ZenbeMex.Tables;

/// <summary>
/// Saves a Words document into OpenDocument format.
/// </summary>
internal sealed class OdtWriterVisitor : DocumentVisitor, ISaveOptionsResolver
{
	/// <summary>
	/// Created in WritePackage and only handed out through GetStringCache; this class never reads
	/// it itself.
	/// </summary>
	private IndexedList<string> stringCache;

	/// <summary>
	/// A new tracker is made for every SaveHtml call and reset again at each document start.
	/// </summary>
	private PageTracker pageTracker;

	/// <summary>
	/// Set by SetCurrentNode and cleared at every body start, so it never points into a previous
	/// section's body.
	/// </summary>
	private Node currentNode;

	private Paragraph currentParagraph;

	private Package package;

	private SaveContext saveContext;

	private Section currentSection;

	private AttributeWriter2 contentWriter;

	/// <summary>
	/// Drives IsFlowLayout, IsPaginated and IsTextLayoutMode. Full is flow and paginated, Content
	/// is flow and text, Pages is only paginated, Text is only text. Preflight and Styles match
	/// none of the three.
	/// </summary>
	private ExportFlags3 layoutMode;

	private int noteIndex;

	/// <summary>
	/// The nesting counters from here through drawingDepth are zeroed together by ResetCounters;
	/// helpers move them through the Get/Set pairs below.
	/// </summary>
	private int tableDepth;

	private int rowDepth;

	private int cellDepth;

	private int paragraphDepth;

	private int listDepth;

	private int frameDepth;

	private int shapeIndex;

	private int drawingDepth;

	private int documentCounter;

	/// <summary>
	/// These part lists and deferredNodes are recreated on every WritePackage call; diagnosticParts
	/// gets one header per top-level math object found during the preflight walk.
	/// </summary>
	private List<NodeHeader> pendingParts;

	private List<NodeHeader> settingsParts;

	private List<NodeHeader> diagnosticParts;

	private List<Node> deferredNodes;

	private bool firstPass;

	private bool sectionOpen;

	private bool bodyStartPage;

	private bool inFootnote;

	private bool inLink;

	private bool roundTrip;

	private bool fixedLayout;

	private bool subDocument;

	/// <summary>
	/// The three indexes are recreated per save; styleRegistry is where GetArrowStyleName registers
	/// arrow styles.
	/// </summary>
	private StyleIndex contentStyles;

	private StyleIndex styleRegistry;

	private StyleIndex masterStyles;

	private AttributeSource attributeSource;

	private DocumentWriter2 documentWriter;

	private FieldHtmlVisitor fieldVisitor;

	private ShapeExportVisitor shapeVisitor;

	private DocumentFinisher documentFinisher;

	private ColumnBalancer columnBalancer;

	private ParagraphListWriter paragraphListWriter;

	private GroupWriter groupWriter;

	private BookmarkHandler bookmarkHandler;

	private FootnoteHandler footnoteHandler;

	private HeaderFooterHandler2 headerFooterHandler;

	private CommentHandler commentHandler;

	private TableHandler tableHandler;

	private StyleInitializer3 styleInitializer;

	private bool pictureNote;

	private int nestingLevel;

	private bool warningEnabled;

	private bool inOfficeMath;

	private bool headingOpen;

	private bool spaceBefore;

	private bool spaceAfter;

	private bool fontEmbedded;

	/// <summary>
	/// Created once per instance; neither SaveHtml nor WritePackage clears it, so helpers must
	/// leave it balanced.
	/// </summary>
	private readonly Stack<string> elementStack = new Stack<string>();

	/// <summary>
	/// Not reset per save, so a value set through SetScaleFactor stays for the next save on the
	/// same instance.
	/// </summary>
	private double scaleFactor = 1.0;

	/// <summary>
	/// Replaces the shared content writer, so every later GetContentWriter call returns this one,
	/// and registers its source in the package. It needs package and saveContext to be set, which
	/// holds only once WritePackage has created the package.
	/// </summary>
	internal AttributeWriter2 CreateContentWriter(string path)
	{
		DocumentSource source = new DocumentSource(path);
		this.contentWriter = new AttributeWriter2(source, GetSaveOptions().PrettyFormat);
		this.package.GetEntries().AddEntry(source);
		return this.contentWriter;
	}

	/// <summary>
	/// Entry point for one save: the context must be stored first because GetSaveOptions,
	/// GetDocument and GetMimeType all read it. An unsupported save format throws from GetMimeType
	/// inside WritePackage, before anything is saved to the output stream.
	/// </summary>
	SaveOutputParameters ISaveOptionsResolver.SaveHtml(SaveContext context)
	{
		saveContext = context;
		firstPass = false;
		bodyStartPage = false;
		inFootnote = false;
		inLink = false;
		pageTracker = new PageTracker();
		this.WritePackage();
		return new SaveOutputParameters(this.GetMimeType());
	}

	/// <summary>
	/// Only Odt and Ott are accepted; any other format throws InvalidOperationException.
	/// </summary>
	private string GetMimeType()
	{
		if (saveContext.GetSaveFormat() == SaveFormat.Odt)
		{
			return StringTable2.Lookup(-2076894592);
		}
		if (saveContext.GetSaveFormat() == SaveFormat.Ott)
		{
			return StringTable2.Lookup(-2076894522);
		}
		throw new InvalidOperationException(StringTable2.Lookup(-2076591981));
	}

	/// <summary>
	/// Runs the whole save in a fixed order: build state and helpers, prepare styles, write
	/// document parts, preflight, walk, post-process, encrypt, archive, sign, save.
	/// </summary>
	private void WritePackage()
	{
		styleRegistry = new StyleIndex();
		contentStyles = new StyleIndex();
		masterStyles = new StyleIndex();
		pendingParts = new List<NodeHeader>();
		settingsParts = new List<NodeHeader>();
		diagnosticParts = new List<NodeHeader>();
		deferredNodes = new List<Node>();
		// These renlevextors all hold a reference back to this visitor and share its state
		// through the accessors below. Creating them in a different order is safe only while no
		// constructor reads state that a later one sets up.
		FlagStack flagStack = new FlagStack(this);
		FieldWriter fieldWriter = new FieldWriter(this);
		SectionColumnsWriter sectionColumnsWriter = new SectionColumnsWriter(this);
		ParagraphPropertyWriter paragraphPropertyWriter = new ParagraphPropertyWriter(this);
		ImageExporter imageExporter = new ImageExporter(this);
		bookmarkHandler = new BookmarkHandler(this);
		attributeSource = new AttributeSource(this);
		ImageContext imageContext = new ImageContext(this, attributeSource);
		documentWriter = new DocumentWriter2(this, attributeSource, imageContext, fieldWriter, flagStack, paragraphPropertyWriter, sectionColumnsWriter);
		paragraphListWriter = new ParagraphListWriter(this, attributeSource, documentWriter);
		groupWriter = new GroupWriter(this, attributeSource, documentWriter, imageContext, paragraphListWriter);
		fieldVisitor = new FieldHtmlVisitor(this, attributeSource, documentWriter, groupWriter, imageContext, flagStack);
		shapeVisitor = new ShapeExportVisitor(this, groupWriter, documentWriter, attributeSource, imageExporter);
		documentFinisher = new DocumentFinisher(this, imageContext);
		columnBalancer = new ColumnBalancer(this, documentWriter, attributeSource);
		footnoteHandler = new FootnoteHandler(this, attributeSource, documentWriter);
		headerFooterHandler = new HeaderFooterHandler2(this, imageContext);
		tableHandler = new TableHandler(this, attributeSource, documentWriter);
		commentHandler = new CommentHandler(this, attributeSource, imageContext, documentWriter, groupWriter);
		// The package is created after all helper constructors, so none of them may touch it or
		// call CreateContentWriter while being built.
		stringCache = new IndexedList<string>();
		package = new Package();
		// Built after documentWriter and documentFinisher because it takes both as arguments.
		styleInitializer = new StyleInitializer3(this, documentWriter, documentFinisher);
		styleInitializer.Prepare();
		// deferredNodes starts empty at this point, so this only drops nodes queued during Prepare
		// before the document parts are written.
		deferredNodes.Clear();
		OdtDocumentWriter odtDocumentWriter = new OdtDocumentWriter(this, documentWriter, imageContext, imageExporter, fieldWriter);
		odtDocumentWriter.WriteDocument();
		// Runs after OdtDocumentWriter, so the check sees the state that writer left behind.
		PreflightChecker preflightChecker = new PreflightChecker(this);
		preflightChecker.Check();
		// The document is walked in Preflight mode, so the IsPaginated and IsTextLayoutMode checks
		// are false for this walk. The other layout modes are set through SetLayoutMode by the
		// renlevexting writers.
		layoutMode = ExportFlags3.Preflight;
		// During this walk every Visit method below is called with the mode set to Preflight, so
		// output branches that depend on paginated or text modes stay silent here.
		GetDocument().Accept(this);
		PostProcessor postProcessor = new PostProcessor(this);
		postProcessor.Process();
		// Encryption runs after the walk and post-processing and before the archive and signature
		// steps, so it covers the entries added up to this point.
		if (StringHelper.IsValid(GetSaveOptions().Password))
		{
			this.EncryptParts();
		}
		ArchiveWriter2 archiveWriter = new ArchiveWriter2(this);
		string mimeType = this.GetMimeType();
		archiveWriter.WriteArchive(mimeType, GetSchemaVersion());
		// Signing needs options, signature details and a non-null signature. When FindEntry finds
		// no entry for the looked-up names, an entry holding the UTF-8 bytes of the mime type is
		// added under the first name before the signature is added.
		if (GetSaveOptions() != null && GetSaveOptions().DigitalSignatureDetails != null)
		{
			DigitalSignature signature = GetSaveOptions().DigitalSignatureDetails.CreateSignature();
			if (signature != null)
			{
				if (package.FindEntry(new string[] { StringTable2.Lookup(-2076591952), StringTable2.Lookup(-2076354841) }) == null)
				{
					MemoryStream cs = new MemoryStream(Encoding.UTF8.GetBytes(mimeType));
					package.GetEntries().AddEntry(new DocumentSource(StringTable2.Lookup(-2076591952), cs));
				}
				DigitalSignatureWriter signatureWriter = new DigitalSignatureWriter(package);
				signatureWriter.AddSignature(signature);
			}
		}
		package.SaveTo(saveContext.outputStream, mimeType);
	}

	/// <summary>
	/// Zeroes the nesting counters and the attribute ids; noteIndex, shapeIndex and documentCounter
	/// are left as they are.
	/// </summary>
	internal void ResetCounters()
	{
		nestingLevel = 0;
		rowDepth = 0;
		cellDepth = 0;
		paragraphDepth = 0;
		tableDepth = 0;
		listDepth = 0;
		frameDepth = 0;
		drawingDepth = 0;
		attributeSource.ResetIds();
	}

	/// <summary>
	/// Picks one of two version strings depending on the IsStrictSchema11 option.
	/// </summary>
	internal string GetSchemaVersion()
	{
		if (!GetSaveOptions().IsStrictSchema11)
		{
			return StringTable2.Lookup(-2076591968);
		}
		return StringTable2.Lookup(-2076717197);
	}

	/// <summary>
	/// WarnUnsupportedFeatures only reports in paginated modes, so during the Preflight walk of
	/// WritePackage it raises nothing.
	/// </summary>
	public override VisitorAction VisitDocumentStart(Document document)
	{
		documentCounter = 0;
		this.WarnUnsupportedFeatures(document);
		pageTracker.Reset();
		return styleInitializer.VisitDocument();
	}

	public override VisitorAction VisitDocumentEnd(Document document)
	{
		return documentFinisher.Finish();
	}

	public override VisitorAction VisitBodyStart(Body body)
	{
		// True only when the section starts with NewPage, EvenPage or OddPage; Continuous and
		// other starts give false.
		bodyStartPage = IsPageBreakStart(body.ParentSection.PageSetup.SectionStart);
		currentNode = null;
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitBodyEnd(Body body)
	{
		// Pending bookmarks are also flushed at the end of footnotes, headers/footers and
		// comments, so bookmarks left over from a story's last paragraph are dealt with before
		// that container closes.
		bookmarkHandler.FlushPending();
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitSectionStart(Section section)
	{
		return columnBalancer.VisitSection(section);
	}

	public override VisitorAction VisitSectionEnd(Section section)
	{
		return columnBalancer.FinishSections();
	}

	public override VisitorAction VisitParagraphStart(Paragraph paragraph)
	{
		// The paragraph is handled first and pending bookmarks flushed afterwards, so the flush
		// sees the state the paragraph writer left.
		VisitorAction action = paragraphListWriter.VisitParagraph(paragraph);
		bookmarkHandler.FlushPending();
		return action;
	}

	public override VisitorAction VisitParagraphEnd(Paragraph paragraph)
	{
		return paragraphListWriter.VisitParagraphEnd(paragraph);
	}

	public override VisitorAction VisitAbsolutePositionTab(AbsolutePositionTab tab)
	{
		// Only left-aligned tabs are written here and their subtree skipped; other alignments go
		// through the base visitor.
		if (tab.GetAlignment() == AbsolutePositionTabAlignment.Left)
		{
			this.WriteAbsoluteTab(tab);
			return VisitorAction.SkipThisNode;
		}
		return base.VisitAbsolutePositionTab(tab);
	}

	private void WriteAbsoluteTab(AbsolutePositionTab tab)
	{
		// A tab that is first in its parent, or that follows another absolute tab, writes nothing.
		// With text, tab, tab, only the first tab is written.
		if (tab.PreviousSibling == null || tab.PreviousSibling is AbsolutePositionTab)
		{
			return;
		}
		// No mode is both paginated and text layout, so at most one of these two branches runs per
		// call.
		if (IsPaginated())
		{
			documentWriter.WriteAttributeElement(attributeSource.GetTabStyleName(), StringTable2.Lookup(-2076721033));
			contentWriter.WriteEmptyElement(StringTable2.Lookup(-2076576039));
		}
		if (IsTextLayoutMode())
		{
			groupWriter.BeginGroup();
			contentWriter.StartElement(StringTable2.Lookup(-2076603780));
			groupWriter.EndGroup();
		}
	}

	public override VisitorAction VisitBookmarkStart(BookmarkStart bookmarkStart)
	{
		return bookmarkHandler.VisitBookmarkStart(bookmarkStart);
	}

	public override VisitorAction VisitBookmarkEnd(BookmarkEnd bookmarkEnd)
	{
		return bookmarkHandler.VisitBookmarkEnd(bookmarkEnd);
	}

	public override VisitorAction VisitFootnoteStart(Footnote footnote)
	{
		return footnoteHandler.VisitFootnoteStart(footnote);
	}

	public override VisitorAction VisitFootnoteEnd(Footnote footnote)
	{
		bookmarkHandler.FlushPending();
		return footnoteHandler.VisitFootnoteEnd(footnote);
	}

	public override VisitorAction VisitHeaderFooterStart(HeaderFooter headerFooter)
	{
		return headerFooterHandler.VisitHeaderFooterStart(headerFooter);
	}

	public override VisitorAction VisitHeaderFooterEnd(HeaderFooter headerFooter)
	{
		bookmarkHandler.FlushPending();
		return headerFooterHandler.VisitHeaderFooterEnd(headerFooter);
	}

	public override VisitorAction VisitCommentStart(Comment comment)
	{
		return commentHandler.VisitCommentStart(comment);
	}

	public override VisitorAction VisitCommentEnd(Comment comment)
	{
		bookmarkHandler.FlushPending();
		return commentHandler.VisitCommentEnd();
	}

	public override VisitorAction VisitRun(Run run)
	{
		// When the run's properties hold key 885, a group is opened for it before the inline is
		// written; VisitOfficeMathStart checks the same key on the run before a math object.
		if (run.GetRunProperties().ContainsKey(885))
		{
			groupWriter.BeginGroup(run);
		}
		return this.VisitInline(run);
	}

	public override VisitorAction VisitSpecialChar(SpecialChar specialChar)
	{
		return this.VisitInline(specialChar);
	}

	private VisitorAction VisitInline(Inline inline)
	{
		// Inlines that sit directly inside an OfficeMath node are not written here; the walk just
		// continues past them.
		if (inline.ParentNode.NodeType != NodeType.OfficeMath)
		{
			return groupWriter.WriteInline(inline);
		}
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitTableStart(Table table)
	{
		return tableHandler.VisitNodeStart(table);
	}

	public override VisitorAction VisitTableEnd(Table table)
	{
		return tableHandler.VisitNodeEnd(table);
	}

	public override VisitorAction VisitRowStart(Row row)
	{
		return tableHandler.VisitNodeStart(row);
	}

	public override VisitorAction VisitRowEnd(Row row)
	{
		return tableHandler.VisitNodeEnd(row);
	}

	public override VisitorAction VisitCellStart(Cell cell)
	{
		return tableHandler.VisitNodeStart(cell);
	}

	public override VisitorAction VisitCellEnd(Cell cell)
	{
		return tableHandler.VisitNodeEnd(cell);
	}

	public override VisitorAction VisitShapeStart(Shape shape)
	{
		return shapeVisitor.VisitShape(shape);
	}

	public override VisitorAction VisitShapeEnd(Shape shape)
	{
		return shapeVisitor.ExportShapeMetadata(shape);
	}

	public override VisitorAction VisitGroupShapeStart(GroupShape groupShape)
	{
		return shapeVisitor.VisitShape(groupShape);
	}

	public override VisitorAction VisitGroupShapeEnd(GroupShape groupShape)
	{
		return shapeVisitor.ExportShapeMetadata(groupShape);
	}

	public override VisitorAction VisitFieldStart(FieldStart fieldStart)
	{
		return fieldVisitor.VisitFieldStart(fieldStart);
	}

	public override VisitorAction VisitFieldSeparator(FieldSeparator fieldSeparator)
	{
		return fieldVisitor.VisitFieldSeparator(fieldSeparator);
	}

	public override VisitorAction VisitFieldEnd(FieldEnd fieldEnd)
	{
		return fieldVisitor.VisitFieldEnd(fieldEnd);
	}

	public override VisitorAction VisitOfficeMathStart(OfficeMath officeMath)
	{
		Run run = officeMath.PreviousSibling as Run;
		// A math object whose preceding run carries a TextDiffState under key 885 is skipped with
		// all its children.
		if (run != null && run.GetRunProperties().GetValue(885) is TextDiffState)
		{
			return VisitorAction.SkipThisNode;
		}
		// Only in Preflight, and only for a top-level OMath object: one diagnostic header is
		// recorded and the converted math is stored as a package entry under the same formatted
		// name built from the object's name.
		if (layoutMode == ExportFlags3.Preflight && officeMath.GetMathObject().GetObjectType() == MathObjectType.OMath)
		{
			string objectName = officeMath.GetObjectName();
			GetDiagnosticParts().Add(new NodeHeader(StringTable2.Lookup(-2076875390), string.Format(StringTable2.Lookup(-2076591906), objectName)));
			MemoryStream stream = new MemoryStream();
			TextStreamWriter writer = new TextStreamWriter(stream, true);
			OfficeMathConverter.Convert(officeMath, (ILineWriter)writer);
			DocumentSource source = new DocumentSource(string.Format(StringTable2.Lookup(-2076591906), objectName), stream);
			package.GetEntries().AddEntry(source);
		}
		// Runs in every mode, but WriteOfficeMathFrame only writes in paginated or text layout
		// modes.
		if (officeMath.GetMathObject().GetObjectType() == MathObjectType.OMath)
		{
			this.WriteOfficeMathFrame(officeMath);
		}
		return VisitorAction.Continue;
	}

	private void WriteOfficeMathFrame(OfficeMath officeMath)
	{
		// Comments nested inside the math are visited here with inOfficeMath set, so comment
		// handling can tell them apart through IsInOfficeMath; the flag is cleared again
		// afterwards.
		if (IsPaginated() || IsTextLayoutMode())
		{
			NodeCollection comments = officeMath.GetChildNodes(NodeType.Comment, true);
			inOfficeMath = true;
			foreach (Node node in comments)
			{
				((Comment)node).Accept(this);
			}
			inOfficeMath = false;
		}
		// The frame elements opened below are left open and closed in VisitOfficeMathEnd.
		if (!IsTextLayoutMode())
		{
			return;
		}
		GetContentWriter().StartElement(StringTable2.Lookup(-2076591936));
		GetContentWriter().WriteElement(StringTable2.Lookup(-2076582973));
		GetContentWriter().WriteElement(StringTable2.Lookup(-2076717652), officeMath.GetObjectName());
	}

	public override VisitorAction VisitOfficeMathEnd(OfficeMath officeMath)
	{
		// Pairs with WriteOfficeMathFrame: nothing is closed for non-OMath objects or during
		// Preflight, and only text layout modes close the two elements.
		if (officeMath.GetMathObject().GetObjectType() != MathObjectType.OMath || layoutMode == ExportFlags3.Preflight)
		{
			return VisitorAction.Continue;
		}
		if (IsTextLayoutMode())
		{
			GetContentWriter().EndElement(StringTable2.Lookup(-2076582973));
			GetContentWriter().EndElement(StringTable2.Lookup(-2076600461));
		}
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitSubDocument(SubDocument subDocument)
	{
		// RaiseWarning only reports in text layout modes, so each sub-document warns once per
		// text-mode walk; Continue still lets its children be visited.
		this.RaiseWarning(WarningType.DataLoss, StringTable2.Lookup(-2076591883));
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitSmartTagStart(SmartTag smartTag)
	{
		this.RaiseWarning(WarningType.DataLoss, StringTable2.Lookup(-2076591266));
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitStructuredDocumentTagStart(StructuredDocumentTag sdt)
	{
		this.RaiseWarning(WarningType.DataLoss, StringTable2.Lookup(-2076591213));
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitFormField(FormField formField)
	{
		// Form fields are passed over without output or warning.
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitCommentRangeStart(CommentRangeStart commentRangeStart)
	{
		this.RaiseWarning(WarningType.DataLoss, StringTable2.Lookup(-2076591165));
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitBuildingBlockStart(BuildingBlock block)
	{
		this.RaiseWarning(WarningType.DataLoss, StringTable2.Lookup(-2076591564));
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitGlossaryDocumentStart(GlossaryDocument glossary)
	{
		this.RaiseWarning(WarningType.DataLoss, StringTable2.Lookup(-2076591460));
		return VisitorAction.Continue;
	}

	/// <summary>
	/// Records where writing is anchored. A node that is first child of the body of a section that
	/// has a parent and is not the first section gives null; any other first child gives its
	/// parent; every other node gives itself.
	/// </summary>
	internal void SetCurrentNode(Node node, Section section)
	{
		if (node.IsFirstChild())
		{
			if (node.ParentNode is Body && section.ParentNode != null && !section.IsFirstChild())
			{
				currentNode = null;
				return;
			}
			currentNode = node.ParentNode;
			return;
		}
		currentNode = node;
	}

	/// <summary>
	/// True only for a Style whose parent lacks text attribute support, whose type is Paragraph or
	/// List, and whose istd is 12287; everything else is false.
	/// </summary>
	internal static bool IsHeadingStyle(object field, bool parentSupportsTextAttributes)
	{
		if (!(field is Style))
		{
			return false;
		}
		Style style = (Style)field;
		if (!parentSupportsTextAttributes)
		{
			if (style.Type == StyleType.Paragraph || style.Type == StyleType.List)
			{
				return style.GetIstd() == 12287;
			}
		}
		return false;
	}

	internal static bool IsInMainText(Node field)
	{
		// False when no Story ancestor is found as well as for stories other than main text.
		Story story = GetStory(field);
		return story != null && story.StoryType == StoryType.MainText;
	}

	internal static Story GetStory(Node field)
	{
		// The nearest Story ancestor, cast from what GetAncestor returns.
		return (Story)field.GetAncestor(typeof(Story));
	}

	internal string GetArrowStyleName(DrawingDefaults defaults, ArrowType arrowType, bool isStart)
	{
		// ArrowType.None needs no style, so null is returned and nothing is registered.
		if (arrowType == ArrowType.None)
		{
			return null;
		}
		ArrowSettings arrow = FormatHelper3.CreateArrowStyleFromSettings(defaults, arrowType, isStart);
		// The style is registered only once per label, so repeated calls with the same settings
		// add it a single time and return the same label.
		if (styleRegistry[arrow.GetLabel(), (string)null, false, false] == null)
		{
			styleRegistry.AddStyle(arrow, false, false);
		}
		return arrow.GetLabel();
	}

	internal void RaiseWarning(WarningType warningType, string description)
	{
		// Gated on text layout mode, so calls made in Preflight, Full or Pages modes are dropped.
		this.RaiseWarningIf(warningType, description, IsTextLayoutMode());
	}

	internal void RaiseWarningIf(WarningType warningType, string description, bool condition)
	{
		if (!condition)
		{
			return;
		}
		// With no warning callback on the source document the warning is silently dropped.
		if (GetWarningCallback() != null)
		{
			GetWarningCallback().Warning(new WarningInfo(warningType, WarningSource.Odt, description));
		}
	}

	internal void WarnFormattingLoss(int value, string name, bool warnFirst, bool warnSecond)
	{
		// Reported in Styles mode or any paginated mode; the two flags raise independent warnings,
		// both formatted with the name and value.
		bool enabled = GetLayoutMode() == ExportFlags3.Styles || IsPaginated();
		if (warnFirst)
		{
			this.RaiseWarningIf(WarningType.MajorFormattingLoss, string.Format(StringTable2.Lookup(-2076591415), name, value), enabled);
		}
		if (warnSecond)
		{
			this.RaiseWarningIf(WarningType.MajorFormattingLoss, string.Format(StringTable2.Lookup(-2076590801), name, value), enabled);
		}
	}

	private void WarnUnsupportedFeatures(Document document)
	{
		// The template warning needs a non-empty template name; the next two warnings are raised
		// in every paginated start, and the font warning only when TrueType embedding is on.
		if (StringHelper.IsValid(document.AttachedTemplate))
		{
			this.RaiseWarningIf(WarningType.DataLoss, StringTable2.Lookup(-2076590690), IsPaginated());
		}
		this.RaiseWarningIf(WarningType.DataLoss, StringTable2.Lookup(-2076590605), IsPaginated());
		this.RaiseWarningIf(WarningType.DataLoss, StringTable2.Lookup(-2076590888), IsPaginated());
		if (document.GetFontInfos().EmbedTrueTypeFonts)
		{
			this.RaiseWarningIf(WarningType.FontEmbedding, string.Format(StringTable2.Lookup(-2076590185), StringTable2.Lookup(-2076590131)), IsPaginated());
		}
	}

	internal static bool IsPlainParagraph(Paragraph paragraph)
	{
		// True for a paragraph outside a table cell whose own formatting is empty.
		return !paragraph.IsInCell && paragraph.GetFormatting().IsEmpty();
	}

	internal string GetParagraphStyleName(Paragraph paragraph)
	{
		// Returns one of two fixed names: the heading name for heading paragraphs, the plain name
		// otherwise.
		if (!IsHeadingParagraph(paragraph))
		{
			return StringTable2.Lookup(-2076591642);
		}
		return StringTable2.Lookup(-2076584355);
	}

	private bool IsHeadingParagraph(Paragraph paragraph)
	{
		// Heading needs a resolved style marked IsHeading, and the paragraph must not sit inside a
		// shape that ShapeExportVisitor treats as a simple graphic.
		return documentWriter.ResolveStyle(paragraph).IsHeading && (!(paragraph.ParentNode is Shape) || !ShapeExportVisitor.IsSimpleGraphic(paragraph.ParentNode as Shape));
	}

	internal static bool HasSamePageSize(Section section, Section prevSection)
	{
		// A missing section counts as the same size, so the first section never differs from a
		// nonexistent previous one.
		if (section == null || prevSection == null)
		{
			return true;
		}
		return MathUtil.AreEqual(prevSection.PageSetup.PageWidth, section.PageSetup.PageWidth) && MathUtil.AreEqual(prevSection.PageSetup.PageHeight, section.PageSetup.PageHeight);
	}

	internal static bool StartsNewPage(Section section)
	{
		// Example: a Continuous section after one with a different page width starts a new page; a
		// Continuous section with the same size does not; the first section always does.
		return IsPageBreakStart(section.PageSetup.SectionStart) || section.IsFirstSection() || section.PageSetup.SectionStart == SectionStart.Continuous && !HasSamePageSize(section, section.PreviousSibling as Section);
	}

	internal void WriteParagraphStyle(Paragraph paragraph, string styleName)
	{
		AttributeWriter2 writer = contentWriter;
		// The style element is left open for the caller to add properties and close.
		writer.StartStyleElement(styleName);
		writer.WriteAttribute(StringTable2.Lookup(-2076599540), attributeSource.GetParentStyleName());
		// The outline attribute is written only for the heading style name with a paragraph given,
		// as the outline level's integer value plus one, so 0 is written as 1.
		if (styleName == StringTable2.Lookup(-2076584355) && paragraph != null)
		{
			writer.WriteAttribute(StringTable2.Lookup(-2076600123), (int)paragraph.ParagraphFormat.OutlineLevel + 1);
		}
	}

	internal void WriteBorder(BorderSet4 borders, string borderName)
	{
		Border border = borders.GetBorder(borderName);
		// The attribute name is built from borderName, so each side gets its own attribute.
		GetContentWriter().WriteAttribute(string.Format(StringTable2.Lookup(-2076601992), borderName), this.FormatBorder(border));
	}

	internal void WriteBorderWidth(BorderSet4 borders, string borderName)
	{
		Border border = borders.GetBorder(borderName);
		// Only visible borders whose line style maps to one particular style name get widths; all
		// others return without writing.
		if (!BorderSet4.IsVisible(border))
		{
			return;
		}
		if (ValueConverter2.ToLineStyleName(border.LineStyle) != StringTable2.Lookup(-2076907319))
		{
			return;
		}
		// The line width is split into three equal parts written three times; if GetLineStyleWidth
		// yields 3 points, each part is 1 point, about 0.035 cm before formatting.
		double width = FormatHelper3.GetLineStyleWidth(border.LineStyle, border.GetLineWidth()) / 3.0;
		string widthText = this.FormatLengthValue(width);
		string value = string.Format(StringTable2.Lookup(-2076717761), widthText, widthText, widthText);
		GetContentWriter().WriteAttribute(string.Format(StringTable2.Lookup(-2076590085), borderName), value);
	}

	internal void WriteCellSpacing(BorderSet4 borders)
	{
		float spacing = borders.GetSpacing();
		// Zero or negative spacing writes no attribute.
		if (spacing > 0f)
		{
			string spacingText = this.FormatLengthValue(spacing);
			GetContentWriter().WriteAttribute(StringTable2.Lookup(-2076590567), string.Format(StringTable2.Lookup(-2076590578), spacingText));
		}
	}

	internal string FormatBorder(Border border)
	{
		ColorValue2 color = border.GetColorValue();
		// An automatic colour is written as black.
		if (color.IsAuto())
		{
			color = ColorValue2.Black;
		}
		string colorText = FormatHelper3.FormatColor(color);
		colorText = string.Format(StringTable2.Lookup(-2076897589), FormatHelper3.FormatColor(color), string.IsNullOrEmpty(colorText) ? string.Empty : StringTable2.Lookup(-2076895500));
		// Hairline borders get a fixed 0.06 points; others use the width GetLineStyleWidth derives
		// from style and line width.
		string widthText = border.IsHairline() ? this.FormatLengthValue(0.06) : this.FormatLengthValue(FormatHelper3.GetLineStyleWidth(border.LineStyle, border.GetLineWidth()));
		string styleText = ValueConverter2.ToLineStyleName(border.LineStyle);
		return string.Format(StringTable2.Lookup(-2076590544), colorText, widthText, styleText);
	}

	private void EncryptParts()
	{
		// Every package entry present at this point is passed through EncryptPart.
		foreach (DocumentSource entry in package.GetEntries())
		{
			this.EncryptPart(entry);
		}
	}

	private void EncryptPart(DocumentSource entry)
	{
		NodeHeader header = entry.GetOrCreateProvider();
		// Entries that yield no provider header are left untouched.
		if (header == null)
		{
			return;
		}
		header.SetChild(new EncodedStream2());
		header.GetChild().Reset();
		// The buffer is rewound before decompressing so reading starts at its first byte
		// regardless of earlier writes.
		entry.GetBuffer().Position = 0L;
		byte[] buffer = CompressionHelper.DecompressStreamToBytes(entry.GetBuffer(), BufferMode.None);
		header.GetChild().SetData(buffer);
		entry.SetBuffer(CipherHelper.DecryptPayload(buffer, GetSaveOptions().Password, header.GetChild()));
	}

	internal Package GetPackage()
	{
		return package;
	}

	internal OdtSaveOptions GetSaveOptions()
	{
		// Casts the stored options, so options that are not OdtSaveOptions throw
		// InvalidCastException.
		return (OdtSaveOptions)saveContext.saveOptions;
	}

	internal bool IsSaveFlagSet()
	{
		// Reads the restricted-mode flag from the save context each call.
		return saveContext.GetRestrictedMode();
	}

	internal Document GetDocument()
	{
		return saveContext.SourceDocument;
	}

	internal Section GetCurrentSection()
	{
		return currentSection;
	}

	internal void SetCurrentSection(Section section)
	{
		currentSection = section;
	}

	internal AttributeWriter2 GetContentWriter()
	{
		return contentWriter;
	}

	/// <summary>
	/// Flow layout covers Full and Content; compare IsPaginated (Full, Pages) and IsTextLayoutMode
	/// (Text, Content).
	/// </summary>
	internal bool IsFlowLayout()
	{
		return layoutMode == ExportFlags3.Full || layoutMode == ExportFlags3.Content;
	}

	internal bool IsPaginated()
	{
		return layoutMode == ExportFlags3.Full || layoutMode == ExportFlags3.Pages;
	}

	internal bool IsTextLayoutMode()
	{
		return layoutMode == ExportFlags3.Text || layoutMode == ExportFlags3.Content;
	}

	internal ExportFlags3 GetLayoutMode()
	{
		return layoutMode;
	}

	internal void SetLayoutMode(ExportFlags3 mode)
	{
		layoutMode = mode;
	}

	internal int GetNoteIndex()
	{
		return noteIndex;
	}

	internal void SetNoteIndex(int value)
	{
		noteIndex = value;
	}

	internal int GetShapeIndex()
	{
		return shapeIndex;
	}

	internal void SetShapeIndex(int value)
	{
		shapeIndex = value;
	}

	internal int GetTableDepth()
	{
		return tableDepth;
	}

	internal void SetTableDepth(int value)
	{
		tableDepth = value;
	}

	internal int GetDrawingDepth()
	{
		return drawingDepth;
	}

	internal void SetDrawingDepth(int value)
	{
		drawingDepth = value;
	}

	internal int GetDocumentCounter()
	{
		return documentCounter;
	}

	internal void SetDocumentCounter(int value)
	{
		documentCounter = value;
	}

	internal int GetRowDepth()
	{
		return rowDepth;
	}

	internal void SetRowDepth(int value)
	{
		rowDepth = value;
	}

	internal int GetCellDepth()
	{
		return cellDepth;
	}

	internal void SetCellDepth(int value)
	{
		cellDepth = value;
	}

	internal int GetParagraphDepth()
	{
		return paragraphDepth;
	}

	internal void SetParagraphDepth(int value)
	{
		paragraphDepth = value;
	}

	internal int GetFrameDepth()
	{
		return frameDepth;
	}

	internal void SetFrameDepth(int value)
	{
		frameDepth = value;
	}

	internal int GetListDepth()
	{
		return listDepth;
	}

	internal void SetListDepth(int value)
	{
		listDepth = value;
	}

	internal IList<NodeHeader> GetPendingParts()
	{
		return pendingParts;
	}

	internal IList<NodeHeader> GetSettingsParts()
	{
		return settingsParts;
	}

	internal IList<NodeHeader> GetDiagnosticParts()
	{
		return diagnosticParts;
	}

	internal IList<Node> GetDeferredNodes()
	{
		return deferredNodes;
	}

	internal bool IsRoundTrip()
	{
		return roundTrip;
	}

	internal void SetRoundTrip(bool value)
	{
		roundTrip = value;
	}

	internal bool IsFixedLayout()
	{
		return fixedLayout;
	}

	internal void SetFixedLayout(bool value)
	{
		fixedLayout = value;
	}

	internal bool IsFirstPass()
	{
		return firstPass;
	}

	internal void SetFirstPass(bool value)
	{
		firstPass = value;
	}

	internal bool IsSectionOpen()
	{
		return sectionOpen;
	}

	internal void SetSectionOpen(bool value)
	{
		sectionOpen = value;
	}

	internal int GetNestingLevel()
	{
		return nestingLevel;
	}

	internal void SetNestingLevel(int value)
	{
		nestingLevel = value;
	}

	internal bool IsPictureNote()
	{
		return pictureNote;
	}

	internal void SetPictureNote(bool value)
	{
		pictureNote = value;
	}

	internal bool IsBodyStartPage()
	{
		return bodyStartPage;
	}

	internal void SetBodyStartPage(bool value)
	{
		bodyStartPage = value;
	}

	internal bool IsInFootnote()
	{
		return inFootnote;
	}

	internal void SetInFootnote(bool value)
	{
		inFootnote = value;
	}

	internal bool IsInLink()
	{
		return inLink;
	}

	internal void SetInLink(bool value)
	{
		inLink = value;
	}

	internal bool IsSubDocument()
	{
		return subDocument;
	}

	internal void SetSubDocument(bool value)
	{
		subDocument = value;
	}

	internal StyleIndex GetContentStyles()
	{
		return contentStyles;
	}

	internal StyleIndex GetStyleRegistry()
	{
		return styleRegistry;
	}

	internal StyleIndex GetMasterStyles()
	{
		return masterStyles;
	}

	internal Node GetCurrentNode()
	{
		return currentNode;
	}

	internal Paragraph GetCurrentParagraph()
	{
		return currentParagraph;
	}

	internal void SetCurrentParagraph(Paragraph paragraph)
	{
		currentParagraph = paragraph;
	}

	internal PageTracker GetPageTracker()
	{
		return pageTracker;
	}

	internal IndexedList<string> GetStringCache()
	{
		return stringCache;
	}

	internal bool IsWarningEnabled()
	{
		return warningEnabled;
	}

	internal void SetWarningEnabled(bool value)
	{
		warningEnabled = value;
	}

	internal IWarningCallback GetWarningCallback()
	{
		// Read from the source document on every call, so a callback changed mid-save is picked
		// up.
		return saveContext.SourceDocument.WarningCallback;
	}

	internal bool IsInOfficeMath()
	{
		return inOfficeMath;
	}

	internal bool IsHeadingOpen()
	{
		return headingOpen;
	}

	internal void SetHeadingOpen(bool value)
	{
		headingOpen = value;
	}

	internal bool IsSpaceBefore()
	{
		return spaceBefore;
	}

	internal void SetSpaceBefore(bool value)
	{
		spaceBefore = value;
	}

	internal bool IsSpaceAfter()
	{
		return spaceAfter;
	}

	internal void SetSpaceAfter(bool value)
	{
		spaceAfter = value;
	}

	internal bool IsFontEmbedded()
	{
		return fontEmbedded;
	}

	internal void SetFontEmbedded(bool value)
	{
		fontEmbedded = value;
	}

	internal Stack<string> GetElementStack()
	{
		return elementStack;
	}

	internal double GetScaleFactor()
	{
		return scaleFactor;
	}

	internal void SetScaleFactor(double value)
	{
		scaleFactor = value;
	}

	internal List<NodeHeader> GetAttachedParts()
	{
		// Returns an empty list before WritePackage has created the package.
		List<NodeHeader> list = new List<NodeHeader>();
		if (package == null)
		{
			return list;
		}
		foreach (DocumentSource entry in package.GetEntries())
		{
			// Only entries whose path IsSupportedPath accepts contribute a provider header.
			if (entry.IsSupportedPath())
			{
				list.Add(entry.GetOrCreateProvider());
			}
		}
		return list;
	}

	internal string FormatLength(int value)
	{
		// int.MinValue marks no value and gives null instead of a length.
		if (value == int.MinValue)
		{
			return null;
		}
		OdtSaveMeasureUnit unit = GetSaveOptions().MeasureUnit;
		string result;
		// Input is in twips: 1440 twips is 2.54 cm, formatted with 3 decimals, or 1 inch,
		// formatted with 5; any other unit throws ArgumentOutOfRangeException.
		if (unit == OdtSaveMeasureUnit.Centimeters)
		{
			result = string.Format(StringTable2.Lookup(-2076603308), NumberFormatter3.FormatNumber(UnitConverter.TwipsToCentimeters(value), 3));
		}
		else if (unit == OdtSaveMeasureUnit.Inches)
		{
			result = string.Format(StringTable2.Lookup(-2076590553), NumberFormatter3.FormatNumber(UnitConverter.TwipsToInches(value), 5));
		}
		else
		{
			throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076603415));
		}
		return result;
	}

	internal string FormatLengthValue(double value)
	{
		// Same as FormatLength but the input is in points: 72 points is 2.54 cm or 1 inch; other
		// units throw.
		OdtSaveMeasureUnit unit = GetSaveOptions().MeasureUnit;
		string result;
		if (unit == OdtSaveMeasureUnit.Centimeters)
		{
			result = string.Format(StringTable2.Lookup(-2076603308), NumberFormatter3.FormatNumber(UnitConverter.PointsToCentimeters(value), 3));
		}
		else if (unit == OdtSaveMeasureUnit.Inches)
		{
			result = string.Format(StringTable2.Lookup(-2076590553), NumberFormatter3.FormatNumber(UnitConverter.PointsToInches(value), 5));
		}
		else
		{
			throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076603415));
		}
		return result;
	}

	internal string GetMeasureUnitName()
	{
		OdtSaveMeasureUnit unit = GetSaveOptions().MeasureUnit;
		// Gives the unit name for the same two units that the formatters accept; anything else
		// throws.
		if (unit == OdtSaveMeasureUnit.Centimeters)
		{
			return StringTable2.Lookup(-2076253941);
		}
		if (unit == OdtSaveMeasureUnit.Inches)
		{
			return StringTable2.Lookup(-2076590509);
		}
		throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076603415));
	}

	internal string FormatPoints(int value)
	{
		// Twips are converted to points first, so 20 twips become 1 point before unit formatting.
		return this.FormatLengthValue(UnitConverter.TwipsToPoints(value));
	}

	internal string FormatPercent(double value)
	{
		// The value is formatted by FormatPercentValue and placed into a fixed pattern.
		return string.Format(StringTable2.Lookup(-2076720450), NumberFormatter3.FormatPercentValue(value));
	}

	private static bool IsPageBreakStart(SectionStart sectionStart)
	{
		// Continuous and any other start kinds give false.
		return sectionStart == SectionStart.NewPage || sectionStart == SectionStart.EvenPage || sectionStart == SectionStart.OddPage;
	}
}
