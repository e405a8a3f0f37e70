/*
 * Exports a document as an OpenDocument text package by walking its node tree as a visitor and
 * handing each node kind to a helper writer. Every helper gets this object and shares its state
 * through it: the export mode, nesting depths, running counters, flags, the three style caches and
 * the current content writer. Save stores the context and resets the start flags, then
 * WritePackage builds the caches and helpers and writes the package parts. It runs the package
 * initializer and the document writer, writes metadata, visits the document in Collect mode and
 * writes settings. It then encrypts the entries when a password is set, writes the manifest, signs
 * the package when a signature is supplied, and writes the archive to the output stream. The
 * current export mode decides which visit methods produce markup and which warnings fire, so one
 * visit method can do different work in different passes.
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
/// Encapsulates the DocumentVisitor for Open Document export.
/// </summary>
internal sealed class OdtWriter : DocumentVisitor, IPageSaver
{
    /// <summary>
    /// Created anew by each WritePackage call and handed out through GetNameRegistry.
    /// </summary>
    private NodeList2<string> m_NameRegistry;
    /// <summary>
    /// Created by each Save and cleared again at every VisitDocumentStart.
    /// </summary>
    private ElementTracker m_Tracker;
    /// <summary>
    /// Set by UpdateCurrentNode and cleared at each body start, so a body never inherits the node
    /// of the previous section.
    /// </summary>
    private Node m_CurrentNode;
    private Paragraph m_CurrentParagraph;

    /// <summary>
    /// The package that receives all parts of the OpenDocument file.
    /// </summary>
    private FileArchive m_Package;
    /// <summary>
    /// Source of the document, save options, save format and output stream. Nearly every getter
    /// reads it, so Save must set it before anything else runs.
    /// </summary>
    private SaveContext2 m_Context;

    /// <summary>
    /// Encapsulates the currently visited Section.
    /// </summary>
    private Section m_CurrentSection;

    /// <summary>
    /// Encapsulates the Content writer. 
    /// </summary>
    private MarkupWriter m_ContentWriter;
    /// <summary>
    /// Export pass currently running. IsTextMode, IsStylesMode and IsTopLevelMode all compare
    /// against this value. WritePackage sets Collect before its own visit, and SetSaveMode lets
    /// helpers switch passes.
    /// </summary>
    private ExportMode m_SaveMode;
    /// <summary>
    /// ResetCounters zeroes most of the counters and depths below, but not this level, the table
    /// depth or the section index. The section index is reset in VisitDocumentStart instead.
    /// </summary>
    private int m_ListLevel;
    private int m_ShapeDepth;
    private int m_ParagraphIndex;
    private int m_RunIndex;
    private int m_FootnoteIndex;
    private int m_FieldIndex;
    private int m_CommentIndex;
    private int m_TableDepth;
    private int m_FrameDepth;
    private int m_SectionIndex;
    /// <summary>
    /// The header, footer and math lists and the comment-node list are recreated on each
    /// WritePackage call. The math list is filled during the Collect visit, one entry for each
    /// display equation.
    /// </summary>
    private List<CustomProperty> m_HeaderEntries;
    private List<CustomProperty> m_FooterEntries;
    private List<CustomProperty> m_MathEntries;
    private List<Node> m_CommentNodes;
    private bool m_OutputStarted;
    private bool m_IsInHeader;
    private bool m_IsSectionStart;
    private bool m_IsBodyStart;
    private bool m_IsFirstParagraph;
    private bool m_SuppressMath;
    private bool m_IsInFootnote;
    private bool m_IsTableOpen;
    /// <summary>
    /// Named, automatic and master style caches, recreated per package. GetArrowStyleName adds to
    /// the automatic cache only when no style of the same name is already there.
    /// </summary>
    private CacheContext m_NamedStyles;
    private CacheContext m_AutoStyles;
    private CacheContext m_MasterStyles;
    private IdProvider m_IdProvider;
    private PageWriter m_PageWriter;
    private FieldRenderer m_FieldRenderer;
    private ShapeHelper m_ShapeHelper;
    private PageLayoutWriter2 m_PageLayoutWriter;
    private SectionWriter2 m_SectionWriter;
    private ParagraphHelper m_ParagraphHelper;
    private InlineExporter m_InlineExporter;
    private BookmarkWriter2 m_BookmarkWriter;
    private FootnoteWriter m_FootnoteWriter;
    private StoryVisitor m_StoryVisitor;
    private CommentVisitor m_CommentVisitor;
    private TableWriter3 m_TableWriter;
    private PackageInitializer m_PackageInitializer;
    /// <summary>
    /// Flags and depth that helpers set and read through the accessor pairs below; nothing in this
    /// class sets them apart from those setters.
    /// </summary>
    private bool m_HasPendingBreak;
    private int m_PageCount;
    private bool m_IsInListItem;
    private bool m_IsWritingComments;
    private bool m_IsInDrawing;
    private bool m_IsInTextBox;
    private bool m_IsInGroupShape;
    private bool m_IsInFrame;
    /// <summary>
    /// Created once with the writer and not cleared by WritePackage, so it keeps any leftover
    /// contents across saves on the same instance.
    /// </summary>
    private readonly Stack<string> m_ElementStack = new Stack<string>();
    /// <summary>
    /// Starts at 1, meaning unscaled, until a helper calls SetScale.
    /// </summary>
    private double m_Scale = 1d;

    /// <summary>
    /// Sets nothing up. Caches, helpers and the package exist only after Save has run WritePackage.
    /// </summary>
    public OdtWriter()
    {
    }

    /// <summary>
    /// Creates a new package entry and a content writer for it.
    /// </summary>
    internal MarkupWriter BeginContentEntry(string fileName)
    {
        // Replaces the current content writer, so every later GetContentWriter call writes into
        // this new part. The part joins the package at once, which means it is encrypted and
        // archived with the rest.
        EmbeddedPart part = new EmbeddedPart(fileName);
        m_ContentWriter = new MarkupWriter(part, GetSaveOptions().PrettyFormat);
        m_Package.Entries().Add(part);
        return m_ContentWriter;
    }

    /// <summary>
    /// Create OpenDocument package from a Word document.
    /// </summary>
    SaveOutputParameters IPageSaver.Save(SaveContext2 context)
    {
        // The context comes first because GetMimeType, GetSaveOptions and GetDocument all read it.
        // The flags and the tracker are reset so a second Save on the same instance does not start
        // from the previous run's state.
        m_Context = context;
        m_OutputStarted = false;
        m_IsSectionStart = false;
        m_IsBodyStart = false;
        m_IsFirstParagraph = false;
        m_Tracker = new ElementTracker();
        WritePackage();
        return new SaveOutputParameters(GetMimeType());
    }

    /// <summary>
    /// Returns the MIME type for the writable format. 
    /// </summary>
    private string GetMimeType()
    {
        // Only Odt and Ott are supported, and any other format throws. WritePackage asks for the
        // MIME type before the manifest and the archive are written, so an unsupported format
        // fails before any output is written to the stream.
        if (m_Context.GetSaveFormat() == SaveFormat.Odt)
            return StringTable.GetString(1247033440);
        if (m_Context.GetSaveFormat() == SaveFormat.Ott)
            return StringTable.GetString(1247033382);
        throw new InvalidOperationException(StringTable.GetString(1247319017));
    }

    /// <summary>
    /// Writes all parts of the OpenDocument package.
    /// </summary>
    private void WritePackage()
    {
        // Caches and lists are rebuilt per package so nothing carries over from an earlier save on
        // this instance.
        m_AutoStyles = new CacheContext();
        m_NamedStyles = new CacheContext();
        m_MasterStyles = new CacheContext();
        m_HeaderEntries = new List<CustomProperty>();
        m_FooterEntries = new List<CustomProperty>();
        m_MathEntries = new List<CustomProperty>();
        m_CommentNodes = new List<Node>();

        // Helpers are built in dependency order. IdProvider comes before RevisionExporter and
        // PageWriter, PageWriter before the helpers that take it, and InlineExporter before
        // FieldRenderer, ShapeHelper and CommentVisitor. Moving a constructor above one of its
        // arguments would pass a null or stale reference.
        ShapeWriter shapeWriter = new ShapeWriter(this);
        AttributeEncoder attributeEncoder = new AttributeEncoder(this);
        SectionColumnsWriter columnsWriter = new SectionColumnsWriter(this);
        ParagraphPropertyWriter paragraphPropertyWriter = new ParagraphPropertyWriter(this);
        ShapeImageEmbedder imageEmbedder = new ShapeImageEmbedder(this);
        m_BookmarkWriter = new BookmarkWriter2(this);
        m_IdProvider = new IdProvider(this);
        RevisionExporter revisionExporter = new RevisionExporter(this, m_IdProvider);
        m_PageWriter = new PageWriter(this, m_IdProvider, revisionExporter, attributeEncoder, shapeWriter, paragraphPropertyWriter, columnsWriter);
        m_ParagraphHelper = new ParagraphHelper(this, m_IdProvider, m_PageWriter);
        m_InlineExporter = new InlineExporter(this, m_IdProvider, m_PageWriter, revisionExporter, m_ParagraphHelper);
        m_FieldRenderer = new FieldRenderer(this, m_IdProvider, m_PageWriter, m_InlineExporter, revisionExporter, shapeWriter);
        m_ShapeHelper = new ShapeHelper(this, m_InlineExporter, m_PageWriter, m_IdProvider, imageEmbedder);
        m_PageLayoutWriter = new PageLayoutWriter2(this, revisionExporter);
        m_SectionWriter = new SectionWriter2(this, m_PageWriter, m_IdProvider);
        m_FootnoteWriter = new FootnoteWriter(this, m_IdProvider, m_PageWriter);
        m_StoryVisitor = new StoryVisitor(this, revisionExporter);
        m_TableWriter = new TableWriter3(this, m_IdProvider, m_PageWriter);
        m_CommentVisitor = new CommentVisitor(this, m_IdProvider, revisionExporter, m_PageWriter, m_InlineExporter);
        m_NameRegistry = new NodeList2<string>();
        // The archive must exist before the initializer and the part writers below, since they add
        // entries to it through GetPackage or BeginContentEntry.
        m_Package = new FileArchive();

        m_PackageInitializer = new PackageInitializer(this, m_PageWriter, m_PageLayoutWriter);
        m_PackageInitializer.Initialize();
        // Whatever comment nodes the initializer gathered are discarded, so the list starts empty
        // for the writers that follow.
        m_CommentNodes.Clear();

        OdtDocumentWriter documentWriter = new OdtDocumentWriter(this, m_PageWriter, revisionExporter, imageEmbedder, attributeEncoder);
        documentWriter.Export();

        MetaPartWriter metaWriter = new MetaPartWriter(this);
        metaWriter.Write();

        // In Collect mode neither IsTextMode nor IsStylesMode holds. Most visit methods therefore
        // write no markup and Warn stays silent during this pass, while VisitOfficeMathStart adds
        // one package part for each display equation.
        m_SaveMode = ExportMode.Collect;
        GetDocument().Accept(this);

        SettingsPartWriter settingsWriter = new SettingsPartWriter(this);
        settingsWriter.WriteSettings();

        // Encryption runs after all content parts and settings have been added and before the
        // manifest is written. Parts added later, such as the signature, are not encrypted here.
        if (StringHelper.IsNotNullOrEmpty(GetSaveOptions().Password))
            EncryptEntries();

        ManifestPartWriter manifestWriter = new ManifestPartWriter(this);
        string mimeType = GetMimeType();
        manifestWriter.Write(mimeType, GetSchemaVersion());

        // A signature is added only when the options carry signature details that produce a
        // non-null signature.
        if (GetSaveOptions() != null && GetSaveOptions().DigitalSignatureDetails != null)
        {
            DigitalSignature signature = GetSaveOptions().DigitalSignatureDetails.GetSignature();
            if (signature != null)
            {
                if (signature.ShouldWarn())
                    WarnIf(WarningType.Hint, StringTable.GetString(1247318990), true);

                // When neither of the two entry names is present, an entry under the first name is
                // added holding the UTF-8 bytes of the MIME type. This happens before the packager
                // writes the signature.
                if (m_Package.FindEntry(new string[] { StringTable.GetString(1247318856), StringTable.GetString(1247571891) }) == null)
                {
                    MemoryStream mimeStream = new MemoryStream(Encoding.UTF8.GetBytes(mimeType));
                    m_Package.Entries().Add(new EmbeddedPart(StringTable.GetString(1247318856), mimeStream));
                }

                SignaturePackager signaturePackager = new SignaturePackager(m_Package);
                signaturePackager.WriteSignature(signature);
            }
        }

        // Last step: the archive and everything it holds go to the context's output stream.
        m_Package.WriteArchive(m_Context.OutputStream, mimeType);
    }

    /// <summary>
    /// Zeroes the page count, paragraph, run, footnote, field and comment counters, the shape and
    /// frame depths and the id provider. It leaves the list level, table depth, section index and
    /// all flags unchanged.
    /// </summary>
    internal void ResetCounters()
    {
        m_PageCount = 0;
        m_ParagraphIndex = 0;
        m_RunIndex = 0;
        m_FootnoteIndex = 0;
        m_ShapeDepth = 0;
        m_FieldIndex = 0;
        m_CommentIndex = 0;
        m_FrameDepth = 0;
        m_IdProvider.Reset();
    }

    /// <summary>
    /// Chooses one of two schema version strings from the IsStrictSchema11 option; the manifest
    /// writer receives the result.
    /// </summary>
    internal string GetSchemaVersion()
    {
        if (!GetSaveOptions().IsStrictSchema11)
            return StringTable.GetString(1247318840);

        return StringTable.GetString(1247208407);
    }

    public override VisitorAction VisitDocumentStart(Document document)
    {
        // The section index restarts for each document visit. The common data-loss warnings fire
        // only when the visit runs in a text mode.
        m_SectionIndex = 0;
        WarnCommonDataLoss(document);
        m_Tracker.Reset();
        return m_PackageInitializer.WriteDocumentStart();
    }

    public override VisitorAction VisitDocumentEnd(Document document)
    {
        return m_PageLayoutWriter.WriteDocumentEnd();
    }

    public override VisitorAction VisitBodyStart(Body body)
    {
        // True only when the body's section starts on a new, even or odd page; continuous sections
        // give false. Clearing the current node keeps the previous body's node out of this one.
        m_IsSectionStart = SectionStartsPage(body.ParentSection.PageSetup.SectionStart);
        m_CurrentNode = null;
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitBodyEnd(Body body)
    {
        // Writes out any pending bookmark output before the body closes. The paragraph, footnote,
        // header/footer and comment handlers flush in the same way.
        m_BookmarkWriter.Flush();
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitSectionStart(Section section)
    {
        return m_SectionWriter.VisitSectionStart(section);
    }

    public override VisitorAction VisitSectionEnd(Section section)
    {
        return m_SectionWriter.VisitSectionEnd();
    }

    public override VisitorAction VisitParagraphStart(Paragraph paragraph)
    {
        // The paragraph helper runs before the flush, so queued bookmark output is written after
        // the helper has handled the paragraph start.
        VisitorAction visitorAction = m_ParagraphHelper.VisitParagraph(paragraph);
        m_BookmarkWriter.Flush();

        return visitorAction;
    }

    public override VisitorAction VisitParagraphEnd(Paragraph paragraph)
    {
        return m_ParagraphHelper.VisitParagraphEnd(paragraph);
    }

    public override VisitorAction VisitAbsolutePositionTab(AbsolutePositionTab absolutePositionTab)
    {
        // A left-aligned absolute tab is replaced by page-number output, and its subtree is
        // skipped. Tabs with any other alignment take the base visitor's path.
        if (absolutePositionTab.GetAlignment() == PositionTabAlignment.Left)
        {
            InsertPageNumbers(absolutePositionTab);
            return VisitorAction.SkipThisNode;
        }

        return base.VisitAbsolutePositionTab(absolutePositionTab);
    }

    private void InsertPageNumbers(AbsolutePositionTab absolutePositionTab)
    {
        // Writes nothing when the tab is the first child or directly follows another absolute tab.
        // In a run of adjacent tabs, only the first one that follows other content produces
        // output.
        if (absolutePositionTab.PreviousSibling == null || absolutePositionTab.PreviousSibling is AbsolutePositionTab)
            return;

        // Text modes (Body, Text) and styles modes (Styles, MasterPage) do not overlap, so at most
        // one branch runs. In Collect or AutomaticStyles mode neither runs and nothing is written.
        if (IsTextMode())
        {
            m_PageWriter.WriteSimpleElement(m_IdProvider.GetNextName(), StringTable.GetString(1247207609));
            m_ContentWriter.WriteElement(StringTable.GetString(1247333815));
        }
        if (IsStylesMode())
        {
            // In styles mode the element is wrapped in the inline exporter's begin and end
            // paragraph calls.
            m_InlineExporter.BeginParagraph();
            m_ContentWriter.OpenElement(StringTable.GetString(1247322634));
            m_InlineExporter.EndParagraph();
        }
    }

    public override VisitorAction VisitBookmarkStart(BookmarkStart bookmarkStart)
    {
        return m_BookmarkWriter.VisitBookmarkStart(bookmarkStart);
    }

    public override VisitorAction VisitBookmarkEnd(BookmarkEnd bookmarkEnd)
    {
        return m_BookmarkWriter.VisitBookmarkEnd(bookmarkEnd);
    }

    public override VisitorAction VisitFootnoteStart(Footnote footnote)
    {
        return m_FootnoteWriter.VisitFootnoteStart(footnote);
    }

    /// <summary>
    /// Write end of footnote element.
    /// </summary>
    public override VisitorAction VisitFootnoteEnd(Footnote footnote)
    {
        m_BookmarkWriter.Flush();
        return m_FootnoteWriter.VisitFootnoteEnd(footnote);
    }

    /// <summary>
    /// Write start of HeaderFooter element.
    /// </summary>
    public override VisitorAction VisitHeaderFooterStart(HeaderFooter headerFooter)
    {
        return m_StoryVisitor.VisitHeaderFooterStart(headerFooter);
    }

    public override VisitorAction VisitHeaderFooterEnd(HeaderFooter headerFooter)
    {
        m_BookmarkWriter.Flush();
        return m_StoryVisitor.VisitHeaderFooterEnd(headerFooter);
    }

    public override VisitorAction VisitCommentStart(Comment comment)
    {
        return m_CommentVisitor.VisitComment(comment);
    }

    public override VisitorAction VisitCommentEnd(Comment comment)
    {
        m_BookmarkWriter.Flush();
        return m_CommentVisitor.EndVisit();
    }

    /// <summary>
    /// Converts a Word run of text into an OpenDocument span element.
    /// </summary>
    public override VisitorAction VisitRun(Run run)
    {
        // A run whose properties carry this attribute key is exported through ExportRun first and
        // still goes on to VisitInline. VisitOfficeMathStart checks the same key on the run that
        // comes before an equation.
        if (run.GetRunPr().HasAttr(885))
            m_InlineExporter.ExportRun(run);

        return VisitInline(run);
    }

    public override VisitorAction VisitSpecialChar(SpecialChar specialChar)
    {
        return VisitInline(specialChar);
    }

    private VisitorAction VisitInline(Inline inline)
    {
        // Runs and special characters inside an OfficeMath are not exported one by one. Equation
        // content is handled as a whole by the math visit methods.
        if (inline.ParentNode.NodeType != NodeType.OfficeMath)
            return m_InlineExporter.VisitInline(inline);
        else
            return VisitorAction.Continue;
    }

    /// <summary>
    /// Converts a Word table to a OpenDocument table.
    /// </summary>
    public override VisitorAction VisitTableStart(Table table)
    {
        return m_TableWriter.VisitTableStart(table);
    }

    /// <summary>
    /// Ends a Word table in OpenDocument.
    /// </summary>
    public override VisitorAction VisitTableEnd(Table table)
    {
        return m_TableWriter.VisitTableEnd(table);
    }

    /// <summary>
    /// Converts a Word row to an OpenDocument row.
    /// </summary>
    public override VisitorAction VisitRowStart(Row row)
    {
        return m_TableWriter.VisitRowStart(row);
    }

    public override VisitorAction VisitRowEnd(Row row)
    {
        return m_TableWriter.VisitRowEnd(row);
    }

    /// <summary>
    /// Converts a Word cell to an OpenDocument cell.
    /// </summary>
    public override VisitorAction VisitCellStart(Cell cell)
    {
        return m_TableWriter.VisitCellStart(cell);
    }

    public override VisitorAction VisitCellEnd(Cell cell)
    {
        return m_TableWriter.VisitCellEnd(cell);
    }

    /// <summary>
    /// Handles a Shape node.
    /// </summary>
    public override VisitorAction VisitShapeStart(Shape shape)
    {
        return m_ShapeHelper.VisitShape(shape);
    }

    public override VisitorAction VisitShapeEnd(Shape shape)
    {
        return m_ShapeHelper.WriteShapeProperties(shape);
    }

    /// <summary>
    /// Handles a GroupShape node.
    /// </summary>
    public override VisitorAction VisitGroupShapeStart(GroupShape groupShape)
    {
        return m_ShapeHelper.VisitShape(groupShape);
    }

    public override VisitorAction VisitGroupShapeEnd(GroupShape groupShape)
    {
        return m_ShapeHelper.WriteShapeProperties(groupShape);
    }

    /// <summary>
    /// Converts a Word's field start.
    /// </summary>
    public override VisitorAction VisitFieldStart(FieldStart fieldStart)
    {
        return m_FieldRenderer.VisitFieldStart(fieldStart);
    }

    public override VisitorAction VisitFieldSeparator(FieldSeparator fieldSeparator)
    {
        return m_FieldRenderer.VisitFieldSeparator(fieldSeparator);
    }

    public override VisitorAction VisitFieldEnd(FieldEnd fieldEnd)
    {
        return m_FieldRenderer.VisitFieldEnd(fieldEnd);
    }

    public override VisitorAction VisitOfficeMathStart(OfficeMath officeMath)
    {
        // An equation directly after a run whose properties hold a RunInfo under the same key
        // VisitRun checks is skipped with its whole subtree.
        Run prevRun = officeMath.PreviousSibling as Run;

        if (prevRun != null && prevRun.GetRunPr().FetchAttr(885) is RunInfo)
        {
            return VisitorAction.SkipThisNode;
        }

        // Only in the Collect pass, each display equation gets a math entry and its own package
        // part, written by MathExporter into a memory stream. The part name is the formatted
        // object name, so equations are told apart by their object names.
        if (m_SaveMode == ExportMode.Collect && officeMath.GetMathPr().GetDisplayType() == OfficeMathDisplayType.Display)
        {
            string objectName = officeMath.GetObjectName();
            GetMathEntries().Add(new CustomProperty(StringTable.GetString(1247037282), string.Format(StringTable.GetString(1247318838), objectName)));
            MemoryStream mathStream = new MemoryStream();
            MathMarkupWriter mathWriter = new MathMarkupWriter(mathStream, true);
            MathExporter.Export(officeMath, mathWriter);
            EmbeddedPart mathPart = new EmbeddedPart(string.Format(StringTable.GetString(1247318838), objectName), mathStream);
            m_Package.Entries().Add(mathPart);
        }
        // Display equations reach WriteMathObject in every mode, but it writes nothing in Collect
        // mode. So Collect only adds parts, Body or Text only writes the comments, and Styles or
        // MasterPage writes the comments plus the object element.
        if (officeMath.GetMathPr().GetDisplayType() == OfficeMathDisplayType.Display)
        {
            WriteMathObject(officeMath);
        }

        return VisitorAction.Continue;
    }

    private void WriteMathObject(OfficeMath officeMath)
    {
        if (IsTextMode() || IsStylesMode())
        {
            // Comments inside the equation are visited here on their own, with the flag set for
            // the length of that loop so helpers can tell, through GetIsWritingComments, that the
            // comment comes from an equation.
            NodeCollection comments = officeMath.GetChildNodes(NodeType.Comment, true);
            m_IsWritingComments = true;
            foreach (Comment comment in comments)
                comment.Accept(this);
            m_IsWritingComments = false;
        }

        if (!IsStylesMode())
            return;

        // Opens one element and pushes another, naming the embedded object after the equation.
        // VisitOfficeMathEnd pops both, again only in a styles mode, which keeps the nesting
        // balanced.
        GetContentWriter().OpenElement(StringTable.GetString(1247318808));
        GetContentWriter().PushElement(StringTable.GetString(1247343281));
        GetContentWriter().WriteAttributeString(StringTable.GetString(1247210880), officeMath.GetObjectName());
    }

    public override VisitorAction VisitOfficeMathEnd(OfficeMath officeMath)
    {
        // Inline equations and the Collect pass need no closing. Only a styles mode opened
        // elements in WriteMathObject, so only a styles mode pops them.
        if (officeMath.GetMathPr().GetDisplayType() != OfficeMathDisplayType.Display || m_SaveMode == ExportMode.Collect)
            return VisitorAction.Continue;

        if (IsStylesMode())
        {
            // Pops the pushed element first and then the outer one, in reverse order of opening.
            GetContentWriter().PopElement(StringTable.GetString(1247343281));
            GetContentWriter().PopElement(StringTable.GetString(1247325961));
        }

        return VisitorAction.Continue;
    }

    public override VisitorAction VisitSubDocument(SubDocument subDocument)
    {
        // Unsupported node kinds only warn and return Continue, so their child nodes are still
        // exported. Warn fires only in a styles mode, which keeps the other passes from repeating
        // the warning.
        Warn(WarningType.DataLoss, StringTable.GetString(1247318797));
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitSmartTagStart(SmartTag smartTag)
    {
        Warn(WarningType.DataLoss, StringTable.GetString(1247318710));
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitStructuredDocumentTagStart(StructuredDocumentTag sdt)
    {
        Warn(WarningType.DataLoss, StringTable.GetString(1247318635));
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitFormField(FormField formField)
    {
        // Form fields pass through with no warning, and their children are visited.
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitCommentRangeStart(CommentRangeStart commentRangeStart)
    {
        Warn(WarningType.DataLoss, StringTable.GetString(1247318555));
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitBuildingBlockStart(BuildingBlock buildingBlock)
    {
        Warn(WarningType.DataLoss, StringTable.GetString(1247318476));
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitGlossaryDocumentStart(GlossaryDocument glossaryDocument)
    {
        Warn(WarningType.DataLoss, StringTable.GetString(1247318388));
        return VisitorAction.Continue;
    }

    /// <summary>
    /// Set story parent node.
    /// </summary>
    internal void UpdateCurrentNode(Node nodeToBeExporting, Section parentSection)
    {
        // A story node maps to its parent, except one directly in a Body whose section has a
        // parent and is not itself a story node; that case maps to null. Any other node maps to
        // itself.
        if (nodeToBeExporting.IsStoryNode())
        {
            if (nodeToBeExporting.ParentNode is Body && parentSection.ParentNode != null && !parentSection.IsStoryNode())
            {
                m_CurrentNode = null;
                return;
            }
            m_CurrentNode = nodeToBeExporting.ParentNode;
            return;
        }
        m_CurrentNode = nodeToBeExporting;
    }

    internal static bool IsTrackedStyle(object node, bool isHyperlink)
    {
        // Null and non-Style objects give false. Otherwise only paragraph or list styles, outside
        // hyperlinks, whose style index equals this fixed value give true.
        if (!(node is Style))
            return false;

        Style style = (Style)node;
        if (!isHyperlink)
            if (style.Type == StyleType.Paragraph || style.Type == StyleType.List)
                return style.GetIstd() == 12287;

        return false;
    }

    internal static bool IsInMainText(Node node)
    {
        // False when the node has no Story ancestor.
        Story story = GetStory(node);
        return story != null && story.StoryType == StoryType.MainText;
    }

    internal static Story GetStory(Node node)
    {
        // The cast of a null ancestor yields null, which IsInMainText relies on.
        return (Story)node.GetAncestor(typeof(Story));
    }

    /// <summary>
    /// Registers the arrow style among the automatic styles and returns its name.
    /// </summary>
    internal string GetArrowStyleName(ShapeAttributes shape, ArrowType arrow, bool requireId)
    {
        // Null means no arrow, so callers get no style name for a line end without an arrow.
        if (arrow == ArrowType.None)
        {
            return null;
        }

        ArrowDescriptor descriptor = WordValueConverter.BuildArrowDescriptor(shape, arrow, requireId);
        // A descriptor whose name is already cached is not added again. Equal arrows on many
        // shapes therefore share one automatic style, and the name is returned either way.
        if (m_AutoStyles[descriptor.GetName(), null, false, false] == null)
        {
            m_AutoStyles.Add(descriptor, false, false);
        }
        return descriptor.GetName();
    }

    internal void Warn(WarningType warningType, string message)
    {
        // Document-level warnings are tied to the styles modes, so they are reported in those
        // passes only.
        WarnIf(warningType, message, IsStylesMode());
    }

    internal void WarnIf(WarningType warningType, string message, bool condition)
    {
        if (!condition)
            return;

        // With no warning callback on the document, warnings are dropped without error.
        if (GetWarningCallback() != null)
            GetWarningCallback().Warning(new WarningInfo(warningType, WarningSource.Odt, message));
    }

    internal void WarnFormattingLoss(int type, string value, bool font, bool size)
    {
        // Formatting-loss warnings fire only in the AutomaticStyles pass or a text mode. The font
        // and size checks are independent, so one call can raise two warnings.
        bool mustWarn = GetSaveMode() == ExportMode.AutomaticStyles || IsTextMode();

        if (font)
            WarnIf(WarningType.MajorFormattingLoss, string.Format(StringTable.GetString(1247318305), value, type), mustWarn);

        if (size)
            WarnIf(WarningType.MajorFormattingLoss, string.Format(StringTable.GetString(1247318215), value, type), mustWarn);
    }

    private void WarnCommonDataLoss(Document doc)
    {
        // The template warning needs an attached template; the next two warnings always fire.
        // Every check here is gated on a text mode, so a Collect-mode visit reports none of them.
        if (StringHelper.IsNotNullOrEmpty(doc.AttachedTemplate))
            WarnIf(WarningType.DataLoss, StringTable.GetString(1247318134), IsTextMode());
        WarnIf(WarningType.DataLoss, StringTable.GetString(1247318027), IsTextMode());
        WarnIf(WarningType.DataLoss, StringTable.GetString(1247319856), IsTextMode());

        if (doc.GetFontInfosInternal().EmbedTrueTypeFonts)
            WarnIf(WarningType.FontEmbedding, string.Format(StringTable.GetString(1247319663), StringTable.GetString(1247319589)), IsTextMode());
    }

    internal static bool IsBodyParagraph(Paragraph paragraph)
    {
        // A body paragraph sits outside any table cell and has no frame properties.
        return !paragraph.IsInCell && paragraph.GetFramePr().IsEmpty();
    }

    internal string GetParagraphRole(Paragraph paragraph)
    {
        // Returns the heading element name only for heading-styled paragraphs that are not inside
        // a picture-like shape, and the other element name for every remaining paragraph.
        if (!IsHeadingParagraph(paragraph))
            return StringTable.GetString(1247321212);

        return StringTable.GetString(1247342147);
    }

    private bool IsHeadingParagraph(Paragraph paragraph)
    {
        return m_PageWriter.ResolveStyle(paragraph).IsHeading &&
            (!(paragraph.ParentNode is Shape) || !ShapeHelper.IsPictureLike(paragraph.ParentNode as Shape));
    }

    /// <summary>
    /// Returns true if two sections have the same page size.
    /// </summary>
    internal static bool HasSamePageSize(Section srcSection, Section destSection)
    {
        // A missing section on either side counts as the same size, so the first section never
        // reports a size change.
        if (srcSection == null || destSection == null)
            return true;

        // Both width and height must match. Differing in only one dimension is enough to report a
        // different size.
        return MathUtil.AreEqual(destSection.PageSetup.PageWidth, srcSection.PageSetup.PageWidth) &&
            MathUtil.AreEqual(destSection.PageSetup.PageHeight, srcSection.PageSetup.PageHeight);
    }

    internal static bool StartsNewPage(Section section)
    {
        // Example: a continuous section after one with a different page height gives true. A
        // continuous section after one of the same size gives false unless it is the first
        // section.
        return SectionStartsPage(section.PageSetup.SectionStart) || section.IsFirst() ||
            (section.PageSetup.SectionStart == SectionStart.Continuous && !HasSamePageSize(section, section.PreviousSibling as Section));
    }

    internal void WriteParagraphStyle(Paragraph paragraph, string elementName)
    {
        MarkupWriter writer = m_ContentWriter;
        writer.BeginElement(elementName);
        // The element is left open after its attributes are written, and the caller must close it.
        writer.WriteAttribute(StringTable.GetString(1247327066), m_IdProvider.GetStyleName());
        if (elementName == StringTable.GetString(1247342147) && paragraph != null)
        {
            // Heading outline level is written as the enum's integer value plus one, so a value of
            // 0 is written as 1.
            writer.WriteAttribute(StringTable.GetString(1247327123), (int)paragraph.ParagraphFormat.OutlineLevel + 1);
        }
    }

    internal void WriteBorder(BorderSet5 borders, string side)
    {
        Border border = borders.GetBorder(side);
        // The attribute name is built from the side string, giving one attribute per side.
        GetContentWriter().WriteAttribute(string.Format(StringTable.GetString(1247327510), side), BuildBorderStyle(border));
    }

    internal void WriteBorderWidth(BorderSet5 borders, string side)
    {
        Border border = borders.GetBorder(side);
        // Writes nothing for an invisible border or for a line style whose code differs from this
        // fixed code.
        if (!BorderSet5.IsBorderVisible(border))
            return;

        if (DocumentCodeTables.LineStyleToCode(border.LineStyle) != StringTable.GetString(1247136140))
            return;

        // The total width is split into three equal parts, and the same text fills all three
        // slots. Example: a width factor of 1.5 points gives 0.5 points for each part.
        double lineWidth = WordValueConverter.GetBorderWidthFactor(border.LineStyle, border.GetLineWidth()) / 3d;
        string lineWidthText = FormatDimension(lineWidth);
        string value = string.Format(StringTable.GetString(1247211027), lineWidthText, lineWidthText, lineWidthText);
        GetContentWriter().WriteAttribute(string.Format(StringTable.GetString(1247319571), side), value);
    }

    internal void WriteParagraphBorderWidth(BorderSet5 borders)
    {
        float shadowSize = borders.GetMaxShadowSize();
        // The shadow attribute is written only when some border has a positive shadow size; zero
        // writes nothing.
        if (shadowSize > 0f)
        {
            string shadowText = FormatDimension(shadowSize);
            GetContentWriter().WriteAttribute(StringTable.GetString(1247319537), string.Format(StringTable.GetString(1247319526), shadowText));
        }
    }

    internal string BuildBorderStyle(Border border)
    {
        ColorValue color = border.GetColorValue();
        // Automatic color is written as black.
        if (color.IsAuto())
            color = ColorValue.Black;

        string colorText = WordValueConverter.FormatColorValue(color);
        // The color text is rebuilt with a suffix added only when the first formatting produced a
        // non-empty string.
        colorText = string.Format(StringTable.GetString(1247028110), WordValueConverter.FormatColorValue(color),
            string.IsNullOrEmpty(colorText) ? string.Empty : StringTable.GetString(1247032340));
        // Hairline borders get a fixed 0.06-point width instead of a value computed from the line
        // style.
        string widthText = border.IsHairline()
            ? FormatDimension(0.06)
            : FormatDimension(WordValueConverter.GetBorderWidthFactor(border.LineStyle, border.GetLineWidth()));
        string lineStyle = DocumentCodeTables.LineStyleToCode(border.LineStyle);
        return string.Format(StringTable.GetString(1247319496), colorText, widthText, lineStyle);
    }

    private void EncryptEntries()
    {
        // Every package entry is passed on, and EncryptEntry itself skips entries without a
        // property.
        foreach (EmbeddedPart part in m_Package.Entries())
        {
            EncryptEntry(part);
        }
    }

    private void EncryptEntry(EmbeddedPart part)
    {
        CustomProperty property = part.GetProperty();
        if (property == null)
            return;

        // Each entry gets a fresh signature block, reset before use.
        property.SetSignatureBlock(new SignatureBlock());
        property.GetSignatureBlock().Reset();
        // The stream is rewound so the whole part is compressed, not only what follows an earlier
        // read position.
        part.GetStream().Position = 0L;
        byte[] data = DeflateUtility.CompressStream(part.GetStream(), CompressionMode2.Default);
        // The compressed bytes are recorded in the block, and then the part's data is replaced by
        // the encrypted form of those bytes, made from the save password and the block.
        property.GetSignatureBlock().SetSignature(data);
        part.SetData(PackageEncryptor.Encrypt(data, GetSaveOptions().Password, property.GetSignatureBlock()));
    }

    internal FileArchive GetPackage()
    {
        return m_Package;
    }

    internal OdtSaveOptions GetSaveOptions()
    {
        // The cast assumes the context carries OdtSaveOptions. Any other options type throws here.
        return (OdtSaveOptions)m_Context.SaveOptions;
    }

    internal bool ShouldExportFlat()
    {
        return m_Context.IsFlatExport();
    }

    internal Document GetDocument()
    {
        return m_Context.Document;
    }

    internal Section GetCurrentSection()
    {
        return m_CurrentSection;
    }

    internal void SetCurrentSection(Section section)
    {
        m_CurrentSection = section;
    }

    internal MarkupWriter GetContentWriter()
    {
        return m_ContentWriter;
    }

    /// <summary>
    /// Three mode checks used throughout the helpers. Body counts as both top-level and text,
    /// MasterPage as both top-level and styles, and Collect and AutomaticStyles satisfy none of the
    /// three.
    /// </summary>
    internal bool IsTopLevelMode()
    {
        return m_SaveMode == ExportMode.Body || m_SaveMode == ExportMode.MasterPage;
    }

    internal bool IsTextMode()
    {
        return m_SaveMode == ExportMode.Body || m_SaveMode == ExportMode.Text;
    }

    internal bool IsStylesMode()
    {
        return m_SaveMode == ExportMode.Styles || m_SaveMode == ExportMode.MasterPage;
    }

    internal ExportMode GetSaveMode()
    {
        return m_SaveMode;
    }

    internal void SetSaveMode(ExportMode saveMode)
    {
        m_SaveMode = saveMode;
    }

    internal int GetListLevel()
    {
        return m_ListLevel;
    }

    internal void SetListLevel(int value)
    {
        m_ListLevel = value;
    }

    internal int GetTableDepth()
    {
        return m_TableDepth;
    }

    internal void SetTableDepth(int value)
    {
        m_TableDepth = value;
    }

    internal int GetShapeDepth()
    {
        return m_ShapeDepth;
    }

    internal void SetShapeDepth(int value)
    {
        m_ShapeDepth = value;
    }

    internal int GetFrameDepth()
    {
        return m_FrameDepth;
    }

    internal void SetFrameDepth(int value)
    {
        m_FrameDepth = value;
    }

    internal int GetSectionIndex()
    {
        return m_SectionIndex;
    }

    internal void SetSectionIndex(int value)
    {
        m_SectionIndex = value;
    }

    internal int GetParagraphIndex()
    {
        return m_ParagraphIndex;
    }

    internal void SetParagraphIndex(int value)
    {
        m_ParagraphIndex = value;
    }

    internal int GetRunIndex()
    {
        return m_RunIndex;
    }

    internal void SetRunIndex(int value)
    {
        m_RunIndex = value;
    }

    internal int GetFootnoteIndex()
    {
        return m_FootnoteIndex;
    }

    internal void SetFootnoteIndex(int value)
    {
        m_FootnoteIndex = value;
    }

    internal int GetCommentIndex()
    {
        return m_CommentIndex;
    }

    internal void SetCommentIndex(int value)
    {
        m_CommentIndex = value;
    }

    internal int GetFieldIndex()
    {
        return m_FieldIndex;
    }

    internal void SetFieldIndex(int value)
    {
        m_FieldIndex = value;
    }

    internal IList<CustomProperty> GetHeaderEntries()
    {
        return m_HeaderEntries;
    }

    internal IList<CustomProperty> GetFooterEntries()
    {
        return m_FooterEntries;
    }

    internal IList<CustomProperty> GetMathEntries()
    {
        return m_MathEntries;
    }

    internal IList<Node> GetCommentNodes()
    {
        return m_CommentNodes;
    }

    internal bool GetSuppressMath()
    {
        return m_SuppressMath;
    }

    internal void SetSuppressMath(bool value)
    {
        m_SuppressMath = value;
    }

    internal bool GetIsInFootnote()
    {
        return m_IsInFootnote;
    }

    internal void SetIsInFootnote(bool value)
    {
        m_IsInFootnote = value;
    }

    internal bool GetOutputStarted()
    {
        return m_OutputStarted;
    }

    internal void SetOutputStarted(bool value)
    {
        m_OutputStarted = value;
    }

    internal bool GetIsInHeader()
    {
        return m_IsInHeader;
    }

    internal void SetIsInHeader(bool value)
    {
        m_IsInHeader = value;
    }

    internal int GetPageCount()
    {
        return m_PageCount;
    }

    internal void SetPageCount(int value)
    {
        m_PageCount = value;
    }

    internal bool GetHasPendingBreak()
    {
        return m_HasPendingBreak;
    }

    internal void SetHasPendingBreak(bool value)
    {
        m_HasPendingBreak = value;
    }

    internal bool GetIsSectionStart()
    {
        return m_IsSectionStart;
    }

    internal void SetIsSectionStart(bool value)
    {
        m_IsSectionStart = value;
    }

    internal bool GetIsBodyStart()
    {
        return m_IsBodyStart;
    }

    internal void SetIsBodyStart(bool value)
    {
        m_IsBodyStart = value;
    }

    internal bool GetIsFirstParagraph()
    {
        return m_IsFirstParagraph;
    }

    internal void SetIsFirstParagraph(bool value)
    {
        m_IsFirstParagraph = value;
    }

    internal bool GetIsTableOpen()
    {
        return m_IsTableOpen;
    }

    internal void SetIsTableOpen(bool value)
    {
        m_IsTableOpen = value;
    }

    internal CacheContext GetNamedStyles()
    {
        return m_NamedStyles;
    }

    internal CacheContext GetAutoStyles()
    {
        return m_AutoStyles;
    }

    internal CacheContext GetMasterStyles()
    {
        return m_MasterStyles;
    }

    internal Node GetCurrentNode()
    {
        return m_CurrentNode;
    }

    internal Paragraph GetCurrentParagraph()
    {
        return m_CurrentParagraph;
    }

    internal void SetCurrentParagraph(Paragraph paragraph)
    {
        m_CurrentParagraph = paragraph;
    }

    internal ElementTracker GetTracker()
    {
        return m_Tracker;
    }

    internal NodeList2<string> GetNameRegistry()
    {
        return m_NameRegistry;
    }

    internal bool GetIsInListItem()
    {
        return m_IsInListItem;
    }

    internal void SetIsInListItem(bool value)
    {
        m_IsInListItem = value;
    }

    /// <summary>
    /// Reads the callback from the document each time, so a callback set on the document is seen at
    /// once.
    /// </summary>
    internal IWarningCallback GetWarningCallback()
    {
        return m_Context.Document.WarningCallback;
    }

    /// <summary>
    /// Set only by WriteMathObject, while it visits the comments inside an equation.
    /// </summary>
    internal bool GetIsWritingComments()
    {
        return m_IsWritingComments;
    }

    internal bool GetIsInDrawing()
    {
        return m_IsInDrawing;
    }

    internal void SetIsInDrawing(bool value)
    {
        m_IsInDrawing = value;
    }

    internal bool GetIsInTextBox()
    {
        return m_IsInTextBox;
    }

    internal void SetIsInTextBox(bool value)
    {
        m_IsInTextBox = value;
    }

    internal bool GetIsInGroupShape()
    {
        return m_IsInGroupShape;
    }

    internal void SetIsInGroupShape(bool value)
    {
        m_IsInGroupShape = value;
    }

    internal bool GetIsInFrame()
    {
        return m_IsInFrame;
    }

    internal void SetIsInFrame(bool value)
    {
        m_IsInFrame = value;
    }

    internal Stack<string> GetElementStack()
    {
        return m_ElementStack;
    }

    /// <summary>
    /// Factor that helpers read and set, 1 by default.
    /// </summary>
    internal double GetScale()
    {
        return m_Scale;
    }

    internal void SetScale(double value)
    {
        m_Scale = value;
    }

    internal List<CustomProperty> GetEntriesWithContent()
    {
        List<CustomProperty> entries = new List<CustomProperty>();
        // Before a package exists this returns an empty list rather than null.
        if (m_Package == null)
            return entries;

        foreach (EmbeddedPart part in m_Package.Entries())
        {
            // Only parts that carry a property are returned; plain parts are left out.
            if (part.HasProperty())
                entries.Add(part.GetProperty());
        }
        return entries;
    }

    /// <summary>
    /// Converts a length in twips to a measure string in the chosen unit.
    /// </summary>
    internal string FormatTwips(int valueToConvert)
    {
        // int.MinValue yields null instead of a measure string.
        if (valueToConvert == int.MinValue)
            return null;

        string returnString;

        // Centimeters are rounded to 3 decimals and inches to 5. Example: 1440 twips is 2.54
        // centimeters or 1 inch. Any other unit option throws ArgumentOutOfRangeException.
        switch (GetSaveOptions().MeasureUnit)
        {
            case OdtSaveMeasureUnit.Centimeters:
                returnString = string.Format(StringTable.GetString(1247322146), FormatHelper.FormatDoubleRounded(UnitConverter4.TwipsToCentimeters(valueToConvert), 3));
                break;

            case OdtSaveMeasureUnit.Inches:
                returnString = string.Format(StringTable.GetString(1247319487), FormatHelper.FormatDoubleRounded(UnitConverter4.TwipsToInches(valueToConvert), 5));
                break;

            default:
                throw new ArgumentOutOfRangeException(StringTable.GetString(1247322759));
        }
        return returnString;
    }

    /// <summary>
    /// Converts a length in points to a measure string in the chosen unit.
    /// </summary>
    internal string FormatDimension(double pointsToConvert)
    {
        string returnString;

        // Same rounding as FormatTwips, but the input is in points. Example: 72 points is 1 inch
        // or 2.54 centimeters. Unknown units throw here as well.
        switch (GetSaveOptions().MeasureUnit)
        {
            case OdtSaveMeasureUnit.Centimeters:
                returnString = string.Format(StringTable.GetString(1247322146), FormatHelper.FormatDoubleRounded(UnitConverter4.PointsToCentimeters(pointsToConvert), 3));
                break;

            case OdtSaveMeasureUnit.Inches:
                returnString = string.Format(StringTable.GetString(1247319487), FormatHelper.FormatDoubleRounded(UnitConverter4.PointsToInches(pointsToConvert), 5));
                break;

            default:
                throw new ArgumentOutOfRangeException(StringTable.GetString(1247322759));
        }
        return returnString;
    }

    /// <summary>
    /// Returns a string indicating a measure unit depending on the chosen measure unit option.
    /// </summary>
    internal string GetUnitName()
    {
        // Returns the unit name matching the MeasureUnit option that FormatTwips and
        // FormatDimension use, and throws for any other unit.
        switch (GetSaveOptions().MeasureUnit)
        {
            case OdtSaveMeasureUnit.Centimeters:
                return StringTable.GetString(1247790498);
            case OdtSaveMeasureUnit.Inches:
                return StringTable.GetString(1247319467);
            default:
                throw new ArgumentOutOfRangeException(StringTable.GetString(1247322759));
        }
    }

    internal string FormatIntLength(int value)
    {
        // Converts the length to points first and then formats it in the chosen unit.
        return FormatDimension(UnitConverter4.LengthToPoints(value));
    }

    internal string FormatPoints(double value)
    {
        // Always points with two decimals, whatever the measure unit option says.
        return string.Format(StringTable.GetString(1247208789), FormatHelper.FormatDoubleTwoPlaces(value));
    }

    /// <summary>
    /// Returns true when the section start breaks the page.
    /// </summary>
    private static bool SectionStartsPage(SectionStart section)
    {
        // New, even and odd page starts break the page. Continuous and every other section start
        // give false.
        return section == SectionStart.NewPage || section == SectionStart.EvenPage || section == SectionStart.OddPage;
    }
}
