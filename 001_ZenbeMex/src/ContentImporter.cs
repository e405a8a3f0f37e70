/*
 * Builds a word-processing document from a marked-up source stream. Import loads and parses the
 * content, then sets up the style, list, table, bookmark, field and note helpers, which all write
 * through one DocumentBuilder. ImportNode then walks the element tree, sending start tags, end
 * tags and text to HandleElement and HandleText, which try a fixed chain of handlers until one
 * reports the element handled or skipped. A style is pushed on each start tag and popped on the
 * matching end, so mConversion always describes the element being processed. Note references
 * create pending notes that are filled in when the matching note body appears later, and header,
 * footer and separator content is imported after the main body.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Notes;
using ZenbeMex.Tables;
using ZenbeMex.Themes;

internal sealed partial class ContentImporter : IDocumentVisitor
{
    /// <summary>
    /// The one insertion cursor that every handler writes through. It is created at the start of
    /// each Import call, so every helper built from it has to be created after it.
    /// </summary>
    private DocumentBuilder mBuilder;
    /// <summary>
    /// Base directory for resolving relative image and sub-document paths. Import sets it to an
    /// empty string when the document reports none, so the resource loader is never handed null.
    /// </summary>
    private string mDocumentRootDirectory;
    /// <summary>
    /// Parsed main content. Its Notes list templates are reused when header and footer list
    /// numbering is set up in ImportHeadersFooters.
    /// </summary>
    private ReportModel mTransformedContent;
    /// <summary>
    /// Computes paragraph, run and section formatting from the current style. Import calls Start
    /// before any content is written, and Finish is the last step of Import.
    /// </summary>
    private FormatScope mFormatScope;
    /// <summary>
    /// True only right after AppendText has written ordinary text. Block boundaries, hyperlink
    /// starts, tabs, symbol characters and line breaks clear it, so the next text goes into a new
    /// Run instead of being appended to the previous one.
    /// </summary>
    private bool mCanMergeRuns;
    /// <summary>
    /// Set by an anchor start tag but not written at once. StartPendingHyperlink opens it when the
    /// first content arrives, and EndHyperlink closes it and sets this field back to null.
    /// </summary>
    private HyperlinkState mHyperlink;
    private BookmarkWriter mBookmarkWriter;
    /// <summary>
    /// Qualified tag name for list-label elements. It is built from the root's namespace
    /// declarations by GetQualifiedName.
    /// </summary>
    private string mListLabelElementName;
    /// <summary>
    /// Qualified tag name for field-code elements. It is matched only inside ignored regions, in
    /// HandleFieldCodeElement.
    /// </summary>
    private string mFieldCodeElementName;
    /// <summary>
    /// Set at a list label's start tag and cleared at its end tag, or after HandleText removes one
    /// non-breaking space.
    /// </summary>
    private bool mAfterListLabel;
    private readonly ResourceLoader3 mResourceLoader;
    private ImageInserter2 mImageInserter;
    private ParagraphState mParagraphState;
    /// <summary>
    /// Tracks block starts and ends, attached paragraphs and finished tables. It exists from
    /// construction but is only usable after Import calls Initialize with the builder.
    /// </summary>
    private readonly TableFinalizer mBlocksProcessor;
    /// <summary>
    /// State for tab and field-code handling. HandleTabElement and HandleText both consult it.
    /// </summary>
    private readonly FieldCodeProcessor mFields;
    private readonly SymbolFontState mSymbolFont;
    private HeaderFooterCollector mHeaderFooters;
    private ListNumberingEngine mListNumberings;
    private StyledListBuilder mStyledListBuilder;
    private ListElementBuilder mListElementBuilder;
    /// <summary>
    /// Footnotes keyed by the id found on the reference. Each entry is created when its reference
    /// is met and filled when the matching note body is met.
    /// </summary>
    private readonly NoteCollection mDeferredFootnotes;
    /// <summary>
    /// Endnote counterpart of mDeferredFootnotes, with the same id-keyed lifecycle.
    /// </summary>
    private readonly NoteCollection mDeferredEndnotes;
    /// <summary>
    /// The note created by the latest reference start tag. InsertPendingNote consumes it by
    /// inserting the Footnote node and then setting this field to null.
    /// </summary>
    private PendingNote mCurrentFootnote;
    /// <summary>
    /// True between a note reference's start and end tags. While it is true, the first text or
    /// special character inside the reference becomes the note mark.
    /// </summary>
    private bool mNoteReferencePending;
    /// <summary>
    /// True while a note body is being imported. It stops new references and note insertion from
    /// nesting notes inside notes.
    /// </summary>
    private bool mProcessingNote;
    private ForeignContentHandler mForeignContent;
    private FieldBuilder mFieldBuilder;
    /// <summary>
    /// Table nesting counter. BuildTable receives true only when this counter is 1, that is, for a
    /// table not nested in another one.
    /// </summary>
    private int mTableDepth;
    private ScopeTracker mScopeTracker;
    /// <summary>
    /// Clear sides remembered by ApplyClear(true) and used as the starting value of later
    /// ApplyClear calls. Each ImportNode call resets it to None.
    /// </summary>
    private BorderSides mBorderSides;
    private ParagraphFormatter mParagraphFormatter;
    private BorderFactory mBorderFactory;
    private ConversionOptions2 mConversion;

    /// <summary>
    /// Creates only the state that does not depend on a document. Every builder-bound helper is
    /// created later, in Import.
    /// </summary>
    internal ContentImporter(ResourceLoader3 resourceLoader)
    {
        mBlocksProcessor = new TableFinalizer(false, true, false);
        mResourceLoader = resourceLoader;
        mDeferredFootnotes = new NoteCollection();
        mDeferredEndnotes = new NoteCollection();
        mCurrentFootnote = null;
        mNoteReferencePending = false;
        mProcessingNote = false;
        mFields = new FieldCodeProcessor();
        mSymbolFont = new SymbolFontState();
    }

    /// <summary>
    /// Sets up compatibility, theme and an empty first section, loads the content, and builds the
    /// formatting chain. It then imports the body, then headers, footers and separators, and
    /// finally finishes every helper. subDocumentEncoding is used only for the header and footer
    /// sources loaded in ImportSubDocuments.
    /// </summary>
    internal void Import(Stream recordStream, Encoding encoding, Document doc, Encoding subDocumentEncoding)
    {
        doc.CompatibilityOptions.ApplyCompatVersion(CompatVersion.HtmlImport);
        doc.SetTheme(Theme.GetDefault().CloneTheme());

        mBuilder = new DocumentBuilder(doc);
        // Clears the first section so the imported content starts on an empty section instead of
        // following existing body content.
        mBuilder.Document.GetFirstSection().ClearContent();

        mDocumentRootDirectory = mBuilder.Document.GetOriginalDirectory();
        if (mDocumentRootDirectory == null)
            mDocumentRootDirectory = string.Empty;

        mScopeTracker = new ScopeTracker(true);

        // Must follow the creation of mBuilder and mDocumentRootDirectory, because LoadContent
        // reads both of them.
        mTransformedContent = LoadContent(recordStream, encoding);

        // Each step from here to the creation of mParagraphState feeds the next one: the CSS
        // context is needed for the frame writer, both are needed for the conversion options, and
        // the options are needed for the formatters. Reordering these steps would pass unset
        // fields along.
        CssWriterContext cssContext = CreateCssContext(mTransformedContent.Options.GetStyleSheet());
        FrameWriter frameWriter = cssContext.CreateFrameWriter((ICollection<FieldInstruction2>)mTransformedContent.Shapes);
        mBorderFactory = new BorderFactory(true);
        mConversion = CreateConversionOptions(mTransformedContent, cssContext, frameWriter, mBorderFactory);
        mParagraphFormatter = new ParagraphFormatter(mConversion, mBorderFactory);
        mFormatScope = CreateFormatScope(mParagraphFormatter, mConversion);
        // The format scope must be started and given the current section before any paragraph is
        // formatted.
        mFormatScope.Start();
        mFormatScope.ApplySection(mBuilder.CurrentSection);
        mParagraphState = new ParagraphState(mBuilder, mBlocksProcessor);

        // These two names come out empty when the root declares neither namespace. In that case no
        // tag equals them, and list labels and field codes are never recognised.
        mListLabelElementName = GetQualifiedName(mTransformedContent.Options.GetRoot(), StringTable2.Lookup(-2076986356), StringTable2.Lookup(-2076887490));
        mFieldCodeElementName = GetQualifiedName(mTransformedContent.Options.GetRoot(), StringTable2.Lookup(-2076986274), StringTable2.Lookup(-2076845571));

        mBlocksProcessor.Initialize(mBuilder, mBorderFactory);

        // Kept in a local because the field is set to null before ImportSubDocuments runs. While
        // the field is non-null, HandleSection registers each section it meets into this
        // collector.
        HeaderFooterCollector headerFooters = new HeaderFooterCollector();
        mHeaderFooters = headerFooters;
        mImageInserter = new ImageInserter2(mBuilder.Document, mResourceLoader, mDocumentRootDirectory);

        // The main body uses a list context with an empty source path and an empty id.
        // ImportHeadersFooters uses (source path, element id) pairs instead, so numbering for the
        // body and for each header or footer is stored separately.
        ListContext mainListContext = new ListContext(string.Empty, string.Empty);
        mListNumberings = new ListNumberingEngine(mBuilder.Document.Lists);
        mStyledListBuilder = new StyledListBuilder(mBuilder, mListNumberings, mainListContext, mTransformedContent.Notes, mImageInserter);
        mListElementBuilder = new ListElementBuilder(mBuilder, mListNumberings, mainListContext);
        // Saves the numbering state that existed before the import and resets it, so the body's
        // lists start counting fresh.
        mListNumberings.SaveState();
        mListNumberings.ResetState();

        mForeignContent = new ForeignContentHandler(mBuilder, mResourceLoader, true);
        mBookmarkWriter = new BookmarkWriter(mBuilder);
        mFieldBuilder = new FieldBuilder(mBuilder);

        // The root's style is pushed here because ImportNode never pushes or pops the style of the
        // element it was given.
        mConversion.PushStyle((IStyledNode2)mTransformedContent.Options.GetRoot(), false);
        ImportNode(mTransformedContent.Options.GetRoot());
        mConversion.PopStyle();

        // Stores the body's numbering under the main context and then restores the saved state, so
        // header imports start from the saved state instead of the body's counters.
        mListNumberings.StoreState(mainListContext);
        mListNumberings.RestoreState();

        // Setting this to null stops HandleSection from registering sections found inside header
        // and footer content.
        mHeaderFooters = null;
        ImportSubDocuments(headerFooters, subDocumentEncoding);

        // Pending bookmarks, deferred notes, open fields, list numbering and formatting are
        // finalised in this order, after all content, sub-documents included, has been written.
        mBookmarkWriter.Finish();
        mDeferredFootnotes.Complete();
        mDeferredEndnotes.Complete();
        mFieldBuilder.Finish();
        mListNumberings.Finish();
        mFormatScope.Finish();
    }

    /// <summary>
    /// Detects the encoding, loads the markup, and runs a font-set pass over the whole tree. That
    /// pass collects the shapes, tables and list-style rules needed later. It uses
    /// mDocumentRootDirectory and, through CreateListTemplates, mBuilder, so both must already be
    /// set.
    /// </summary>
    private ReportModel LoadContent(Stream stream, Encoding encoding)
    {
        encoding = EncodingDetector.GetEncoding(encoding, stream);

        ReportOptions options = ReportOptions.Load(stream, encoding);
        FontSetBuilder fontSetBuilder = CreateCssContext(options.GetStyleSheet()).CreateFontSetBuilder(mDocumentRootDirectory, mResourceLoader);
        fontSetBuilder.Collect((INode2)options.GetRoot());

        ReportModel result = default(ReportModel);
        result.Options = options;
        result.Shapes = fontSetBuilder.GetShapes();
        result.Tables = fontSetBuilder.GetTables();
        result.Notes = CreateListTemplates(fontSetBuilder.GetListRules());
        return result;
    }

    /// <summary>
    /// Parses each rule's definition against the document's fonts. A rule whose definition yields
    /// no items is dropped, and the remaining templates keep the rules' order.
    /// </summary>
    private List<ListTemplate2> CreateListTemplates(IList<ListStyleRule> rules)
    {
        List<ListTemplate2> templates = new List<ListTemplate2>();
        foreach (ListStyleRule rule in rules)
        {
            ObjectCache definition = ListStyleParser.Parse(rule.GetDefinition(), mBuilder.Document.GetFontInfos());
            if (definition.HasItems())
            {
                ListTemplate2 template = new ListTemplate2(rule.GetName(), definition);
                templates.Add(template);
            }
        }
        return templates;
    }

    /// <summary>
    /// Builds a new context on every call, so LoadContent and Import each work with their own
    /// context over the same stylesheet.
    /// </summary>
    private static CssWriterContext CreateCssContext(StyleSheet styleSheet)
    {
        return new CssWriterContext(FontSizeCalculator.FromStyleSheet(styleSheet), CssMode.Default, ColorValue2.Empty, true);
    }

    private FormatScope CreateFormatScope(ParagraphFormatter paragraphFormatter, ConversionOptions2 conversion)
    {
        return new FormatScope(mBuilder.Document, conversion, paragraphFormatter);
    }

    private static ConversionOptions2 CreateConversionOptions(ReportModel content, CssWriterContext cssContext, FrameWriter frameWriter, BorderFactory borderFactory)
    {
        return cssContext.CreateConversionOptions(content.Shapes, content.Tables, string.Empty, string.Empty, frameWriter, true, true, false, borderFactory);
    }

    /// <summary>
    /// Walks root's subtree with a reset paragraph state, no list-label flag and no clear sides. It
    /// is called for the body, for each header, footer and separator, and again through Visit for
    /// table content. Elements inside a tag region counted by ignoredDepth only get field-code
    /// handling, and their text is dropped. Elements that are neither known nor in the foreign
    /// namespace get no style push, but their children are still walked.
    /// </summary>
    private void ImportNode(IBookmarkTarget root)
    {
        mParagraphState.Reset();
        mAfterListLabel = false;
        mBorderSides = BorderSides.None;
        // Counts how deeply the walk is nested in the ignored tag. For example, two nested start
        // tags raise it to 2, and the first end tag brings it back to 1.
        int ignoredDepth = 0;

        NodeWalker walker = new NodeWalker(root);
        while (walker.MoveNext())
        {
            object current = walker.GetCurrent();
            if (current is IBookmarkTarget)
            {
                IBookmarkTarget element = (IBookmarkTarget)current;
                bool isRoot = element == root;
                if (element.GetTagName() == StringTable2.Lookup(-2076895158))
                {
                    ignoredDepth += walker.IsStartTag() ? 1 : -1;
                }
                else if (ignoredDepth > 0)
                {
                    // A field-code element returns Skip, so its text children are not walked again
                    // as normal text.
                    if (HandleIgnoredElement(element, walker.IsStartTag()) == ElementResult.Skip)
                        walker.SkipChildren();
                }
                else if (element.GetTagName() == mListLabelElementName)
                {
                    HandleListLabel(walker.IsStartTag());
                }
                else
                {
                    // Elements in this namespace are only treated as foreign content when no style
                    // reference is active. The same test is repeated in HandleElement.
                    bool isForeign = element.GetNamespace() == StringTable2.Lookup(-2076985880) && mConversion.GetStyleRef() == StyleRef.None;
                    if (KnownNameSet.IsKnownName(element.GetTagName()) || isForeign)
                    {
                        if (walker.IsStartTag())
                        {
                            if (!isRoot)
                                mConversion.PushStyle((IStyledNode2)element, false);

                            // Any result other than Handled (Skip or NotHandled) skips the
                            // children and pops the element's style at once, so a rejected element
                            // leaves no style on the stack.
                            if (HandleElement(true) != ElementResult.Handled)
                            {
                                walker.SkipChildren();
                                if (!isRoot)
                                    mConversion.PopStyle();
                            }
                        }
                        else
                        {
                            HandleElement(false);
                            if (!isRoot)
                                mConversion.PopStyle();
                        }
                    }
                }
            }
            else if (current is XmlEscapedText && ignoredDepth == 0)
            {
                XmlEscapedText text = (XmlEscapedText)current;
                HandleText(text.GetText());
            }
        }

        // Closes whatever paragraph state the walk left open.
        mParagraphState.End();
    }

    /// <summary>
    /// Resolves the collected sections against the document, then imports header and footer content
    /// from the main content under the empty source path. Each referenced source path is then
    /// loaded through the resource loader and imported the same way; a path that returns no bytes
    /// is skipped. Default footnote and endnote separators are requested for all four separator
    /// types last, after any imported ones have been added.
    /// </summary>
    private void ImportSubDocuments(HeaderFooterCollector collector, Encoding encoding)
    {
        collector.Resolve(mBuilder.Document);
        if (collector.HasContentFor(string.Empty))
            ImportHeadersFooters(string.Empty, mTransformedContent, collector);

        foreach (string sourcePath in collector.GetSourcePaths())
        {
            byte[] bytes = mResourceLoader.GetDocumentBytes(mDocumentRootDirectory, sourcePath);
            if (bytes != null)
            {
                ReportModel content;
                using (MemoryStream stream = new MemoryStream(bytes))
                {
                    content = LoadContent(stream, encoding);
                }

                if (collector.HasContentFor(sourcePath))
                    ImportHeadersFooters(sourcePath, content, collector);
            }
        }

        DocumentSaveVisitor.AddDefaultSeparator(mBuilder.Document, FootnoteSeparatorType.FootnoteSeparator);
        DocumentSaveVisitor.AddDefaultSeparator(mBuilder.Document, FootnoteSeparatorType.FootnoteContinuationSeparator);
        DocumentSaveVisitor.AddDefaultSeparator(mBuilder.Document, FootnoteSeparatorType.EndnoteSeparator);
        DocumentSaveVisitor.AddDefaultSeparator(mBuilder.Document, FootnoteSeparatorType.EndnoteContinuationSeparator);
    }

    /// <summary>
    /// Walks the whole tree of one content source, pushing a style on every start tag and popping
    /// it on every end tag. Only two tag names are acted on. For those, the lower-cased id and the
    /// lower-cased kind property decide whether the element supplies separators, headers or
    /// footers. The style pushed for the element stays in place while ImportNode imports it, and
    /// serves as that element's style.
    /// </summary>
    private void ImportHeadersFooters(string sourcePath, ReportModel content, HeaderFooterCollector collector)
    {
        // For an external source its own list templates come first, followed by the main content's
        // templates. For the main source, only the main templates are used.
        List<ListTemplate2> listTemplates = new List<ListTemplate2>();
        if (StringHelper.IsValid(sourcePath))
            listTemplates.AddRange(content.Notes);
        listTemplates.AddRange(mTransformedContent.Notes);

        mListNumberings.SaveState();

        NodeWalker walker = new NodeWalker(content.Options.GetRoot());
        while (walker.MoveNext())
        {
            IBookmarkTarget element = walker.GetCurrent() as IBookmarkTarget;
            if (element == null)
                continue;

            if (!walker.IsStartTag())
            {
                mConversion.PopStyle();
                continue;
            }

            mConversion.PushStyle((IStyledNode2)element, false);
            if (element.GetTagName() != StringTable2.Lookup(-2076874210) && element.GetTagName() != StringTable2.Lookup(-2076940222))
                continue;

            // The id is lower-cased, and together with the source path it forms the list context
            // used to find the targets registered for this element.
            string id = element.GetAttributes().GetValueOrDefault(StringTable2.Lookup(-2076903949), string.Empty).ToLowerInvariant();
            ListContext listContext = new ListContext(sourcePath, id);
            string kind = mConversion.GetProperties().GetString(StringTable2.Lookup(-2076430517)).ToLowerInvariant();
            if (kind == StringTable2.Lookup(-2076430493) || kind == StringTable2.Lookup(-2076430454) ||
                kind == StringTable2.Lookup(-2076430420) || kind == StringTable2.Lookup(-2076430399) ||
                kind == StringTable2.Lookup(-2076430359) || kind == StringTable2.Lookup(-2076430836) ||
                kind == StringTable2.Lookup(-2076982218) || kind == StringTable2.Lookup(-2076982213))
            {
                foreach (FootnoteSeparatorInfo separatorInfo in collector.GetSeparators(listContext))
                {
                    // The loop stops at the first separator type the document already has, so
                    // later separator entries for this element are not imported.
                    if (mBuilder.Document.FootnoteSeparators[separatorInfo.GetSeparatorType()] != null)
                        break;

                    FootnoteSeparator separator = new FootnoteSeparator(mBuilder.Document, separatorInfo.GetSeparatorType());
                    mBuilder.Document.FootnoteSeparators.Add(separator);
                    separator.AppendChild(new Paragraph(mBuilder.Document));
                    // The builder is moved into the new separator's single empty paragraph, so
                    // ImportNode writes the element's content there.
                    mBuilder.MoveTo(separator.FirstParagraph);
                    ImportNode(element);
                }

                foreach (HeaderFooterTarget target in collector.GetHeaderFooterTargets(listContext))
                {
                    // As with separators, the loop stops at the first target whose section already
                    // has this header or footer type.
                    if (target.GetSection().HeadersFooters[target.GetHeaderFooterType()] != null)
                        break;

                    HeaderFooter headerFooter = new HeaderFooter(mBuilder.Document, target.GetHeaderFooterType());
                    target.GetSection().HeadersFooters.Add(headerFooter);

                    string storyKind = headerFooter.IsHeader ? StringTable2.Lookup(-2076189416) : StringTable2.Lookup(-2076190010);
                    mFormatScope.EnterStory(storyKind);

                    // A target linked to the previous section stops the loop after its header or
                    // footer has been added and its story entered. That header or footer gets no
                    // paragraph and no content.
                    if (target.IsLinkedToPrevious())
                        break;

                    headerFooter.AppendChild(new Paragraph(mBuilder.Document));
                    mBuilder.MoveTo(headerFooter.FirstParagraph);

                    // Each header or footer gets fresh numbering and new list builders bound to
                    // its own list context. Its numbering is then stored under that context. The
                    // replaced builders stay in use for any later header and footer imports.
                    mListNumberings.ResetState();
                    mStyledListBuilder = new StyledListBuilder(mBuilder, mListNumberings, listContext, listTemplates, mImageInserter);
                    mListElementBuilder = new ListElementBuilder(mBuilder, mListNumberings, listContext);
                    ImportNode(element);
                    mListNumberings.StoreState(listContext);
                }
            }
        }

        // Returns numbering to the state saved at the start of this method.
        mListNumberings.RestoreState();
    }

    /// <summary>
    /// Only field-code elements are acted on inside an ignored region. Any other element returns
    /// NotHandled, so the walk continues into its children.
    /// </summary>
    private ElementResult HandleIgnoredElement(IBookmarkTarget element, bool isStart)
    {
        ElementResult result = HandleFieldCodeElement(element, isStart);
        if (result != ElementResult.NotHandled)
            return result;

        return ElementResult.NotHandled;
    }

    /// <summary>
    /// On a field-code start tag, the element's whole text is added as a field instruction. Skip is
    /// returned for both tags, so that text is not walked a second time.
    /// </summary>
    private ElementResult HandleFieldCodeElement(IBookmarkTarget element, bool isStart)
    {
        if (element.GetTagName() != mFieldCodeElementName)
            return ElementResult.NotHandled;

        if (isStart)
            mFieldBuilder.AddInstruction(element.GetText());

        return ElementResult.Skip;
    }

    /// <summary>
    /// Runs the handler chain for the current element in a fixed order: foreign content,
    /// structural, list, note, table, then anchor, span bookmark, tab, symbol font, field marker,
    /// field-code attribute, and finally the generic block or inline handler. Inline scope is
    /// entered or exited only when none of the first four handlers claims the element. Returning
    /// Handled as the final fallback means the children of an unrecognised element are still
    /// walked.
    /// </summary>
    private ElementResult HandleElement(bool isStart)
    {
        IBookmarkTarget element = (IBookmarkTarget)mConversion.GetCurrentElement();
        if (element.GetNamespace() == StringTable2.Lookup(-2076985880) && mConversion.GetStyleRef() == StyleRef.None)
            return mForeignContent.Handle(element);

        bool isBlock = IsBlockElement();
        if (isBlock)
        {
            // Any block boundary stops text from merging into the previous run. Open bookmarks are
            // closed at the block's end tag.
            mCanMergeRuns = false;
            if (!isStart)
                mBookmarkWriter.CloseOpenBookmarks();
        }

        if (isBlock && mHyperlink != null)
            mHyperlink.ContainsBlock = true;

        ElementResult result = HandleStructuralElement(isStart);
        if (result != ElementResult.NotHandled)
            return result;

        result = HandleListElement(isStart);
        if (result != ElementResult.NotHandled)
            return result;

        result = HandleNoteElement(isStart);
        if (result != ElementResult.NotHandled)
            return result;

        result = HandleTableElement();
        if (result != ElementResult.NotHandled)
            return result;

        if (!isBlock)
        {
            if (isStart)
                mFormatScope.EnterInline();
            else
                mFormatScope.ExitInline();
        }

        result = HandleAnchorElement(isStart);
        if (result != ElementResult.NotHandled)
            return result;

        result = HandleSpanBookmark(isStart);
        if (result != ElementResult.NotHandled)
            return result;

        result = HandleTabElement(isStart);
        if (result != ElementResult.NotHandled)
            return result;

        result = HandleSymbolFont(isStart);
        if (result != ElementResult.NotHandled)
            return result;

        result = HandleFieldMarker(isStart);
        if (result != ElementResult.NotHandled)
            return result;

        result = HandleFieldCodeAttribute(isStart);
        if (result != ElementResult.NotHandled)
            return result;

        result = isBlock ? HandleBlockElement(isStart) : HandleInlineElement(isStart);
        if (result != ElementResult.NotHandled)
            return result;

        return ElementResult.Handled;
    }

    /// <summary>
    /// Handles document-level and structural tags. Two of them set the default tab stop from the
    /// current style. One of those also registers namespaces; the other applies page setup from the
    /// section properties and opens a block. Four names return Skip, so their whole subtree is
    /// dropped. Line breaks, images and list containers are passed on to their own handlers.
    /// </summary>
    private ElementResult HandleStructuralElement(bool isStart)
    {
        string name = mConversion.GetCurrentElement().GetName();
        if (name == null)
            return ElementResult.NotHandled;

        if (name == StringTable2.Lookup(-2076875024))
        {
            if (isStart)
            {
                ApplyDefaultTabStop();
                mForeignContent.RegisterNamespaces((IBookmarkTarget)mConversion.GetCurrentElement());
            }
            return ElementResult.Handled;
        }

        if (name == StringTable2.Lookup(-2076910653))
            return ElementResult.Handled;

        if (name == StringTable2.Lookup(-2076873809))
        {
            if (isStart)
            {
                ApplyDefaultTabStop();
                PropertyBag5 sectionProperties = mFormatScope.GetSectionProperties();
                PageSetupReader.Apply((IRevisionAccessor)mBuilder.Document, sectionProperties);
                StartBlock();
                CompleteBlock(true);
            }
            else
            {
                EndBlock();
            }
            return ElementResult.Handled;
        }

        if (name == StringTable2.Lookup(-2076936386) || name == StringTable2.Lookup(-2076873805) ||
            name == StringTable2.Lookup(-2076937115) || name == StringTable2.Lookup(-2076984789))
            return ElementResult.Skip;

        if (name == StringTable2.Lookup(-2076802111))
        {
            HandleLineBreak(isStart);
            return ElementResult.Handled;
        }

        if (name == StringTable2.Lookup(-2076940194))
        {
            HandleImage(isStart);
            return ElementResult.Handled;
        }

        if (name == StringTable2.Lookup(-2076441968) || name == StringTable2.Lookup(-2076441959))
        {
            mListElementBuilder.HandleList(mConversion.GetCurrentElement(), mConversion.GetProperties(), isStart);
            return ElementResult.Handled;
        }

        return ElementResult.NotHandled;
    }

    /// <summary>
    /// Reads a length from the current style, scales it by 20 and stores it as the default tab
    /// stop. A NaN length leaves the setting unchanged. A scaled value in int range is rounded and
    /// kept to its low 16 bits: 36 gives 720, while 4000 gives 80000, which becomes 80000 &amp;
    /// 0xFFFF = 14464. Values above int.MaxValue up to uint.MaxValue become 0xFFFF, and anything
    /// outside both ranges becomes 0.
    /// </summary>
    private void ApplyDefaultTabStop()
    {
        double value = mConversion.GetProperties().GetLength(StringTable2.Lookup(-2076258015));
        if (MathUtil.IsNaN(value))
            return;

        value *= 20d;
        int twips = 0;
        if (value >= int.MinValue)
        {
            if (value <= int.MaxValue)
            {
                twips = MathUtil.RoundToInt(value);
                twips &= 0xFFFF;
            }
            else if (value <= uint.MaxValue)
            {
                twips = 0xFFFF;
            }
        }
        mBuilder.Document.GetSettingsData().DefaultTabStop = twips;
    }

    /// <summary>
    /// Handles list items inside a list and headings that carry a list style. A certain style value
    /// makes the element return Skip. A plain list item outside any list, or a heading without a
    /// list style or a ready styled-list builder, returns NotHandled and falls through to the later
    /// handlers. When the styled builder is ready, list properties come from the style; otherwise
    /// the item is numbered by mListElementBuilder. The end tag closes the list level in the
    /// numbering engine.
    /// </summary>
    private ElementResult HandleListElement(bool isStart)
    {
        if (mConversion.GetProperties().HasValue(StringTable2.Lookup(-2076255435), StringTable2.Lookup(-2076432597)))
            return ElementResult.Skip;

        string name = mConversion.GetCurrentElement().GetName();
        if (name != StringTable2.Lookup(-2076441969) && !CharMap.IsHeadingName(name))
            return ElementResult.NotHandled;

        if (name == StringTable2.Lookup(-2076441969) && !mListElementBuilder.IsInList())
            return ElementResult.NotHandled;

        bool hasListStyle = mConversion.GetProperties()[StringTable2.Lookup(-2076255435)] != null;
        if (CharMap.IsHeadingName(name))
        {
            if (!hasListStyle || !mStyledListBuilder.IsReady())
                return ElementResult.NotHandled;
        }

        mParagraphState.EnsureParagraph(isStart);
        HandleParagraph(isStart);

        string style = ((INode2)mConversion.GetCurrentElement()).GetAttribute(StringTable2.Lookup(-2076937115));
        // The element's inline style attribute is parsed as a block, falling back to the default
        // bag when the attribute is empty.
        PropertyBag5 itemProperties = StringHelper.IsValid(style) ? FieldCodeParser2.ParseBlock(style, MatchContext.None) : PropertyBag5.Default2;
        if (hasListStyle && mStyledListBuilder.IsReady())
        {
            if (name == StringTable2.Lookup(-2076441969))
                mListElementBuilder.ApplyItemProperties(itemProperties, isStart);
            mStyledListBuilder.ApplyListProperties(mConversion.GetProperties(), isStart);
        }
        else
        {
            mListElementBuilder.HandleListItem(mConversion.GetCurrentElement(), itemProperties, isStart);
        }

        if (!isStart)
            mListNumberings.CloseList();

        return ElementResult.Handled;
    }

    /// <summary>
    /// An anchor can carry a bookmark, a hyperlink, or both. A null address means there is no
    /// hyperlink, but an empty address still creates one. On the start tag the hyperlink is only
    /// recorded; it is written when content first arrives. When the element has neither a bookmark
    /// nor a hyperlink, NotHandled lets the later handlers see it.
    /// </summary>
    private ElementResult HandleAnchorElement(bool isStart)
    {
        if (mConversion.GetCurrentElement().GetName() != StringTable2.Lookup(-2076887082))
            return ElementResult.NotHandled;

        bool hasBookmark = false;
        bool hasHyperlink = false;

        string bookmarkName = ((INode2)mConversion.GetCurrentElement()).GetAttribute(StringTable2.Lookup(-2076914704));
        if (StringHelper.IsValid(bookmarkName))
        {
            mBookmarkWriter.HandleBookmark(bookmarkName, isStart);
            hasBookmark = true;
        }

        string address = ((INode2)mConversion.GetCurrentElement()).GetAttribute(StringTable2.Lookup(-2076936368));
        if (address != null)
        {
            string targetFrame = ((INode2)mConversion.GetCurrentElement()).GetAttribute(StringTable2.Lookup(-2076934990));
            string screenTip = ((INode2)mConversion.GetCurrentElement()).GetAttribute(StringTable2.Lookup(-2076873805));
            if (isStart)
            {
                mHyperlink = new HyperlinkState(address, targetFrame, screenTip);
                mCanMergeRuns = false;
            }
            else
            {
                EndHyperlink();
            }
            hasHyperlink = true;
        }

        if (!(hasBookmark || hasHyperlink))
            return ElementResult.NotHandled;

        return ElementResult.Handled;
    }

    /// <summary>
    /// A span whose style names a bookmark opens the bookmark on its start tag and closes it on its
    /// end tag. A span without that style value falls through.
    /// </summary>
    private ElementResult HandleSpanBookmark(bool isStart)
    {
        if (mConversion.GetCurrentElement().GetName() != StringTable2.Lookup(-2076940222))
            return ElementResult.NotHandled;

        string bookmarkName = mConversion.GetProperties().GetText(StringTable2.Lookup(-2076257962));
        if (StringHelper.IsEmpty(bookmarkName))
            return ElementResult.NotHandled;

        mBookmarkWriter.HandleBookmark(bookmarkName, isStart);
        return ElementResult.Handled;
    }

    /// <summary>
    /// Shares tag names with other handlers. The anchor name is treated as a note reference first,
    /// and passes on to HandleAnchorElement only when no note id property is present. A note-body
    /// element with an unknown kind or id continues on to the section handling in
    /// HandleBlockElement.
    /// </summary>
    private ElementResult HandleNoteElement(bool isStart)
    {
        string name = mConversion.GetCurrentElement().GetName();
        if (name == StringTable2.Lookup(-2076887082))
            return HandleNoteReference(isStart);
        if (name == StringTable2.Lookup(-2076874210))
            return HandleNoteBody(isStart);
        if (name == StringTable2.Lookup(-2076940222))
            return HandleSpecialCharacter(isStart);

        return ElementResult.NotHandled;
    }

    private ElementResult HandleNoteReference(bool isStart)
    {
        // Both calls always run because they happen before the || test. An element carrying both
        // ids registers an endnote and then a footnote, and mCurrentFootnote is left pointing at
        // the footnote.
        bool isEndnote = TryStartNote(mDeferredEndnotes, FootnoteType.Endnote, StringTable2.Lookup(-2076190245), isStart);
        bool isFootnote = TryStartNote(mDeferredFootnotes, FootnoteType.Footnote, StringTable2.Lookup(-2076190287), isStart);
        if (isEndnote || isFootnote)
            return ElementResult.Handled;

        return ElementResult.NotHandled;
    }

    /// <summary>
    /// Returns false when the style has no id for this note type. Inside a note body the reference
    /// is claimed but nothing is created. On the start tag a pending note is added under its id and
    /// marked as awaiting its mark; the end tag clears that flag. A repeated id calls notes.Add a
    /// second time.
    /// </summary>
    private bool TryStartNote(NoteCollection notes, FootnoteType footnoteType, string propertyName, bool isStart)
    {
        string noteId = mConversion.GetProperties().GetString(propertyName);
        if (!StringHelper.IsValid(noteId))
            return false;

        if (mProcessingNote)
            return true;

        if (isStart)
        {
            mCurrentFootnote = new PendingNote(footnoteType);
            notes.Add(noteId, mCurrentFootnote);
            mNoteReferencePending = true;
        }
        else
        {
            mNoteReferencePending = false;
        }
        return true;
    }

    /// <summary>
    /// Two kinds are accepted as no-ops, and their children are still walked. For footnote and
    /// endnote kinds, the start tag looks up the note created by the earlier reference, empties it,
    /// and moves output into its first paragraph. The end tag returns output to the main flow. An
    /// unknown id, or an end tag met outside a note body, returns NotHandled.
    /// </summary>
    private ElementResult HandleNoteBody(bool isStart)
    {
        string kind = mConversion.GetProperties().GetString(StringTable2.Lookup(-2076430517));
        NoteCollection notes;
        if (kind == StringTable2.Lookup(-2076257925))
            return ElementResult.Handled;
        if (kind == StringTable2.Lookup(-2076257937))
            return ElementResult.Handled;
        if (kind == StringTable2.Lookup(-2076404528))
            notes = mDeferredFootnotes;
        else if (kind == StringTable2.Lookup(-2076404543))
            notes = mDeferredEndnotes;
        else
            return ElementResult.NotHandled;

        string noteId = ((INode2)mConversion.GetCurrentElement()).GetAttribute(StringTable2.Lookup(-2076903949));
        if (!StringHelper.IsValid(noteId))
            return ElementResult.NotHandled;

        if (isStart)
        {
            if (!notes.Contains(noteId))
                return ElementResult.NotHandled;

            PendingNote note = notes.Get(noteId);
            // This requires that InsertPendingNote has already set the Footnote on this pending
            // note. The node is created only when its reference produced a mark or reached a block
            // boundary.
            ResetNote(note.GetFootnote());
            mParagraphState.MoveTo(note.GetFootnote().FirstParagraph);
            mProcessingNote = true;
        }
        else
        {
            if (!mProcessingNote)
                return ElementResult.NotHandled;

            mParagraphState.ExitNote();
            mProcessingNote = false;
        }
        return ElementResult.Handled;
    }

    /// <summary>
    /// Separator and continuation-separator kinds insert their own special character on the start
    /// tag. The reference kind first tries to insert a pending note with an automatic number, and
    /// inserts a plain reference character only when no note is pending.
    /// </summary>
    private ElementResult HandleSpecialCharacter(bool isStart)
    {
        string kind = mConversion.GetProperties().GetString(StringTable2.Lookup(-2076257892));
        if (kind == StringTable2.Lookup(-2076430493))
        {
            if (isStart)
            {
                SpecialChar separatorChar = CreateSpecialChar('\u0003');
                mBuilder.InsertNode(separatorChar);
            }
            return ElementResult.Handled;
        }

        if (kind == StringTable2.Lookup(-2076430454))
        {
            if (isStart)
            {
                SpecialChar continuationChar = CreateSpecialChar('\u0004');
                mBuilder.InsertNode(continuationChar);
            }
            return ElementResult.Handled;
        }

        if (kind == StringTable2.Lookup(-2076404528))
        {
            if (isStart && !InsertPendingNote(true, null, false))
            {
                SpecialChar referenceChar = CreateSpecialChar('\u0002');
                mBuilder.InsertNode(referenceChar);
            }
            return ElementResult.Handled;
        }

        return ElementResult.NotHandled;
    }

    /// <summary>
    /// Creates and inserts the Footnote node for the pending reference. isAuto true means an
    /// automatic number, and referenceMark is the custom mark text. Nothing happens unless a
    /// reference is awaiting its mark or force is set, and never inside a note body.
    /// SetFromText(!force) records whether the mark came from text rather than from a forced insert
    /// at a block boundary. For example, a reference whose text is "*" reaches here from HandleText
    /// as (false, "*", false). The note is then created with the custom mark "*", and the text
    /// itself is not written.
    /// </summary>
    private bool InsertPendingNote(bool isAuto, string referenceMark, bool force)
    {
        if (!mNoteReferencePending && !force)
            return false;

        if (mProcessingNote)
            return false;

        if (mCurrentFootnote != null && !mCurrentFootnote.IsInserted())
        {
            mCurrentFootnote.SetFootnote(CreateFootnote(mCurrentFootnote.GetFootnoteType(), isAuto, referenceMark));
            ResetNote(mCurrentFootnote.GetFootnote());
            mBuilder.InsertNode(mCurrentFootnote.GetFootnote());
            mCurrentFootnote.SetFromText(!force);
            mCurrentFootnote = null;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Ensures a paragraph exists and applies current paragraph and run formatting, so the new note
    /// takes the run font at the insertion point.
    /// </summary>
    private Footnote CreateFootnote(FootnoteType footnoteType, bool isAuto, string referenceMark)
    {
        mParagraphState.EnsureParagraph();
        ApplyParagraphFormat();
        ApplyRunFormat(true);
        return new Footnote(mBuilder.Document, footnoteType, isAuto, referenceMark, mBuilder.GetRunFont());
    }

    /// <summary>
    /// Leaves the note with exactly one empty paragraph. It runs both when the note is created and
    /// when its body starts, so the body's content replaces anything already in the note.
    /// </summary>
    private void ResetNote(Footnote footnote)
    {
        footnote.RemoveAllChildren();
        footnote.Paragraphs.Add(new Paragraph(mBuilder.Document));
    }

    /// <summary>
    /// Uses the same formatting steps as CreateFootnote, so the special character carries the
    /// current run font.
    /// </summary>
    private SpecialChar CreateSpecialChar(char value)
    {
        mParagraphState.EnsureParagraph();
        ApplyParagraphFormat();
        ApplyRunFormat(true);
        return new SpecialChar(mBuilder.Document, value, mBuilder.GetRunFont());
    }

    /// <summary>
    /// A table under an active style reference is skipped. A table that imports returns Skip
    /// because its rows were built from the table model, not from the walk. A table with no rows or
    /// no columns returns Handled, and its children are walked as ordinary content.
    /// </summary>
    private ElementResult HandleTableElement()
    {
        if (mConversion.GetCurrentElement().GetName() != StringTable2.Lookup(-2076873820))
            return ElementResult.NotHandled;

        if (mConversion.GetStyleRef() != StyleRef.None)
            return ElementResult.Skip;

        if (TryImportTable())
            return ElementResult.Skip;

        return ElementResult.Handled;
    }

    /// <summary>
    /// Closes any open hyperlink before building, so the link does not span the table. The importer
    /// is passed to the layout builder as its visitor, so cell content comes back through Visit
    /// into a nested ImportNode call. The depth counter goes up around the build so that nested
    /// tables see a depth greater than 1.
    /// </summary>
    private bool TryImportTable()
    {
        IBookmarkTarget element = (IBookmarkTarget)mConversion.GetCurrentElement();
        TableModel tableModel = TableModel.Create(element, mConversion, false, mBorderFactory);
        if (tableModel.GetRowCount() == 0 || tableModel.GetColumnCount() == 0)
            return false;

        EndHyperlink();
        mTableDepth++;
        TableLayoutBuilder2 tableBuilder = new TableLayoutBuilder2(mBuilder, mConversion, mFormatScope, mScopeTracker, this, true, mBlocksProcessor, null, mBorderFactory);
        Table table = tableBuilder.BuildTable(tableModel, mTableDepth == 1, element);
        mBlocksProcessor.AddTable(table);
        mTableDepth--;
        return true;
    }

    /// <summary>
    /// A block boundary forces the pending note, if any, to be inserted even though no mark text
    /// arrived. The boundary is then recorded, and the element is handled as a section when it has
    /// the section tag name and as a paragraph otherwise.
    /// </summary>
    private ElementResult HandleBlockElement(bool isStart)
    {
        InsertPendingNote(true, null, true);
        mParagraphState.MarkBlockBoundary(isStart);
        if (mConversion.GetCurrentElement().GetName() == StringTable2.Lookup(-2076874210))
            return HandleSection(isStart);

        HandleParagraph(isStart);
        return ElementResult.Handled;
    }

    /// <summary>
    /// A certain style value makes the start tag return Skip, which drops the element and its
    /// children. Otherwise a block is started, and completed at once when that start reports
    /// success while the current paragraph is still empty.
    /// </summary>
    private ElementResult HandleInlineElement(bool isStart)
    {
        if (isStart)
        {
            if (mConversion.GetProperties().HasValue(StringTable2.Lookup(-2076255435), StringTable2.Lookup(-2076432597)))
                return ElementResult.Skip;

            if (StartBlock() && mBuilder.CurrentParagraph.Count == 0)
                CompleteBlock(true);
        }
        else
        {
            EndBlock();
        }
        return ElementResult.Handled;
    }

    /// <summary>
    /// The returned count is negative for elements that are not tabs. Zero means the element is
    /// handled but writes nothing. Because the merge flag is cleared before every WriteText call,
    /// each tab goes into its own run.
    /// </summary>
    private ElementResult HandleTabElement(bool isStart)
    {
        int tabCount = mFields.HandleFieldCode(mConversion.GetCurrentElement().GetName(), mConversion.GetProperties(), isStart);
        for (int i = 0; i < tabCount; i++)
        {
            mParagraphState.EnsureParagraph();
            ApplyParagraphFormat();
            ApplyRunFormat(true);
            mCanMergeRuns = false;
            WriteText(ControlChar.Tab);
        }

        if (tabCount < 0)
            return ElementResult.NotHandled;

        return ElementResult.Handled;
    }

    /// <summary>
    /// Handles span elements whose kind property has exactly one string value. The field-start kind
    /// acts only on the start tag, and the separator and end kinds act only on the end tag. Any
    /// other combination returns NotHandled. Bookmarks are flushed and a pending hyperlink is
    /// started before the field character, so both enclose it.
    /// </summary>
    private ElementResult HandleFieldMarker(bool isStart)
    {
        if (mConversion.GetCurrentElement().GetName() != StringTable2.Lookup(-2076940222))
            return ElementResult.NotHandled;

        PropertyItem2 item = mConversion.GetProperties()[StringTable2.Lookup(-2076430517)];
        if (item == null || item.GetValues().GetCount() != 1)
            return ElementResult.NotHandled;

        StringArgument argument = item.GetValues().GetFirst() as StringArgument;
        if (argument == null)
            return ElementResult.NotHandled;

        string kind = argument.GetValue();
        if (kind == StringTable2.Lookup(-2076257864))
        {
            if (!isStart)
                return ElementResult.NotHandled;
        }
        else if (kind == StringTable2.Lookup(-2076257874) || kind == StringTable2.Lookup(-2076257840))
        {
            if (isStart)
                return ElementResult.NotHandled;
        }
        else
        {
            return ElementResult.NotHandled;
        }

        mParagraphState.EnsureParagraph();
        ApplyParagraphFormat();
        ApplyRunFormat(true);
        mBookmarkWriter.FlushPending();
        StartPendingHyperlink();

        kind = argument.GetValue();
        if (kind == StringTable2.Lookup(-2076257864))
            mFieldBuilder.StartField();
        else if (kind == StringTable2.Lookup(-2076257874))
            mFieldBuilder.SeparateField();
        else if (kind == StringTable2.Lookup(-2076257840))
            mFieldBuilder.EndField();
        else
            throw new InvalidOperationException(StringTable2.Lookup(-2076257856));

        return ElementResult.Handled;
    }

    /// <summary>
    /// A span whose style carries field-code text writes field start, the code and a separator on
    /// its start tag, and field end on its end tag. The element's own content therefore becomes the
    /// field result.
    /// </summary>
    private ElementResult HandleFieldCodeAttribute(bool isStart)
    {
        if (mConversion.GetCurrentElement().GetName() != StringTable2.Lookup(-2076940222))
            return ElementResult.NotHandled;

        string fieldCode = mConversion.GetProperties().GetText(StringTable2.Lookup(-2076257817));
        if (!StringHelper.IsValid(fieldCode))
            return ElementResult.NotHandled;

        mParagraphState.EnsureParagraph();
        ApplyParagraphFormat();
        ApplyRunFormat(true);
        mBookmarkWriter.FlushPending();
        StartPendingHyperlink();

        if (isStart)
        {
            mFieldBuilder.StartField();
            mBuilder.Write(fieldCode);
            mFieldBuilder.SeparateField();
        }
        else
        {
            mFieldBuilder.EndField();
        }
        return ElementResult.Handled;
    }

    /// <summary>
    /// Handled only when the symbol-font state reports that it changed. WriteText later checks that
    /// state to remap characters.
    /// </summary>
    private ElementResult HandleSymbolFont(bool isStart)
    {
        if (!mSymbolFont.Update(mConversion.GetProperties(), isStart))
            return ElementResult.NotHandled;

        return ElementResult.Handled;
    }

    /// <summary>
    /// Scans the root's attributes for one whose name starts with the looked-up prefix
    /// (case-insensitive) and whose value equals namespaceUri. The text after the name's sixth
    /// character is used as the prefix. It must be non-empty and contain no colon, and is then
    /// joined to localName with the looked-up separator. When several attributes match, the last
    /// one wins; with no match the result is empty.
    /// </summary>
    private static string GetQualifiedName(IBookmarkTarget root, string namespaceUri, string localName)
    {
        string qualifiedName = string.Empty;
        foreach (AttributeItem attribute in root.GetAttributes())
        {
            if (attribute.GetName().StartsWith(StringTable2.Lookup(-2076721792), StringComparison.OrdinalIgnoreCase) && attribute.GetValue() == namespaceUri)
            {
                string prefix = attribute.GetName().Substring(6);
                if (StringHelper.IsValid(prefix) && prefix.IndexOf(':') < 0)
                    qualifiedName = prefix + StringTable2.Lookup(-2076895508) + localName;
            }
        }
        return qualifiedName;
    }

    /// <summary>
    /// At the start tag a paragraph is ensured, paragraph and list formatting are applied, and the
    /// paragraph is attached to the blocks processor. Pending bookmarks are flushed and the label
    /// is marked on both tags.
    /// </summary>
    private void HandleListLabel(bool isStart)
    {
        if (isStart)
        {
            mParagraphState.EnsureParagraph();
            ApplyParagraphFormat();
            ApplyListParagraphFormat();
            mBlocksProcessor.AttachParagraph(mBuilder.CurrentParagraph);
        }

        mBookmarkWriter.FlushPending();
        mParagraphState.MarkListLabel();
        // Armed at the label's start and disarmed at its end: the first non-breaking space in text
        // met before the end tag is removed once.
        mAfterListLabel = isStart;
    }

    /// <summary>
    /// Block-ness is decided only by the element's name, not by its computed style.
    /// </summary>
    private bool IsBlockElement()
    {
        return BlockElementNames.IsBlock(mConversion.GetCurrentElement().GetName());
    }

    private void HandleText(string text)
    {
        bool isPreformatted = mConversion.GetProperties().HasValue(StringTable2.Lookup(-2076258294), StringTable2.Lookup(-2076432507));
        if (mFields.IsActive())
        {
            text = mFields.ApplyPendingEdits(text);
        }
        else
        {
            if (!isPreformatted)
            {
                if (mAfterListLabel)
                {
                    int index = text.IndexOf('\u00A0');
                    if (index >= 0)
                    {
                        text = text.Remove(index, 1);
                        mAfterListLabel = false;
                    }
                }

                if (mFieldBuilder.IsInFieldCode())
                    text = text.Replace('\u00A0', '\u2002');
            }
            text = CharMap.CollapseWhitespace(text, IsAtLineStart());
        }

        if (isPreformatted)
            text = text.Replace('\u00A0', ' ');

        if (!StringHelper.IsValid(text))
            return;

        if (!InsertPendingNote(false, text, false))
        {
            mParagraphState.EnsureParagraph();
            ApplyParagraphFormat();
            ApplyRunFormat(true);
            WriteText(text);
        }
    }

    /// <summary>
    /// Flushes bookmarks and starts any pending hyperlink before the text, so both enclose the text
    /// that follows.
    /// </summary>
    private void WriteText(string text)
    {
        mBookmarkWriter.FlushPending();
        StartPendingHyperlink();
        if (mSymbolFont.IsActive())
        {
            WriteSymbolText(text);
            return;
        }
        AppendText(text);
    }

    /// <summary>
    /// With a symbol font active, every character except a space keeps its low 12 bits and is moved
    /// into the 0xF000 range. For example, 'A' (0x41) becomes 0xF041, and 0x2022 becomes 0xF022.
    /// Each mapped character gets its own Run in the symbol font and stops merging. Spaces go
    /// through AppendText.
    /// </summary>
    private void WriteSymbolText(string text)
    {
        FontProperties font = mBuilder.GetRunFont();
        font.SetAsciiFontName(mSymbolFont.GetFontName());
        font.SetOtherFontName(mSymbolFont.GetFontName());
        foreach (char c in text)
        {
            if (c == ' ')
            {
                AppendText(new string(c, 1));
            }
            else
            {
                char symbol = (char)(0xF000 | (c & 0x0FFF));
                Run run = new Run(mBuilder.Document, new string(symbol, 1), font);
                mBuilder.InsertNode(run);
                mCanMergeRuns = false;
            }
        }
    }

    /// <summary>
    /// Appends to the paragraph's last Run only when merging is allowed and that run's properties
    /// equal the current run font. Otherwise a new Run is inserted. Merging is allowed again
    /// afterwards.
    /// </summary>
    private void AppendText(string text)
    {
        FontProperties font = mBuilder.GetRunFont();
        Run lastRun = mBuilder.CurrentParagraph.LastChild as Run;
        if (mCanMergeRuns && lastRun != null && lastRun.GetRunProperties().EqualsCollection((PropertyMap)font))
        {
            lastRun.Text += text;
        }
        else
        {
            Run run = new Run(mBuilder.Document, text, font);
            mBuilder.InsertNode(run);
        }
        mCanMergeRuns = true;
    }

    /// <summary>
    /// Returns true only on the call that actually starts the hyperlink. HandleParagraph uses that
    /// result to mark a block boundary.
    /// </summary>
    private bool StartPendingHyperlink()
    {
        if (mHyperlink == null)
            return false;

        if (!mHyperlink.IsStarted)
        {
            mBuilder.StartHyperlink(mHyperlink.Address, mHyperlink.TargetFrame, mHyperlink.ScreenTip);
            mHyperlink.IsStarted = true;
            return true;
        }
        return false;
    }

    /// <summary>
    /// A hyperlink that never received content is discarded without writing anything. A started one
    /// that contained a block gets a paragraph ensured before it is closed.
    /// </summary>
    private void EndHyperlink()
    {
        if (mHyperlink == null)
            return;

        if (mHyperlink.IsStarted)
        {
            if (mHyperlink.ContainsBlock)
                mParagraphState.EnsureParagraph();
            mBuilder.EndHyperlink();
        }
        mHyperlink = null;
    }

    /// <summary>
    /// True when a paragraph is still pending, when there is no current paragraph, or when nothing
    /// written counts. Otherwise the last character of the last non-empty run decides: space,
    /// vertical tab, line feed, form feed or U+000E. Bookmarks, empty runs and field characters are
    /// passed over, and any other node means false. For example, a paragraph ending in "Hello "
    /// gives true, so the next text's leading whitespace is collapsed.
    /// </summary>
    private bool IsAtLineStart()
    {
        if (mParagraphState.IsParagraphPending())
            return true;

        Paragraph paragraph = mBuilder.CurrentParagraph;
        if (paragraph == null)
            return true;

        for (Node node = paragraph.LastChild; node != null; node = node.PreviousSibling)
        {
            NodeType nodeType = node.NodeType;
            if (nodeType == NodeType.BookmarkStart || nodeType == NodeType.BookmarkEnd)
                continue;

            if (nodeType == NodeType.Run)
            {
                Run run = (Run)node;
                if (run.Text.Length == 0)
                    continue;

                char last = run.Text[run.Text.Length - 1];
                return last == ' ' || last == '\v' || last == '\n' || last == '\f' || last == '\u000e';
            }

            if (nodeType == NodeType.FieldStart || nodeType == NodeType.FieldSeparator || nodeType == NodeType.FieldEnd)
                continue;

            return false;
        }
        return true;
    }

    /// <summary>
    /// While a header/footer collector is active, each section start updates the section's
    /// formatting and registers it with the collector. That registration later lets
    /// ImportSubDocuments attach headers and footers to it.
    /// </summary>
    private ElementResult HandleSection(bool isStart)
    {
        if (isStart)
        {
            if (mHeaderFooters != null)
            {
                Section section = mBuilder.CurrentSection;
                mFormatScope.UpdateSection(section);
                mHeaderFooters.Register(mFormatScope.GetSectionProperties(), section);
            }
            StartBlock();
            CompleteBlock(true);
        }
        else
        {
            EndBlock();
        }
        return ElementResult.Handled;
    }

    /// <summary>
    /// Passes the element name, the style, the bookmark session and whether a paragraph is open to
    /// the blocks processor. The result reports whether a new block was started.
    /// </summary>
    private bool StartBlock()
    {
        return mBlocksProcessor.StartBlock(mConversion.GetCurrentElement().GetName(), mConversion.GetProperties(), mConversion.GetBookmarkSession(), HasOpenParagraph());
    }

    private void EndBlock()
    {
        mBlocksProcessor.EndBlock(mConversion.GetCurrentElement().GetName(), mConversion.GetProperties(), null);
    }

    /// <summary>
    /// Does nothing while the paragraph is still pending, so an element with no content creates no
    /// paragraph.
    /// </summary>
    private void CompleteBlock(bool isNewBlock)
    {
        if (HasOpenParagraph())
            mBlocksProcessor.CompleteBlock(isNewBlock);
    }

    private bool HasOpenParagraph()
    {
        return !mParagraphState.IsParagraphPending();
    }

    /// <summary>
    /// On the start tag, a hyperlink that starts here marks a block boundary first. Paragraph scope
    /// is then entered and the block is started and completed. The end tag exits paragraph scope
    /// and ends the block.
    /// </summary>
    private void HandleParagraph(bool isStart)
    {
        if (isStart)
        {
            if (StartPendingHyperlink())
                mParagraphState.MarkBlockBoundary(isStart);

            mFormatScope.EnterParagraph();
            bool started = StartBlock();
            CompleteBlock(started);
            return;
        }

        mFormatScope.ExitParagraph();
        EndBlock();
    }

    /// <summary>
    /// Fills a fresh font from the format scope, using the current paragraph's break font, and
    /// applies it to the builder. inherit is passed through to the format scope.
    /// </summary>
    private void ApplyRunFormat(bool inherit)
    {
        FontProperties font = new FontProperties();
        mFormatScope.ApplyRunFormat(font, mBuilder.CurrentParagraph.GetParagraphBreakFont(), inherit);
        mBuilder.ApplyFont(font, false);
    }

    private void ApplyParagraphFormat()
    {
        mFormatScope.ApplyParagraphFormat(mBuilder.CurrentParagraph);
    }

    private void ApplyListParagraphFormat()
    {
        mFormatScope.ApplyParagraphFormat(mBuilder.CurrentParagraph.GetParagraphProperties(), mBuilder.CurrentParagraph.GetParagraphBreakFont());
    }

    /// <summary>
    /// Only the start tag acts. A break defined in the style is inserted when there is one.
    /// Otherwise a line feed or a line break is chosen by a style value and written with any clear
    /// setting, which is removed again right after.
    /// </summary>
    private void HandleLineBreak(bool isStart)
    {
        if (!isStart)
            return;

        mCanMergeRuns = false;
        if (!InsertBreakFromStyle())
        {
            mParagraphState.EnsureParagraph();
            ApplyRunFormat(false);
            ApplyClear(false);
            string breakText = mConversion.GetProperties().HasValue(StringTable2.Lookup(-2076257892), StringTable2.Lookup(-2076258241)) ? ControlChar.LineFeed : ControlChar.LineBreak;
            WriteText(breakText);
            ResetClear();
        }
        CompleteBlock(false);
    }

    /// <summary>
    /// After formatting is applied, images with a foreign source attribute are left to other code.
    /// Otherwise the source's bytes are loaded, with built-in profile bytes used when the loader
    /// returns null, and inserted at the element's pixel size. When ContentDecoder cannot parse the
    /// source and the data is not SVG, the shape links to the resolved path and drops its bytes.
    /// SVG images also get an embedded-data extension pointing at the same path. The alt attribute
    /// becomes both the shape attribute and the drawing description.
    /// </summary>
    private void HandleImage(bool isStart)
    {
        if (!isStart)
            return;

        mParagraphState.EnsureParagraph();
        ApplyParagraphFormat();
        ApplyRunFormat(true);

        if (HasForeignImageSource())
            return;

        Shape shape;
        byte[] imageBytes;
        ShapeContainer container;
        string source = ((INode2)mConversion.GetCurrentElement()).GetAttributeOrDefault(StringTable2.Lookup(-2076939928), string.Empty);
        imageBytes = mResourceLoader.GetImageBytes(mDocumentRootDirectory, source);
        imageBytes = imageBytes != null ? imageBytes : ImageCodecHelper.LoadProfileBytes();
        shape = mBuilder.InsertImage(imageBytes, GetImageDimension(StringTable2.Lookup(-2076904362)), GetImageDimension(StringTable2.Lookup(-2076904322)));

        Extension svgExtension;
        ContentDecoder decoder = ContentDecoder.Parse(source);
        Extension extension;
        bool isSvg = ImageCodecHelper.IsSvgBytes(decoder != null ? decoder.GetData() : imageBytes);
        if (decoder == null && !isSvg)
        {
            shape.ImageData.SourceFullName = UriPathHelper.ResolveLocalPath(mDocumentRootDirectory, source);
            shape.ImageData.ImageBytes = null;
        }

        // These fixed shape property keys are all set to 0 before the aspect ratio is locked.
        shape.GetShapeProperties().SetValue(901, 0);
        shape.GetShapeProperties().SetValue(903, 0);
        shape.GetShapeProperties().SetValue(900, 0);
        shape.GetShapeProperties().SetValue(902, 0);
        shape.GetShapeProperties().SetValue(4143, 0);
        shape.GetShapeProperties().SetValue(4144, 0);
        shape.GetShapeProperties().SetValue(4145, 0);
        shape.GetShapeProperties().SetValue(4146, 0);
        shape.GetDrawingObject().GetNonVisualProperties().GetPictureLocks().GetFlags().SetFlag(IntKind.NoChangeAspect, true);

        if (shape.GetDrawingObject() is ShapeContainer)
        {
            container = (ShapeContainer)shape.GetDrawingObject();
            container.GetNonVisualShape().GetExtensionHolder().TabStops = new LookupTable2<Extension>();

            extension = new Extension(StringTable2.Lookup(-2076314277), null);
            extension.SetValue(false);
            container.GetNonVisualShape().GetExtensionHolder().TabStops.Add(extension.GetUri(), extension);

            if (isSvg)
            {
                svgExtension = new Extension(StringTable2.Lookup(-2076759393), null);
                svgExtension.SetValue(new EmbeddedObjectData2());
                svgExtension.GetEmbeddedData().SetPath(UriPathHelper.ResolveLocalPath(mDocumentRootDirectory, source));
                container.GetNonVisualShape().GetExtensionHolder().TabStops.Add(svgExtension.GetUri(), svgExtension);
            }

            container.SetFill(FillStyle3.Create(FillKind.NoFill));
            container.GetLine().SetFill(FillStyle3.Create(FillKind.NoFill));
        }

        string alternativeText = ((INode2)mConversion.GetCurrentElement()).GetAttributeOrDefault(StringTable2.Lookup(-2076939426), string.Empty);
        shape.SetShapeAttribute(897, alternativeText);
        shape.GetDrawingObject().GetNonVisualProperties().GetDrawingProperties().SetDescription(alternativeText);
    }

    /// <summary>
    /// True when the element has a non-empty value in either the foreign-prefixed attribute or the
    /// second attribute name.
    /// </summary>
    private bool HasForeignImageSource()
    {
        foreach (string attributeName in new string[] { mForeignContent.GetPrefix(StringTable2.Lookup(-2076985880)) + StringTable2.Lookup(-2076258258), StringTable2.Lookup(-2076258216) })
        {
            if (StringHelper.IsValid(((INode2)mConversion.GetCurrentElement()).GetAttribute(attributeName)))
                return true;
        }
        return false;
    }

    /// <summary>
    /// Returns -1 unless the attribute parses as a positive pixel value. In that case the pixels
    /// are converted to points.
    /// </summary>
    private double GetImageDimension(string attributeName)
    {
        ValueKind3 value = ValueKind3.Parse(((INode2)mConversion.GetCurrentElement()).GetAttribute(attributeName));
        if (value == null || value.GetKind() != ElementKind.Pixel || !(value.GetNumber() > 0d))
            return -1d;

        return UnitConverter.PixelToPoint(value.GetNumber());
    }

    /// <summary>
    /// Visitor callback used by the table builder for cell content. It applies the current style's
    /// indents to the current paragraph, then imports the element's subtree with ImportNode.
    /// </summary>
    public void Visit(IBookmarkTarget element)
    {
        mParagraphFormatter.ApplyIndents(mBuilder.CurrentParagraph.GetFormatting(), mConversion.GetProperties());
        ImportNode(element);
    }

    /// <summary>
    /// Removes builder property key 45. It runs right after each break written with ApplyClear, and
    /// when ApplyClear finds no sides.
    /// </summary>
    private void ResetClear()
    {
        ((IPropertyStore)mBuilder).RemoveValue(45);
    }

    /// <summary>
    /// Starts from the remembered sides, then lets the clear attribute and after it the clear style
    /// override them, so the style wins when both are set. Any sides found are applied to the run
    /// font; with none, the setting is removed. remember stores the result for later calls.
    /// </summary>
    private void ApplyClear(bool remember)
    {
        BorderSides sides = mBorderSides;

        string clearAttribute = ((INode2)mConversion.GetCurrentElement()).GetAttributeOrDefault(StringTable2.Lookup(-2076790354), string.Empty).ToLowerInvariant();
        if (clearAttribute == StringTable2.Lookup(-2076939395))
            sides = BorderSides.Left;
        else if (clearAttribute == StringTable2.Lookup(-2076799633))
            sides = BorderSides.Right;
        else if (clearAttribute == StringTable2.Lookup(-2076936327))
            sides = BorderSides.All;

        string clearStyle = mConversion.GetProperties().GetString(StringTable2.Lookup(-2076790354)).ToLowerInvariant();
        if (clearStyle == StringTable2.Lookup(-2076939395))
            sides = BorderSides.Left;
        else if (clearStyle == StringTable2.Lookup(-2076799633))
            sides = BorderSides.Right;
        else if (clearStyle == StringTable2.Lookup(-2076726069))
            sides = BorderSides.All;

        if (sides != BorderSides.None)
        {
            FontProperties font = mBuilder.GetRunFont();
            font.SetClear(sides);
            mBuilder.ApplyFont(font, false);
        }
        else
        {
            ResetClear();
        }

        if (remember)
            mBorderSides = sides;
    }

    /// <summary>
    /// Tries the style-defined breaks in order. When a certain style value is present, a break kind
    /// chooses a continuous, new-page, even-page or odd-page section break, with a column-style
    /// value used as the new-column fallback. Then a page break is inserted when no clear property
    /// is set, then a page-break character written with clear sides, then a column-break character.
    /// It returns false when none apply.
    /// </summary>
    private bool InsertBreakFromStyle()
    {
        PropertyBag5 properties = mConversion.GetProperties();
        bool isColumnBreak = properties.HasValue(StringTable2.Lookup(-2076431129), StringTable2.Lookup(-2076936575));
        if (properties.HasValue(StringTable2.Lookup(-2076430591), StringTable2.Lookup(-2076430540)))
        {
            string breakKind = properties.GetString(StringTable2.Lookup(-2076431889)).ToLowerInvariant();
            if (breakKind == StringTable2.Lookup(-2076768867))
            {
                InsertSectionBreak(BreakType.SectionBreakContinuous);
                return true;
            }
            if (breakKind == StringTable2.Lookup(-2076936575))
            {
                InsertSectionBreak(BreakType.SectionBreakNewPage);
                return true;
            }
            if (breakKind == StringTable2.Lookup(-2076939395))
            {
                InsertSectionBreak(BreakType.SectionBreakEvenPage);
                return true;
            }
            if (breakKind == StringTable2.Lookup(-2076799633))
            {
                InsertSectionBreak(BreakType.SectionBreakOddPage);
                return true;
            }
            if (isColumnBreak)
            {
                InsertSectionBreak(BreakType.SectionBreakNewColumn);
                return true;
            }
        }

        if (properties.HasValue(StringTable2.Lookup(-2076431889), StringTable2.Lookup(-2076936575)) && mConversion.GetProperties()[StringTable2.Lookup(-2076790354)] == null)
        {
            mParagraphState.EnsureParagraph();
            ApplyRunFormat(false);
            mBuilder.InsertBreak(BreakType.PageBreak, false);
            return true;
        }

        if (properties.HasValue(StringTable2.Lookup(-2076936552), StringTable2.Lookup(-2076936575)))
        {
            mParagraphState.EnsureParagraph();
            ApplyRunFormat(false);
            ApplyClear(true);
            WriteText(ControlChar.PageBreak);
            ResetClear();
            return true;
        }

        if (isColumnBreak)
        {
            mParagraphState.EnsureParagraph();
            ApplyRunFormat(false);
            WriteText(ControlChar.ColumnBreak);
            return true;
        }

        return false;
    }

    /// <summary>
    /// A paragraph is ensured before the break, and the format scope is given the new current
    /// section afterwards, so later paragraphs use its settings.
    /// </summary>
    private void InsertSectionBreak(BreakType breakType)
    {
        mParagraphState.EnsureParagraph();
        mBuilder.InsertBreak(breakType, false);
        mFormatScope.ApplySection(mBuilder.CurrentSection);
    }

    private sealed partial class HyperlinkState
    {
        /// <summary>
        /// Link address taken from the anchor. Null is never stored here, because
        /// HandleAnchorElement only creates a hyperlink when the address is not null.
        /// </summary>
        private readonly string mAddress;
        private readonly string mTargetFrame;
        private readonly string mScreenTip;
        /// <summary>
        /// Set by StartPendingHyperlink. EndHyperlink writes an end only when this is true.
        /// </summary>
        private bool mIsStarted;
        /// <summary>
        /// Set when a block element starts or ends while this hyperlink is open.
        /// </summary>
        private bool mContainsBlock;

        /// <summary>
        /// Newly created state is neither started nor marked as containing a block.
        /// </summary>
        internal HyperlinkState(string address, string targetFrame, string screenTip)
        {
            mAddress = address;
            mTargetFrame = targetFrame;
            mScreenTip = screenTip;
        }
    }
}
