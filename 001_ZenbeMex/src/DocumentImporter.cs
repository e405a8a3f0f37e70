/*
 * Converts a parsed markup stream into a ZenbeMex document through a DocumentBuilder. Import first
 * builds the style, list, bookmark, field and note helpers, then walks the root element tree with
 * ProcessElement. That walk sends each element start and end through HandleElement's chain of
 * handlers and each text node through AppendText. After the main body, Import fills in the header,
 * footer and note-separator parts registered during the walk, then finishes every helper. The
 * handlers share the styleWriter's element stack, the pending hyperlink and note, and the
 * canMergeRun flag, so their order of calls decides the output.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ZenbeMex;

internal sealed partial class DocumentImporter : IStyleApplier2
{
    /// <summary>
    /// Created in Import, not the constructor, so every handler below requires Import to have
    /// started before it runs.
    /// </summary>
    DocumentBuilder builder;
    string baseUri;
    ResourceLists resources;
    ParagraphFormatter paragraphFormatter;
    /// <summary>
    /// When true, the next InsertRun may append to the paragraph's last run. Block boundaries,
    /// links, tabs, symbols and breaks reset it so that text on either side stays in separate runs.
    /// </summary>
    bool canMergeRun;
    /// <summary>
    /// Hyperlink opened by an anchor start. It is only started in the document when the first
    /// content is written (StartPendingField), and it is cleared by EndPendingField.
    /// </summary>
    FieldState pendingField;
    BookmarkWriter3 bookmarkWriter;
    /// <summary>
    /// Qualified element name built by FindPrefixedName from the root's declarations.
    /// ProcessElement compares local names against it to detect paragraph marks.
    /// </summary>
    string paragraphMarkName;
    /// <summary>
    /// Qualified name of field-code elements. It is matched only inside ignored regions
    /// (HandleFieldCode).
    /// </summary>
    string fieldCodeName;
    /// <summary>
    /// Set by a paragraph-mark start. It lets AppendText drop exactly one non-breaking space from
    /// the following text.
    /// </summary>
    bool skipNextNbsp;
    readonly LinkOptions linkOptions;
    ImageInserter imageInserter;
    ListParagraphWriter listParagraphWriter;
    ListWriter listWriter;
    readonly BlockBuilder blockBuilder;
    readonly TabHandler tabHandler;
    readonly SymbolFontHandler symbolFontHandler;
    /// <summary>
    /// Non-null only while the main body is walked. HandleDivision uses that to register separators
    /// for main-body divisions but not for header or footer parts.
    /// </summary>
    HeaderFooterRegistry headerFooterRegistry;
    ListRevisionTracker listRevisionTracker;
    ListItemHandler listItemHandler;
    ListHandler listHandler;
    readonly NoteRegistry footnotes;
    readonly NoteRegistry endnotes;
    /// <summary>
    /// Note registered by a reference start and waiting for content. TryInsertPendingNote creates
    /// and inserts it once, then clears it.
    /// </summary>
    PendingNote pendingNote;
    /// <summary>
    /// True between the start and end of a note reference element. TryInsertPendingNote inserts an
    /// unforced note only while it is true.
    /// </summary>
    bool noteReferenceOpen;
    /// <summary>
    /// True while the builder is positioned inside a note body. Reference handling and note
    /// insertion are suppressed then, so nothing nests inside the note.
    /// </summary>
    bool inNoteBody;
    HtmlElementInserter elementInserter;
    FieldBuilder fieldBuilder;
    /// <summary>
    /// Nesting counter for TryImportTable. A value of 1 during Build tells the TableBuilder that
    /// the table is outermost.
    /// </summary>
    int tableDepth;
    TableStyleCache tableStyleCache;
    /// <summary>
    /// Clear side remembered from the last ApplyClearType(true). It is the starting value for later
    /// breaks and is reset to None at each ProcessElement.
    /// </summary>
    BorderSide2 clearSide;
    PropertyWriter propertyWriter;
    BorderResolver borderResolver;
    DocumentStyleWriter styleWriter;
    /// <summary>
    /// Creates only the helpers that need no document. Everything tied to the builder or parsed
    /// resources is created in Import.
    /// </summary>
    internal DocumentImporter(LinkOptions options)
    {
        this.blockBuilder = new BlockBuilder(false, true, false);
        this.linkOptions = options;
        this.footnotes = new NoteRegistry();
        this.endnotes = new NoteRegistry();
        this.pendingNote = null;
        this.noteReferenceOpen = false;
        this.inNoteBody = false;
        this.tabHandler = new TabHandler();
        this.symbolFontHandler = new SymbolFontHandler();
    }
    internal void Import(System.IO.Stream stream, System.Text.Encoding encoding, ZenbeMex.Document document, System.Text.Encoding partEncoding)
    {
        // Switches the target document into the HTML layout mode and a fresh copy of the default
        // theme before any content is written.
        document.CompatibilityOptions.SetLayoutMode(LayoutMode3.Html);
        document.SetTheme(ZenbeMex.Themes.Theme.GetDefault().Clone());
        this.builder = new ZenbeMex.DocumentBuilder(document);
        // Empties the document's style cache so styles created during import do not match cached
        // entries from earlier content.
        this.builder.Document.GetStyleCache().Clear();
        this.baseUri = this.builder.Document.GetBaseUri();
        // A document without a base URI gets an empty string, so later image and part loads always
        // receive a non-null base.
        if (this.baseUri == null)
        {
            this.baseUri = System.String.Empty;
        }
        this.tableStyleCache = new TableStyleCache(true);
        // The base URI must be set first, because ParseResources hands it to the config loader.
        this.resources = this.ParseResources(stream, encoding);
        // The style builder takes its alignment from the parsed root's metadata, and the element
        // builder is fed the loader's entries.
        StyleBuilder styleBuilder = CreateStyleBuilder(this.resources.GetRoot().Metadata());
        ElementBuilder3 elementBuilder = styleBuilder.CreateElementBuilder(this.resources.GetEntries());
        this.borderResolver = new BorderResolver(true);
        this.styleWriter = CreateStyleWriter(this.resources, styleBuilder, elementBuilder, this.borderResolver);
        this.propertyWriter = new PropertyWriter(this.styleWriter, this.borderResolver);
        this.listWriter = new ListWriter(this.styleWriter, this.builder.Document.GetListManager());
        // The paragraph formatter depends on the style writer, property writer, list writer and
        // border resolver, so it is created after all four.
        this.paragraphFormatter = this.CreateParagraphFormatter(this.styleWriter, this.propertyWriter, this.listWriter, this.borderResolver);
        this.paragraphFormatter.Initialize();
        // Applies the current section's formatting before any paragraph is written.
        this.paragraphFormatter.ApplySection(this.builder.CurrentSection);
        this.listParagraphWriter = new ListParagraphWriter(this.builder, this.blockBuilder);
        // Resolves document-specific prefixed names for paragraph marks and field codes from the
        // root element's declarations. If nothing matches, the name is empty.
        this.paragraphMarkName = FindPrefixedName(this.resources.GetRoot().Root(), StringTable.Get(1246923703), StringTable.Get(1247024177));
        this.fieldCodeName = FindPrefixedName(this.resources.GetRoot().Root(), StringTable.Get(1246923649), StringTable.Get(1247083293));
        this.blockBuilder.Initialize(this.builder, this.borderResolver);
        // The registry is kept both locally and in the field. The field is nulled after the body
        // walk, while the local copy is still passed to ImportHeadersFooters.
        HeaderFooterRegistry registry = new HeaderFooterRegistry();
        this.headerFooterRegistry = registry;
        this.imageInserter = new ImageInserter(this.builder.Document, this.linkOptions, this.baseUri);
        // Key for the main body. Header and footer parts later use keys built from their own part
        // name and id.
        PartKey mainKey = new PartKey(System.String.Empty, System.String.Empty);
        this.listRevisionTracker = new ListRevisionTracker(this.builder.Document.Lists);
        // List definitions come from the main resources' config sections; sections without a valid
        // level are dropped.
        this.listItemHandler = new ListItemHandler(this.builder, this.listRevisionTracker, mainKey, this.BuildListDefinitions(this.resources.GetMarkers()), this.imageInserter);
        this.listHandler = new ListHandler(this.builder, this.listRevisionTracker, mainKey);
        // Opens an edit on the list tracker and a pending scope for the main body, which
        // Commit(mainKey) and ApplyChanges close after the walk.
        this.listRevisionTracker.BeginEdit();
        this.listRevisionTracker.BeginPending();
        this.elementInserter = new HtmlElementInserter(this.builder, this.linkOptions, true);
        this.bookmarkWriter = new BookmarkWriter3(this.builder);
        this.fieldBuilder = new FieldBuilder(this.builder);
        // The root is pushed here because ProcessElement never pushes the element it was started
        // on. CloseCurrent below pops it again.
        this.styleWriter.PushElement((IEditableNameTree)this.resources.GetRoot().Root(), null, false);
        this.ProcessElement(this.resources.GetRoot().Root());
        this.styleWriter.CloseCurrent();
        this.listRevisionTracker.Commit(mainKey);
        this.listRevisionTracker.ApplyChanges();
        // Nulling the field before importing parts stops HandleDivision from registering more
        // separators while header and footer content is processed.
        this.headerFooterRegistry = null;
        this.ImportHeadersFooters(registry, partEncoding);
        // The finishing calls come after the header and footer import, so bookmarks, notes, fields
        // and list edits opened there are also closed.
        this.bookmarkWriter.Finish();
        this.footnotes.Close();
        this.endnotes.Close();
        this.fieldBuilder.Finish();
        this.listRevisionTracker.FinalizeEdit();
        this.paragraphFormatter.Finish();
    }
    /// <summary>
    /// Detects the encoding from the stream and the hint, then parses the stream. A config loader
    /// reads groups, entries and sections from the parsed tree, and the results are packed into one
    /// ResourceLists value.
    /// </summary>
    ResourceLists ParseResources(System.IO.Stream stream, System.Text.Encoding encoding)
    {
        encoding = EncodingResolver.DetectEncoding(encoding, stream);
        ParsedDocument parsed = ParsedDocument.Parse(stream, encoding);
        ConfigLoader loader = CreateStyleBuilder(parsed.Metadata()).CreateConfigLoader(this.baseUri, this.linkOptions);
        loader.LoadFrom((INameTree)parsed.Root());
        ResourceLists result = default(ResourceLists);
        result.SetRoot(parsed);
        result.SetNotes(loader.GetGroups());
        result.SetEntries(loader.GetEntries());
        result.SetMarkers(loader.GetSections());
        return result;
    }
    /// <summary>
    /// Builds one list definition per config section whose computed level is valid. An empty
    /// section list gives an empty result.
    /// </summary>
    System.Collections.Generic.List<ListDefinition> BuildListDefinitions(System.Collections.Generic.IList<ConfigSection> sections)
    {
        System.Collections.Generic.List<ListDefinition> definitions = new System.Collections.Generic.List<ListDefinition>();
        foreach (ConfigSection section in sections)
        {
            ListLevel2 level = ListLevelBuilder.BuildListLevel(this.styleWriter, this.propertyWriter, this.listWriter, section.GetProperties());
            if (level.IsValid())
            {
                ListDefinition definition = new ListDefinition(section.GetName(), level);
                definitions.Add(definition);
            }
        }
        return definitions;
    }
    /// <summary>
    /// Maps the metadata alignment and builds a style builder with default mode and an empty color.
    /// Import and ParseResources both use it.
    /// </summary>
    static StyleBuilder CreateStyleBuilder(AlignInput alignment)
    {
        return new StyleBuilder(BorderHelper2.MapAlignment(alignment), StyleMode.Default, ColorValue.Empty, true);
    }
    ParagraphFormatter CreateParagraphFormatter(DocumentStyleWriter writer, PropertyWriter properties, ListWriter lists, BorderResolver resolver)
    {
        return new ParagraphFormatter(this.builder.Document, writer, properties, lists, resolver);
    }
    /// <summary>
    /// Creates the document style writer over the resources' entries and notes, sharing the given
    /// element builder and border resolver.
    /// </summary>
    static DocumentStyleWriter CreateStyleWriter(ResourceLists lists, StyleBuilder styleBuilder, ElementBuilder3 elementBuilder, BorderResolver resolver)
    {
        return styleBuilder.CreateStyleWriter(lists.GetEntries(), lists.GetNotes(), System.String.Empty, System.String.Empty, elementBuilder, true, true, false, resolver);
    }
    /// <summary>
    /// Walks the subtree under root; each element is reported once as a start and once as an end.
    /// Elements are pushed onto and popped off the styleWriter stack in step with the walk, so
    /// handlers always see the current element on top. The root itself is not pushed, because the
    /// callers push it.
    /// </summary>
    void ProcessElement(SourceDocument root)
    {
        // Flushes pending inline content and resets the per-walk flags, so a nested walk (note,
        // header part, table cell) starts from a clean state.
        this.listParagraphWriter.FlushInline();
        this.skipNextNbsp = false;
        this.clearSide = BorderSide2.None;
        int ignoredDepth = 0;
        NodeWalker walker = new NodeWalker(root);
        while (walker.MoveNext())
        {
            if (walker.Current() is SourceDocument)
            {
                SourceDocument element = (SourceDocument)walker.Current();
                bool isRootField = element == root;
                // Elements with this local name open and close an ignored region. The counter
                // allows nesting, for example start, start, end leaves a depth of 1.
                if (element.GetLocalName() == StringTable.Get(1247034026))
                {
                    ignoredDepth += walker.IsStart() ? 1 : -1;
                }
                else if (ignoredDepth > 0)
                {
                    // Inside an ignored region, only field-code elements are acted on, and their
                    // children are skipped.
                    if (this.HandleFieldElement(element, walker.IsStart()) == InsertResult.SkipChildren)
                    {
                        walker.SkipChildren();
                    }
                }
                else if (element.GetLocalName() == this.paragraphMarkName)
                {
                    this.HandleParagraphMark(walker.IsStart());
                }
                else
                {
                    // An element with this prefix counts as inserted markup only when the top
                    // frame has status None. Such elements bypass the known-tag check.
                    bool isInsertedElement = element.GetPrefix() == StringTable.Get(1246923731) && this.styleWriter.GetTopStatus() == FrameStatus.None;
                    if (Identifiers.IsKnownTag(element.GetLocalName()) || isInsertedElement)
                    {
                        if (walker.IsStart())
                        {
                            if (!isRootField)
                            {
                                this.styleWriter.PushElement((IEditableNameTree)element, null, false);
                            }
                            // Any result other than Handled skips the element's children and pops
                            // its frame at once, instead of waiting for the end event.
                            if (this.HandleElement(true) != InsertResult.Handled)
                            {
                                walker.SkipChildren();
                                if (!isRootField)
                                {
                                    this.styleWriter.CloseCurrent();
                                }
                            }
                        }
                        else
                        {
                            this.HandleElement(false);
                            if (!isRootField)
                            {
                                this.styleWriter.CloseCurrent();
                            }
                        }
                    }
                }
            }
            else if (walker.Current() is EscapedTextNode && ignoredDepth == 0)
            {
                EscapedTextNode textNode = (EscapedTextNode)walker.Current();
                this.AppendText(textNode.GetText());
            }
        }
        // Normalizes the last paragraph written by this walk.
        this.listParagraphWriter.NormalizeParagraph();
    }
    /// <summary>
    /// Imports parts registered during the main walk and then makes sure all four note separator
    /// kinds exist in the document.
    /// </summary>
    void ImportHeadersFooters(HeaderFooterRegistry registry, System.Text.Encoding encoding)
    {
        registry.RegisterDocument(this.builder.Document);
        // The empty name stands for the main document itself, so its already-parsed resources are
        // reused rather than loaded again.
        if (registry.IsRegistered(System.String.Empty))
        {
            this.ImportHeaderFooterPart(System.String.Empty, this.resources, registry);
        }
        foreach (string name in registry.GetNames())
        {
            // Each other named part is loaded through the link options. A null result skips that
            // part silently.
            byte[] data = this.linkOptions.LoadDocument(this.baseUri, name);
            if (data != null)
            {
                System.IO.MemoryStream stream;
                ResourceLists partResources;
                // The stream only lives for parsing. The parsed resources stay usable afterwards.
                using (stream = new System.IO.MemoryStream(data))
                    partResources = this.ParseResources(stream, encoding);
                // The part is imported only if the registry still reports it as registered after
                // loading.
                if (registry.IsRegistered(name))
                {
                    this.ImportHeaderFooterPart(name, partResources, registry);
                }
            }
        }
        VisitorContext.EnsureSeparator(this.builder.Document, ZenbeMex.Notes.FootnoteSeparatorType.FootnoteSeparator);
        VisitorContext.EnsureSeparator(this.builder.Document, ZenbeMex.Notes.FootnoteSeparatorType.FootnoteContinuationSeparator);
        VisitorContext.EnsureSeparator(this.builder.Document, ZenbeMex.Notes.FootnoteSeparatorType.EndnoteSeparator);
        VisitorContext.EnsureSeparator(this.builder.Document, ZenbeMex.Notes.FootnoteSeparatorType.EndnoteContinuationSeparator);
    }
    /// <summary>
    /// Walks a header, footer or separator part and renders each element of the two matching names
    /// into every target registered under its key. Frames are pushed and popped for every element,
    /// so style inheritance matches the part's structure.
    /// </summary>
    void ImportHeaderFooterPart(string partName, ResourceLists partResources, HeaderFooterRegistry registry)
    {
        List<ListDefinition> definitions = new System.Collections.Generic.List<ListDefinition>();
        // A named part gets its own list definitions first, followed by the main document's; the
        // main part uses only the main document's.
        if (StringHelper.IsNotEmpty(partName))
        {
            definitions.AddRange(this.BuildListDefinitions(partResources.GetMarkers()));
        }
        definitions.AddRange(this.BuildListDefinitions(this.resources.GetMarkers()));
        this.listRevisionTracker.BeginEdit();
        NodeWalker walker = new NodeWalker(partResources.GetRoot().Root());
        while (walker.MoveNext())
        {
            SourceDocument element = walker.Current() as SourceDocument;
            if (element != null)
            {
                if (walker.IsStart())
                {
                    this.styleWriter.PushElement((IEditableNameTree)element, null, false);
                    if (element.GetLocalName() == StringTable.Get(1247037694) || element.GetLocalName() == StringTable.Get(1247103157))
                    {
                        // The id attribute is lowercased, so keys are matched case-insensitively
                        // on the id while the part name is kept as given.
                        string id = element.GetAttributes().GetValue(StringTable.Get(1247139446), System.String.Empty).ToLowerInvariant();
                        PartKey key = new PartKey(partName, id);
                        string kind = this.styleWriter.GetTopAttributes().GetString(StringTable.Get(1247608839)).ToLowerInvariant();
                        // Only elements whose lowercased kind is one of these eight values produce
                        // content. Any other kind is passed over, but its frame is still pushed.
                        if (kind == StringTable.Get(1247610847) || kind == StringTable.Get(1247610822) || kind == StringTable.Get(1247610776) || kind == StringTable.Get(1247610749) || kind == StringTable.Get(1247610725) || kind == StringTable.Get(1247610680) || kind == StringTable.Get(1246944153) || kind == StringTable.Get(1246944174))
                        {
                            // A separator target is filled only if the document has no separator
                            // of that type yet. The first existing one stops the loop for this
                            // key.
                            foreach (SeparatorTarget target in registry.GetFootnoteSeparators(key))
                            {
                                if (this.builder.Document.FootnoteSeparators[target.GetSeparatorType()] != null)
                                {
                                    break;
                                }
                                ZenbeMex.Notes.FootnoteSeparator separator = new ZenbeMex.Notes.FootnoteSeparator(this.builder.Document, target.GetSeparatorType());
                                this.builder.Document.FootnoteSeparators.AddSeparator(separator);
                                // Gives the new separator an empty paragraph and moves the builder
                                // into it, so ProcessElement writes the element's content there.
                                separator.AppendChild(new ZenbeMex.Paragraph(this.builder.Document));
                                this.builder.MoveTo(separator.FirstParagraph);
                                this.ProcessElement(element);
                            }
                            foreach (HeaderFooterTarget target in registry.GetHeaderFooters(key))
                            {
                                // Stops at the first target whose section already has a header or
                                // footer of that type.
                                if (target.GetSection().HeadersFooters[target.GetHeaderFooterType()] != null)
                                {
                                    break;
                                }
                                ZenbeMex.HeaderFooter headerFooter = new ZenbeMex.HeaderFooter(this.builder.Document, target.GetHeaderFooterType());
                                target.GetSection().HeadersFooters.Add(headerFooter);
                                string styleName = headerFooter.IsHeader ? StringTable.Get(1247736224) : StringTable.Get(1247736270);
                                // The header or footer style name is applied before the link
                                // check, so it is set even for linked targets.
                                this.paragraphFormatter.ApplyStyleName(styleName);
                                if (target.IsLinked())
                                {
                                    // A linked target leaves the new header or footer empty and
                                    // ends the loop over the remaining targets.
                                    break;
                                }
                                headerFooter.AppendChild(new ZenbeMex.Paragraph(this.builder.Document));
                                this.builder.MoveTo(headerFooter.FirstParagraph);
                                this.listRevisionTracker.BeginPending();
                                // Each target gets list handlers keyed to it inside its own
                                // pending scope, committed under the same key. After the loop, the
                                // fields keep the handlers of the last target.
                                this.listItemHandler = new ListItemHandler(this.builder, this.listRevisionTracker, key, definitions, this.imageInserter);
                                this.listHandler = new ListHandler(this.builder, this.listRevisionTracker, key);
                                this.ProcessElement(element);
                                this.listRevisionTracker.Commit(key);
                            }
                        }
                    }
                }
                else
                {
                    // End events pop every frame pushed at start, including those of elements that
                    // were not rendered.
                    this.styleWriter.CloseCurrent();
                }
            }
        }
        this.listRevisionTracker.ApplyChanges();
    }
    /// <summary>
    /// Used only inside ignored regions. It delegates to HandleFieldCode and passes the result
    /// through unchanged.
    /// </summary>
    InsertResult HandleFieldElement(SourceDocument element, bool isStart)
    {
        InsertResult result = this.HandleFieldCode(element, isStart);
        if (result != InsertResult.NotHandled)
        {
            return result;
        }
        return InsertResult.NotHandled;
    }
    /// <summary>
    /// A field-code element starts a field keyed by the element at its start. Start and end both
    /// return SkipChildren, so its content is not rendered as text.
    /// </summary>
    InsertResult HandleFieldCode(SourceDocument element, bool isStart)
    {
        if (element.GetLocalName() != this.fieldCodeName)
        {
            return InsertResult.NotHandled;
        }
        if (isStart)
        {
            this.fieldBuilder.Start(element.Key());
        }
        return InsertResult.SkipChildren;
    }
    /// <summary>
    /// Runs the handlers in a fixed order and returns the first result other than NotHandled;
    /// Handled is the default. Several handlers test the same element names, so the order decides
    /// which one claims an element. Note handling comes before anchors, and note separators before
    /// style bookmarks, field markers and field text.
    /// </summary>
    InsertResult HandleElement(bool isStart)
    {
        SourceDocument element = (SourceDocument)this.styleWriter.GetTopElement();
        // Inserted markup goes straight to the element inserter and skips every other handler.
        if (element.GetPrefix() == StringTable.Get(1246923731) && this.styleWriter.GetTopStatus() == FrameStatus.None)
        {
            return this.elementInserter.InsertElement(element);
        }
        bool isBlock = this.IsBlockElement();
        if (isBlock)
        {
            // A block boundary stops run merging. At a block's end, pending bookmarks are flushed
            // if a new paragraph was started.
            this.canMergeRun = false;
            if (!isStart)
            {
                this.bookmarkWriter.FlushIfNewParagraph();
            }
        }
        if (isBlock && this.pendingField != null)
        {
            // Marks the open hyperlink as spanning a block, so EndPendingField inserts a break
            // before ending it.
            this.pendingField.SetHasBlock(true);
        }
        InsertResult result = this.HandleSpecialElement(isStart);
        if (result != InsertResult.NotHandled)
        {
            return result;
        }
        result = this.HandleListElement(isStart);
        if (result != InsertResult.NotHandled)
        {
            return result;
        }
        result = this.HandleNoteElement(isStart);
        if (result != InsertResult.NotHandled)
        {
            return result;
        }
        result = this.HandleTable();
        if (result != InsertResult.NotHandled)
        {
            return result;
        }
        if (!isBlock)
        {
            // Inline formatting is pushed at start and popped at end. The pair matches only
            // because the earlier handlers give the same answer for an element at its start and
            // its end.
            if (isStart)
            {
                this.paragraphFormatter.PushInline();
            }
            else
            {
                this.paragraphFormatter.PopInline();
            }
        }
        result = this.HandleAnchor(isStart);
        if (result != InsertResult.NotHandled)
        {
            return result;
        }
        result = this.HandleStyleBookmark(isStart);
        if (result != InsertResult.NotHandled)
        {
            return result;
        }
        result = this.HandleTabs(isStart);
        if (result != InsertResult.NotHandled)
        {
            return result;
        }
        result = this.HandleSymbolFont(isStart);
        if (result != InsertResult.NotHandled)
        {
            return result;
        }
        result = this.HandleFieldMarker(isStart);
        if (result != InsertResult.NotHandled)
        {
            return result;
        }
        result = this.HandleFieldText(isStart);
        if (result != InsertResult.NotHandled)
        {
            return result;
        }
        // Neither block nor inline elements fall through here as NotHandled, because both helpers
        // always return a result.
        result = isBlock ? this.HandleBlockElement(isStart) : this.HandleInlineElement(isStart);
        if (result != InsertResult.NotHandled)
        {
            return result;
        }
        return InsertResult.Handled;
    }
    /// <summary>
    /// Handles elements by name: the document-level elements, ignored containers, line breaks,
    /// images and the two list wrapper names. Anything else returns NotHandled so the chain
    /// continues.
    /// </summary>
    InsertResult HandleSpecialElement(bool isStart)
    {
        string name = this.styleWriter.GetTopElement().Value();
        if (name == StringTable.Get(1247036432))
        {
            if (isStart)
            {
                // At start, this element sets the default tab stop and registers link targets
                // found under it. Its children are still processed.
                this.ApplyDefaultTabStop();
                this.elementInserter.RegisterLinkTargets((SourceDocument)this.styleWriter.GetTopElement());
            }
            return InsertResult.Handled;
        }
        if (name == StringTable.Get(1247148166))
        {
            return InsertResult.Handled;
        }
        if (name == StringTable.Get(1247037775))
        {
            if (isStart)
            {
                this.ApplyDefaultTabStop();
                // This element loads note options from the formatter's attributes into the
                // document and opens a formatted block, which is closed at its end.
                PropertyBag2 attributes = this.paragraphFormatter.GetAttributes();
                NoteOptionsLoader.LoadNoteOptions((IRevisionAccessor)this.builder.Document, attributes);
                this.StartBlock();
                this.ApplyBlockFormat(true);
            }
            else
            {
                this.EndBlock();
            }
            return InsertResult.Handled;
        }
        // The content of these four elements is not rendered.
        if (name == StringTable.Get(1247103720) || name == StringTable.Get(1247037779) || name == StringTable.Get(1247103895) || name == StringTable.Get(1246928286))
        {
            return InsertResult.SkipChildren;
        }
        if (name == StringTable.Get(1247258081))
        {
            this.HandleLineBreak(isStart);
            return InsertResult.Handled;
        }
        if (name == StringTable.Get(1247103179))
        {
            this.HandleImage(isStart);
            return InsertResult.Handled;
        }
        if (name == StringTable.Get(1247618092) || name == StringTable.Get(1247618101))
        {
            this.listHandler.HandleElement(this.styleWriter.GetTopElement(), this.styleWriter.GetTopAttributes(), isStart);
            return InsertResult.Handled;
        }
        return InsertResult.NotHandled;
    }
    /// <summary>
    /// Reads a numeric attribute, scales it by 20, and stores it as the document's default tab
    /// stop. A NaN result leaves the setting untouched. For example, 36 becomes 720. Above the
    /// Int32 range but within the UInt32 range, the value becomes 0xFFFF; below Int32.MinValue or
    /// above UInt32.MaxValue, it stays 0.
    /// </summary>
    void ApplyDefaultTabStop()
    {
        double tabStop = this.styleWriter.GetTopAttributes().GetNumber(StringTable.Get(1247802729));
        if (MathUtil.IsNaN(tabStop))
        {
            return;
        }
        tabStop *= 20;
        int value = 0;
        if (tabStop >= System.Int32.MinValue)
        {
            if (tabStop <= System.Int32.MaxValue)
            {
                value = MathUtil.Round(tabStop);
                // Keeps only the low 16 bits, so 4000 × 20 = 80000 is stored as 14464.
                value &= 0xFFFF;
            }
            else if (tabStop <= System.UInt32.MaxValue)
            {
                value = 0xFFFF;
            }
        }
        this.builder.Document.GetSettings().DefaultTabStop = value;
    }
    /// <summary>
    /// Turns list items and list containers into list paragraphs. When the attribute equals the
    /// matched value, the children are skipped. An item name is accepted only while the list
    /// handler is active, and a container only when it has a list-style attribute and the list item
    /// handler is active.
    /// </summary>
    InsertResult HandleListElement(bool isStart)
    {
        if (this.styleWriter.GetTopAttributes().ValueEquals(StringTable.Get(1247802237), StringTable.Get(1247739877)))
        {
            return InsertResult.SkipChildren;
        }
        string name = this.styleWriter.GetTopElement().Value();
        if (name != StringTable.Get(1247618075) && !CharClass.IsListContainer(name))
        {
            return InsertResult.NotHandled;
        }
        if (name == StringTable.Get(1247618075) && !this.listHandler.IsActive())
        {
            return InsertResult.NotHandled;
        }
        bool hasListStyle = this.styleWriter.GetTopAttributes()[StringTable.Get(1247802237)] != null;
        if (CharClass.IsListContainer(name))
        {
            if (!hasListStyle || !this.listItemHandler.IsActive())
            {
                return InsertResult.NotHandled;
            }
        }
        // The break and the paragraph push or pop happen before list handling, so the list code
        // works on the paragraph of this element.
        this.listParagraphWriter.ApplyBreak(isStart);
        this.HandleParagraph(isStart);
        string style = ((INameTree)this.styleWriter.GetTopElement()).GetAttribute(StringTable.Get(1247103895));
        // The inline style attribute is parsed separately from the cascaded attributes. Without
        // one, an empty property bag is used.
        PropertyBag2 styleProperties = StringHelper.IsNotEmpty(style) ? ResourceLoader2.ParseStyle(style, MatchContext.None) : PropertyBag2.Empty;
        // Styled lists go to the list item handler; an item also starts through the list handler.
        // Unstyled lists are handled by the list handler alone.
        if (hasListStyle && this.listItemHandler.IsActive())
        {
            if (name == StringTable.Get(1247618075))
            {
                this.listHandler.StartItem(styleProperties, isStart);
            }
            this.listItemHandler.HandleItem(this.styleWriter.GetTopAttributes(), isStart);
        }
        else
        {
            this.listHandler.HandleItem(this.styleWriter.GetTopElement(), styleProperties, isStart);
        }
        if (!isStart)
        {
            // Removals queued by the list tracker are flushed when each list element ends.
            this.listRevisionTracker.FlushRemovals();
        }
        return InsertResult.Handled;
    }
    /// <summary>
    /// An anchor can carry a bookmark, a link, or both; both are handled in one pass. With neither,
    /// the chain continues.
    /// </summary>
    InsertResult HandleAnchor(bool isStart)
    {
        if (this.styleWriter.GetTopElement().Value() != StringTable.Get(1247024265))
        {
            return InsertResult.NotHandled;
        }
        bool hasBookmark = false;
        bool hasLink = false;
        string bookmarkName = ((INameTree)this.styleWriter.GetTopElement()).GetAttribute(StringTable.Get(1247144043));
        if (StringHelper.IsNotEmpty(bookmarkName))
        {
            this.bookmarkWriter.QueueBookmark(bookmarkName, isStart);
            hasBookmark = true;
        }
        string address = ((INameTree)this.styleWriter.GetTopElement()).GetAttribute(StringTable.Get(1247103682));
        // Only a missing attribute means no link. An empty address still creates a hyperlink.
        if (address != null)
        {
            string bookmark = ((INameTree)this.styleWriter.GetTopElement()).GetAttribute(StringTable.Get(1247108533));
            string screenTip = ((INameTree)this.styleWriter.GetTopElement()).GetAttribute(StringTable.Get(1247037779));
            if (isStart)
            {
                // The hyperlink is only recorded here. It is started in the document by the first
                // text or field written after it.
                this.pendingField = new DocumentImporter.FieldState(address, bookmark, screenTip);
                this.canMergeRun = false;
            }
            else
            {
                this.EndPendingField();
            }
            hasLink = true;
        }
        if (!(hasBookmark || hasLink))
        {
            return InsertResult.NotHandled;
        }
        return InsertResult.Handled;
    }
    /// <summary>
    /// Queues a bookmark named by a style property. An empty name returns NotHandled so later
    /// handlers can still claim the element.
    /// </summary>
    InsertResult HandleStyleBookmark(bool isStart)
    {
        if (this.styleWriter.GetTopElement().Value() != StringTable.Get(1247103157))
        {
            return InsertResult.NotHandled;
        }
        string bookmarkName = this.styleWriter.GetTopAttributes().GetRawString(StringTable.Get(1247802718));
        if (StringHelper.IsEmpty(bookmarkName))
        {
            return InsertResult.NotHandled;
        }
        this.bookmarkWriter.QueueBookmark(bookmarkName, isStart);
        return InsertResult.Handled;
    }
    /// <summary>
    /// Routes by element name to note references, note bodies or note separators. Because
    /// HandleElement calls it before HandleAnchor, an anchor that registers a note never reaches
    /// the anchor handler.
    /// </summary>
    InsertResult HandleNoteElement(bool isStart)
    {
        string name = this.styleWriter.GetTopElement().Value();
        if (name == StringTable.Get(1247024265))
        {
            return this.HandleNoteReference(isStart);
        }
        else if (name == StringTable.Get(1247037694))
        {
            return this.HandleNoteBody(isStart);
        }
        else if (name == StringTable.Get(1247103157))
        {
            return this.HandleNoteSeparator(isStart);
        }
        return InsertResult.NotHandled;
    }
    /// <summary>
    /// Both registries are tried on every call, endnotes first. If both attributes are present,
    /// both registries get an entry and pendingNote ends up as the footnote.
    /// </summary>
    InsertResult HandleNoteReference(bool isStart)
    {
        bool isEndnote = this.TryRegisterNote(this.endnotes, ZenbeMex.Notes.FootnoteType.Endnote, StringTable.Get(1247739107), isStart);
        bool isFootnote = this.TryRegisterNote(this.footnotes, ZenbeMex.Notes.FootnoteType.Footnote, StringTable.Get(1247739129), isStart);
        if (isEndnote || isFootnote)
        {
            return InsertResult.Handled;
        }
        return InsertResult.NotHandled;
    }
    /// <summary>
    /// Returns true when the attribute names a note. Inside a note body, such references are
    /// claimed but not registered. At start, a new pending note is stored under the id and the
    /// reference is marked open; at end, the reference is marked closed.
    /// </summary>
    bool TryRegisterNote(NoteRegistry registry, ZenbeMex.Notes.FootnoteType noteType, string attributeName, bool isStart)
    {
        string noteId = this.styleWriter.GetTopAttributes().GetString(attributeName);
        if (!StringHelper.IsNotEmpty(noteId))
        {
            return false;
        }
        if (this.inNoteBody)
        {
            return true;
        }
        if (isStart)
        {
            this.pendingNote = new PendingNote(noteType);
            registry.Add(noteId, this.pendingNote);
            this.noteReferenceOpen = true;
        }
        else
        {
            this.noteReferenceOpen = false;
        }
        return true;
    }
    /// <summary>
    /// Fills a registered note with the element's content. Two kinds are claimed with no effect,
    /// the footnote and endnote kinds pick their registry, and any other kind returns NotHandled.
    /// An id that was never registered returns NotHandled.
    /// </summary>
    InsertResult HandleNoteBody(bool isStart)
    {
        string kind = this.styleWriter.GetTopAttributes().GetString(StringTable.Get(1247608839));
        NoteRegistry registry;
        if (kind == StringTable.Get(1247802691))
        {
            return InsertResult.Handled;
        }
        else if (kind == StringTable.Get(1247802679))
        {
            return InsertResult.Handled;
        }
        else if (kind == StringTable.Get(1247652332))
        {
            registry = this.footnotes;
        }
        else if (kind == StringTable.Get(1247652317))
        {
            registry = this.endnotes;
        }
        else
        {
            return InsertResult.NotHandled;
        }
        string noteId = ((INameTree)this.styleWriter.GetTopElement()).GetAttribute(StringTable.Get(1247139446));
        if (!StringHelper.IsNotEmpty(noteId))
        {
            return InsertResult.NotHandled;
        }
        if (isStart)
        {
            if (!registry.Contains(noteId))
            {
                return InsertResult.NotHandled;
            }
            PendingNote note = registry.Get(noteId);
            // Clears the note to a single empty paragraph and redirects writing into it until the
            // body element ends.
            this.ResetNoteContent(note.GetNote());
            this.listParagraphWriter.Enter(note.GetNote().FirstParagraph);
            this.inNoteBody = true;
        }
        else
        {
            // An end without a matching entered body is passed on instead of leaving a position
            // that was never entered.
            if (!this.inNoteBody)
            {
                return InsertResult.NotHandled;
            }
            this.listParagraphWriter.Leave();
            this.inNoteBody = false;
        }
        return InsertResult.Handled;
    }
    /// <summary>
    /// Inserts a separator, continuation or reference special character at start. A reference first
    /// tries to insert the pending note, and the plain character is used only if no note was
    /// inserted.
    /// </summary>
    InsertResult HandleNoteSeparator(bool isStart)
    {
        string kind = this.styleWriter.GetTopAttributes().GetString(StringTable.Get(1247802660));
        if (kind == StringTable.Get(1247610847))
        {
            if (isStart)
            {
                ZenbeMex.SpecialChar separator = this.CreateSpecialChar('\u0003');
                this.builder.InsertNode(separator);
            }
            return InsertResult.Handled;
        }
        else if (kind == StringTable.Get(1247610822))
        {
            if (isStart)
            {
                ZenbeMex.SpecialChar continuation = this.CreateSpecialChar('\u0004');
                this.builder.InsertNode(continuation);
            }
            return InsertResult.Handled;
        }
        else if (kind == StringTable.Get(1247652332))
        {
            if (isStart)
            {
                if (!this.TryInsertPendingNote(true, null, false))
                {
                    ZenbeMex.SpecialChar reference = this.CreateSpecialChar('\u0002');
                    this.builder.InsertNode(reference);
                }
            }
            return InsertResult.Handled;
        }
        return InsertResult.NotHandled;
    }
    /// <summary>
    /// Inserts the pending note at the builder position. When not forced, it does so only while a
    /// reference is open; it never does so inside a note body. For example, AppendText calls it
    /// unforced with the text as reference mark, and HandleBlockElement calls it forced, which
    /// inserts even after the reference closed. The forced case marks the note as not
    /// auto-numbered.
    /// </summary>
    bool TryInsertPendingNote(bool isAuto, string referenceMark, bool force)
    {
        if (!this.noteReferenceOpen && !force)
        {
            return false;
        }
        if (this.inNoteBody)
        {
            return false;
        }
        if (this.pendingNote != null && !this.pendingNote.HasNote())
        {
            this.pendingNote.SetNote(this.CreateFootnote(this.pendingNote.GetNoteType(), isAuto, referenceMark));
            this.ResetNoteContent(this.pendingNote.GetNote());
            this.builder.InsertNode(this.pendingNote.GetNote());
            this.pendingNote.SetAutoNumbered(!force);
            // Clearing the pending note ensures each registered note is inserted once.
            // HandleNoteBody later finds it through the registry.
            this.pendingNote = null;
            return true;
        }
        return false;
    }
    /// <summary>
    /// Ensures a paragraph and current formatting before creating the note, so it takes the
    /// builder's current run format.
    /// </summary>
    ZenbeMex.Notes.Footnote CreateFootnote(ZenbeMex.Notes.FootnoteType noteType, bool isAuto, string referenceMark)
    {
        this.listParagraphWriter.InsertBreak();
        this.ApplyParagraphFormat();
        this.ApplyRunFormat(true);
        return new ZenbeMex.Notes.Footnote(this.builder.Document, noteType, isAuto, referenceMark, this.builder.GetRunFormat());
    }
    /// <summary>
    /// Leaves the note with exactly one empty paragraph. HandleNoteBody relies on FirstParagraph
    /// existing.
    /// </summary>
    void ResetNoteContent(ZenbeMex.Notes.Footnote note)
    {
        note.RemoveAllChildren();
        note.Paragraphs.Add(new ZenbeMex.Paragraph(this.builder.Document));
    }
    /// <summary>
    /// Prepares paragraph and run formatting the same way as for text, then wraps the character in
    /// a special-character node with that run format.
    /// </summary>
    ZenbeMex.SpecialChar CreateSpecialChar(char character)
    {
        this.listParagraphWriter.InsertBreak();
        this.ApplyParagraphFormat();
        this.ApplyRunFormat(true);
        return new ZenbeMex.SpecialChar(this.builder.Document, character, this.builder.GetRunFormat());
    }
    /// <summary>
    /// Inside a frame whose status is not None, the table's children are skipped. A table built
    /// from the model also skips its children, because the builder already wrote them. An empty
    /// model returns Handled, so the children are processed as ordinary content.
    /// </summary>
    InsertResult HandleTable()
    {
        if (this.styleWriter.GetTopElement().Value() != StringTable.Get(1247037764))
        {
            return InsertResult.NotHandled;
        }
        if (this.styleWriter.GetTopStatus() != FrameStatus.None)
        {
            return InsertResult.SkipChildren;
        }
        if (this.TryImportTable())
        {
            return InsertResult.SkipChildren;
        }
        return InsertResult.Handled;
    }
    /// <summary>
    /// A table with zero rows or columns is not imported, and the caller falls back to normal
    /// processing.
    /// </summary>
    bool TryImportTable()
    {
        SourceDocument element = (SourceDocument)this.styleWriter.GetTopElement();
        TableModel model = TableModel.Build(element, this.styleWriter, false, this.borderResolver);
        if (model.GetRowCount() == 0 || model.GetColumnCount() == 0)
        {
            return false;
        }
        // Any open hyperlink is closed before the table, so it never spans into the table.
        this.EndPendingField();
        this.tableDepth++;
        // Passes this importer as the style applier, so the table builder can render cell content
        // through Apply and ProcessElement.
        TableBuilder tableBuilder = new TableBuilder(this.builder, this.styleWriter, this.paragraphFormatter, this.tableStyleCache, this, true, this.blockBuilder, null, this.borderResolver);
        ZenbeMex.Tables.Table table = tableBuilder.Build(model, this.tableDepth == 1, element);
        this.blockBuilder.AddTable(table);
        this.tableDepth--;
        return true;
    }
    InsertResult HandleBlockElement(bool isStart)
    {
        // A block boundary forces any pending note into the text before the new block begins.
        this.TryInsertPendingNote(true, null, true);
        this.listParagraphWriter.ReviewPending(isStart);
        if (this.styleWriter.GetTopElement().Value() == StringTable.Get(1247037694))
        {
            return this.HandleDivision(isStart);
        }
        this.HandleParagraph(isStart);
        return InsertResult.Handled;
    }
    /// <summary>
    /// At start, the element is skipped when the attribute equals the matched value. Otherwise a
    /// block is opened, and its format is applied only if the current paragraph is still empty.
    /// </summary>
    InsertResult HandleInlineElement(bool isStart)
    {
        if (isStart)
        {
            if (this.styleWriter.GetTopAttributes().ValueEquals(StringTable.Get(1247802237), StringTable.Get(1247739877)))
            {
                return InsertResult.SkipChildren;
            }
            if (this.StartBlock() && this.builder.CurrentParagraph.Count == 0)
            {
                this.ApplyBlockFormat(true);
            }
        }
        else
        {
            this.EndBlock();
        }
        return InsertResult.Handled;
    }
    /// <summary>
    /// Inserts as many tab characters as the tab handler counts. A negative count means the element
    /// is not tab-related and returns NotHandled; zero is Handled with nothing written.
    /// </summary>
    InsertResult HandleTabs(bool isStart)
    {
        int tabCount = this.tabHandler.CountTabs(this.styleWriter.GetTopElement().Value(), this.styleWriter.GetTopAttributes(), isStart);
        for (int i = 0; i < tabCount; i++)
        {
            this.listParagraphWriter.InsertBreak();
            this.ApplyParagraphFormat();
            this.ApplyRunFormat(true);
            // Merging is turned off before each tab, so every tab gets its own run even though
            // InsertRun turns merging back on.
            this.canMergeRun = false;
            this.InsertText(ZenbeMex.ControlChar.Tab);
        }
        if (tabCount < 0)
        {
            return InsertResult.NotHandled;
        }
        return InsertResult.Handled;
    }
    /// <summary>
    /// Turns a style property holding exactly one object into a field start, separator or end. A
    /// start marker acts only at element start; separator and end markers act only at element end.
    /// Any other text returns NotHandled.
    /// </summary>
    InsertResult HandleFieldMarker(bool isStart)
    {
        if (this.styleWriter.GetTopElement().Value() != StringTable.Get(1247103157))
        {
            return InsertResult.NotHandled;
        }
        PropertyValue value = this.styleWriter.GetTopAttributes()[StringTable.Get(1247608839)];
        if (value == null || value.GetValues().Count() != 1)
        {
            return InsertResult.NotHandled;
        }
        EncodableObject marker = value.GetValues().First() as EncodableObject;
        if (marker == null)
        {
            return InsertResult.NotHandled;
        }
        string markerText = marker.GetText();
        if (markerText == StringTable.Get(1247802624))
        {
            if (!isStart)
            {
                return InsertResult.NotHandled;
            }
        }
        else if (markerText == StringTable.Get(1247802614) || markerText == StringTable.Get(1247802584))
        {
            if (isStart)
            {
                return InsertResult.NotHandled;
            }
        }
        else
        {
            return InsertResult.NotHandled;
        }
        this.listParagraphWriter.InsertBreak();
        this.ApplyParagraphFormat();
        this.ApplyRunFormat(true);
        // Pending bookmarks and any hyperlink are placed before the field character, so they
        // enclose the field.
        this.bookmarkWriter.ApplyPendingBookmarks();
        this.StartPendingField();
        markerText = marker.GetText();
        if (markerText == StringTable.Get(1247802624))
        {
            this.fieldBuilder.Start();
        }
        else if (markerText == StringTable.Get(1247802614))
        {
            this.fieldBuilder.Separate();
        }
        else if (markerText == StringTable.Get(1247802584))
        {
            this.fieldBuilder.End();
        }
        else
        {
            throw new System.InvalidOperationException(StringTable.Get(1247802568));
        }
        return InsertResult.Handled;
    }
    /// <summary>
    /// An element with a raw field-code property becomes a field. At start, the code is written
    /// between the start and separator characters, so the element's content becomes the field
    /// result. At end, the field is closed.
    /// </summary>
    InsertResult HandleFieldText(bool isStart)
    {
        if (this.styleWriter.GetTopElement().Value() != StringTable.Get(1247103157))
        {
            return InsertResult.NotHandled;
        }
        string fieldCode = this.styleWriter.GetTopAttributes().GetRawString(StringTable.Get(1247802543));
        if (!StringHelper.IsNotEmpty(fieldCode))
        {
            return InsertResult.NotHandled;
        }
        this.listParagraphWriter.InsertBreak();
        this.ApplyParagraphFormat();
        this.ApplyRunFormat(true);
        this.bookmarkWriter.ApplyPendingBookmarks();
        this.StartPendingField();
        if (isStart)
        {
            this.fieldBuilder.Start();
            this.builder.Write(fieldCode);
            this.fieldBuilder.Separate();
        }
        else
        {
            this.fieldBuilder.End();
        }
        return InsertResult.Handled;
    }
    /// <summary>
    /// Returns Handled when the symbol font handler accepts the current attributes, which later
    /// switches InsertText to symbol runs.
    /// </summary>
    InsertResult HandleSymbolFont(bool isStart)
    {
        if (!this.symbolFontHandler.Update(this.styleWriter.GetTopAttributes(), isStart))
        {
            return InsertResult.NotHandled;
        }
        return InsertResult.Handled;
    }
    /// <summary>
    /// Looks for attributes whose name starts with a fixed prefix (case-insensitive) and whose
    /// value equals namespaceUri. It drops the first six characters of the name and, if the
    /// remainder is non-empty and has no colon, joins it with localName. A later matching attribute
    /// overrides an earlier one, and no match returns an empty string.
    /// </summary>
    static string FindPrefixedName(SourceDocument element, string namespaceUri, string localName)
    {
        string result = System.String.Empty;
        foreach (NameKey attribute in element.GetAttributes())
        {
            if (attribute.GetFirst().StartsWith(StringTable.Get(1247190173), System.StringComparison.OrdinalIgnoreCase) && attribute.GetSecond() == namespaceUri)
            {
                string prefix = attribute.GetFirst().Substring(6);
                if (StringHelper.IsNotEmpty(prefix) && prefix.IndexOf(':') < 0)
                {
                    result = prefix + StringTable.Get(1247032332) + localName;
                }
            }
        }
        return result;
    }
    /// <summary>
    /// At start, a paragraph mark ensures a paragraph, applies formatting and properties, and marks
    /// it for the block builder. Both start and end apply pending bookmarks and mark a break.
    /// skipNextNbsp is true only between the start and the end.
    /// </summary>
    void HandleParagraphMark(bool isStart)
    {
        if (isStart)
        {
            this.listParagraphWriter.InsertBreak();
            this.ApplyParagraphFormat();
            this.ApplyParagraphProperties();
            this.blockBuilder.MarkParagraph(this.builder.CurrentParagraph);
        }
        this.bookmarkWriter.ApplyPendingBookmarks();
        this.listParagraphWriter.MarkBreak();
        this.skipNextNbsp = isStart;
    }
    /// <summary>
    /// Block elements are those whose name the resolver recognizes. All others are treated as
    /// inline.
    /// </summary>
    bool IsBlockElement()
    {
        return ChartTypeResolver.IsKnownElementName(this.styleWriter.GetTopElement().Value());
    }
    /// <summary>
    /// Normalizes a text node and writes it. An active tab handler replaces the whitespace
    /// processing. Otherwise, unless spaces are kept, one non-breaking space after a paragraph mark
    /// is removed, and non-breaking spaces inside field codes become U+2002. Whitespace is then
    /// collapsed, given whether the paragraph already ends in whitespace.
    /// </summary>
    void AppendText(string text)
    {
        bool keepSpaces = this.styleWriter.GetTopAttributes().ValueEquals(StringTable.Get(1247802514), StringTable.Get(1247739767));
        if (this.tabHandler.IsActive())
        {
            text = this.tabHandler.Process(text);
        }
        else
        {
            if (!keepSpaces)
            {
                if (this.skipNextNbsp)
                {
                    int index = text.IndexOf('\u00A0');
                    if (index >= 0)
                    {
                        // Only the first non-breaking space is removed, and the flag is cleared
                        // only when one was found, so a text node without one leaves it set.
                        text = text.Remove(index, 1);
                        this.skipNextNbsp = false;
                    }
                }
                if (this.fieldBuilder.IsInCode())
                {
                    text = text.Replace('\u00A0', '\u2002');
                }
            }
            text = CharClass.CollapseWhitespace(text, this.EndsWithWhitespace());
        }
        if (keepSpaces)
        {
            // With preserved spaces, non-breaking spaces become ordinary spaces after all other
            // processing.
            text = text.Replace('\u00A0', ' ');
        }
        if (!StringHelper.IsNotEmpty(text))
        {
            // Empty text after normalization writes nothing and does not trigger the pending note.
            return;
        }
        // Inside an open note reference, the text becomes the note's reference mark instead of
        // body text.
        if (!this.TryInsertPendingNote(false, text, false))
        {
            this.listParagraphWriter.InsertBreak();
            this.ApplyParagraphFormat();
            this.ApplyRunFormat(true);
            this.InsertText(text);
        }
    }
    /// <summary>
    /// Bookmarks go in first, then the hyperlink start, so a bookmark queued with the link comes
    /// before the hyperlink.
    /// </summary>
    void InsertText(string text)
    {
        this.bookmarkWriter.ApplyPendingBookmarks();
        this.StartPendingField();
        if (this.symbolFontHandler.IsActive())
        {
            this.InsertSymbolText(text);
            return;
        }
        this.InsertRun(text);
    }
    /// <summary>
    /// Writes each non-space character as its own run in the symbol font. The character is mapped
    /// to 0xF000 OR'ed with its low 12 bits, so 'A' (0x41) becomes 0xF041. Spaces are written
    /// through InsertRun unchanged.
    /// </summary>
    void InsertSymbolText(string text)
    {
        PropertyBag4 runFormat = this.builder.GetRunFormat();
        runFormat.SetAsciiFont(this.symbolFontHandler.GetFontName());
        runFormat.SetHighAnsiFont(this.symbolFontHandler.GetFontName());
        string symbols = text;
        for (int i = 0; i < symbols.Length; ++i)
        {
            char character = symbols[i];
            if (character == ' ')
            {
                this.InsertRun(new string(character, 1));
            }
            else
            {
                char symbol = (char)(61440 | character & 4095);
                ZenbeMex.Run run = new ZenbeMex.Run(this.builder.Document, new string(symbol, 1), runFormat);
                this.builder.InsertNode(run);
                this.canMergeRun = false;
            }
        }
    }
    /// <summary>
    /// Appends to the paragraph's last run when merging is allowed and its formatting equals the
    /// current run format. For example, "ab" followed by "cd" in the same format gives one run
    /// "abcd". Otherwise, a new run is inserted. Afterwards, merging is allowed again.
    /// </summary>
    void InsertRun(string text)
    {
        PropertyBag4 runFormat = this.builder.GetRunFormat();
        ZenbeMex.Run lastRun = this.builder.CurrentParagraph.LastChild as ZenbeMex.Run;
        if (this.canMergeRun && lastRun != null && lastRun.GetRunProperties().EqualsFormat(runFormat))
        {
            lastRun.Text += text;
        }
        else
        {
            ZenbeMex.Run run = new ZenbeMex.Run(this.builder.Document, text, runFormat);
            this.builder.InsertNode(run);
        }
        this.canMergeRun = true;
    }
    /// <summary>
    /// Starts the recorded hyperlink on first use. It returns true only on the call that actually
    /// started it; with no pending field, or one already started, it returns false.
    /// </summary>
    bool StartPendingField()
    {
        if (this.pendingField == null)
        {
            return false;
        }
        if (!this.pendingField.IsStarted())
        {
            this.builder.StartHyperlink(this.pendingField.GetAddress(), this.pendingField.GetBookmark(), this.pendingField.GetScreenTip());
            this.pendingField.SetStarted(true);
            return true;
        }
        return false;
    }
    /// <summary>
    /// Ends a started hyperlink, adding a break first if it spanned a block, and discards the
    /// pending field in any case. A link that was never started leaves no mark in the document.
    /// </summary>
    void EndPendingField()
    {
        if (this.pendingField == null)
        {
            return;
        }
        if (this.pendingField.IsStarted())
        {
            if (this.pendingField.HasBlock())
            {
                this.listParagraphWriter.InsertBreak();
            }
            this.builder.EndHyperlink();
        }
        this.pendingField = null;
    }
    /// <summary>
    /// Reports whether new text follows whitespace, for whitespace collapsing. A pending break or a
    /// missing paragraph counts as whitespace. Otherwise it scans backwards past bookmark and field
    /// marks and empty runs; the last character of the first non-empty run decides. Any other node
    /// type gives false, and an empty paragraph gives true.
    /// </summary>
    bool EndsWithWhitespace()
    {
        if (this.listParagraphWriter.IsPending())
        {
            return true;
        }
        ZenbeMex.Paragraph paragraph = this.builder.CurrentParagraph;
        if (paragraph == null)
        {
            return true;
        }
        for (ZenbeMex.Node node = paragraph.LastChild; node != null; node = node.PreviousSibling)
        {
            switch (node.NodeType)
            {
                case ZenbeMex.NodeType.BookmarkStart:
                case ZenbeMex.NodeType.BookmarkEnd:
                case ZenbeMex.NodeType.FieldStart:
                case ZenbeMex.NodeType.FieldSeparator:
                case ZenbeMex.NodeType.FieldEnd:
                    continue;
                case ZenbeMex.NodeType.Run:
                    ZenbeMex.Run run = (ZenbeMex.Run)node;
                    if (run.Text.Length == 0)
                    {
                        continue;
                    }
                    char lastChar = run.Text[run.Text.Length - 1];
                    return lastChar == ' ' || lastChar == ZenbeMex.ControlChar.LineBreakChar || lastChar == ZenbeMex.ControlChar.LineFeedChar || lastChar == ZenbeMex.ControlChar.PageBreakChar || lastChar == ZenbeMex.ControlChar.ColumnBreakChar;
                default:
                    return false;
            }
        }
        return true;
    }
    /// <summary>
    /// At start, a division opens a block. During the main walk, it also updates the formatter's
    /// section and registers header, footer and separator references for that section.
    /// </summary>
    InsertResult HandleDivision(bool isStart)
    {
        if (isStart)
        {
            if (this.headerFooterRegistry != null)
            {
                ZenbeMex.Section section = this.builder.CurrentSection;
                this.paragraphFormatter.UpdateSection(section);
                this.headerFooterRegistry.RegisterSeparators(this.paragraphFormatter.GetAttributes(), section);
            }
            this.StartBlock();
            this.ApplyBlockFormat(true);
        }
        else
        {
            this.EndBlock();
        }
        return InsertResult.Handled;
    }
    /// <summary>
    /// Opens a block for the top element. Block formatting is allowed only when no list break is
    /// pending; the result tells whether a block was actually started.
    /// </summary>
    bool StartBlock()
    {
        return this.blockBuilder.StartBlock(this.styleWriter.GetTopElement().Value(), this.styleWriter.GetTopAttributes(), this.styleWriter.GetTopLevel(), this.CanApplyBlock());
    }
    void EndBlock()
    {
        this.blockBuilder.EndBlock(this.styleWriter.GetTopElement().Value(), this.styleWriter.GetTopAttributes(), null);
    }
    void ApplyBlockFormat(bool started)
    {
        if (this.CanApplyBlock())
        {
            this.blockBuilder.ApplyFormat(started);
        }
    }
    /// <summary>
    /// Block formatting is withheld while the list paragraph writer has a pending break.
    /// </summary>
    bool CanApplyBlock()
    {
        return !this.listParagraphWriter.IsPending();
    }
    /// <summary>
    /// At start, a paragraph starts any pending hyperlink (reviewing the pending list break if it
    /// did), pushes paragraph formatting and opens a block. At end, it pops the formatting and
    /// closes the block.
    /// </summary>
    void HandleParagraph(bool isStart)
    {
        if (isStart)
        {
            if (this.StartPendingField())
            {
                this.listParagraphWriter.ReviewPending(isStart);
            }
            this.paragraphFormatter.PushParagraph();
            bool started = this.StartBlock();
            this.ApplyBlockFormat(started);
            return;
        }
        this.paragraphFormatter.PopParagraph();
        this.EndBlock();
    }
    /// <summary>
    /// Builds a fresh run format from the formatter and the current paragraph's run properties,
    /// with inherit passed through, and sets it on the builder.
    /// </summary>
    void ApplyRunFormat(bool inherit)
    {
        PropertyBag4 runFormat = new PropertyBag4();
        this.paragraphFormatter.FillRunFormat(runFormat, this.builder.CurrentParagraph.GetRunProperties(), inherit);
        this.builder.SetRunFormat(runFormat, false);
    }
    void ApplyParagraphFormat()
    {
        this.paragraphFormatter.ApplyParagraph(this.builder.CurrentParagraph);
    }
    void ApplyParagraphProperties()
    {
        this.paragraphFormatter.ApplyParagraphProperties(this.builder.CurrentParagraph.GetParagraphProperties(), this.builder.CurrentParagraph.GetRunProperties());
    }
    /// <summary>
    /// Only the start of a break element acts. Section, page and column breaks are tried first.
    /// Otherwise, a line break or line feed is written with the clear side applied, and the clear
    /// item is removed afterwards so later runs do not keep it.
    /// </summary>
    void HandleLineBreak(bool isStart)
    {
        if (!isStart)
        {
            return;
        }
        this.canMergeRun = false;
        if (!this.TryInsertBreak())
        {
            this.listParagraphWriter.InsertBreak();
            this.ApplyRunFormat(false);
            this.ApplyClearType(false);
            string lineBreak = this.styleWriter.GetTopAttributes().ValueEquals(StringTable.Get(1247802660), StringTable.Get(1247802503)) ? ZenbeMex.ControlChar.LineFeed : ZenbeMex.ControlChar.LineBreak;
            this.InsertText(lineBreak);
            this.ClearBreakAttribute();
        }
        this.ApplyBlockFormat(false);
    }
    /// <summary>
    /// At start, ensures formatted paragraph context and inserts an image shape. Elements with an
    /// alternate image attribute stop after formatting and insert nothing. A failed load becomes an
    /// empty byte array, and absent or non-pixel sizes are passed as -1.
    /// </summary>
    void HandleImage(bool isStart)
    {
        if (!isStart)
        {
            return;
        }
        this.listParagraphWriter.InsertBreak();
        this.ApplyParagraphFormat();
        this.ApplyRunFormat(true);
        if (this.HasAlternateImage())
        {
            return;
        }
        ZenbeMex.Drawing.Shape shape;
        byte[] imageBytes;
        string source = ((INameTree)this.styleWriter.GetTopElement()).GetAttribute(StringTable.Get(1247103169), System.String.Empty);
        imageBytes = this.linkOptions.LoadImage(this.baseUri, source) ?? ByteTransform.GetEmptyBytes();
        shape = this.builder.InsertImage(imageBytes, this.GetImageDimension(StringTable.Get(1247139337)), this.GetImageDimension(StringTable.Get(1247139313)));
        DataUri dataUri = DataUri.Parse(source);
        bool isSvg = ByteTransform.IsSvgData(dataUri != null ? dataUri.GetUtf8Data() : imageBytes);
        // Non-SVG images that are not data URIs are stored as links: the full source name is set
        // and the embedded bytes are cleared.
        if (dataUri == null && !isSvg)
        {
            shape.ImageData.SourceFullName = UrlHelper.Combine(this.baseUri, source);
            shape.ImageData.ImageBytes = null;
        }
        shape.GetFormatAttributes().Set(901, 0);
        shape.GetFormatAttributes().Set(903, 0);
        shape.GetFormatAttributes().Set(900, 0);
        shape.GetFormatAttributes().Set(902, 0);
        shape.GetFormatAttributes().Set(4143, 0);
        shape.GetFormatAttributes().Set(4144, 0);
        shape.GetFormatAttributes().Set(4145, 0);
        shape.GetFormatAttributes().Set(4146, 0);
        shape.GetShapeInfo().GetOptions().GetImageOptions().GetFlags().SetFlag(PatternKind.Picture, true);
        // Only shape info of this type gets the extension entries and image fills. For SVG, a
        // second entry records the combined source URI.
        if (shape.GetShapeInfo() is CachedFlagNode)
        {
            CachedFlagNode node = (CachedFlagNode)shape.GetShapeInfo();
            node.GetTarget().GetExtensions().SetEntries(new StringKeyedDictionary<DocumentEntry>());
            DocumentEntry entry = new DocumentEntry(StringTable.Get(1247595383), null);
            entry.IsDirty(false);
            node.GetTarget().GetExtensions().GetEntries().Add(entry.Name(), entry);
            if (isSvg)
            {
                DocumentEntry linkEntry = new DocumentEntry(StringTable.Get(1247153422), null);
                linkEntry.Metadata(new ObjectNode());
                linkEntry.Metadata().SetUri(UrlHelper.Combine(this.baseUri, source));
                node.GetTarget().GetExtensions().GetEntries().Add(linkEntry.Name(), linkEntry);
            }
            node.SetFill(FillFormat2.CreateFill(TextRunKind.Image));
            node.GetFillSource().SetFill(FillFormat2.CreateFill(TextRunKind.Image));
        }
        // Alt text defaults to an empty string and is written both as a shape attribute and into
        // the alt-text options.
        string altText = ((INameTree)this.styleWriter.GetTopElement()).GetAttribute(StringTable.Get(1247104951), System.String.Empty);
        shape.SetShapeAttr(897, altText);
        shape.GetShapeInfo().GetOptions().GetAltText().SetText(altText);
    }
    /// <summary>
    /// Checks two attribute names, one built from a looked-up prefix; any non-empty value counts as
    /// an alternate image.
    /// </summary>
    bool HasAlternateImage()
    {
        foreach (string attributeName in new string[] { this.elementInserter.LookupNameById(StringTable.Get(1246923731)) + StringTable.Get(1247802486), StringTable.Get(1247802464) })
        {
            if (StringHelper.IsNotEmpty(((INameTree)this.styleWriter.GetTopElement()).GetAttribute(attributeName)))
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Accepts only positive pixel values and converts them to points. Any other unit, zero, a
    /// negative value or a missing attribute gives -1.
    /// </summary>
    double GetImageDimension(string attributeName)
    {
        Value2 value = Value2.ParseDecimal(((INameTree)this.styleWriter.GetTopElement()).GetAttribute(attributeName));
        if (value == null || value.GetKind() != ValueKind4.Pixels || !(value.GetNumber() > 0))
        {
            return -1;
        }
        return UnitConverter4.PixelsToPoints(value.GetNumber());
    }
    /// <summary>
    /// Callback used by the table builder. It writes the current attributes into the current
    /// paragraph's direct format and then processes the element's subtree.
    /// </summary>
    public void Apply(SourceDocument element)
    {
        this.propertyWriter.Write(this.builder.CurrentParagraph.GetDirectFormat(), this.styleWriter.GetTopAttributes());
        this.ProcessElement(element);
    }
    void ClearBreakAttribute()
    {
        ((IItemStore)this.builder).RemoveItem(45);
    }
    /// <summary>
    /// Computes the clear side for a break, starting from the remembered side. The element's
    /// attribute is checked first, then the style property overrides it. For example, a remembered
    /// None, an attribute mapping to Left and an empty style give Left. A side other than None is
    /// set on the run format; None removes the clear item. Only callers passing true update the
    /// remembered side.
    /// </summary>
    void ApplyClearType(bool remember)
    {
        BorderSide2 side = this.clearSide;
        string attribute = ((INameTree)this.styleWriter.GetTopElement()).GetAttribute(StringTable.Get(1247252494), System.String.Empty).ToLowerInvariant();
        if (attribute == StringTable.Get(1247104941))
        {
            side = BorderSide2.Left;
        }
        else if (attribute == StringTable.Get(1247259727))
        {
            side = BorderSide2.Right;
        }
        else if (attribute == StringTable.Get(1247103659))
        {
            side = BorderSide2.All;
        }
        string style = this.styleWriter.GetTopAttributes().GetString(StringTable.Get(1247252494)).ToLowerInvariant();
        if (style == StringTable.Get(1247104941))
        {
            side = BorderSide2.Left;
        }
        else if (style == StringTable.Get(1247259727))
        {
            side = BorderSide2.Right;
        }
        else if (style == StringTable.Get(1247183712))
        {
            side = BorderSide2.All;
        }
        if (side != BorderSide2.None)
        {
            PropertyBag4 runFormat = this.builder.GetRunFormat();
            runFormat.SetClear(side);
            this.builder.SetRunFormat(runFormat, false);
        }
        else
        {
            this.ClearBreakAttribute();
        }
        if (remember)
        {
            this.clearSide = side;
        }
    }
    /// <summary>
    /// Tries section breaks first, but only when the section attribute has its matching value: the
    /// break-kind values give continuous, new-page, even-page or odd-page breaks, and a column
    /// break falls back to a new-column section break. Then it tries a page break, which needs the
    /// break attribute and no clear property, then a page-break character with clear handling, then
    /// a column-break character. It returns false if none applies.
    /// </summary>
    bool TryInsertBreak()
    {
        PropertyBag2 attributes = this.styleWriter.GetTopAttributes();
        bool columnBreak = attributes.ValueEquals(StringTable.Get(1247608915), StringTable.Get(1247103347));
        if (attributes.ValueEquals(StringTable.Get(1247608893), StringTable.Get(1247608864)))
        {
            string breakKind = attributes.GetString(StringTable.Get(1247612251)).ToLowerInvariant();
            if (breakKind == StringTable.Get(1247159308))
            {
                this.InsertSectionBreak(ZenbeMex.BreakType.SectionBreakContinuous);
                return true;
            }
            if (breakKind == StringTable.Get(1247103347))
            {
                this.InsertSectionBreak(ZenbeMex.BreakType.SectionBreakNewPage);
                return true;
            }
            if (breakKind == StringTable.Get(1247104941))
            {
                this.InsertSectionBreak(ZenbeMex.BreakType.SectionBreakEvenPage);
                return true;
            }
            if (breakKind == StringTable.Get(1247259727))
            {
                this.InsertSectionBreak(ZenbeMex.BreakType.SectionBreakOddPage);
                return true;
            }
            if (columnBreak)
            {
                this.InsertSectionBreak(ZenbeMex.BreakType.SectionBreakNewColumn);
                return true;
            }
        }
        if (attributes.ValueEquals(StringTable.Get(1247612251), StringTable.Get(1247103347)) && this.styleWriter.GetTopAttributes()[StringTable.Get(1247252494)] == null)
        {
            this.listParagraphWriter.InsertBreak();
            this.ApplyRunFormat(false);
            this.builder.InsertBreak(ZenbeMex.BreakType.PageBreak, false);
            return true;
        }
        if (attributes.ValueEquals(StringTable.Get(1247103370), StringTable.Get(1247103347)))
        {
            this.listParagraphWriter.InsertBreak();
            this.ApplyRunFormat(false);
            this.ApplyClearType(true);
            this.InsertText(ZenbeMex.ControlChar.PageBreak);
            this.ClearBreakAttribute();
            return true;
        }
        if (columnBreak)
        {
            this.listParagraphWriter.InsertBreak();
            this.ApplyRunFormat(false);
            this.InsertText(ZenbeMex.ControlChar.ColumnBreak);
            return true;
        }
        return false;
    }
    /// <summary>
    /// After the break, the formatter reapplies section settings to the builder's new current
    /// section.
    /// </summary>
    void InsertSectionBreak(ZenbeMex.BreakType breakType)
    {
        this.listParagraphWriter.InsertBreak();
        this.builder.InsertBreak(breakType, false);
        this.paragraphFormatter.ApplySection(this.builder.CurrentSection);
    }
    sealed partial class FieldState
    {
        /// <summary>
        /// Link target, bookmark and screen tip captured from the anchor. They are passed unchanged
        /// to StartHyperlink.
        /// </summary>
        readonly string address;
        readonly string bookmark;
        readonly string screenTip;
        /// <summary>
        /// Set once the hyperlink has been started in the document.
        /// </summary>
        bool started;
        /// <summary>
        /// Set when a block element was met while the link was open. EndPendingField then inserts a
        /// break first.
        /// </summary>
        bool hasBlock;
        /// <summary>
        /// Both flags start false, so a new field is neither started nor marked as spanning a
        /// block.
        /// </summary>
        internal FieldState(string address, string bookmark, string screenTip)
        {
            this.address = address;
            this.bookmark = bookmark;
            this.screenTip = screenTip;
        }
    }
}
