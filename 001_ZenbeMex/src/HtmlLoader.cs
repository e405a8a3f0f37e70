internal sealed partial class HtmlLoader : IDocumentVisitor
{
    /// <summary>
    /// Delegates to the full constructor with a null reserved-name set, so BookmarkManager is
    /// created without names to avoid.
    /// </summary>
    internal HtmlLoader(ExportOptions3 options, ZenbeMex.LoadFormat loadFormat, ResourceLoader3 resourceLoader) : this(options, loadFormat, resourceLoader, null)
    {
    }

    /// <summary>
    /// Creates only the helpers that need the options. The builder-bound parts (style state,
    /// paragraph and run writers, bookmark session, field writer) are created later by Initialize
    /// and PrepareStyles, so no element can be processed before ImportInto has run those two steps.
    /// </summary>
    internal HtmlLoader(ExportOptions3 options, ZenbeMex.LoadFormat loadFormat, ResourceLoader3 resourceLoader, UniqueSet<string> reservedNames)
    {
        mLoadFormat = loadFormat;
        mResourceLoader = resourceLoader;
        mTableDepth = 0;
        // The scope tracker and the table finalizer both take their flags from the options: the
        // finalizer gets the inverse of useBookmarkLinks first and exportFrames for both remaining
        // flags.
        mScopeTracker = new ScopeTracker(options.useBookmarkLinks);
        mTableFinalizer = new TableFinalizer(!options.useBookmarkLinks, options.exportFrames, options.exportFrames);
        mComments = new IndexedList<ZenbeMex.Comment>();
        mCommentRangeEnds = new IndexedList<ZenbeMex.CommentRangeEnd>();
        mClosedCommentIds = new System.Collections.Generic.List<int>();
        mFootnotes = new IndexedList<ZenbeMex.Notes.Footnote>();
        mEndnotes = new IndexedList<ZenbeMex.Notes.Footnote>();
        mResources = new System.Collections.Generic.Dictionary<string, ElementNode5>();
        mFieldChars = new System.Collections.Generic.Stack<ZenbeMex.Fields.FieldChar>();
        // The evaluation context exists only when conditional comments are enabled. Otherwise
        // mConditionalContext stays null and ReportOptions.Parse receives null for it.
        if (options.enableConditionalComments)
        {
            // Starts from an empty literal set and adds two looked-up names, each with the values
            // 1 and 0, against which conditional comments are evaluated.
            mConditionalContext = new EvalContext(System.Array.Empty<Literal>());
            mConditionalContext.Add(new Literal(StringTable2.Lookup(-2076243460), 1, 0));
            mConditionalContext.Add(new Literal(StringTable2.Lookup(-2076243514), 1, 0));
        }
        mOptions = options;
        mTableContext = new TableContext3();
        // The reserved names from the constructor go to the bookmark manager together with the
        // resolver from the options.
        mBookmarks = new BookmarkManager(options.resolver, reservedNames);
        mProtectionTracker = new ProtectionStateTracker();
    }

    /// <summary>
    /// Wraps the target document in a new builder, so the import begins at that builder's default
    /// position.
    /// </summary>
    internal void ImportDocument(System.IO.Stream stream, System.Text.Encoding encoding, ZenbeMex.Document document, bool isInsert)
    {
        ImportInto(stream, encoding, new ZenbeMex.DocumentBuilder(document), isInsert);
    }

    /// <summary>
    /// Drives one complete import. The order matters: Initialize binds the builder, ParseDocument
    /// builds the tree, PrepareStyles creates the style state and writers, and only then are the
    /// bookmark manager and table finalizer attached and the tree walked. Clean-up then runs in a
    /// fixed sequence after the walk.
    /// </summary>
    internal void ImportInto(System.IO.Stream stream, System.Text.Encoding encoding, ZenbeMex.DocumentBuilder builder, bool isInsert)
    {
        // The section that is current before anything is inserted. RemoveTrailingEmptyParagraphs
        // scans from here, so sections that existed before the insertion point are left alone.
        ZenbeMex.Section firstSection = builder.CurrentSection;
        // Compatibility options are tuned for the requested word version only when exportFrames is
        // off.
        if (!mOptions.exportFrames)
            builder.Document.CompatibilityOptions.OptimizeFor(mOptions.wordVersion);

        // Resets the document's import state, then marks the builder as importing. EndImport near
        // the end of this method closes the pair.
        builder.Document.GetImportState().Reset();
        builder.BeginImport();

        // The detected encoding replaces the caller's value before it is used to choose text
        // direction and to parse.
        encoding = EncodingDetector2.Detect(encoding, stream);

        // Right-to-left mode is chosen only by comparing the encoding's WebName, ignoring case,
        // with one looked-up name. No other encoding turns it on.
        bool isRtl = StringHelper.EqualsIgnoreCase(encoding.WebName, StringTable2.Lookup(-2076231969));
        // isWholeDocument is always true here, and exportFrames doubles as keepBuilderFormatting.
        // With exportFrames set, the builder's current run and paragraph formats become the
        // defaults.
        Initialize(builder, true, mOptions.exportFrames, isRtl);
        // Parsing comes after Initialize so mBaseUri and mBuilder are set. It may also clear
        // mOptions.parseAsXhtml, which later table building reads.
        ReportOptions document = ParseDocument(stream, encoding);

        // Must run before the next two lines. It creates mBorderFactory, which
        // mTableFinalizer.Initialize receives, and the style state and paragraph writer that the
        // tree walk needs.
        PrepareStyles(document);
        mBookmarks.Attach(builder, mBookmarkSession, isInsert);
        mTableFinalizer.Initialize(builder, mBorderFactory);

        // includeSelf is true, so the root element's own style is pushed and popped like every
        // other element.
        ProcessChildren(document.GetRoot(), true);
        mBookmarks.FinalizeBookmarks(mOptions.writeBom);
        // Runs after the walk and the bookmark finalization, so paragraphs that bookmarks or
        // tracked text kept alive are already marked.
        RemoveTrailingEmptyParagraphs(firstSection);
        mBookmarkSession.ResetSpace();
        builder.EndImport();
        mParagraphWriter.Reset();
        mStyleState.Finish();
        // Runs last, after ProcessElement has shown every element to the protection tracker.
        WarnIfProtected();
    }

    /// <summary>
    /// Returns the bookmark ends the manager collected. These are complete only after ImportInto
    /// has finished.
    /// </summary>
    internal LookupTable2<ZenbeMex.BookmarkEnd> GetBookmarkEnds()
    {
        return mBookmarks.GetEnds();
    }

    /// <summary>
    /// Parses as XHTML when the options ask for it. An XmlException makes it fall back to the
    /// tolerant parser on the same stream.
    /// </summary>
    private ReportOptions ParseDocument(System.IO.Stream stream, System.Text.Encoding encoding)
    {
        ReportOptions document = null;
        if (mOptions.parseAsXhtml)
        {
            try
            {
                document = ReportOptions.ParseXhtml(stream);
            }
            catch (System.Xml.XmlException)
            {
                // Clearing the option is permanent for this loader, so ImportTable also builds
                // tables in non-XHTML mode afterwards. Rewinding lets the second parser read from
                // the first byte, which needs a seekable stream.
                mOptions.parseAsXhtml = false;
                stream.Position = 0;
            }
        }
        // Reached when XHTML was not requested or failed. Conditional comments, noscript handling
        // and hidden-text export are passed through to the parser.
        if (document == null)
            document = ReportOptions.Parse(stream, encoding, mConditionalContext, mOptions.ignoreNoscript, mOptions.exportHiddenText);
        return document;
    }

    /// <summary>
    /// True when everything after the builder's current node is made of runs whose text
    /// StringHelper.IsValid rejects, or when there is nothing after it.
    /// </summary>
    private static bool IsAtEndOfContent(ZenbeMex.DocumentBuilder builder)
    {
        ZenbeMex.Node node = builder.CurrentNode;
        while (node is ZenbeMex.Run && !StringHelper.IsValid(((ZenbeMex.Run)node).Text))
            node = node.NextSibling;
        return node == null;
    }

    /// <summary>
    /// Binds the loader to one builder and derives the per-import defaults from it. Also creates
    /// the bookmark session, element processor and font splitter that depend on the builder.
    /// </summary>
    private void Initialize(ZenbeMex.DocumentBuilder builder, bool isWholeDocument, bool keepBuilderFormatting, bool isRtl)
    {
        // A second call throws, because mBuilder is never cleared. One HtmlLoader instance
        // therefore serves exactly one import.
        if (mBuilder != null)
            throw new System.InvalidOperationException(StringTable2.Lookup(-2076231986));
        mBuilder = builder;
        mBaseUri = builder.Document.GetBaseUri();
        // A document without a base URI gets an empty string, so later path resolution always
        // receives a non-null base.
        if (mBaseUri == null)
            mBaseUri = string.Empty;
        mIsWholeDocument = isWholeDocument;
        mKeepBuilderFormatting = keepBuilderFormatting;
        // When the builder's formatting is kept, the defaults are the builder's current run and
        // paragraph formats and its left indent. Otherwise they are fresh empty formats and an
        // indent of 0.
        mDefaultFont = keepBuilderFormatting ? builder.GetRunFormat() : new FontProperties();
        mDefaultParagraphFormat = keepBuilderFormatting ? builder.GetParagraphFormat() : new ParagraphFormatData2();
        mDefaultLeftIndent = keepBuilderFormatting ? builder.ParagraphFormat.LeftIndent : 0;
        mIsRtl = isRtl;
        mBookmarkSession = new BookmarkSession(mBuilder, isRtl, false);
        mElementProcessor = new ElementProcessor(builder, mResourceLoader, false);
        mFontRunSplitter = new FontRunSplitter(builder.Document.GetFontResolver());
    }

    /// <summary>
    /// Processes an element's children in place, then tidies the table cell the builder ends in.
    /// The cell is used without a null check, so the builder must be inside a cell when this is
    /// called.
    /// </summary>
    void IDocumentVisitor.Visit(IBookmarkTarget element)
    {
        // includeSelf is false, so the element's own style is neither pushed nor popped by
        // ProcessChildren.
        ProcessChildren(element, false);
        ZenbeMex.Tables.Cell cell = mBuilder.CurrentParagraph.GetParentCell();
        ZenbeMex.Paragraph lastPara = cell.LastParagraph;
        // No-wrap is cleared on the cell when its last paragraph was tracked as significant, or
        // when that paragraph's last run ends with a line break.
        if (mParagraphWriter.IsTracked(lastPara))
            cell.GetCellProperties().SetNoWrap(false);
        else
        {
            ZenbeMex.Run lastRun = lastPara.GetLastRun(true);
            if (lastRun != null && lastRun.Text.EndsWith(ZenbeMex.ControlChar.LineBreak, System.StringComparison.Ordinal))
                cell.GetCellProperties().SetNoWrap(false);
        }
        // A last paragraph with no child nodes is removed when a paragraph precedes it and it was
        // not tracked. The builder moves to the previous paragraph first, so it never points into
        // a removed node.
        if (lastPara.GetChildNodes(ZenbeMex.NodeType.Any, false).Count == 0
            && lastPara.GetPrevious() is ZenbeMex.Paragraph
            && !mParagraphWriter.IsTracked(lastPara))
        {
            mBuilder.MoveTo(lastPara.GetPrevious());
            lastPara.Remove();
        }
    }

    /// <summary>
    /// Builds the CSS machinery from the parsed document and creates every style-dependent helper.
    /// It ends by creating the paragraph and run writers, which capture mStyleState, so it must
    /// finish before any element is processed.
    /// </summary>
    private void PrepareStyles(ReportOptions document)
    {
        // Keeping the builder's formatting adds both keep flags. The same flags are passed on to
        // the style state.
        ImportFlags elementOptions = ImportFlags.None;
        if (mKeepBuilderFormatting)
        {
            elementOptions |= ImportFlags.KeepParagraphFormatting;
            elementOptions |= ImportFlags.KeepFontFormatting;
        }

        // A null multiplier is used when the builder's formatting is kept. Otherwise
        // ColorValue2.Default is used.
        ColorValue2 lineSpacingMultiplier = mKeepBuilderFormatting ? null : ColorValue2.Default;

        // The font size calculator depends on the compatibility mode the parser found in the
        // document.
        CssWriterContext factory = new CssWriterContext(FontSizeCalculator.Create(document.GetCompatibilityMode()), elementOptions, lineSpacingMultiplier, mOptions.exportFrames);

        FontSetBuilder stylesheet = factory.CreateStylesheet(mBaseUri, mResourceLoader);
        // The stylesheet is read from the parsed tree, so style blocks and linked sheets are
        // resolved against mBaseUri through mResourceLoader.
        stylesheet.Parse((INode2)document.GetRoot());

        mRules = stylesheet.GetRules();

        // Without kept formatting, the paragraph style index 0 and the font style index 10 are
        // used.
        int paragraphStyleIndex = mKeepBuilderFormatting ? mBuilder.ParagraphFormat.Style.GetStyleIndex() : 0;
        int fontStyleIndex = mKeepBuilderFormatting ? mBuilder.Font.Style.GetStyleIndex() : 10;
        mFrameWriter = factory.CreateFrameWriter(stylesheet.GetRules());

        // Both values read the same attribute name. title comes from the element found under the
        // root, and keywordMetaVal from a descendant of that element. If either element is
        // missing, its value is an empty string.
        IBookmarkTarget head = document.GetRoot().FindDescendant(StringTable2.Lookup(-2076875024));
        string title = head != null ? head.GetAttributes().GetString(StringTable2.Lookup(-2076937115), string.Empty) : string.Empty;

        IBookmarkTarget keywords = head != null ? head.FindDescendant(StringTable2.Lookup(-2076873809)) : null;
        string keywordMetaVal = keywords != null ? keywords.GetAttributes().GetString(StringTable2.Lookup(-2076937115), string.Empty) : string.Empty;

        // Created here rather than in the constructor, because ImportInto hands it to the table
        // finalizer only after PrepareStyles returns.
        mBorderFactory = new BorderFactory(false);
        mConversionOptions = factory.CreateConversionOptions(stylesheet.GetRules(),
            stylesheet.GetFontFaces(),
            title,
            keywordMetaVal,
            mFrameWriter,
            mOptions.exportFrames,
            mOptions.useBookmarkLinks,
            mOptions.exportFrames,
            mBorderFactory);

        // CSS page rules are applied only for whole-document imports with loadPageSetup set.
        // Otherwise the style state gets null for them.
        EmbeddedFontLoader cssPageSetup = mIsWholeDocument && mOptions.loadPageSetup
            ? new EmbeddedFontLoader(stylesheet.GetPageRules(), mBaseUri, mResourceLoader, mBuilder.Document)
            : null;

        // With exportFrames, the style state is built from the conversion options alone. Otherwise
        // it also receives the style indexes, import flags, bookmark-link option and page setup.
        mStyleState = mOptions.exportFrames
            ? new BitStream(mBuilder.Document, mConversionOptions, true, mBorderFactory)
            : new BitStream(mBuilder.Document, paragraphStyleIndex, fontStyleIndex, elementOptions, mConversionOptions, mOptions.useBookmarkLinks, cssPageSetup, mBorderFactory);

        // Form controls become content controls when controlType is StructuredDocumentTag, and
        // form fields otherwise. Both writers share the builder and the style state.
        mFieldWriter = mOptions.controlType != ZenbeMex.Loading.HtmlControlType.StructuredDocumentTag
            ? (IFieldWriter)new FormFieldBuilder(mBuilder, mStyleState)
            : new ContentControlBuilder(mBuilder, mStyleState);
        mListCatalog = factory.CreateListCatalog();

        // For whole documents, the style state opens the document and applies the section style to
        // the builder's current section before any content arrives.
        if (mIsWholeDocument)
        {
            mStyleState.BeginDocument();
            mStyleState.ApplySectionStyle(mBuilder.CurrentSection);
        }

        // hasBody is true only for fragment imports. ImportInto always passes true for
        // isWholeDocument, so the writer starts with hasBody false there.
        bool hasBody = !mIsWholeDocument;
        mParagraphWriter = new ParagraphWriter(this, mBookmarkSession, mBuilder, mStyleState, mScopeTracker, mDefaultParagraphFormat, mTableContext, mTableFinalizer, hasBody);
        mRunWriter = new TextRunWriter3(mLoadFormat, mStyleState, mBookmarkSession, mBuilder.Document.GetFontResolver());
    }

    /// <summary>
    /// Walks the subtree in document order. Start and end events for elements call ProcessElement
    /// while keeping the style state's element stack balanced. Text nodes go to ProcessText unless
    /// they are insignificant trailing whitespace in block context.
    /// </summary>
    private void ProcessChildren(IBookmarkTarget parent, bool includeSelf)
    {
        NodeCursor4 cursor = new NodeCursor4(parent);
        while (cursor.MoveNext())
        {
            if (cursor.GetCurrent() is IBookmarkTarget)
            {
                IBookmarkTarget tag = (IBookmarkTarget)cursor.GetCurrent();
                // The style state is pushed for every element except the parent itself, which is
                // pushed only when includeSelf is true.
                bool saveState = !(cursor.GetCurrent() == parent) || includeSelf;
                if (cursor.IsStart())
                {
                    if (saveState) mStyleState.PushElement(tag, true);
                    // Any result other than Continue skips the element's children and pops its
                    // style at once. Continue flushes text queued for the start mode instead.
                    if (ProcessElement(tag, true) != ProcessResult.Continue)
                    {
                        cursor.SkipChildren();
                        if (saveState) mStyleState.PopElement();
                    }
                    else
                    {
                        FlushPendingText(BitMode.Start);
                    }
                }
                else
                {
                    // At the end event, pending text is flushed before the end handler runs, so it
                    // is inserted while the element's formatting is still in effect. The style is
                    // popped only afterwards.
                    FlushPendingText(BitMode.End);
                    ProcessElement(tag, false);
                    if (saveState) mStyleState.PopElement();
                }
            }
            else if (cursor.GetCurrent() is XmlEscapedText)
            {
                XmlEscapedText text = (XmlEscapedText)cursor.GetCurrent();
                // A text node is kept when another node follows it, when the context is not block,
                // or when it holds significant text. Whitespace that ends a block is dropped.
                if (text.GetNext() != null || !mStyleState.IsBlockContext() || HasSignificantText(text))
                    ProcessText(text.GetText());
            }
        }
    }

    /// <summary>
    /// Inserts text the style state queued for the given mode. The start mode is ignored for one
    /// element name.
    /// </summary>
    private void FlushPendingText(BitMode mode)
    {
        if (mStyleState.GetCurrentElement().GetName() == StringTable2.Lookup(-2076441969) && mode == BitMode.Start)
            return;

        // SetPendingMode reports whether text is queued for this mode. After that text is
        // inserted, the mode is reset to None so the same text cannot be inserted twice.
        if (mStyleState.SetPendingMode(mode, true))
        {
            ProcessText(mStyleState.GetPendingText());
            mStyleState.SetPendingMode(BitMode.None, false);
        }
    }

    /// <summary>
    /// Central dispatcher for one start or end event. It first does per-element housekeeping, then
    /// asks a chain of handlers in a fixed order and uses the first result that is not NotHandled.
    /// Unclaimed elements are skipped when hidden and continued otherwise.
    /// </summary>
    private ProcessResult ProcessElement(IBookmarkTarget element, bool isStart)
    {
        // The protection tracker is fed only when a warning callback exists, because its only
        // output is the warning raised by WarnIfProtected.
        if (mBuilder.Document.WarningCallback != null)
            mProtectionTracker.CheckProtection(element.GetTagName(), element.GetNamespaceUri(), mStyleState.GetStyle());

        // An open bookmark inserter is completed and dropped as soon as a block context is
        // reached, so its field run never spans a block boundary.
        if (mBookmarkInserter != null && mStyleState.IsBlockContext())
        {
            mBookmarkInserter.InsertFieldRunIfComplete();
            mBookmarkInserter = null;
        }

        // Block contexts and table-structure tags reset whitespace tracking, so a space pending
        // before them does not collapse or carry into the next run.
        if (mStyleState.IsBlockContext() || IsTableStructureTag(element))
            mBookmarkSession.ResetSpace();

        // A page break deferred by ApplyBreakBefore is inserted before the next element starts.
        if (isStart)
            InsertPendingPageBreak();

        // Elements in the looked-up namespace are handled only in the Normal region. Names with
        // one suffix are continued only when their owner is the looked-up tag with exactly one
        // child, and skipped otherwise. Every other element goes to the element processor,
        // bracketed by tracked bookmark calls.
        if (element.GetNamespaceUri() == StringTable2.Lookup(-2076985880) && mStyleState.GetRegion() == StyleRef.Normal)
        {
            if (element.GetTagName().EndsWith(StringTable2.Lookup(-2076354998), System.StringComparison.Ordinal))
            {
                if (element.GetOwner().GetTagName() != StringTable2.Lookup(-2076873809) || element.GetOwner().GetChildren().Count() != 1)
                    return ProcessResult.Skip;
                return ProcessResult.Continue;
            }

            mBookmarks.StartTrackedBookmark(element);
            ProcessResult officeResult = mElementProcessor.ProcessElement(element);
            mBookmarks.EndTrackedBookmark(element);
            return officeResult;
        }

        // The order of the chain matters: known tag names first, then list-item, table, block and
        // inline display. A tag that ProcessKnownTag claims is never classified by its display
        // value.
        ProcessResult result = ProcessKnownTag(element, isStart, mStyleState.GetDisplay());
        if (result != ProcessResult.NotHandled)
            return result;

        result = TryProcessListItem(element, isStart);
        if (result != ProcessResult.NotHandled)
            return result;

        result = ProcessTableElement(element, isStart);
        if (result != ProcessResult.NotHandled)
            return result;

        result = ProcessBlockElement(element, isStart);
        if (result != ProcessResult.NotHandled)
            return result;

        result = TryProcessInline(element, isStart);
        if (result != ProcessResult.NotHandled)
            return result;

        if (IsHiddenDisplay())
            return ProcessResult.Skip;
        return ProcessResult.Continue;
    }

    /// <summary>
    /// Maps specific tag names to dedicated handling. Each name is compared by exact ordinal
    /// equality against a looked-up string, and the first match decides the result. Names not
    /// listed, and a null name, return NotHandled, so ProcessElement goes on to display-based
    /// handling.
    /// </summary>
    private ProcessResult ProcessKnownTag(IBookmarkTarget element, bool isStart, ColorRef2 display)
    {
        string tagName = element.GetTagName();
        if (tagName == null)
            return ProcessResult.NotHandled;

        // On start, the element is handed to the element processor's head handling. Continue keeps
        // its children in the walk.
        if (tagName == StringTable2.Lookup(-2076875024))
        {
            if (isStart)
                mElementProcessor.ProcessHead(element);
            return ProcessResult.Continue;
        }

        if (tagName == StringTable2.Lookup(-2076910653))
            return ProcessResult.Continue;

        // On start, the element's text becomes the raw value of one built-in property. Skip keeps
        // that text out of the body.
        if (tagName == StringTable2.Lookup(-2076873805))
        {
            if (isStart)
                mBuilder.Document.BuiltInDocumentProperties[StringTable2.Lookup(-2076958678)].SetRawValue(element.GetText());
            return ProcessResult.Skip;
        }

        if (tagName == StringTable2.Lookup(-2076937201))
        {
            if (isStart)
                ProcessMeta(element);
            return ProcessResult.Skip;
        }

        // On start, the trimmed href is resolved against the current base, and later relative
        // paths use the new value. The target value is stored as a custom property only for whole
        // documents and only while none exists, so the first such element wins.
        if (tagName == StringTable2.Lookup(-2076798992))
        {
            if (isStart)
            {
                string href = CharMap.Trim(element.GetAttributes().GetString(StringTable2.Lookup(-2076936368), string.Empty));
                mBaseUri = UriPathHelper.ResolveLocalPath(mBaseUri, href);
            }
            string target = element.GetAttributes().GetString(StringTable2.Lookup(-2076934990), string.Empty);
            if (!string.IsNullOrEmpty(target) && mIsWholeDocument
                && !mBuilder.Document.CustomDocumentProperties.Contains(StringTable2.Lookup(-2076235490)))
            {
                mBuilder.Document.CustomDocumentProperties.Add(StringTable2.Lookup(-2076235490), target);
            }
            return ProcessResult.Skip;
        }

        // Skipped with a single UnexpectedContent warning per loader. mScriptWarningIssued stops
        // repeats.
        if (tagName == StringTable2.Lookup(-2076984789))
        {
            if (!mScriptWarningIssued)
            {
                Warn(ZenbeMex.WarningType.UnexpectedContent, StringTable2.Lookup(-2076235508));
                mScriptWarningIssued = true;
            }
            return ProcessResult.Skip;
        }

        // When noscript content is not ignored, NotHandled lets the element's content go through
        // display-based handling. When it is ignored, the element is skipped.
        if (tagName == StringTable2.Lookup(-2076190550))
        {
            if (!mOptions.ignoreNoscript)
                return ProcessResult.NotHandled;
            return ProcessResult.Skip;
        }

        if (tagName == StringTable2.Lookup(-2076936386) || tagName == StringTable2.Lookup(-2076937115))
            return ProcessResult.Skip;

        // Runs ProcessBody on both start and end, and always continues into the children.
        if (tagName == StringTable2.Lookup(-2076873809))
        {
            ProcessBody(isStart);
            return ProcessResult.Continue;
        }

        // Outside the Normal region the element passes through without output. Otherwise
        // BeginIfEditable runs on both events, while ProcessInput runs only on start.
        if (tagName == StringTable2.Lookup(-2076940112))
        {
            if (mStyleState.GetRegion() != StyleRef.Normal)
                return ProcessResult.Continue;
            mParagraphWriter.BeginIfEditable();
            if (isStart)
                ProcessInput(element);
            return ProcessResult.Continue;
        }

        // Like the previous tag, except that ProcessSelect needs both events: start flushes, and
        // end writes the collected options.
        if (tagName == StringTable2.Lookup(-2076940135))
        {
            if (mStyleState.GetRegion() != StyleRef.Normal)
                return ProcessResult.Continue;
            mParagraphWriter.BeginIfEditable();
            ProcessSelect(element, isStart);
            return ProcessResult.Continue;
        }

        // Options are collected only when visible and in the Normal region. The result is always
        // Skip, so option text never reaches the body and the select's end event consumes the
        // list.
        if (tagName == StringTable2.Lookup(-2076940140))
        {
            if (!IsHiddenDisplay() && mStyleState.GetRegion() == StyleRef.Normal)
                ProcessOption(element, isStart);
            return ProcessResult.Skip;
        }

        // Hidden elements are skipped entirely, which also drops any hyperlink or bookmark they
        // would create.
        if (tagName == StringTable2.Lookup(-2076887082))
        {
            if (IsHiddenDisplay())
                return ProcessResult.Skip;
            ProcessAnchor(element, isStart);
            return ProcessResult.Continue;
        }

        // On start in the Normal region, the break handling runs. End events do nothing.
        if (tagName == StringTable2.Lookup(-2076802111))
        {
            if (isStart && mStyleState.GetRegion() == StyleRef.Normal)
                ProcessBreak(element);
            return ProcessResult.Continue;
        }

        if (tagName == StringTable2.Lookup(-2076940194))
        {
            if (mStyleState.GetRegion() != StyleRef.Normal)
                return ProcessResult.Continue;
            mParagraphWriter.BeginIfEditable();
            if (isStart)
                ProcessImageElement(element);
            return ProcessResult.Continue;
        }

        // Skipped when hidden or when the display is a table row, row group or column. Outside the
        // Normal region, ProcessSvg still lays the markup out but inserts nothing, because insert
        // is false.
        if (tagName == StringTable2.Lookup(-2076875196))
        {
            if (IsHiddenDisplay() || display == ColorRef2.TableRowGroup || display == ColorRef2.TableRow || display == ColorRef2.TableColumn)
                return ProcessResult.Skip;
            bool insert = mStyleState.GetRegion() == StyleRef.Normal;
            ProcessSvg(element, insert);
            mParagraphWriter.BeginIfEditable();
            return ProcessResult.Skip;
        }

        if (tagName == StringTable2.Lookup(-2076244482))
        {
            if (IsHiddenDisplay() || display == ColorRef2.TableRowGroup || display == ColorRef2.TableRow || display == ColorRef2.TableColumn)
                return ProcessResult.Skip;
            if (mStyleState.GetRegion() == StyleRef.Normal)
                ProcessMath(element);
            mParagraphWriter.BeginIfEditable();
            return ProcessResult.Skip;
        }

        if (tagName == StringTable2.Lookup(-2076721029))
        {
            if (mStyleState.GetRegion() != StyleRef.Normal)
                return ProcessResult.Continue;
            mParagraphWriter.BeginIfEditable();
            if (isStart)
                ProcessEmbed(element);
            return ProcessResult.Continue;
        }

        if (tagName == StringTable2.Lookup(-2076936445))
        {
            if (mStyleState.GetRegion() != StyleRef.Normal)
                return ProcessResult.Continue;
            mParagraphWriter.BeginIfEditable();
            // On start, ProcessObject returns Skip once it has inserted an image, so the element's
            // fallback children are dropped. Otherwise Continue lets the children render.
            if (!isStart)
                return ProcessResult.Continue;
            return ProcessObject(element);
        }

        // BeginIfEditable runs both before and after ProcessIframe. The element is always skipped,
        // so its children never render.
        if (tagName == StringTable2.Lookup(-2076432711))
        {
            if (mStyleState.GetRegion() != StyleRef.Normal)
                return ProcessResult.Skip;
            mParagraphWriter.BeginIfEditable();
            if (isStart)
                ProcessIframe(element);
            mParagraphWriter.BeginIfEditable();
            return ProcessResult.Skip;
        }

        if (tagName == StringTable2.Lookup(-2076441258))
            return ProcessResult.Continue;

        if (tagName == StringTable2.Lookup(-2076432664))
        {
            if (mStyleState.GetRegion() != StyleRef.Normal)
                return ProcessResult.Skip;
            mParagraphWriter.BeginIfEditable();
            ProcessTextArea(isStart);
            mParagraphWriter.BeginIfEditable();
            return ProcessResult.Continue;
        }

        // A frameset is built into the document by FramesetBuilder, except for Chm input, where
        // only a DataLoss warning is raised.
        if (tagName == StringTable2.Lookup(-2076398002))
        {
            if (mLoadFormat == ZenbeMex.LoadFormat.Chm)
            {
                Warn(ZenbeMex.WarningType.DataLoss, StringTable2.Lookup(-2076235393));
            }
            else
            {
                FramesetBuilder framesetBuilder = new FramesetBuilder(mBuilder.Document, mBaseUri, mResourceLoader);
                framesetBuilder.Build(element);
            }
            return ProcessResult.Skip;
        }

        // ImportTable consumes the whole subtree, so the result is always Skip. Its return value
        // is ignored here, so an empty table's children are skipped as well.
        if (tagName == StringTable2.Lookup(-2076873820))
        {
            if (mStyleState.GetRegion() == StyleRef.Normal)
                ImportTable(element);
            return ProcessResult.Skip;
        }

        // These five tag names are always skipped together with their children.
        if (tagName == StringTable2.Lookup(-2076190443)
            || tagName == StringTable2.Lookup(-2076432644)
            || tagName == StringTable2.Lookup(-2076190439)
            || tagName == StringTable2.Lookup(-2076432811)
            || tagName == StringTable2.Lookup(-2076764499))
            return ProcessResult.Skip;

        // Cell-level content handling runs only in the Normal region, and ProcessTableCellContent
        // itself does nothing outside a table built by ImportTable.
        if (tagName == StringTable2.Lookup(-2076442001)
            || tagName == StringTable2.Lookup(-2076873777)
            || tagName == StringTable2.Lookup(-2076873776))
        {
            if (mStyleState.GetRegion() == StyleRef.Normal)
                ProcessTableCellContent(isStart);
            return ProcessResult.Continue;
        }

        // List containers. At the end, a bookmark is started at the paragraph when the current
        // paragraph is not a list item, and closed otherwise.
        if (tagName == StringTable2.Lookup(-2076441959) || tagName == StringTable2.Lookup(-2076441968))
        {
            if (IsHiddenDisplay())
                return ProcessResult.Skip;
            ProcessList(isStart);
            if (!isStart)
            {
                if (!mBuilder.CurrentParagraph.IsListItem)
                    mBookmarks.StartBookmarkAtParagraph(element);
                else
                    mBookmarks.CloseBookmark(element);
            }
            return ProcessResult.Continue;
        }

        // Any open inserter is completed before a new one starts, so inserters never nest. The end
        // event only completes the one that is open.
        if (tagName == StringTable2.Lookup(-2076244821))
        {
            if (mBookmarkInserter != null)
            {
                mBookmarkInserter.InsertFieldRunIfComplete();
                mBookmarkInserter = null;
            }
            if (isStart)
                mBookmarkInserter = new BookmarkInserter2(mBuilder, mStyleState.GetStyle(), mIsRtl);
            return ProcessResult.Continue;
        }

        // Skipped while a bookmark inserter is open, and continued otherwise.
        if (tagName == StringTable2.Lookup(-2076244869))
        {
            if (mBookmarkInserter != null)
                return ProcessResult.Skip;
            return ProcessResult.Continue;
        }

        // Inside an open inserter, start and end toggle SetInBookmark. Hidden-region content is
        // skipped instead.
        if (tagName == StringTable2.Lookup(-2076244916))
        {
            if (mBookmarkInserter != null)
            {
                if (mStyleState.GetRegion() == StyleRef.Hidden)
                    return ProcessResult.Skip;
                mBookmarkInserter.SetInBookmark(isStart);
            }
            return ProcessResult.Continue;
        }

        if (tagName == StringTable2.Lookup(-2076432772)
            || tagName == StringTable2.Lookup(-2076432789)
            || tagName == StringTable2.Lookup(-2076956521))
        {
            if (IsHiddenDisplay())
                return ProcessResult.Skip;
            if (mStyleState.IsBlockContext())
                ProcessDefinitionElement(isStart);
            return ProcessResult.Continue;
        }

        // On start in the Normal region, the style's before content is inserted. NotHandled still
        // lets the element continue to display-based handling.
        if (tagName == StringTable2.Lookup(-2076357940))
        {
            if (isStart && mStyleState.GetRegion() == StyleRef.Normal)
                ProcessText(mStyleState.GetBeforeContent());
            return ProcessResult.NotHandled;
        }

        // The after content is inserted at the element's start, not its end. As above, NotHandled
        // lets display handling continue.
        if (tagName == StringTable2.Lookup(-2076357894))
        {
            if (isStart && mStyleState.GetRegion() == StyleRef.Normal)
                ProcessText(mStyleState.GetAfterContent());
            return ProcessResult.NotHandled;
        }

        // On start, whitespace tracking is reset and the current font applied, so the page break
        // run carries the element's formatting.
        if (tagName == StringTable2.Lookup(-2076244832))
        {
            if (isStart)
            {
                mBookmarkSession.ResetSpace();
                ApplyCurrentFontFormatting(true);
                mBuilder.InsertBreakInternal(ZenbeMex.BreakType.PageBreak, false);
            }
            return ProcessResult.Continue;
        }

        return ProcessResult.NotHandled;
    }

    /// <summary>
    /// Claims the element when list-item display applies and sends both events to ProcessListItem.
    /// </summary>
    private ProcessResult TryProcessListItem(IBookmarkTarget element, bool isStart)
    {
        if (!IsListItemDisplay())
            return ProcessResult.NotHandled;

        ProcessListItem(element, isStart);
        return ProcessResult.Continue;
    }

    /// <summary>
    /// Handles table and inline-table display. A table that ImportTable builds is skipped, because
    /// its cells were already processed. An empty one falls back to block or inline treatment of
    /// its content.
    /// </summary>
    private ProcessResult ProcessTableElement(IBookmarkTarget element, bool isStart)
    {
        if (!IsTableDisplay())
            return ProcessResult.NotHandled;

        if (mStyleState.GetRegion() != StyleRef.Normal)
            return ProcessResult.Skip;

        if (ImportTable(element))
            return ProcessResult.Skip;

        if (mStyleState.GetDisplay() == ColorRef2.Table)
            ProcessBlock(isStart);
        else if (mStyleState.GetDisplay() == ColorRef2.InlineTable)
            ProcessInline(element, isStart);

        return ProcessResult.Continue;
    }

    /// <summary>
    /// Handles block display unless the box is collapsed. Two tag names get special paragraph or
    /// absolute-position handling. All other blocks open and close a paragraph and record bookmark
    /// boundaries around it.
    /// </summary>
    private ProcessResult ProcessBlockElement(IBookmarkTarget element, bool isStart)
    {
        if (!IsBlockDisplay() || IsCollapsed())
            return ProcessResult.NotHandled;

        string tagName = element.GetTagName();
        if (tagName == StringTable2.Lookup(-2076874210))
        {
            // A start event for a header or footer type that already exists on the section is
            // skipped entirely.
            if (HeaderFooterExists(element, isStart))
                return ProcessResult.Skip;

            ProcessParagraphElement(element, isStart);
            if (isStart)
                mBookmarks.EndBookmarkAtParagraph(element);
            else
                mBookmarks.CloseBookmark(element);
            return ProcessResult.Continue;
        }

        // The element is processed only at its start in the Normal region. Its bookmark is ended
        // and closed at once, because ProcessAbsoluteElement inserts a single marker shape.
        if (tagName == StringTable2.Lookup(-2076906007))
        {
            if (isStart && mStyleState.GetRegion() == StyleRef.Normal)
            {
                ProcessAbsoluteElement(element);
                mBookmarks.EndBookmarkAtParagraph(element);
                mBookmarks.CloseBookmark(element);
            }
            return ProcessResult.Continue;
        }

        ProcessBlock(isStart);
        if (isStart)
            mBookmarks.EndBookmarkAtParagraph(element);
        else
            mBookmarks.CloseBookmark(element);
        return ProcessResult.Continue;
    }

    /// <summary>
    /// Collapsed means one style string equals a looked-up value and one length is zero. Such
    /// blocks are left to the later handlers in the chain.
    /// </summary>
    private bool IsCollapsed()
    {
        return mStyleState.GetStyle().GetString(StringTable2.Lookup(-2076936298)) == StringTable2.Lookup(-2076936313)
            && MathUtil.IsZero(mStyleState.GetStyle().GetLength(StringTable2.Lookup(-2076904322)));
    }

    private ProcessResult TryProcessInline(IBookmarkTarget element, bool isStart)
    {
        if (!IsInlineDisplay())
            return ProcessResult.NotHandled;

        return ProcessInline(element, isStart);
    }

    private bool IsTableDisplay()
    {
        ColorRef2 display = mStyleState.GetDisplay();
        return display == ColorRef2.Table
            || display == ColorRef2.InlineTable;
    }

    /// <summary>
    /// Contents display defers to ListStyleCatalog by element name. The listed block-like and
    /// table-part displays are block, and every other display is not.
    /// </summary>
    private bool IsBlockDisplay()
    {
        string name = mStyleState.GetCurrentElement().GetName();
        switch (mStyleState.GetDisplay())
        {
            case ColorRef2.Contents:
                return ListStyleCatalog.IsBlockDisplay(name);

            case ColorRef2.Block:
            case ColorRef2.ListItem:
            case ColorRef2.FlowRoot:
            case ColorRef2.TableCaption:
            case ColorRef2.TableCell:
            case ColorRef2.TableRow:
            case ColorRef2.TableRowGroup:
            case ColorRef2.TableColumn:
                return true;

            default:
                return false;
        }
    }

    /// <summary>
    /// The mirror of IsBlockDisplay for Contents display, so an element with that display is always
    /// exactly one of block or inline.
    /// </summary>
    private bool IsInlineDisplay()
    {
        string name = mStyleState.GetCurrentElement().GetName();
        switch (mStyleState.GetDisplay())
        {
            case ColorRef2.Contents:
                return !ListStyleCatalog.IsBlockDisplay(name);

            case ColorRef2.Inline:
            case ColorRef2.InlineBlock:
            case ColorRef2.Ruby:
                return true;

            default:
                return false;
        }
    }

    /// <summary>
    /// Decides list-item treatment in three ways, checked in order. A marker-display element whose
    /// style property lists ListItem qualifies. ListItem display qualifies under any of four
    /// structural conditions. Failing both, one tag name qualifies when it has block display and
    /// its parent's length uses a relative unit.
    /// </summary>
    private bool IsListItemDisplay()
    {
        string name = mStyleState.GetCurrentElement().GetName();

        if (CharMap.IsListMarkerDisplay(name))
        {
            PropertyItem2 property = mStyleState.GetStyle()[StringTable2.Lookup(-2076235330)];
            if (property != null && property.GetValues().Contains(ValueKind3.ListItem))
                return true;
        }

        if (mStyleState.GetDisplay() == ColorRef2.ListItem)
        {
            INode2 parent = ((INode2)mStyleState.GetCurrentElement()).Parent2();
            // hasLevel means a list is already open at level 0 or deeper. startsList accepts the
            // looked-up name directly under the body when no list is open.
            bool hasLevel = GetListContext() != null && GetListContext().GetLevel() > -1;
            bool startsList = name == StringTable2.Lookup(-2076441969) && (GetListContext() == null || GetListContext().GetLevel() == -1)
                && IsBodyElement(parent);
            // continuesList covers any other name under a list parent, provided that parent is not
            // the body. insideList covers the looked-up name when its parent is one of the two
            // list-container tags.
            bool continuesList = name != StringTable2.Lookup(-2076441969) && mStyleState.HasListParent() && !IsBodyElement(parent);
            bool insideList = name == StringTable2.Lookup(-2076441969) &&
                (((INode2)mStyleState.GetCurrentElement()).Parent2().GetName() == StringTable2.Lookup(-2076441968) ||
                 ((INode2)mStyleState.GetCurrentElement()).Parent2().GetName() == StringTable2.Lookup(-2076441959));

            return hasLevel || startsList || continuesList || insideList;
        }

        return name == StringTable2.Lookup(-2076441969) && IsBlockDisplay() && ParentHasRelativeUnit();
    }

    private bool IsHiddenDisplay()
    {
        return mStyleState.GetDisplay() == ColorRef2.Hidden || mStyleState.GetDisplay() == ColorRef2.None;
    }

    private static bool IsBodyElement(INode2 node)
    {
        return node != null && node.GetName() == StringTable2.Lookup(-2076873809);
    }

    /// <summary>
    /// Builds a table model and, if it has rows and columns, a real document table. It returns
    /// false when the model is empty, and true once a table was built.
    /// </summary>
    private bool ImportTable(IBookmarkTarget element)
    {
        TableModel table = TableModel.Create(element, mConversionOptions, mOptions.parseAsXhtml, mBorderFactory);

        // An empty model produces no table. Bookmarks are still started at the current paragraph
        // for the table, every row and every cell, so their ids are not lost. With zero rows, the
        // row loop runs zero times.
        if (table.RowCount() == 0 || table.ColumnCount() == 0)
        {
            mBookmarks.StartBookmarkAtParagraph(element);

            for (int rowIndex = 0; rowIndex < table.RowCount(); rowIndex++)
            {
                mBookmarks.StartBookmarkAtParagraph(table[rowIndex].GetRowElement());
            }

            for (int cellIndex = 0; cellIndex < table.CellCount(); cellIndex++)
            {
                mBookmarks.StartBookmarkAtParagraph(table.GetCell(cellIndex).GetElement());
            }

            return false;
        }

        // Ensures a paragraph exists before the table and a trailing paragraph after it, so the
        // table has neighbours to attach to.
        mParagraphWriter.InsertParagraphIfNeeded();
        mParagraphWriter.InsertTrailingParagraph();

        // Depth and table context are pushed before building and popped after in reverse order.
        // Depth 1 marks the outermost table, which is passed to BuildTable.
        mTableDepth++;
        mTableContext.PushTable();

        TableLayoutBuilder2 tableBuilder = new TableLayoutBuilder2(mBuilder, mConversionOptions, mStyleState, mScopeTracker, this, mOptions.exportFrames, mTableFinalizer, mBookmarks, mBorderFactory);
        ZenbeMex.Tables.Table builtTable = tableBuilder.BuildTable(table, mTableDepth == 1, element);

        mTableContext.PopTable();
        mTableFinalizer.FinishTable(builtTable);
        mTableDepth--;

        return true;
    }

    /// <summary>
    /// True only when the parent style's property starts with a length value whose unit equals one
    /// of two looked-up unit names. A missing property or a non-length first value gives false.
    /// </summary>
    private bool ParentHasRelativeUnit()
    {
        PropertyItem2 property = mStyleState.GetParentStyle()[StringTable2.Lookup(-2076937128)];
        if (property == null)
            return false;

        ValueKind3 value = property.GetValues().First();
        if (!(value is FieldContext2))
            return false;

        FieldContext2 length = (FieldContext2)value;

        return length.GetUnit() == StringTable2.Lookup(-2076190775) || length.GetUnit() == StringTable2.Lookup(-2076190725);
    }

    /// <summary>
    /// On start, the element is registered with the table finalizer. Whole documents also get the
    /// page background and paragraph formatting before the finalizer's active state is set. On end,
    /// the finalizer leaves the element.
    /// </summary>
    private void ProcessBody(bool isStart)
    {
        if (isStart)
        {
            bool preserve = mTableFinalizer.EnterElement(mStyleState.GetCurrentElement().GetName(), mStyleState.GetStyle(), mStyleState.GetDisplay());
            if (mIsWholeDocument)
            {
                mStyleState.ApplyPageBackground(mBuilder.Document, GetBackgroundImage());
                ApplyCurrentParagraphFormatting();
            }
            mTableFinalizer.SetActive(preserve);
            return;
        }

        mTableFinalizer.LeaveElement(mStyleState.GetCurrentElement().GetName(), mStyleState.GetStyle(), mBookmarkSession);
    }

    /// <summary>
    /// Returns null when the style has no usable URL. Otherwise the bytes come from
    /// GetImageBytesOrDefault against the current base.
    /// </summary>
    private byte[] GetBackgroundImage()
    {
        string address = mStyleState.GetStyle().GetUrl(StringTable2.Lookup(-2076439827));
        if (!StringHelper.IsValid(address))
            return null;

        return mResourceLoader.GetImageBytesOrDefault(mBaseUri, address, false);
    }

    /// <summary>
    /// Copies the description and creation time from the style into the descriptor. An empty
    /// description is not set, and a date that parses to DateTime.MinValue is treated as absent.
    /// </summary>
    private void ApplyDescriptor(BorderDescriptor descriptor)
    {
        string summary = mStyleState.GetStyle().GetText(StringTable2.Lookup(-2076235347));
        if (summary != string.Empty)
            descriptor.SetDescription(summary);

        System.DateTime creationTime = NumberFormatter3.ParseDateTime(mStyleState.GetStyle().GetText(StringTable2.Lookup(-2076235317)));
        if (creationTime != System.DateTime.MinValue)
            descriptor.SetCreated(creationTime);
    }

    /// <summary>
    /// Completes any suspended paragraph first. The type attribute defaults to a looked-up value
    /// and is lower-cased. One type is inserted as an image, and every other type goes to the field
    /// writer.
    /// </summary>
    private void ProcessInput(IBookmarkTarget element)
    {
        mParagraphWriter.FlushSuspended();

        string inputType = element.GetAttributes().GetString(StringTable2.Lookup(-2076907344), StringTable2.Lookup(-2076721033)).ToLowerInvariant();
        if (inputType == StringTable2.Lookup(-2076718242))
        {
            ProcessImageElement(element);
            return;
        }
        mFieldWriter.WriteInput(element, inputType);
    }

    /// <summary>
    /// Start only flushes the suspended paragraph. ProcessOption fills mOptionItems for the
    /// children in between, and the end writes them all and clears the list so the next select
    /// starts empty.
    /// </summary>
    private void ProcessSelect(IBookmarkTarget element, bool isStart)
    {
        if (isStart)
        {
            mParagraphWriter.FlushSuspended();
            return;
        }
        mFieldWriter.WriteSelect(element, mOptionItems);
        mOptionItems.Clear();
    }

    /// <summary>
    /// Only start events count. An option with one looked-up attribute present is ignored. The item
    /// value is the value attribute when valid, and the normalized element text otherwise.
    /// Selection is the mere presence of another attribute.
    /// </summary>
    private void ProcessOption(IBookmarkTarget element, bool isStart)
    {
        if (!isStart)
            return;

        if (element.GetAttributes()[StringTable2.Lookup(-2076432160)] != null)
            return;

        string value = element.GetAttributes().GetString(StringTable2.Lookup(-2076358316), string.Empty);
        string itemValue = StringHelper.IsValid(value) ? value : CharMap.Normalize(element.GetText(), true);
        bool isSelected = element.GetAttributes()[StringTable2.Lookup(-2076940153)] != null;
        string label = element.GetAttributes().GetString(StringTable2.Lookup(-2076847359), string.Empty);
        mOptionItems.Add(new DeferredResource(itemValue, label, isSelected));
    }

    /// <summary>
    /// Inserts one text node's content, honouring suppression, note-reference capture, deferred
    /// page breaks and the white-space mode. Preserving modes split lines into paragraphs. Other
    /// modes collapse spaces and insert a single run.
    /// </summary>
    private void ProcessText(string text)
    {
        // Text inside comment links and note back-references is dropped while mSkipText is set.
        if (mSkipText)
            return;

        // Text inside a note reference link is routed to AppendFootnoteReferenceText instead of
        // the body.
        if (mInNoteReference)
        {
            AppendFootnoteReferenceText(text);
            return;
        }

        InsertPendingPageBreak();

        // For preserving modes, each newline after the first starts a new paragraph with freshly
        // applied formatting. For "a\nb\nc" there are three paragraphs: the first keeps its space
        // before, the last keeps its space after, and the middle one has both set to 0.
        if (mStyleState.IsPre() || mStyleState.IsPreLine() || mStyleState.IsPreWrap())
        {
            mParagraphWriter.FlushSuspended();
            ApplyCurrentFontFormatting(true);
            string[] lines = text.Split('\n');
            for (int lineIndex = 0; lineIndex < lines.Length; lineIndex++)
            {
                if (lineIndex > 0)
                {
                    mBookmarkSession.ResetSpace();
                    mParagraphWriter.InsertParagraphBreak();
                    mBuilder.ParagraphFormat.ClearFormatting();
                    ApplyCurrentParagraphFormatting();
                    mTableFinalizer.SetActive(true);
                    mScopeTracker.ApplyParagraph(mBuilder.CurrentParagraph, mStyleState.GetStyle());
                }

                if (lineIndex != 0)
                    mBuilder.ParagraphFormat.SpaceBefore = 0;
                if (lineIndex != lines.Length - 1)
                    mBuilder.ParagraphFormat.SpaceAfter = 0;

                string textForLine = lines[lineIndex];
                // Pre-line still collapses spaces within a line. Pre and pre-wrap only normalize.
                // An empty line adds no run but still got its own paragraph above.
                textForLine = mStyleState.IsPreLine() ? CharMap.CollapseSpaces(textForLine, ShouldCollapseLeadingSpace()) : CharMap.Normalize(textForLine);
                if (StringHelper.IsValid(textForLine))
                    InsertTextRun(textForLine);
            }
            return;
        }

        string unprocessedText = text;
        // Normal white-space collapses runs of spaces. Whether a leading space is dropped depends
        // on the text already before the cursor.
        text = CharMap.CollapseSpaces(text, ShouldCollapseLeadingSpace());

        if (StringHelper.IsValid(text))
        {
            mParagraphWriter.FlushSuspended();
            ApplyCurrentFontFormatting(true);
            InsertTextRun(text);
            // The inserted text is registered with the run writer together with the font used, so
            // later run decisions can see it.
            mRunWriter.RegisterText(text, mBuilder.Font);
            return;
        }

        // Text that collapses to nothing but is still significant marks the paragraph as tracked.
        // Trailing-paragraph removal and cell cleanup then keep it.
        if (CharMap.IsSignificant(unprocessedText, true))
            mParagraphWriter.TrackCurrentParagraph();
    }

    /// <summary>
    /// True for a single non-breaking space, or for non-breaking spaces followed by one final
    /// ordinary space, such as two of them and then a space.
    /// </summary>
    private static bool IsNonBreakingSpaceOnly(string value)
    {
        if (value.Length == 1 && value == ZenbeMex.ControlChar.NonBreakingSpace)
            return true;

        if (value[value.Length - 1] != ' ')
            return false;

        for (int index = 0; index < value.Length - 1; index++)
            if (value[index] != '\u00A0')
                return false;

        return true;
    }

    /// <summary>
    /// Restores the bookmark session's space flag from the style state's stored whitespace state.
    /// </summary>
    private void RestoreSpaceState()
    {
        mBookmarkSession.SetSpace(mStyleState.GetWhitespaceState());
    }

    /// <summary>
    /// Decides whether a leading space of the next text should be collapsed. An open inserter with
    /// no open begin decides by its open end. A disabled session uses its preceding-space flag.
    /// Otherwise the space collapses at a paragraph start, in a suspended writer, after empty
    /// leading text, or after a run ending in a space-like character.
    /// </summary>
    private bool ShouldCollapseLeadingSpace()
    {
        if (mBookmarkInserter != null && !mBookmarkInserter.HasOpenBegin())
            return mBookmarkInserter.HasOpenEnd();

        if (!mBookmarkSession.IsEnabled())
            return mBookmarkSession.HasPrecedingSpace();

        if (mBookmarkSession.IsEnabled())
        {
            if (mBookmarkInserter == null || mBookmarkInserter.HasOpenBegin())
            {
                return mParagraphWriter.IsSuspended() || mBuilder.IsAtStartOfParagraph ||
                       CharMap.StartsWithEmptyText(mBuilder.CurrentParagraph) || EndsWithSpace();
            }
        }
        return false;
    }

    /// <summary>
    /// Finds the last run before the builder's cursor in the current paragraph and checks its final
    /// character. Scanning resumes from mLastCheckedRun when that run is still in this paragraph,
    /// so repeated checks do not rescan from the first child.
    /// </summary>
    private bool EndsWithSpace()
    {
        ZenbeMex.Node currentNode = mBuilder.CurrentNode;

        ZenbeMex.Paragraph para = mBuilder.CurrentParagraph;
        ZenbeMex.Run lastRun = null;

        ZenbeMex.Node start = mLastCheckedRun != null && para == mLastCheckedRun.ParentNode ? mLastCheckedRun : para.FirstChild;
        ZenbeMex.Node previousNode = null;
        ZenbeMex.Node curNode = start;
        while (curNode != currentNode)
        {
            previousNode = curNode;
            if (curNode.NodeType == ZenbeMex.NodeType.Run)
                lastRun = (ZenbeMex.Run)curNode;

            curNode = curNode.NextPreOrder(para);
        }

        // If the node just before the cursor is a shape, the answer is false and the cached run is
        // left as it was.
        if (previousNode != null && previousNode.NodeType == ZenbeMex.NodeType.Shape)
            return false;

        // The cache is updated even when no run was found. A null value makes the next scan start
        // again from the paragraph's first child.
        mLastCheckedRun = lastRun;

        bool result = false;
        if (lastRun != null)
        {
            string text = lastRun.GetText();
            if (StringHelper.IsValid(text))
            {
                char lastChar = text[text.Length - 1];
                // Space, vertical tab, form feed and character 0x0E all count as a trailing space.
                // Text like "word " gives true, and "word" gives false.
                result = lastChar == ' ' || lastChar == '\v' || lastChar == '\f' || lastChar == '\u000e';
            }
        }

        return result;
    }

    /// <summary>
    /// Handles paragraph-like elements. Special bodies come first, and each consumes the element
    /// when it returns true: comment bodies, footnote and endnote bodies, headers and footers, and
    /// content controls. Only ordinary paragraphs get scope tracking, formatting and breaks.
    /// </summary>
    private void ProcessParagraphElement(IBookmarkTarget element, bool isStart)
    {
        if (IsIgnoredByStyle())
            return;

        if (ProcessCommentBody(element, isStart))
            return;
        if (ProcessNoteBody(mFootnotes, StringTable2.Lookup(-2076235273), element, isStart))
            return;
        if (ProcessNoteBody(mEndnotes, StringTable2.Lookup(-2076235284), element, isStart))
            return;

        if (ProcessHeaderFooter(element, isStart))
            return;

        if (ProcessContentControl(element, isStart))
            return;

        if (isStart)
        {
            ZenbeMex.Body body = mBuilder.CurrentStory as ZenbeMex.Body;
            // On start in the main body, the style state first takes the properties of the section
            // that holds the builder.
            if (body != null && body.ParentSection != null)
                mStyleState.UpdateSection(body.ParentSection);

            mScopeTracker.BeginScope(mStyleState.GetStyle());

            mParagraphWriter.BeginParagraph();
            mTableFinalizer.EnterElement(mStyleState.GetCurrentElement().GetName(), mStyleState.GetStyle(), mStyleState.GetDisplay());
            ApplyCurrentParagraphFormatting();
            mTableFinalizer.SetActive(true);
            mScopeTracker.ApplyParagraphDefault(mBuilder.CurrentParagraph);
            ApplyBreakAfter();
            return;
        }

        mScopeTracker.EndScope();
        // An element with no visible content still takes up a line. The larger of two lengths
        // becomes the font size, and a paragraph break is inserted. For example, 0 and 18 give
        // size 18. A NaN or non-positive result inserts nothing.
        if (HasNoVisibleContent(element))
        {
            double height = mStyleState.GetStyle().GetLength(StringTable2.Lookup(-2076904322));
            double lineHeight = mStyleState.GetStyle().GetLength(StringTable2.Lookup(-2076429442));
            double fontSize = System.Math.Max(height, lineHeight);
            if (fontSize > 0)
            {
                mBuilder.Font.Size = fontSize;
                mParagraphWriter.InsertParagraphBreak();
            }
        }

        mParagraphWriter.BeginIfNeeded();

        // Break-before rules are applied at the element's end here, after the paragraph is
        // complete.
        ApplyBreakBefore();
        mTableFinalizer.LeaveElement(mStyleState.GetCurrentElement().GetName(), mStyleState.GetStyle(), mBookmarkSession);
    }

    /// <summary>
    /// True for an element with no children, or with one text child that becomes empty after space
    /// collapsing.
    /// </summary>
    private bool HasNoVisibleContent(IBookmarkTarget element)
    {
        if (element.GetChildren().Count() == 0)
            return true;

        return element.GetChildren().Count() == 1
            && element.GetChildren()[0] is XmlEscapedText
            && string.IsNullOrEmpty(CharMap.CollapseSpaces(((XmlEscapedText)element.GetChildren()[0]).GetText(), ShouldCollapseLeadingSpace()));
    }

    /// <summary>
    /// Opens a paragraph with scope tracking and formatting at the start, and closes the scope and
    /// paragraph at the end. It does not involve the table finalizer or breaks.
    /// </summary>
    private void ProcessDefinitionElement(bool isStart)
    {
        if (isStart)
        {
            mScopeTracker.BeginScope(mStyleState.GetStyle());
            mParagraphWriter.BeginParagraph();
            ApplyCurrentParagraphFormatting();
            mScopeTracker.ApplyParagraphDefault(mBuilder.CurrentParagraph);
            return;
        }

        mScopeTracker.EndScope();
        mParagraphWriter.BeginIfNeeded();
    }

    /// <summary>
    /// Reads one style property and acts on the first matching value, in order: Column gives a
    /// continuous section break, Left an even-page break, Right an odd-page break. Avoid sets
    /// KeepWithNext on the previous paragraph, if one exists.
    /// </summary>
    private void ApplyBreakAfter()
    {
        PropertyItem2 breakAfter = mStyleState.GetStyle()[StringTable2.Lookup(-2076431889)];
        if (breakAfter == null)
            return;

        if (breakAfter.GetValues().Contains(ValueKind3.Column))
            mBuilder.InsertBreakInternal(ZenbeMex.BreakType.SectionBreakContinuous, false);
        else if (breakAfter.GetValues().Contains(ValueKind3.Left))
            mBuilder.InsertBreakInternal(ZenbeMex.BreakType.SectionBreakEvenPage, false);
        else if (breakAfter.GetValues().Contains(ValueKind3.Right))
            mBuilder.InsertBreakInternal(ZenbeMex.BreakType.SectionBreakOddPage, false);
        else if (breakAfter.GetValues().Contains(ValueKind3.Avoid))
        {
            ZenbeMex.Node node = mBuilder.CurrentParagraph.GetPrevious();
            if (node is ZenbeMex.Paragraph)
            {
                ZenbeMex.Paragraph p = (ZenbeMex.Paragraph)node;
                p.ParagraphFormat.KeepWithNext = true;
            }
        }
    }

    /// <summary>
    /// Column inserts a continuous section break and checking continues. Always defers a new-page
    /// section break through mPendingPageBreak and stops there. Left and Right insert even-page or
    /// odd-page breaks at once.
    /// </summary>
    private void ApplyBreakBefore()
    {
        PropertyItem2 breakBefore = mStyleState.GetStyle()[StringTable2.Lookup(-2076936552)];
        if (breakBefore == null)
            return;

        if (breakBefore.GetValues().Contains(ValueKind3.Column))
            mBuilder.InsertBreakInternal(ZenbeMex.BreakType.SectionBreakContinuous, false);
        if (breakBefore.GetValues().Contains(ValueKind3.Always))
        {
            mPendingPageBreak = true;
            return;
        }
        if (breakBefore.GetValues().Contains(ValueKind3.Left))
            mBuilder.InsertBreakInternal(ZenbeMex.BreakType.SectionBreakEvenPage, false);
        else if (breakBefore.GetValues().Contains(ValueKind3.Right))
            mBuilder.InsertBreakInternal(ZenbeMex.BreakType.SectionBreakOddPage, false);
    }

    /// <summary>
    /// Inserts the deferred new-page section break once and clears the flag. Both element starts
    /// and text insertion call it.
    /// </summary>
    private void InsertPendingPageBreak()
    {
        if (mPendingPageBreak)
        {
            mBuilder.InsertBreakInternal(ZenbeMex.BreakType.SectionBreakNewPage, false);
            mPendingPageBreak = false;
        }
    }

    /// <summary>
    /// Handles an element whose id carries the comment prefix. It returns true for both events,
    /// even when the id is invalid or unknown, so such bodies never reach the main text. A valid
    /// start fills the comment's metadata and moves the writer into it, and the end restores the
    /// previous position.
    /// </summary>
    private bool ProcessCommentBody(IBookmarkTarget element, bool isStart)
    {
        string id = element.GetAttributes().GetString(StringTable2.Lookup(-2076903949), string.Empty);
        if (id.StartsWith(StringTable2.Lookup(-2076235751), System.StringComparison.Ordinal))
        {
            int sourceAnnotationId = ParseAnnotationId(id);

            // Warnings for a bad or unknown id are raised only on start, so each bad body warns
            // once.
            if (sourceAnnotationId <= 0)
            {
                if (isStart)
                    Warn(ZenbeMex.WarningType.MajorFormattingLoss, string.Format(StringTable2.Lookup(-2076235755), id, StringTable2.Lookup(-2076235751)));
                return true;
            }

            if (mComments[sourceAnnotationId] == null)
            {
                if (isStart)
                    Warn(ZenbeMex.WarningType.MajorFormattingLoss, string.Format(StringTable2.Lookup(-2076235599), sourceAnnotationId));
                return true;
            }

            if (isStart)
            {
                ZenbeMex.Comment comment = mComments[sourceAnnotationId];

                string requestedAuthor = mStyleState.GetStyle().GetText(StringTable2.Lookup(-2076235002));
                string requestedInitials = mStyleState.GetStyle().GetText(StringTable2.Lookup(-2076234963));
                string dateTime = mStyleState.GetStyle().GetText(StringTable2.Lookup(-2076234933));

                // Author, initials and date are read from the style. Only when all three are empty
                // are the element's attributes used for all three.
                if (requestedAuthor == string.Empty && requestedInitials == string.Empty && dateTime == string.Empty)
                {
                    requestedAuthor = element.GetAttributes().GetString(StringTable2.Lookup(-2076234896), string.Empty);
                    requestedInitials = element.GetAttributes().GetString(StringTable2.Lookup(-2076234850), string.Empty);
                    dateTime = element.GetAttributes().GetString(StringTable2.Lookup(-2076234821), string.Empty);
                }

                comment.Author = requestedAuthor;
                comment.Initial = requestedInitials;

                // A date that does not parse yields DateTime.MinValue and leaves the comment's
                // date unset.
                System.DateTime date = NumberFormatter3.ParseDateTime(dateTime);
                if (date != System.DateTime.MinValue)
                    comment.SetDateTime(date);

                // A reply link to another comment that is known sets ParentId. A link to the
                // comment itself is ignored.
                int replyingSourceAnnotationId = ParseAnnotationId(mStyleState.GetStyle().GetString(StringTable2.Lookup(-2076234841)));
                if (replyingSourceAnnotationId > 0)
                {
                    ZenbeMex.Comment replyingComment = mComments[replyingSourceAnnotationId];
                    if (replyingComment != null && replyingComment.Id != comment.Id)
                    {
                        comment.ParentId = replyingComment.Id;
                    }
                }

                bool done = mStyleState.GetStyle().GetString(StringTable2.Lookup(-2076234813)) == StringTable2.Lookup(-2076432507);
                comment.Done = done;
                // The writer remembers the current position and moves into the comment's first
                // paragraph. RestorePosition at the end returns to it.
                mParagraphWriter.MoveToNode(comment.FirstParagraph);
            }
            else
            {
                mParagraphWriter.RestorePosition();
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Parses the number after the first five characters. Input of five characters or fewer, or a
    /// result of zero or less, gives int.MinValue. For example, "abcde12" gives 12 and "abcde0"
    /// gives int.MinValue.
    /// </summary>
    private static int ParseAnnotationId(string id)
    {
        if (StringHelper.IsValid(id) && id.Length > 5)
        {
            int result = NumberFormatter3.ParseInt(id.Substring(5));
            if (result > 0)
            {
                return result;
            }
        }
        return int.MinValue;
    }

    /// <summary>
    /// Handles footnote or endnote bodies whose id starts with the given prefix. The number after
    /// the prefix must name a note that an anchor already created, so anchors must come before
    /// bodies. The result is true for both events, even on failure.
    /// </summary>
    private bool ProcessNoteBody(IndexedList<ZenbeMex.Notes.Footnote> notes, string prefix, IBookmarkTarget element, bool isStart)
    {
        string id = element.GetAttributes().GetString(StringTable2.Lookup(-2076903949), string.Empty);
        if (id.StartsWith(prefix, System.StringComparison.Ordinal))
        {
            int noteId = NumberFormatter3.ParseInt(id.Substring(prefix.Length));
            if (noteId == int.MinValue || noteId <= 0)
            {
                if (isStart)
                    Warn(ZenbeMex.WarningType.MajorFormattingLoss, string.Format(StringTable2.Lookup(-2076234764), id, prefix));
                return true;
            }

            ZenbeMex.Notes.Footnote footnote = notes[noteId];
            if (footnote == null)
            {
                if (isStart)
                    Warn(ZenbeMex.WarningType.MajorFormattingLoss, string.Format(StringTable2.Lookup(-2076235115), noteId));
                return true;
            }

            if (isStart)
            {
                mCurrentFootnote = footnote;

                // The auto-number flag comes from the style when it gives a number, and from an
                // integer attribute otherwise, with -1 as default. Only 0 and 1 are accepted.
                // Anything else, including the default -1, warns and turns IsAuto off.
                double requestedAutonumType = mStyleState.GetStyle().GetNumber(StringTable2.Lookup(-2076234465));
                int requestedAutonum = MathUtil.IsNaN(requestedAutonumType)
                    ? element.GetAttributes().GetInt(StringTable2.Lookup(-2076234491), -1) : (int)requestedAutonumType;

                if (requestedAutonum != 0 && requestedAutonum != 1)
                {
                    Warn(ZenbeMex.WarningType.MinorFormattingLoss,
                        string.Format(StringTable2.Lookup(-2076234462), noteId));
                    mCurrentFootnote.IsAuto = false;
                }
                else
                {
                    mCurrentFootnote.IsAuto = requestedAutonum != 0;
                }

                // The writer moves into the note's first paragraph. The end clears
                // mCurrentFootnote and restores the position.
                mParagraphWriter.MoveToNode(mCurrentFootnote.FirstParagraph);
            }
            else
            {
                mCurrentFootnote = null;
                mParagraphWriter.RestorePosition();
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns true only on start, when the element should be skipped. One looked-up type is always
    /// skipped, as is any valid type when there is no body or section. A type that already exists
    /// on the section warns with DataLoss and is skipped, so the first definition wins.
    /// </summary>
    private bool HeaderFooterExists(IBookmarkTarget element, bool isStart)
    {
        if (!isStart)
            return false;

        string hfType = GetHeaderFooterType(element);

        if (hfType == StringTable2.Lookup(-2076234313))
            return true;

        ZenbeMex.HeaderFooterType hfTypeValue;
        // An unrecognised type returns false, leaving the element to ordinary processing.
        if (!TryParseHeaderFooterType(hfType, out hfTypeValue))
            return false;

        ZenbeMex.Body body = mBuilder.CurrentStory as ZenbeMex.Body;
        if (body == null)
            return true;

        ZenbeMex.Section section = body.ParentSection;
        if (section == null)
            return true;

        bool exists = section.HeadersFooters[hfTypeValue] != null;

        if (exists)
        {
            string message = string.Format(StringTable2.Lookup(-2076234334), hfType);
            Warn(ZenbeMex.WarningType.DataLoss, message);
        }

        return exists;
    }

    /// <summary>
    /// For a recognised type, start creates a header or footer with one empty paragraph on the
    /// current section and moves the writer into it. The end restores the position.
    /// </summary>
    private bool ProcessHeaderFooter(IBookmarkTarget element, bool isStart)
    {
        ZenbeMex.HeaderFooterType hfTypeValue;
        if (!TryParseHeaderFooterType(GetHeaderFooterType(element), out hfTypeValue))
            return false;

        if (isStart)
        {
            ZenbeMex.HeaderFooter headerFooter = new ZenbeMex.HeaderFooter(mBuilder.Document, hfTypeValue);
            headerFooter.AppendChild(new ZenbeMex.Paragraph(mBuilder.Document));
            mBuilder.CurrentSection.HeadersFooters.Add(headerFooter);
            // A different first page is enabled when a style string matches a looked-up value, or
            // when the type is HeaderFirst or FooterFirst.
            if (mStyleState.GetStyle().GetString(StringTable2.Lookup(-2076234270)) == StringTable2.Lookup(-2076897078)
                || hfTypeValue == ZenbeMex.HeaderFooterType.HeaderFirst
                || hfTypeValue == ZenbeMex.HeaderFooterType.FooterFirst)
            {
                mBuilder.CurrentSection.GetSectionProperties().SetDifferentFirstPage(true);
            }
            mParagraphWriter.MoveToNode(headerFooter.FirstParagraph);
        }
        else
        {
            mParagraphWriter.RestorePosition();
        }
        return true;
    }

    /// <summary>
    /// Generic block: start opens a paragraph, registers with the finalizer and applies formatting
    /// and scope. End closes the paragraph if needed and leaves the finalizer.
    /// </summary>
    private void ProcessBlock(bool isStart)
    {
        if (isStart)
        {
            mParagraphWriter.BeginParagraph();
            bool preserve = mTableFinalizer.EnterElement(mStyleState.GetCurrentElement().GetName(), mStyleState.GetStyle(), mStyleState.GetDisplay());
            ApplyCurrentParagraphFormatting();
            mScopeTracker.ApplyParagraph(mBuilder.CurrentParagraph, mStyleState.GetStyle());
            mTableFinalizer.SetActive(preserve);
            return;
        }

        mParagraphWriter.BeginIfNeeded();
        mTableFinalizer.LeaveElement(mStyleState.GetCurrentElement().GetName(), mStyleState.GetStyle(), mBookmarkSession);
    }

    /// <summary>
    /// Applies the list, CSS and direction formatting to the builder's current paragraph. It is
    /// internal, and the paragraph writer also calls it through the reference it receives.
    /// </summary>
    internal void ApplyCurrentParagraphFormatting()
    {
        // List formatting is applied first, unless exportFrames is set, so that the style state's
        // paragraph style can override it.
        if (GetListContext() != null && !mOptions.exportFrames)
        {
            GetListContext().ApplyToParagraph();
        }

        mStyleState.ApplyParagraphStyle(mBuilder.CurrentParagraph);

        // In right-to-left mode, Left and Right alignment swap, other alignments stay, and Bidi is
        // switched on.
        if (mIsRtl)
        {
            switch (mBuilder.ParagraphFormat.Alignment)
            {
                case ZenbeMex.ParagraphAlignment.Left:
                    mBuilder.ParagraphFormat.Alignment = ZenbeMex.ParagraphAlignment.Right;
                    break;
                case ZenbeMex.ParagraphAlignment.Right:
                    mBuilder.ParagraphFormat.Alignment = ZenbeMex.ParagraphAlignment.Left;
                    break;
            }

            mBuilder.ParagraphFormat.Bidi = true;
        }
        // Without kept builder formatting or exportFrames, missing properties are filled from the
        // paragraph style's Normal format, except property 1000. The result is then applied
        // directly to the paragraph.
        if (!mKeepBuilderFormatting && !mOptions.exportFrames)
        {
            ParagraphFormatData2 styleFormat = mBuilder.ParagraphFormat.Style.GetFormatData(ParagraphPropertyId.Normal);
            ParagraphFormatData2 format = mBuilder.GetParagraphFormat();

            format.FillMissingFromExcept(styleFormat, new int[] { 1000 });

            mBuilder.CurrentParagraph.ApplyFormat(format);
        }
    }

    /// <summary>
    /// Cell content opens and closes paragraphs only inside a table that ImportTable is building,
    /// which means mTableDepth is above 0.
    /// </summary>
    private void ProcessTableCellContent(bool isStart)
    {
        if (mTableDepth == 0)
            return;

        if (isStart)
        {
            mParagraphWriter.BeginParagraph();
            ApplyCurrentParagraphFormatting();
            return;
        }

        mParagraphWriter.BeginIfNeeded();
    }

    /// <summary>
    /// Handles hyperlinks, bookmarks and comment or note anchors for one element. Comment and note
    /// anchors are tried first and end processing when they match. The rest creates a hyperlink
    /// when an allowed href exists and a bookmark from the id, on both events.
    /// </summary>
    private void ProcessAnchor(IBookmarkTarget element, bool isStart)
    {
        // For inline anchors the font is saved at the start and restored at the end, so formatting
        // set inside does not leak out.
        if (IsInlineDisplay())
        {
            if (isStart)
                mStyleState.SaveFont();
            else
                mStyleState.RestoreFont();
        }

        string href = CharMap.Trim(element.GetAttributes().GetString(StringTable2.Lookup(-2076936368), string.Empty));
        // The raw href is registered as a protected name before it is resolved against the base
        // URI, which happens only for paths without a prefix.
        if (isStart)
            mBookmarks.RegisterProtectedName(href);

        if (href != string.Empty && !UriPathHelper.IsPrefixedPath(href))
            href = UriPathHelper.ResolvePath(mBaseUri, href);

        // The id comes from one attribute, or from a second one when the first is invalid. A
        // configured resolver can then rewrite it.
        string id = element.GetAttributes().GetString(StringTable2.Lookup(-2076914704), string.Empty);
        if (!StringHelper.IsValid(id))
            id = element.GetAttributes().GetString(StringTable2.Lookup(-2076903949), string.Empty);

        if (StringHelper.IsValid(id) && mOptions.resolver != null)
            id = mOptions.resolver.ResolveId(id);

        if (ProcessCommentAnchor(id, href, isStart))
            return;

        if (ProcessNoteAnchor(ZenbeMex.Notes.FootnoteType.Footnote, mFootnotes, StringTable2.Lookup(-2076234749), StringTable2.Lookup(-2076234691), StringTable2.Lookup(-2076234711), id, href, isStart))
            return;
        if (ProcessNoteAnchor(ZenbeMex.Notes.FootnoteType.Endnote, mEndnotes, StringTable2.Lookup(-2076234662), StringTable2.Lookup(-2076234668), StringTable2.Lookup(-2076234688), id, href, isStart))
            return;

        if (IsIgnoredByStyle())
            return;

        // The bookmark is flagged as a form field when the owner element has a particular
        // looked-up tag name.
        bool isFormField = element.GetOwner().GetTagName() == StringTable2.Lookup(-2076887490);

        if (isStart)
        {
            if (mStyleState.IsBlockContext())
            {
                mParagraphWriter.BeginParagraph();
                ApplyCurrentParagraphFormatting();
                mTableFinalizer.SetActive(false);
            }

            if (StringHelper.IsValid(href))
            {
                if (IsAllowedLink(href))
                {
                    if (mOptions.resolver != null)
                        href = mOptions.resolver.ResolveLink(href);

                    string target = element.GetAttributes().GetString(StringTable2.Lookup(-2076934990), string.Empty);
                    string screenTip = element.GetAttributes().GetString(StringTable2.Lookup(-2076873805), string.Empty);
                    // Screen tips longer than 2048 characters are cut to 2047 characters plus a
                    // looked-up suffix. A 3000-character title keeps only its first 2047
                    // characters.
                    if (screenTip.Length > 2048)
                        screenTip = screenTip.Substring(0, 2047) + StringTable2.Lookup(-2076195092);
                    mBuilder.StartHyperlink(href, target, screenTip);
                }
                else
                {
                    // A disallowed link creates no hyperlink and raises a DataLoss warning
                    // containing the href. The bookmark below is still started.
                    Warn(ZenbeMex.WarningType.DataLoss, StringTable2.Lookup(-2076234639) + href + StringTable2.Lookup(-2076234597));
                }
            }
            mBookmarks.StartBookmark(id, isFormField, false);
            return;
        }

        if (mStyleState.IsBlockContext())
            mParagraphWriter.BeginIfNeeded();
        // EndHyperlink runs only under the same validity and permission checks used at the start,
        // so start and end calls stay paired.
        if (StringHelper.IsValid(href) && IsAllowedLink(href))
            mBuilder.EndHyperlink();
        mBookmarks.EndBookmark(id, isFormField, false);
    }

    private bool IsIgnoredByStyle()
    {
        return mStyleState.GetStyle().GetString(StringTable2.Lookup(-2076234583)) == StringTable2.Lookup(-2076897078);
    }

    /// <summary>
    /// Two href prefixes mark comment links whose text is suppressed through mSkipText. An id with
    /// the comment prefix starts a comment on start, unless that id is already known. On end, it
    /// closes the comment unless ProcessCommentEnd already closed it.
    /// </summary>
    private bool ProcessCommentAnchor(string id, string href, bool isStart)
    {
        if (href.StartsWith(StringTable2.Lookup(-2076234536), System.StringComparison.Ordinal)
            || href.StartsWith(StringTable2.Lookup(-2076234549), System.StringComparison.Ordinal))
        {
            mSkipText = isStart;
            return true;
        }

        if (id.StartsWith(StringTable2.Lookup(-2076234501), System.StringComparison.Ordinal))
        {
            // The number is read after the eighth character. A value ParseInt reports as
            // int.MinValue warns on start and consumes the element.
            int commentId = NumberFormatter3.ParseInt(id.Substring(8));

            if (commentId == int.MinValue)
            {
                if (isStart)
                    Warn(ZenbeMex.WarningType.DataLoss, string.Format(StringTable2.Lookup(-2076234508), id, StringTable2.Lookup(-2076234501)));
                return true;
            }

            if (isStart)
            {
                if (!mComments.ContainsKey(commentId))
                    StartComment(commentId);
            }
            else if (!mClosedCommentIds.Contains(commentId))
            {
                EndComment(commentId);
            }

            return true;
        }
        return false;
    }

    /// <summary>
    /// Handles three anchor forms for one note type. A reference link inside a note body captures
    /// its text. A back-reference link suppresses its text. An anchor id creates the note itself.
    /// Unknown note numbers in links return false, so the element is handled as an ordinary anchor.
    /// </summary>
    private bool ProcessNoteAnchor(ZenbeMex.Notes.FootnoteType noteType, IndexedList<ZenbeMex.Notes.Footnote> notes,
        string idPrefix, string backReferencePrefix, string referencePrefix, string id, string href, bool isStart)
    {
        if (href.StartsWith(referencePrefix, System.StringComparison.Ordinal) && mCurrentFootnote != null)
        {
            int noteId = NumberFormatter3.ParseInt(href.Substring(referencePrefix.Length));
            if (noteId == int.MinValue || notes[noteId] == null)
            {
                return false;
            }

            mInNoteReference = isStart;
            return true;
        }

        if (href.StartsWith(backReferencePrefix, System.StringComparison.Ordinal))
        {
            int noteId = NumberFormatter3.ParseInt(href.Substring(backReferencePrefix.Length));
            if (noteId == int.MinValue || notes[noteId] == null)
            {
                return false;
            }

            mSkipText = isStart;
            return true;
        }

        if (id.StartsWith(idPrefix, System.StringComparison.Ordinal))
        {
            int noteId = NumberFormatter3.ParseInt(id.Substring(idPrefix.Length));
            if (noteId == int.MinValue)
            {
                if (isStart)
                    Warn(ZenbeMex.WarningType.DataLoss, string.Format(StringTable2.Lookup(-2076233888), id, idPrefix));
                return true;
            }

            // A note id already registered warns about data loss and returns false, so the
            // duplicate anchor goes on as a normal anchor.
            if (notes.ContainsKey(noteId))
            {
                Warn(ZenbeMex.WarningType.DataLoss, string.Format(StringTable2.Lookup(-2076233739), noteId));
                return false;
            }

            // The note is inserted at the element's end, at the cursor position after the anchor's
            // content. Its first paragraph is emptied and it is registered for ProcessNoteBody to
            // fill.
            if (!isStart)
            {
                ZenbeMex.Notes.Footnote note = mBuilder.InsertFootnote(noteType, null, string.Empty);
                note.FirstParagraph.RemoveAllChildren();
                notes.Add(noteId, note);
            }

            return true;
        }
        return false;
    }

    /// <summary>
    /// Registers a new comment under its source id and inserts its range start at the cursor. The
    /// comment gets one empty paragraph but is not inserted until EndComment.
    /// </summary>
    private void StartComment(int sourceAnnotationId)
    {
        ZenbeMex.Comment comment = new ZenbeMex.Comment(mBuilder.Document);
        mComments.Add(sourceAnnotationId, comment);

        ZenbeMex.CommentRangeStart commentRangeStart = new ZenbeMex.CommentRangeStart(mBuilder.Document, comment.Id);
        mBuilder.InsertNode(commentRangeStart);

        comment.AppendChild(new ZenbeMex.Paragraph(mBuilder.Document));
    }

    /// <summary>
    /// Inserts the range end and the comment at the cursor. If an end already exists for this id,
    /// the earlier end and comment are removed and placed again here, so the last end wins. For
    /// example, ending comment 3 twice leaves its range ending at the second place.
    /// </summary>
    private void EndComment(int sourceAnnotationId)
    {
        ZenbeMex.Comment comment = mComments[sourceAnnotationId];

        ZenbeMex.CommentRangeEnd commentRangeEnd;
        if (mCommentRangeEnds.ContainsKey(sourceAnnotationId))
        {
            commentRangeEnd = mCommentRangeEnds[sourceAnnotationId];
            commentRangeEnd.Remove();
            comment.Remove();
        }
        else
        {
            commentRangeEnd = new ZenbeMex.CommentRangeEnd(mBuilder.Document, comment.Id);
            mCommentRangeEnds.Add(sourceAnnotationId, commentRangeEnd);
        }

        mBuilder.InsertNode(commentRangeEnd);
        mBuilder.InsertNode(comment);
    }

    /// <summary>
    /// Matches the name attribute, ignoring case, against two looked-up values and stores the
    /// content attribute in the matching built-in property. Any other name is ignored.
    /// </summary>
    private void ProcessMeta(IBookmarkTarget element)
    {
        string name = element.GetAttributes().GetString(StringTable2.Lookup(-2076914704), string.Empty);
        string content = element.GetAttributes().GetString(StringTable2.Lookup(-2076937128), string.Empty);
        if (StringHelper.EqualsIgnoreCase(name, StringTable2.Lookup(-2076746012)))
        {
            mBuilder.Document.BuiltInDocumentProperties[StringTable2.Lookup(-2076958639)].SetRawValue(content);
            return;
        }
        if (StringHelper.EqualsIgnoreCase(name, StringTable2.Lookup(-2076992161)))
            mBuilder.Document.BuiltInDocumentProperties[StringTable2.Lookup(-2076958653)].SetRawValue(content);
    }

    /// <summary>
    /// Chooses a break kind from three lower-cased style strings. One kind value gives section
    /// breaks: new, even or odd page, otherwise new column or continuous. Otherwise a page break, a
    /// column break or a line break is chosen. Line breaks then depend on the surrounding content.
    /// </summary>
    private void ProcessBreak(IBookmarkTarget element)
    {
        // With exportFrames, a break that stands alone at the end of its parent is dropped.
        if (mOptions.exportFrames && IsLoneBreak(element))
            return;

        string breakBefore =
            mStyleState.GetStyle().GetString(StringTable2.Lookup(-2076431889)).ToLowerInvariant();
        string breakKind =
            mStyleState.GetStyle().GetString(StringTable2.Lookup(-2076430591)).ToLowerInvariant();
        string columnBreak =
            mStyleState.GetStyle().GetString(StringTable2.Lookup(-2076431129)).ToLowerInvariant();

        ZenbeMex.BreakType breakType;

        if (breakKind == StringTable2.Lookup(-2076430540))
        {
            if (breakBefore == StringTable2.Lookup(-2076936575))
                breakType = ZenbeMex.BreakType.SectionBreakNewPage;
            else if (breakBefore == StringTable2.Lookup(-2076939395))
                breakType = ZenbeMex.BreakType.SectionBreakEvenPage;
            else if (breakBefore == StringTable2.Lookup(-2076799633))
                breakType = ZenbeMex.BreakType.SectionBreakOddPage;
            else
                breakType = columnBreak == StringTable2.Lookup(-2076936575)
                    ? ZenbeMex.BreakType.SectionBreakNewColumn
                    : ZenbeMex.BreakType.SectionBreakContinuous;
        }
        else if (breakBefore == StringTable2.Lookup(-2076936575))
        {
            breakType = ZenbeMex.BreakType.PageBreak;
        }
        else
        {
            breakType = columnBreak == StringTable2.Lookup(-2076936575)
                ? ZenbeMex.BreakType.ColumnBreak
                : ZenbeMex.BreakType.LineBreak;
        }

        switch (breakType)
        {
            case ZenbeMex.BreakType.PageBreak:
            case ZenbeMex.BreakType.ColumnBreak:
                mParagraphWriter.FlushSuspended();
                ApplyCurrentFontFormatting(true);
                mBuilder.InsertBreakInternal(breakType, false);
                break;

            case ZenbeMex.BreakType.LineBreak:
                // A line break followed by inline content becomes a line-break run with the
                // current font and clear type. Justified whole documents also turn on
                // DoNotExpandShiftReturn.
                if (NeedsLineBreakRun(element))
                {
                    mParagraphWriter.FlushSuspended();
                    if (mIsWholeDocument && mBuilder.ParagraphFormat.Alignment == ZenbeMex.ParagraphAlignment.Justify)
                        mBuilder.Document.CompatibilityOptions.DoNotExpandShiftReturn = true;

                    ApplyCurrentFontFormatting(true);
                    ZenbeMex.Run run = new ZenbeMex.Run(mBuilder.Document, ZenbeMex.ControlChar.LineBreak, mBuilder.GetRunFormat());
                    ApplyClearType(run);
                    mBuilder.InsertNode(run);
                }
                else if (IsBetweenInlineContent(element))
                {
                    mParagraphWriter.FlushSuspended();
                    mTableFinalizer.MarkParagraph(mBuilder.CurrentParagraph);
                    // A break between block-level siblings splits the paragraph. With a clear type
                    // it becomes a tiny line-break run instead, whose size and complex size are
                    // UnitConverter.ToHalfPoints(0.5).
                    if (mStyleState.GetClearType() != BorderSides.None)
                    {
                        ApplyCurrentFontFormatting(true);
                        ZenbeMex.Run run = new ZenbeMex.Run(mBuilder.Document, ZenbeMex.ControlChar.LineBreak, mBuilder.GetRunFormat());
                        ApplyClearType(run);
                        int size = UnitConverter.ToHalfPoints(0.5);
                        run.GetFormatData().SetSize(size);
                        run.GetFormatData().SetComplexSize(size);
                        mBuilder.InsertNode(run);
                    }
                    else
                    {
                        mParagraphWriter.InsertParagraphBreak();
                    }
                }
                else if (IsEmptyOrWhitespace(element.GetNext()) && IsEmptyOrWhitespace(element.GetPrevious()))
                {
                    mParagraphWriter.TrackCurrentParagraph();
                    mTableFinalizer.MarkParagraph(mBuilder.CurrentParagraph);
                }
                break;

            case ZenbeMex.BreakType.SectionBreakNewPage:
                {
                    // The paragraph format is captured before the new-page section break and
                    // reapplied afterwards to the paragraph that was current before the break.
                    ParagraphFormatData2 format = mBuilder.GetParagraphFormat();
                    ZenbeMex.Paragraph paragraph = mBuilder.CurrentParagraph;
                    mParagraphWriter.FlushSuspended();
                    mBuilder.InsertBreakInternal(breakType, false);
                    paragraph.ApplyFormat(format);
                    break;
                }

            default:
                // Remaining section breaks end the writer's suspended state without flushing it,
                // then insert the break.
                mParagraphWriter.SetSuspended(false);
                mBuilder.InsertBreakInternal(breakType, false);
                break;
        }

        // After any break the finalizer is switched off for the current element.
        mTableFinalizer.SetActive(false);
    }

    private void ApplyClearType(ZenbeMex.Run run)
    {
        BorderSides clearType = mStyleState.GetClearType();
        if (clearType != BorderSides.None)
            run.GetFormatData().SetClearType(clearType);
    }

    /// <summary>
    /// Scans siblings after the node, then before it, stopping at the first element on each side.
    /// Inline content on either side gives false. The result is true only when at least one scan
    /// stopped at a non-inline element. Whitespace-only text siblings are passed over.
    /// </summary>
    private bool IsBetweenInlineContent(LayoutElement4 node)
    {
        LayoutElement4 next = node;
        while ((next = next.GetNext()) != null)
        {
            if (IsInlineContent(next))
                return false;

            if (next is IBookmarkTarget)
                break;
        }

        LayoutElement4 previous = node;
        while ((previous = previous.GetPrevious()) != null)
        {
            if (IsInlineContent(previous))
                return false;

            if (previous is IBookmarkTarget)
                break;
        }

        return next != null || previous != null;
    }

    /// <summary>
    /// Significant text counts as inline content, and so does an inline element whose descendants
    /// are all inline. Anything else does not.
    /// </summary>
    private bool IsInlineContent(LayoutElement4 node)
    {
        if (node is XmlEscapedText)
            return HasSignificantText((XmlEscapedText)node);
        if (node is IBookmarkTarget)
        {
            IBookmarkTarget element = (IBookmarkTarget)node;
            return IsInlineElement(element) && HasOnlyInlineChildren(element);
        }
        return false;
    }

    /// <summary>
    /// True when inline content follows the break before any block element. Two looked-up tag names
    /// are passed over. When the siblings decide nothing, the check moves on to an inline parent,
    /// unless the current position is InlineBlock. The position comes from the current style state,
    /// which stays the same during the recursion.
    /// </summary>
    private bool NeedsLineBreakRun(IBookmarkTarget element)
    {
        LayoutElement4 next = element;
        while ((next = next.GetNext()) != null)
        {
            if (next is IBookmarkTarget)
            {
                IBookmarkTarget tag = (IBookmarkTarget)next;
                string tagName = tag.GetTagName();
                if (tagName != StringTable2.Lookup(-2076937115) && tagName != StringTable2.Lookup(-2076873805))
                {
                    if (!IsInlineElement(tag) || !HasOnlyInlineChildren(tag))
                        break;
                    return true;
                }
            }
            else if (next is XmlEscapedText && HasSignificantText((XmlEscapedText)next))
            {
                return true;
            }
        }

        IBookmarkTarget parent = element.GetOwner();
        if (parent == null
                || !IsInlineElement(parent)
                || mStyleState.GetPosition() == ColorRef2.InlineBlock)
        {
            return false;
        }

        return NeedsLineBreakRun(parent);
    }

    /// <summary>
    /// Null counts as empty, and so does text without significant characters. Any element counts as
    /// non-empty.
    /// </summary>
    private bool IsEmptyOrWhitespace(LayoutElement4 node)
    {
        return node == null ||
               (node is XmlEscapedText && !HasSignificantText((XmlEscapedText)node));
    }

    private bool IsInlineElement(IBookmarkTarget element)
    {
        return !mListCatalog.IsBlock(element, mRules);
    }

    /// <summary>
    /// True when every descendant element is inline. Text children are not checked, and an element
    /// with no child elements gives true.
    /// </summary>
    private bool HasOnlyInlineChildren(IBookmarkTarget element)
    {
        foreach (LayoutElement4 childNode in element.GetChildren())
        {
            IBookmarkTarget tagNode = childNode as IBookmarkTarget;
            if (tagNode != null)
                if (!IsInlineElement(tagNode) || !HasOnlyInlineChildren(tagNode))
                    return false;
        }
        return true;
    }

    /// <summary>
    /// Detects a break, or a pair of adjacent breaks, that ends its parent without starting it. A
    /// lone break with nothing before it gives false. Text followed by a break gives true. Inline
    /// position always gives false.
    /// </summary>
    private bool IsLoneBreak(IBookmarkTarget element)
    {
        if (mStyleState.GetPosition() == ColorRef2.Inline)
            return false;

        LayoutElement4 first = IsBreakElement(element.GetPrevious()) ? element.GetPrevious() : element;
        LayoutElement4 last = IsBreakElement(first.GetNext()) ? first.GetNext() : element;

        if (first.GetPrevious() == null)
            return false;

        return last.GetNext() == null;
    }

    private static bool IsBreakElement(LayoutElement4 node)
    {
        if (node == null)
            return false;

        IBookmarkTarget tag = node as IBookmarkTarget;
        return tag != null && tag.GetTagName() == StringTable2.Lookup(-2076802111);
    }

    /// <summary>
    /// Start creates the list context on first use and opens a nesting level. A paragraph is begun
    /// only when the display would not keep content on the same line. End closes the level.
    /// </summary>
    private void ProcessList(bool isStart)
    {
        if (isStart)
        {
            EnsureListContext();
            GetListContext().BeginList(mStyleState.GetCurrentElement().GetName());
            if (IsNonBreakingDisplay(mStyleState.GetDisplay()))
                return;

            mParagraphWriter.BeginIfNeeded();
            return;
        }

        GetListContext().EndList();
    }

    private void ProcessListItem(IBookmarkTarget element, bool isStart)
    {
        if (isStart)
        {
            // The pending mode is set to Start and straight back to None. Unlike FlushPendingText,
            // no pending text is read in between.
            mStyleState.SetPendingMode(BitMode.Start, true);
            mStyleState.SetPendingMode(BitMode.None, false);

            EnsureListContext();

            mParagraphWriter.BeginParagraph();
            // The owner's bookmark is ended at this paragraph only when the list is not a
            // continuation of an earlier one.
            if (!GetListContext().IsContinued())
                mBookmarks.EndBookmarkAtParagraph(element.GetOwner());
            mTableFinalizer.EnterElement(mStyleState.GetCurrentElement().GetName(), mStyleState.GetStyle(), mStyleState.GetDisplay());

            // The item is begun before paragraph formatting is applied, so
            // ApplyCurrentParagraphFormatting sees the item's list settings.
            GetListContext().BeginItem(element);
            ApplyCurrentParagraphFormatting();
            mScopeTracker.ApplyParagraph(mBuilder.CurrentParagraph, mStyleState.GetStyle());
            mTableFinalizer.SetActive(true);
            mBookmarks.StartTrackedBookmark(element);
            return;
        }

        mBookmarks.EndTrackedBookmark(element);
        mParagraphWriter.BeginIfNeeded();

        GetListContext().EndItem();
        mTableFinalizer.LeaveElement(mStyleState.GetCurrentElement().GetName(), mStyleState.GetStyle(), mBookmarkSession);
    }

    /// <summary>
    /// The list context lives in mTableContext and is created on first use. listItemMode is the
    /// inverse of keeping builder formatting.
    /// </summary>
    private void EnsureListContext()
    {
        if (GetListContext() == null)
        {
            bool listItemMode = !mKeepBuilderFormatting;

            mTableContext.CreateListContext(mBuilder, mStyleState, mResourceLoader, mBaseUri, mDefaultLeftIndent, listItemMode);
        }
    }

    /// <summary>
    /// Handles inline elements. Ignored ones are dropped, content controls open or close, and a
    /// series of markers (field chars, comment markers, tabs, special content) each consume the
    /// element. Otherwise the font is saved and the run writer starts at the start, and at the end
    /// pending text is written and the font restored.
    /// </summary>
    private ProcessResult ProcessInline(IBookmarkTarget element, bool isStart)
    {
        PropertyItem2 property = mStyleState.GetStyle()[StringTable2.Lookup(-2076235330)];
        // An ignored element is skipped. If its text is a single non-breaking space, the paragraph
        // is tracked. When the style has more than one entry, the font is also applied to the
        // paragraph's break-run format, between save and restore.
        if (property != null && property.GetValues().Contains(ValueKind3.Ignore))
        {
            if (element.GetText() == ZenbeMex.ControlChar.NonBreakingSpace)
            {
                mParagraphWriter.TrackCurrentParagraph();
                if (mStyleState.GetStyle().GetCount() > 1)
                {
                    mStyleState.SaveFont();
                    mStyleState.ApplyFont(mBuilder.Font, mBuilder.CurrentParagraph.GetBreakRunFormat());
                    mStyleState.RestoreFont();
                }
            }
            return ProcessResult.Skip;
        }

        if (ProcessContentControl(element, isStart))
            return ProcessResult.Continue;

        if (isStart)
        {
            // The finalizer becomes active only when it accepts the element and the current
            // paragraph is still empty.
            if (mTableFinalizer.EnterElement(mStyleState.GetCurrentElement().GetName(), mStyleState.GetStyle(), mStyleState.GetDisplay())
                && mBuilder.CurrentParagraph.Count == 0)
            {
                mTableFinalizer.SetActive(true);
            }

            // Non-empty elements get a tracked bookmark started and ended at once, at the
            // element's start position.
            if (!element.IsEmptyNode())
            {
                mBookmarks.StartTrackedBookmark(element);
                mBookmarks.EndTrackedBookmark(element);
            }

            if (ProcessFieldChar(element))
                return ProcessResult.Skip;
            if (ProcessCommentMarker())
                return ProcessResult.Skip;
            if (ProcessTab(element))
                return ProcessResult.Skip;
            if (TryInsertSpecialContent())
                return ProcessResult.Skip;

            mStyleState.SaveFont();
            mRunWriter.BeginElement(element);
        }
        else
        {
            ApplyCurrentFontFormatting(true);
            // At the end, text the run writer held back for the element is inserted with the
            // current font and registered, before the saved font is restored.
            string pendingText = mRunWriter.GetPendingText(element, mBuilder.Font);
            if (StringHelper.IsValid(pendingText))
            {
                InsertTextRun(pendingText);
                mRunWriter.RegisterText(pendingText, mBuilder.Font);
            }
            UpdateSpaceState(element);
            mStyleState.RestoreFont();
            mTableFinalizer.LeaveElement(mStyleState.GetCurrentElement().GetName(), mStyleState.GetStyle(), mBookmarkSession);
        }
        return ProcessResult.Continue;
    }

    /// <summary>
    /// Active only when the style has the content-control tag property. It then always returns
    /// true. Start builds a plain-text inline control for one looked-up tag name and a rich-text
    /// block control otherwise, and moves the writer inside. End moves leading bookmarks out and
    /// restores the position.
    /// </summary>
    private bool ProcessContentControl(IBookmarkTarget element, bool isStart)
    {
        if (mStyleState.GetStyle()[StringTable2.Lookup(-2076234148)] == null)
            return false;

        mBookmarkSession.ResetSpace();
        ZenbeMex.Markup.StructuredDocumentTag sdt;
        if (isStart)
        {
            sdt = element.GetTagName() == StringTable2.Lookup(-2076940222)
                ? new ZenbeMex.Markup.StructuredDocumentTag(mBuilder.Document, ZenbeMex.Markup.SdtType.PlainText, ZenbeMex.Markup.MarkupLevel.Inline)
                : new ZenbeMex.Markup.StructuredDocumentTag(mBuilder.Document, ZenbeMex.Markup.SdtType.RichText, ZenbeMex.Markup.MarkupLevel.Block);

            sdt.Tag = mStyleState.GetStyle().GetText(StringTable2.Lookup(-2076234148));
            sdt.Title = mStyleState.GetStyle().GetText(StringTable2.Lookup(-2076234174));

            string showingPlaceholder = mStyleState.GetStyle().GetString(StringTable2.Lookup(-2076234122));
            sdt.IsShowingPlaceholderText = showingPlaceholder == StringTable2.Lookup(-2076984217);

            sdt.GetChildNodes(ZenbeMex.NodeType.Any, false).Clear();

            // A current paragraph that holds only bookmark starts or ends has them moved before
            // itself, so they stay outside the new control.
            if (mBuilder.CurrentParagraph.HasChildNodes)
            {
                bool onlyBookmarks = true;
                foreach (ZenbeMex.Node childNode in mBuilder.CurrentParagraph.GetChildNodes(ZenbeMex.NodeType.Any, false))
                {
                    if (childNode.NodeType != ZenbeMex.NodeType.BookmarkStart && childNode.NodeType != ZenbeMex.NodeType.BookmarkEnd)
                    {
                        onlyBookmarks = false;
                        break;
                    }
                }

                if (onlyBookmarks)
                {
                    while (mBuilder.CurrentParagraph.HasChildNodes)
                    {
                        ZenbeMex.Node child = mBuilder.CurrentParagraph.FirstChild;
                        child.Remove();
                        mBuilder.CurrentParagraph.InsertBeforeSelf(child);
                    }
                }
            }

            // An inline control holds one empty run, is inserted at the cursor, and receives the
            // writer. A block control gets an empty paragraph, is placed before the current
            // paragraph after a break if needed, and receives the writer.
            if (sdt.Level == ZenbeMex.Markup.MarkupLevel.Inline)
            {
                ZenbeMex.Node current = sdt.AppendChild(new ZenbeMex.Run(mBuilder.Document));
                mBuilder.InsertNode(sdt);
                mParagraphWriter.MoveToNode(current);
            }
            else
            {
                mParagraphWriter.FlushSuspended();
                sdt.AppendChild(new ZenbeMex.Paragraph(mBuilder.Document));
                if (!mBuilder.IsAtStartOfParagraph)
                    mParagraphWriter.InsertParagraphBreak();
                mBuilder.CurrentParagraph.InsertBeforeSelf(sdt);
                mParagraphWriter.MoveToNode(sdt);
            }
        }
        else
        {
            // At the end, bookmark nodes leading an inline control in the current paragraph are
            // moved out before the paragraph. The loop stops at the first other node.
            sdt = mBuilder.CurrentParagraph.FirstChild as ZenbeMex.Markup.StructuredDocumentTag;
            if (sdt != null)
            {
                while (sdt.HasChildNodes)
                {
                    ZenbeMex.Node node = sdt.FirstChild;
                    if (node.NodeType != ZenbeMex.NodeType.BookmarkStart && node.NodeType != ZenbeMex.NodeType.BookmarkEnd)
                        break;

                    node.Remove();
                    mBuilder.CurrentParagraph.InsertBeforeSelf(node);
                }
            }

            // For a block control holding the current paragraph, bookmark nodes leading its first
            // paragraph are moved out before the control itself.
            sdt = mBuilder.CurrentParagraph.ParentNode as ZenbeMex.Markup.StructuredDocumentTag;
            if (sdt != null && sdt.FirstChild != null && sdt.FirstChild.NodeType == ZenbeMex.NodeType.Paragraph)
            {
                ZenbeMex.Paragraph para = (ZenbeMex.Paragraph)sdt.FirstChild;
                while (para.HasChildNodes)
                {
                    ZenbeMex.Node node = para.FirstChild;
                    if (node.NodeType != ZenbeMex.NodeType.BookmarkStart && node.NodeType != ZenbeMex.NodeType.BookmarkEnd)
                        break;

                    node.Remove();
                    sdt.InsertBeforeSelf(node);
                }
            }

            RestoreSdtFormatting();
            mParagraphWriter.RestorePosition();
        }
        return true;
    }

    /// <summary>
    /// When a style string equals a looked-up value and the element has content, the session's
    /// space flag is restored from the style state.
    /// </summary>
    private void UpdateSpaceState(IBookmarkTarget element)
    {
        if (mStyleState.GetStyle().GetString(StringTable2.Lookup(-2076721066)) == StringTable2.Lookup(-2076721029) && !element.IsEmptyNode())
            RestoreSpaceState();
    }

    /// <summary>
    /// Two style strings mark a field-char start and end. Each is passed to the bookmark manager
    /// with the third argument true and consumes the element. When both are empty, the element is
    /// left alone.
    /// </summary>
    private bool ProcessFieldChar(IBookmarkTarget element)
    {
        bool isFormField = element.GetOwner() != null && element.GetOwner().GetTagName() == StringTable2.Lookup(-2076887490);

        string fieldChar = mStyleState.GetStyle().GetString(StringTable2.Lookup(-2076234088));
        if (fieldChar != string.Empty)
        {
            mBookmarks.StartBookmark(fieldChar, isFormField, true);
            return true;
        }
        fieldChar = mStyleState.GetStyle().GetString(StringTable2.Lookup(-2076234105));
        if (fieldChar != string.Empty)
        {
            mBookmarks.EndBookmark(fieldChar, isFormField, true);
            return true;
        }

        return false;
    }

    private bool ProcessCommentMarker()
    {
        return ProcessCommentStart() || ProcessCommentEnd();
    }

    /// <summary>
    /// Returns true whenever the style carries a comment-start id, so the element is consumed even
    /// when that id is bad. The number after the eighth character starts a comment only if that id
    /// is not yet known.
    /// </summary>
    private bool ProcessCommentStart()
    {
        string idAttr = mStyleState.GetStyle().GetString(StringTable2.Lookup(-2076234072));
        if (idAttr == string.Empty)
            return false;

        int commentId = idAttr.Length >= 8 ? NumberFormatter3.ParseInt(idAttr.Substring(8)) : int.MinValue;

        if (commentId == int.MinValue)
        {
            Warn(ZenbeMex.WarningType.DataLoss, string.Format(StringTable2.Lookup(-2076234032), idAttr, StringTable2.Lookup(-2076234501)));
        }
        else if (!mComments.ContainsKey(commentId))
        {
            mBookmarkSession.ResetSpace();
            StartComment(commentId);
        }

        return true;
    }

    /// <summary>
    /// Ends only comments that were started. The id is added to mClosedCommentIds so
    /// ProcessCommentAnchor does not end it a second time at an anchor's end.
    /// </summary>
    private bool ProcessCommentEnd()
    {
        string idAttr = mStyleState.GetStyle().GetString(StringTable2.Lookup(-2076237452));
        if (idAttr == string.Empty)
            return false;

        int commentId = idAttr.Length >= 8 ? NumberFormatter3.ParseInt(idAttr.Substring(8)) : int.MinValue;

        if (commentId == int.MinValue)
        {
            Warn(ZenbeMex.WarningType.DataLoss, string.Format(StringTable2.Lookup(-2076237410), idAttr, StringTable2.Lookup(-2076234501)));
        }
        else if (mComments.ContainsKey(commentId))
        {
            mBookmarkSession.ResetSpace();
            EndComment(commentId);
            mClosedCommentIds.Add(commentId);
        }

        return true;
    }

    /// <summary>
    /// Turns an element into a tab run. One exact text always does. Otherwise the style needs a
    /// property listing Solid and a non-negative length, and the text may hold only filler
    /// characters. Either a custom tab stop is added, or the text must be a non-breaking space or
    /// absent.
    /// </summary>
    private bool ProcessTab(IBookmarkTarget element)
    {
        string text = element.GetChildren().Count() == 1 && element.GetChildren()[0] is XmlEscapedText
            ? ((XmlEscapedText)element.GetChildren()[0]).GetText()
            : string.Empty;

        if (text == StringTable2.Lookup(-2076237764))
        {
            InsertTextRun(StringTable2.Lookup(-2076952992));
            return true;
        }

        PropertyItem2 bottom = mStyleState.GetStyle()[StringTable2.Lookup(-2076440638)];
        if (bottom == null || !bottom.GetValues().Contains(ValueKind3.Solid))
            return false;

        if (mStyleState.GetStyle().GetLength(StringTable2.Lookup(-2076904362)) < 0)
            return false;

        char[] fillerChars = new char[] { ' ', '\u00A0', '.', '-', '_', '\u00B7', '\n' };
        if (StringHelper.IsValid(text.Trim(fillerChars)))
            return false;

        string customTab = mStyleState.GetStyle().GetString(StringTable2.Lookup(-2076237785));
        double tabPosition = mStyleState.GetStyle().GetLength(StringTable2.Lookup(-2076237745));
        // A custom tab stop is added to the paragraph only when both alignment and position parse,
        // the position is above 0, and the leader is empty or parses. With a custom tab, "...."
        // gives a tab stop plus a tab run. Without one, "...." returns false.
        if (customTab != string.Empty && tabPosition > 0)
        {
            ZenbeMex.TabAlignment tabAlignment;
            if (CharMap.TryParse(customTab, out tabAlignment))
            {
                ZenbeMex.TabLeader tabLeader = ZenbeMex.TabLeader.None;
                string customLeader = mStyleState.GetStyle().GetString(StringTable2.Lookup(-2076237711));

                if (customLeader == string.Empty || CharMap.TryParse(customLeader, out tabLeader))
                {
                    ParagraphFormatData2 format = mBuilder.CurrentParagraph.GetFormatData();
                    if (format.GetTabStops() == null)
                        format.SetTabStops(new ZenbeMex.TabStopCollection());

                    format.GetTabStops().Add(tabPosition, tabAlignment, tabLeader);
                }
            }
        }
        else if (text != ZenbeMex.ControlChar.NonBreakingSpace && element.GetChildren().Count() != 0)
        {
            return false;
        }

        mStyleState.ApplyFont(mBuilder.Font, mBuilder.CurrentParagraph.GetBreakRunFormat());
        InsertTextRun(StringTable2.Lookup(-2076952992));
        return true;
    }

    /// <summary>
    /// The image address comes from one attribute, trimmed, or from a second, untrimmed attribute
    /// when the first is empty.
    /// </summary>
    private void ProcessImageElement(IBookmarkTarget element)
    {
        string address = CharMap.Trim(element.GetAttributes().GetString(StringTable2.Lookup(-2076939928), string.Empty));

        if (string.IsNullOrEmpty(address))
            address = element.GetAttributes().GetString(StringTable2.Lookup(-2076237625), string.Empty);

        InsertImageFromAddress(address, element);
    }

    /// <summary>
    /// Lays out inline vector markup with a fresh resource loader that shares the read limit,
    /// sizing it against the container or else the page. It inserts only when insert is true and
    /// the job reports ShouldClipToPage, and only if neither style width nor height is zero.
    /// </summary>
    private void ProcessSvg(IBookmarkTarget element, bool insert)
    {
        ResourceLoader3 loader = new ResourceLoader3(mBuilder.Document.ResourceLoadingCallback, mBuilder.Document.WarningCallback);
        loader.ReadLimit(mResourceLoader.ReadLimit());

        Dimensions3 containerSize = mStyleState.GetContainerSize();
        if (containerSize == null)
            containerSize = new Dimensions3(mBuilder.PageSetup.PageWidth, mBuilder.PageSetup.PageHeight);

        string markup = element.ToText();
        FontResolver3 fontResolver = new FontResolver3(mBaseUri, loader, mResources, mRules, mFrameWriter, mBuilder.Document.GetFontCache(), mBuilder.Document.LayoutOptions.TextShaperFactory, true, true);
        ImageRenderer3 renderer = new ImageRenderer3(markup, fontResolver, (INode2)element.GetOwner());
        ImageExportJob job = renderer.Layout(containerSize, null);

        if (!(insert && job.ShouldClipToPage()))
            return;

        double width = mStyleState.GetStyle().GetLength(StringTable2.Lookup(-2076904362));
        double height = mStyleState.GetStyle().GetLength(StringTable2.Lookup(-2076904322));

        if (MathUtil.IsZero(width) || MathUtil.IsZero(height))
            return;

        // Elements that need their own paragraph, or have flow-root display, suspend the writer
        // first, so the flush below opens a paragraph for the image.
        if (mStyleState.NeedsParagraph() || mStyleState.GetDisplay() == ColorRef2.FlowRoot)
            mParagraphWriter.SetSuspended(true);
        mParagraphWriter.FlushSuspended();

        // With embedImages, the layout is saved as PNG through a memory stream. Otherwise the
        // renderer is resized to the page size and its own bytes are inserted, with font
        // formatting applied first.
        if (mOptions.embedImages)
        {
            using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream())
            {
                job.Save(memoryStream, ImageFormat3.Png);
                memoryStream.Position = 0;
                mBuilder.InsertImage(memoryStream);
            }
        }
        else
        {
            ApplyCurrentFontFormatting(mKeepBuilderFormatting);
            renderer.Resize(job.GetPageSize().Width, job.GetPageSize().Height, false);
            byte[] imageBytes = renderer.ToBytes(false);
            mBuilder.InsertImage(imageBytes);
        }
    }

    /// <summary>
    /// Converts the markup with MathMlImporter and inserts it. Any justification other than
    /// CenterGroup wraps the result in an outer math node that carries the justification.
    /// </summary>
    private void ProcessMath(IBookmarkTarget element)
    {
        if (mStyleState.NeedsParagraph() || mStyleState.GetDisplay() == ColorRef2.FlowRoot)
            mParagraphWriter.SetSuspended(true);
        mParagraphWriter.FlushSuspended();

        ZenbeMex.Math.OfficeMath officeMath = MathMlImporter.Import(element.ToText(), mBuilder.Document, mBuilder.Document.WarningCallback);

        ZenbeMex.Math.OfficeMathJustification justification =
            CharMap.GetMathJustification(mStyleState.GetStyle().GetString(StringTable2.Lookup(-2076430212)), mStyleState.GetAlignment());

        if (justification != ZenbeMex.Math.OfficeMathJustification.CenterGroup)
        {
            DefaultSchema paragraphProperties = new DefaultSchema();
            paragraphProperties.Justification = justification;

            ZenbeMex.Math.OfficeMath mathParagraph = new ZenbeMex.Math.OfficeMath(mBuilder.Document, (MathNode)paragraphProperties);
            mathParagraph.AppendChild(officeMath);

            officeMath = mathParagraph;
        }

        mBuilder.InsertNode(officeMath);
    }

    /// <summary>
    /// Image addresses are inserted as images. Any other valid address is dropped with a DataLoss
    /// warning, and an empty one silently.
    /// </summary>
    private void ProcessEmbed(IBookmarkTarget element)
    {
        string address = CharMap.Trim(element.GetAttributes().GetString(StringTable2.Lookup(-2076939928), string.Empty));
        if (IsImageAddress(address))
        {
            InsertImageFromAddress(address, element);
            return;
        }
        if (StringHelper.IsValid(address))
            Warn(ZenbeMex.WarningType.DataLoss, string.Format(StringTable2.Lookup(-2076237584), address));
    }

    /// <summary>
    /// Inserts an image only when the data address looks like an image and its bytes load. Skip
    /// then hides the fallback children. In every other case Continue lets the children render.
    /// </summary>
    private ProcessResult ProcessObject(IBookmarkTarget element)
    {
        string address = CharMap.Trim(element.GetAttributes().GetString(StringTable2.Lookup(-2076845571), string.Empty));
        if (IsImageAddress(address))
        {
            byte[] imageBytes = mResourceLoader.GetImageBytesOrDefault(mBaseUri, address, false);
            if (imageBytes != null)
            {
                InsertImage(imageBytes, address, element);
                return ProcessResult.Skip;
            }
        }
        return ProcessResult.Continue;
    }

    private void ProcessIframe(IBookmarkTarget element)
    {
        string address = CharMap.Trim(element.GetAttributes().GetString(StringTable2.Lookup(-2076939928), string.Empty));
        if (IsImageAddress(address))
        {
            InsertImageFromAddress(address, element);
            return;
        }
        if (StringHelper.IsValid(address))
            Warn(ZenbeMex.WarningType.DataLoss, string.Format(StringTable2.Lookup(-2076236974), address));
    }

    /// <summary>
    /// Creates an inline text box at the start and moves the writer into its paragraph, so the
    /// element's text fills the box. The end restores the writer's position. A suspended paragraph
    /// is flushed on both events.
    /// </summary>
    private void ProcessTextArea(bool isStart)
    {
        mParagraphWriter.FlushSuspended();
        if (isStart)
        {
            ZenbeMex.Drawing.Shape shape = new ZenbeMex.Drawing.Shape(mBuilder.Document, ZenbeMex.Drawing.ShapeType.TextBox);
            shape.WrapType = ZenbeMex.Drawing.WrapType.Inline;

            // Each inner margin uses the style length, or 2 when that length is NaN. Width and
            // height instead test for double.MinValue and fall back to 144 and 28.
            double marginTop = mStyleState.GetStyle().GetLength(StringTable2.Lookup(-2076431879));
            shape.TextBox.InternalMarginTop = !MathUtil.IsNaN(marginTop) ? marginTop : 2;
            double marginRight = mStyleState.GetStyle().GetLength(StringTable2.Lookup(-2076441863));
            shape.TextBox.InternalMarginRight = !MathUtil.IsNaN(marginRight) ? marginRight : 2;
            double marginBottom = mStyleState.GetStyle().GetLength(StringTable2.Lookup(-2076431914));
            shape.TextBox.InternalMarginBottom = !MathUtil.IsNaN(marginBottom) ? marginBottom : 2;
            double marginLeft = mStyleState.GetStyle().GetLength(StringTable2.Lookup(-2076441945));
            shape.TextBox.InternalMarginLeft = !MathUtil.IsNaN(marginLeft) ? marginLeft : 2;

            double width = mStyleState.GetStyle().GetLength(StringTable2.Lookup(-2076904362));
            shape.Width = !MathUtil.AreEqual(width, double.MinValue) ? width : 144;
            double height = mStyleState.GetStyle().GetLength(StringTable2.Lookup(-2076904322));
            shape.Height = !MathUtil.AreEqual(height, double.MinValue) ? height : 28;

            // The outline is removed only when all four border properties are None or Hidden. A
            // missing property counts as visible.
            if (IsBorderHidden(StringTable2.Lookup(-2076438561)) && IsBorderHidden(StringTable2.Lookup(-2076438915))
                && IsBorderHidden(StringTable2.Lookup(-2076442353)) && IsBorderHidden(StringTable2.Lookup(-2076442157)))
                shape.Stroked = false;

            ZenbeMex.Paragraph para = new ZenbeMex.Paragraph(mBuilder.Document);
            shape.AppendChild(para);
            mBuilder.InsertNode(shape);

            mParagraphWriter.MoveToNode(para);
            return;
        }

        mParagraphWriter.RestorePosition();
    }

    private bool IsBorderHidden(string borderName)
    {
        PropertyItem2 property = mStyleState.GetStyle()[borderName];
        return property != null && (property.GetValues().Contains(ValueKind3.None) || property.GetValues().Contains(ValueKind3.Hidden));
    }

    /// <summary>
    /// Loads bytes with GetImageBytes, unlike ProcessObject's GetImageBytesOrDefault, and inserts
    /// them. Null bytes lead to a linked image in InsertImage.
    /// </summary>
    private void InsertImageFromAddress(string address, IBookmarkTarget element)
    {
        byte[] imageBytes = mResourceLoader.GetImageBytes(mBaseUri, address);
        InsertImage(imageBytes, address, element);
    }

    /// <summary>
    /// Inserts an image from bytes or, when bytes are null, a linked image shape. It then sizes it,
    /// copies attributes, applies shape style and float placement, and links floating images to an
    /// owning anchor.
    /// </summary>
    private void InsertImage(byte[] imageBytes, string address, IBookmarkTarget element)
    {
        Dimensions3 renderedSize = null;
        // Vector image bytes are laid out against the container and the style-resolved size, then
        // turned into image bytes. Their laid-out size is kept so ApplyImageSize uses it instead
        // of pixel dimensions.
        if (ImageCodecHelper.IsSvgBytes(imageBytes))
        {
            FontResolver3 fontResolver = new FontResolver3(mBaseUri, mResourceLoader, mBuilder.Document.GetFontCache(), mBuilder.Document.LayoutOptions.TextShaperFactory, true, true);
            ScaleCalculator paddings = new ScaleCalculator(null, null, mStyleState.GetStyle());
            ImageRenderer3 renderer = new ImageRenderer3(System.Text.Encoding.UTF8.GetString(imageBytes), fontResolver, (INode2)element.GetOwner());

            Dimensions3 containerSize = mStyleState.GetContainerSize();
            if (containerSize == null)
                containerSize = new Dimensions3(mBuilder.PageSetup.PageWidth, mBuilder.PageSetup.PageHeight);

            ImageExportJob job = renderer.Layout(containerSize, new Dimensions3(paddings.GetResolvedWidth(), paddings.GetResolvedHeight()));
            renderer.Resize(job.GetPageSize().Width, job.GetPageSize().Height, false);
            imageBytes = renderer.ToBytes(true);

            renderedSize = new Dimensions3(job.GetPageSize().Width, job.GetPageSize().Height);
        }

        mParagraphWriter.FlushSuspended();
        ApplyCurrentFontFormatting(mKeepBuilderFormatting);

        ZenbeMex.Drawing.Shape shape;

        if (imageBytes != null)
        {
            try
            {
                // The image goes in inline at offset 0 relative to column and paragraph. The final
                // flag is true for every load format except Mhtml.
                shape = mBuilder.InsertImageInternal(imageBytes, ZenbeMex.Drawing.RelativeHorizontalPosition.Column, 0,
                    ZenbeMex.Drawing.RelativeVerticalPosition.Paragraph, 0, -1,
                    -1, ZenbeMex.Drawing.WrapType.Inline, !(mLoadFormat == ZenbeMex.LoadFormat.Mhtml));
            }
            catch (ProcessingException7)
            {
                // If insertion throws ProcessingException7, fallback bytes are inserted instead. A
                // DataLoss warning follows whenever the inserted bytes match the embedded profile.
                imageBytes = ImageCodecHelper.LoadProfileBytes();
                shape = mBuilder.InsertImage(imageBytes);
            }
            if (ImageCodecHelper.MatchesEmbeddedProfile(imageBytes))
                Warn(ZenbeMex.WarningType.DataLoss, StringTable2.Lookup(-2076236877));
        }
        else
        {
            // Without bytes, an inline image shape is linked to the address resolved against the
            // base URI.
            shape = new ZenbeMex.Drawing.Shape(mBuilder.Document, ZenbeMex.Drawing.ShapeType.Image);
            shape.WrapType = ZenbeMex.Drawing.WrapType.Inline;
            shape.ImageData.SourceFullName = UriPathHelper.ResolveLocalPath(mBaseUri, address);
            mBuilder.InsertNode(shape);
        }

        ApplyImageSize(shape, imageBytes, renderedSize);

        string alt = element.GetAttributes().GetString(StringTable2.Lookup(-2076939426), string.Empty);
        // The attribute value held in alt is always stored as shape attribute 897, even when
        // empty. The title value is stored as 4103 only when its attribute is present.
        shape.SetShapeAttribute(897, alt);

        if (element.GetAttributes()[StringTable2.Lookup(-2076873805)] != null)
        {
            string title = element.GetAttributes().GetString(StringTable2.Lookup(-2076873805), string.Empty);
            shape.SetShapeAttribute(4103, title);
        }

        // When the run font is visible, run property 360 is removed from the shape.
        if (shape.GetRunProperties().GetFont().IsVisible)
        {
            shape.GetRunProperties().Remove(360);
        }

        mStyleState.ApplyShapeFormat(shape);

        string imageFloatType = mStyleState.GetStyle().GetString(StringTable2.Lookup(-2076236863));
        ZenbeMex.Drawing.WrapType shapeWrapType;
        // A float wrap type from the style applies only when it parses. Parsed relative positions
        // also clear the matching alignment, so the explicit position governs. Top and left are
        // set when they are not NaN.
        if (imageFloatType != string.Empty && CharMap.TryParse(imageFloatType, out shapeWrapType))
        {
            shape.WrapType = shapeWrapType;

            string horizontalFloatType = mStyleState.GetStyle().GetString(StringTable2.Lookup(-2076236811));
            ZenbeMex.Drawing.RelativeHorizontalPosition shapeRelativeHorizontalPosition;
            if (horizontalFloatType != string.Empty && CharMap.TryParse(horizontalFloatType, out shapeRelativeHorizontalPosition))
            {
                shape.RelativeHorizontalPosition = shapeRelativeHorizontalPosition;
                shape.HorizontalAlignment = ZenbeMex.Drawing.HorizontalAlignment.None;
            }

            string verticalFloatType = mStyleState.GetStyle().GetString(StringTable2.Lookup(-2076237286));
            ZenbeMex.Drawing.RelativeVerticalPosition shapeRelativeVerticalPosition;
            if (verticalFloatType != string.Empty && CharMap.TryParse(verticalFloatType, out shapeRelativeVerticalPosition))
            {
                shape.RelativeVerticalPosition = shapeRelativeVerticalPosition;
                shape.VerticalAlignment = ZenbeMex.Drawing.VerticalAlignment.None;
            }

            double topPos = mStyleState.GetStyle().GetLength(StringTable2.Lookup(-2076237297));
            if (!MathUtil.IsNaN(topPos))
                shape.Top = topPos;
            double leftPos = mStyleState.GetStyle().GetLength(StringTable2.Lookup(-2076237251));
            if (!MathUtil.IsNaN(leftPos))
                shape.Left = leftPos;
        }

        // Floating images inside an element with a particular owner tag get that owner's trimmed
        // href as their own link.
        if (!shape.IsInline)
        {
            IBookmarkTarget owner = element.GetOwner();
            if (owner != null && owner.GetTagName() == StringTable2.Lookup(-2076887082))
            {
                string link = CharMap.Trim(owner.GetAttributes().GetString(StringTable2.Lookup(-2076936368), string.Empty));
                if (StringHelper.IsValid(link))
                {
                    shape.HRef = link;
                }
            }
        }

        // In a table cell, a paragraph with Multiple line spacing of zero gets spacing 12, so the
        // image line has a non-zero height.
        if (mBuilder.CurrentParagraph.IsInCell
            && MathUtil.IsZero(mBuilder.CurrentParagraph.ParagraphFormat.LineSpacing)
            && mBuilder.CurrentParagraph.ParagraphFormat.LineSpacingRule == ZenbeMex.LineSpacingRule.Multiple)
        {
            mBuilder.CurrentParagraph.ParagraphFormat.LineSpacing = 12;
        }
    }

    /// <summary>
    /// Sets the shape size. Style constraints win. Otherwise exportFrames resets the shape to the
    /// image's point size when it differs by more than 1, and the normal mode rescales images whose
    /// resolution is not 96 DPI to their pixel size at 96 DPI.
    /// </summary>
    private void ApplyImageSize(ZenbeMex.Drawing.Shape shape, byte[] imageBytes, Dimensions3 renderedSize)
    {
        // A linked image without bytes is sized only from the style, and only when width or height
        // resolves above 0.
        if (imageBytes == null)
        {
            ScaleCalculator styleSize = new ScaleCalculator(null, null, mStyleState.GetStyle());
            if (styleSize.GetResolvedWidth() > 0 || styleSize.GetResolvedHeight() > 0)
                shape.SetSize(styleSize.GetResolvedWidth(), styleSize.GetResolvedHeight());
            return;
        }

        ImageInfo2 imageInfo = ImageCodecHelper.LoadFromBytes(imageBytes);

        Dimensions3 imageSize = renderedSize != null ? renderedSize : GetPixelSize(imageInfo);

        // The available area is the cell's point width when known, and the space around the
        // shape's paragraph otherwise.
        Dimensions3 cellDimensions = GetCellSize(shape);
        if (cellDimensions == null)
            cellDimensions = LineFactory.GetAvailableSize(shape, (ZenbeMex.Paragraph)shape.GetAncestor(ZenbeMex.NodeType.Paragraph));

        ScaleCalculator scale = new ScaleCalculator(imageSize, cellDimensions, mStyleState.GetStyle());

        ColorRef2 position = mStyleState.GetPosition();
        Dimensions3 resolvedSize = scale.ResolveSize(position);

        if (resolvedSize != null && scale.HasAnyConstraint())
        {
            shape.SetSize(resolvedSize.GetWidth(), resolvedSize.GetHeight());
            return;
        }

        if (mOptions.exportFrames)
        {
            if (imageSize != null && imageInfo != null &&
                (!MathUtil.AreClose(imageSize.GetWidth(), shape.Width, 1) || !MathUtil.AreClose(imageSize.GetHeight(), shape.Height, 1)))
            {
                shape.SetSize(imageInfo.WidthPoints(), imageInfo.HeightPoints());
            }
        }
        else if (imageInfo != null)
        {
            // Pixels are converted at 96 DPI. A 300×150 pixel image stored at 192 DPI becomes
            // 225×112.5 points instead of its smaller physical size.
            if (!MathUtil.AreClose(imageInfo.HorizontalResolution(), 96, 1) ||
                !MathUtil.AreClose(imageInfo.VerticalResolution(), 96, 1))
                shape.SetSize(UnitConverter.PixelToPoint(imageInfo.WidthPixels(), 96), UnitConverter.PixelToPoint(imageInfo.HeightPixels(), 96));
        }
    }

    /// <summary>
    /// Returns a size only when the shape's paragraph is in a cell with a point-based preferred
    /// width. The width loses both paragraph indents, and the height is fixed at 1584. Width 200
    /// with indents 10 and 10 gives 180×1584.
    /// </summary>
    private static Dimensions3 GetCellSize(ZenbeMex.Drawing.Shape shape)
    {
        ZenbeMex.Paragraph para = shape.ParentNode as ZenbeMex.Paragraph;
        if (para != null)
        {
            ZenbeMex.Tables.Cell cell = para.GetParentCell();
            if (cell != null)
            {
                ZenbeMex.ParagraphFormat paraFormat = para.ParagraphFormat;
                double indents = paraFormat.LeftIndent + paraFormat.RightIndent;
                ZenbeMex.Tables.PreferredWidth preferredWidth = cell.CellFormat.PreferredWidth;
                if (preferredWidth.IsPoints())
                {
                    return new Dimensions3(preferredWidth.Value - indents, 1584);
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Converts pixel dimensions to points at 96 DPI, and returns null when there is no image info.
    /// </summary>
    private static Dimensions3 GetPixelSize(ImageInfo2 imageInfo)
    {
        if (imageInfo == null)
            return null;
        return new Dimensions3(ZenbeMex.ConvertUtil.PixelToPoint(imageInfo.WidthPixels(), 96),
                               ZenbeMex.ConvertUtil.PixelToPoint(imageInfo.HeightPixels(), 96));
    }

    /// <summary>
    /// Maps the address's file extension to a format. A known format counts as an image only when
    /// its display name starts with a looked-up prefix.
    /// </summary>
    private bool IsImageAddress(string address)
    {
        ImageFormat3 format = ControlKindTable.LookupCodeByAlternateName(UriPathHelper.GetFileExtension(mBaseUri, address));
        if (format == ImageFormat3.None)
            return false;

        return ControlKindTable.GetDisplayName(format).StartsWith(StringTable2.Lookup(-2076437747), System.StringComparison.Ordinal);
    }

    /// <summary>
    /// Absolute elements are first checked for note-numbering settings. Otherwise the element's
    /// style is popped so the flush runs under the parent style, and then pushed back with false. A
    /// marker shape is then inserted and styled, and the writer is suspended.
    /// </summary>
    private void ProcessAbsoluteElement(IBookmarkTarget element)
    {
        if (ProcessNoteNumberingMarker(element))
            return;

        mStyleState.PopElement();
        mParagraphWriter.FlushSuspended();
        mStyleState.PushElement(element, false);

        ZenbeMex.Drawing.Shape shape = ZenbeMex.Drawing.Shape.CreateMarker(mBuilder.Document);
        mBuilder.InsertNode(shape);
        mStyleState.ApplyShapeStyle(shape);
        mParagraphWriter.SetSuspended(true);
    }

    /// <summary>
    /// Recognises a marker only by an exact style signature: one raw length of 33, another length
    /// of 0.75, and one looked-up string. Once recognised, it returns true even when the settings
    /// are incomplete, so the element produces no content.
    /// </summary>
    private bool ProcessNoteNumberingMarker(IBookmarkTarget element)
    {
        PropertyBag5 style = mStyleState.GetStyle();
        if (!MathUtil.AreEqual(style.GetRawLength(StringTable2.Lookup(-2076904362)), 33)
            || !MathUtil.AreEqual(style.GetLength(StringTable2.Lookup(-2076904322)), 0.75)
            || style.GetString(StringTable2.Lookup(-2076430212)) != StringTable2.Lookup(-2076939395))
        {
            return false;
        }

        int noteKind = -1;
        int numberStyle = -1;
        int startNumber = -1;

        // Each value is read only when the one before it exists. Attributes are used only when the
        // style gave none of the three.
        double value = style.GetNumber(StringTable2.Lookup(-2076237278));
        if (!MathUtil.IsNaN(value))
        {
            noteKind = (int)value;

            double styleValue = style.GetNumber(StringTable2.Lookup(-2076237238));
            if (!MathUtil.IsNaN(styleValue))
            {
                numberStyle = (int)styleValue;

                double startValue = style.GetNumber(StringTable2.Lookup(-2076237205));
                if (!MathUtil.IsNaN(startValue))
                {
                    startNumber = (int)startValue;
                }
            }
        }

        if (noteKind == -1 && numberStyle == -1 && startNumber == -1)
        {
            noteKind = element.GetAttributes().GetInt(StringTable2.Lookup(-2076237164), -1);
            if (noteKind != -1)
            {
                numberStyle = element.GetAttributes().GetInt(StringTable2.Lookup(-2076237133), -1);
                if (numberStyle != -1)
                {
                    startNumber = element.GetAttributes().GetInt(StringTable2.Lookup(-2076237101), -1);
                }
            }
        }

        // All three values must exist. Kind 0 sets the footnote options, 1 sets the endnote
        // options, and any other kind is ignored.
        if (noteKind != -1 && numberStyle != -1 && startNumber != -1)
        {
            switch (noteKind)
            {
                case 0:
                    mBuilder.Document.FootnoteOptions.NumberStyle = (ZenbeMex.NumberStyle)numberStyle;
                    mBuilder.Document.FootnoteOptions.StartNumber = startNumber;
                    break;

                case 1:
                    mBuilder.Document.EndnoteOptions.NumberStyle = (ZenbeMex.NumberStyle)numberStyle;
                    mBuilder.Document.EndnoteOptions.StartNumber = startNumber;
                    break;
            }
        }

        return true;
    }

    private void WarnIfProtected()
    {
        if (mProtectionTracker.IsProtected())
        {
            Warn(ZenbeMex.WarningType.MajorFormattingLoss, StringTable2.Lookup(-2076237069));
        }
    }

    /// <summary>
    /// Warnings go nowhere when the document has no warning callback. Every warning from this
    /// loader has the Html source.
    /// </summary>
    private void Warn(ZenbeMex.WarningType warningType, string description)
    {
        if (mBuilder.Document.WarningCallback != null)
            mBuilder.Document.WarningCallback.Warning(new ZenbeMex.WarningInfo(warningType, ZenbeMex.WarningSource.Html, description));
    }

    /// <summary>
    /// Pre and pre-wrap text always counts as significant. Pre-line passes false for
    /// includeExtraSpace, and other modes pass true.
    /// </summary>
    private bool HasSignificantText(XmlEscapedText text)
    {
        if (mStyleState.IsPre() || mStyleState.IsPreWrap())
            return true;

        bool includeExtraSpace = !mStyleState.IsPreLine();
        return CharMap.IsSignificant(text.GetText(), includeExtraSpace);
    }

    /// <summary>
    /// From the first import section onward, removes empty paragraphs from the end of each body.
    /// Removal stops at a protected last paragraph and at a paragraph with content, one that was
    /// tracked, one after a table, one with a frame, or a list item. If the builder's paragraph was
    /// removed, the cursor moves to a surviving paragraph.
    /// </summary>
    private void RemoveTrailingEmptyParagraphs(ZenbeMex.Section firstSection)
    {
        ZenbeMex.Paragraph currentParagraph = mBuilder.CurrentParagraph;
        bool currentRemoved = false;
        ZenbeMex.Body body = null;

        for (ZenbeMex.Section section = firstSection; section != null; section = section.NextSibling as ZenbeMex.Section)
        {
            body = section.Body;
            while (true)
            {
                ZenbeMex.Paragraph para = body.LastChild as ZenbeMex.Paragraph;
                if (para == null || para.IsProtectedLast())
                    break;

                ZenbeMex.Node previousNode = para.GetPrevious();
                bool followsTable = previousNode != null && previousNode.NodeType == ZenbeMex.NodeType.Table;

                if (para.HasChildNodes
                    || mParagraphWriter.IsTracked(para)
                    || followsTable
                    || para.HasFrame()
                    || para.IsListItem)
                    break;

                if (para == currentParagraph)
                    currentRemoved = true;

                para.Remove();
            }
        }

        if (currentRemoved)
        {
            // A temporary paragraph is appended to the last scanned body to find the closest
            // paragraph before it, and then removed. The builder moves there, or to the document
            // end if none exists.
            ZenbeMex.Paragraph tempPara = body.AppendParagraph(string.Empty);
            ZenbeMex.Paragraph newCursorPara = (ZenbeMex.Paragraph)tempPara.FindPrevious(body, ZenbeMex.NodeType.Paragraph);

            tempPara.Remove();
            if (newCursorPara != null)
            {
                mBuilder.MoveTo(newCursorPara);
                return;
            }
            mBuilder.MoveToDocumentEnd();
        }
    }

    /// <summary>
    /// The control is either the parent of the current paragraph or its first child. Without one,
    /// nothing happens.
    /// </summary>
    private void RestoreSdtFormatting()
    {
        ZenbeMex.Markup.StructuredDocumentTag sdt = mBuilder.CurrentParagraph.ParentNode as ZenbeMex.Markup.StructuredDocumentTag;
        if (sdt == null)
            sdt = mBuilder.CurrentParagraph.FirstChild as ZenbeMex.Markup.StructuredDocumentTag;

        if (sdt == null)
            return;

        CopySdtFormatting(sdt);
    }

    /// <summary>
    /// Leaves controls whose run format already has property 340. Otherwise it copies the clear
    /// setting upward from the first child: a nested control after it is processed, the first run
    /// of a paragraph, or a run.
    /// </summary>
    private static void CopySdtFormatting(ZenbeMex.Markup.StructuredDocumentTag sdt)
    {
        if (sdt.GetRunFormatData().GetValue(340) != null)
            return;

        ZenbeMex.Node child = sdt.FirstChild;
        if (child == null)
            return;

        if (child.NodeType == ZenbeMex.NodeType.StructuredDocumentTag)
        {
            ZenbeMex.Markup.StructuredDocumentTag childSdt = (ZenbeMex.Markup.StructuredDocumentTag)child;
            CopySdtFormatting(childSdt);
            CopyClearType(sdt.GetRunFormatData(), childSdt.GetRunFormatData());
        }
        else if (child.NodeType == ZenbeMex.NodeType.Paragraph)
        {
            ZenbeMex.Run run = ((ZenbeMex.Paragraph)child).GetFirstRun();
            if (run != null)
                CopyClearType(sdt.GetRunFormatData(), run.GetFormatData());
        }
        else if (child.NodeType == ZenbeMex.NodeType.Run)
        {
            CopyClearType(sdt.GetRunFormatData(), ((ZenbeMex.Run)child).GetFormatData());
        }
    }

    /// <summary>
    /// The style value takes precedence, and the attribute is used only when the style gives an
    /// empty string.
    /// </summary>
    private string GetHeaderFooterType(IBookmarkTarget element)
    {
        string hfTypeId = mStyleState.GetStyle().GetString(StringTable2.Lookup(-2076236511));
        if (hfTypeId == string.Empty)
            hfTypeId = element.GetAttributes().GetString(StringTable2.Lookup(-2076236467), string.Empty);
        return hfTypeId;
    }

    /// <summary>
    /// Does nothing when the source clear state has no value. Otherwise it enables clearing on the
    /// destination, and copies the code only when it is 1037.
    /// </summary>
    private static void CopyClearType(FontProperties destination, FontProperties source)
    {
        if (!source.GetClearState().HasValue())
            return;

        destination.SetClearEnabled(BoolValueWrapper.True);
        if (source.GetClearTypeCode() == 1037)
            destination.SetClearTypeCode(source.GetClearTypeCode());
    }

    /// <summary>
    /// True for every element in the looked-up namespace, and for any tag listed in gTableTags.
    /// </summary>
    private static bool IsTableStructureTag(IBookmarkTarget element)
    {
        return element.GetNamespaceUri() == StringTable2.Lookup(-2076985880) ||
               System.Array.IndexOf(gTableTags, element.GetTagName()) >= 0;
    }

    /// <summary>
    /// Recognises four looked-up strings. Any other value returns false with HeaderEven as the out
    /// value.
    /// </summary>
    private static bool TryParseHeaderFooterType(string hfType, out ZenbeMex.HeaderFooterType hfTypeValue)
    {
        if (hfType == StringTable2.Lookup(-2076236440))
            hfTypeValue = ZenbeMex.HeaderFooterType.HeaderPrimary;
        else if (hfType == StringTable2.Lookup(-2076236397))
            hfTypeValue = ZenbeMex.HeaderFooterType.HeaderFirst;
        else if (hfType == StringTable2.Lookup(-2076236416))
            hfTypeValue = ZenbeMex.HeaderFooterType.FooterPrimary;
        else if (hfType == StringTable2.Lookup(-2076236373))
            hfTypeValue = ZenbeMex.HeaderFooterType.FooterFirst;
        else
        {
            hfTypeValue = ZenbeMex.HeaderFooterType.HeaderEven;
            return false;
        }

        return true;
    }

    private ListContext3 GetListContext()
    {
        return mTableContext.GetListContext();
    }

    /// <summary>
    /// Without a resolver every link is allowed.
    /// </summary>
    private bool IsAllowedLink(string href)
    {
        return mOptions.resolver == null || mOptions.resolver.IsAllowed(href);
    }

    private static bool IsNonBreakingDisplay(ColorRef2 display)
    {
        return display == ColorRef2.Inline
            || display == ColorRef2.TableCell
            || display == ColorRef2.TableColumn
            || display == ColorRef2.TableRowGroup
            || display == ColorRef2.TableRow
            || display == ColorRef2.InlineBlock;
    }

    private readonly EvalContext mConditionalContext;
    private readonly System.Collections.Generic.IDictionary<string, ElementNode5> mResources;
    private readonly ResourceLoader3 mResourceLoader;
    private readonly ZenbeMex.LoadFormat mLoadFormat;
    /// <summary>
    /// Cache for EndsWithSpace: the last run found before the cursor, from which the next scan in
    /// the same paragraph resumes.
    /// </summary>
    private ZenbeMex.Node mLastCheckedRun;
    private ZenbeMex.DocumentBuilder mBuilder;
    private string mBaseUri;
    /// <summary>
    /// Number of tables ImportTable is building at the moment. It is 0 outside tables and 1 for the
    /// outermost one.
    /// </summary>
    private int mTableDepth;
    private readonly TableContext3 mTableContext;
    private TextRunWriter3 mRunWriter;
    private bool mIsRtl;
    private FrameWriter mFrameWriter;
    private BorderFactory mBorderFactory;
    private ConversionOptions2 mConversionOptions;
    private BitStream mStyleState;
    private ListStyleCatalog mListCatalog;
    private System.Collections.Generic.IList<FieldInstruction2> mRules;
    private readonly ScopeTracker mScopeTracker;
    /// <summary>
    /// Set between the start and end of comment links and note back-references. ProcessText drops
    /// text while it is set.
    /// </summary>
    private bool mSkipText;
    /// <summary>
    /// Set between the start and end of a note reference link inside a note body. ProcessText
    /// redirects text while it is set.
    /// </summary>
    private bool mInNoteReference;
    /// <summary>
    /// The note whose body is being filled, set by ProcessNoteBody. ProcessNoteAnchor recognises
    /// reference links only while it is non-null.
    /// </summary>
    private ZenbeMex.Notes.Footnote mCurrentFootnote;
    /// <summary>
    /// Comments keyed by the number parsed from their source id. StartComment adds them, and
    /// EndComment and ProcessCommentBody look them up.
    /// </summary>
    private readonly IndexedList<ZenbeMex.Comment> mComments;
    /// <summary>
    /// Range ends keyed by source id, so a repeated end for the same comment can be found and
    /// moved.
    /// </summary>
    private readonly IndexedList<ZenbeMex.CommentRangeEnd> mCommentRangeEnds;
    /// <summary>
    /// Ids already ended by ProcessCommentEnd, which ProcessCommentAnchor must not end again.
    /// </summary>
    private readonly System.Collections.Generic.List<int> mClosedCommentIds;
    private readonly IndexedList<ZenbeMex.Notes.Footnote> mFootnotes;
    private readonly IndexedList<ZenbeMex.Notes.Footnote> mEndnotes;
    private bool mIsWholeDocument;
    private bool mKeepBuilderFormatting;
    private ParagraphFormatData2 mDefaultParagraphFormat;
    private double mDefaultLeftIndent;
    private FontProperties mDefaultFont;
    private BookmarkSession mBookmarkSession;
    private bool mScriptWarningIssued;
    /// <summary>
    /// A new-page section break deferred by ApplyBreakBefore. InsertPendingPageBreak inserts it at
    /// the next element start or text.
    /// </summary>
    private bool mPendingPageBreak;
    private ElementProcessor mElementProcessor;
    /// <summary>
    /// Open only between the start and end of one tag. Block contexts and new inserters complete
    /// and clear it.
    /// </summary>
    private BookmarkInserter2 mBookmarkInserter;
    private FontRunSplitter mFontRunSplitter;
    private readonly ExportOptions3 mOptions;
    private IFieldWriter mFieldWriter;
    /// <summary>
    /// Options collected between a select's start and end, consumed and cleared by ProcessSelect.
    /// </summary>
    private readonly System.Collections.Generic.List<DeferredResource> mOptionItems = new System.Collections.Generic.List<DeferredResource>();
    private ParagraphWriter mParagraphWriter;
    private readonly System.Collections.Generic.Stack<ZenbeMex.Fields.FieldChar> mFieldChars;
    private readonly TableFinalizer mTableFinalizer;
    private readonly BookmarkManager mBookmarks;
    private readonly ProtectionStateTracker mProtectionTracker;

    /// <summary>
    /// Tag names that reset whitespace tracking in ProcessElement, as listed here and through
    /// IsTableStructureTag.
    /// </summary>
    private static readonly string[] gTableTags =
    {
        StringTable2.Lookup(-2076802111),
        StringTable2.Lookup(-2076940112),
        StringTable2.Lookup(-2076940194),
        StringTable2.Lookup(-2076875196),
        StringTable2.Lookup(-2076244482),
        StringTable2.Lookup(-2076936445),
        StringTable2.Lookup(-2076721029),
        StringTable2.Lookup(-2076432711),
        StringTable2.Lookup(-2076940135),
        StringTable2.Lookup(-2076940140),
        StringTable2.Lookup(-2076432664),
        StringTable2.Lookup(-2076887082),
        StringTable2.Lookup(-2076244821),
        StringTable2.Lookup(-2076873820),
        StringTable2.Lookup(-2076442001),
        StringTable2.Lookup(-2076873777),
        StringTable2.Lookup(-2076873776),
    };
}
