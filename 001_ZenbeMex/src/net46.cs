internal abstract partial class DocumentLoader5 : DocumentBuilder3, IShapeResolver {

    /// <summary>
    /// Index of comment markers, reached only through GetCommentIndex; the RegisterCommentRange,
    /// MoveParagraphOutOfComment, GetCommentRange and PrepareCommentIndex methods all forward to
    /// it.
    /// </summary>
    private readonly CommentMarkerIndex commentIndex;

    /// <summary>
    /// Created lazily by GetListContext on its first call from dawv().cets(), then reused for the
    /// rest of the load.
    /// </summary>
    private ListContext listContext;

    private readonly AssemblyModel model;

    private readonly DocumentSource3 mainPart;

    private readonly ContentHandler contentHandler;

    private readonly ImageImporter imageImporter;

    /// <summary>
    /// Reader that CurrentContext, ResolvePartName, IsPartEmpty and ProcessShapeContent all read
    /// from. It starts over the main part, is swapped by the Push methods and restored by
    /// PopContext, so part names resolve against whichever part is being read at the time.
    /// </summary>
    private DocxLoader currentContext;

    private FootnoteResolver footnoteResolver;

    /// <summary>
    /// Only read and written through IsPaused and SetPaused; no method in this class acts on the
    /// value.
    /// </summary>
    private bool paused;

    /// <summary>
    /// Saves the outer readers while a nested part or element is read: each Push method stores
    /// currentContext here before replacing it, and PopContext restores the most recent one.
    /// </summary>
    private readonly System.Collections.Generic.Stack<DocxLoader> contextStack = new System.Collections.Generic.Stack<DocxLoader>();

    /// <summary>
    /// Comments keyed by their Id; RegisterComment keeps the first comment seen for an id.
    /// </summary>
    private readonly NodeList2<ZenbeMex.Comment> comments = new NodeList2<ZenbeMex.Comment>();

    /// <summary>
    /// Filled through QueuePendingImport or the list returned by GetPendingImports, drained by
    /// ApplyPendingImports and cleared when it ends.
    /// </summary>
    private readonly System.Collections.Generic.List<PendingImport> pendingImports = new System.Collections.Generic.List<PendingImport>();

    private readonly System.Collections.Generic.List<int> indexes = new System.Collections.Generic.List<int>();
    private readonly System.Collections.Generic.Dictionary<string, byte[]> partBytes = new System.Collections.Generic.Dictionary<string, byte[]>();

    protected DocumentLoader5(AssemblyModel assemblyModel, DocumentSource3 source, ZenbeMex.DocumentBase document, ZenbeMex.Loading.LoadOptions loadOptions, LoadContext loadContext, ContentHandler handler, IOptionsSource optionsSource, ImageImporter importer, ILoadObserver observer) : base(document, loadOptions, ZenbeMex.WarningSource.Docx, loadContext, optionsSource, observer)
    {
        model = assemblyModel;
        mainPart = source;
        contentHandler = handler;
        imageImporter = importer;
        // The first reader wraps the main part and reports through the warning callback from the
        // load options; PushSubContext later uses the same callback, while PushPartContext takes
        // it from the reader it replaces.
        currentContext = new DocxLoader(mainPart, loadOptions.WarningCallback, ZenbeMex.WarningSource.Docx, loadContext);
        commentIndex = new CommentMarkerIndex();
    }

    /// <summary>
    /// Runs the load as a fixed chain of passes over this loader; later passes depend on what
    /// earlier ones built, so the order of the calls below must be kept.
    /// </summary>
    internal void ProcessDocument()
    {
        FontTableReader.ReadFontTable(this);
        ListInitializer.cqgg(this);
        ImageInitializer.aawj(this);
        contentHandler.aivj(this);
        imageImporter.adpz(this);
        ContentWalker.WalkNodes(this);
        FieldInitializer.afdu(this);
        ShapeInitializer.buhg(this);
        ListImporter.ImportLists(this);
        CommentImporter.ImportComments(this);
        // The resolver is built only here, after comments are imported; GetFootnote dereferences
        // it, so footnote lookups can only happen once this line has run.
        footnoteResolver = new FootnoteResolver(this);
        PrepareStructure();
        // Each style is passed to LayoutUpdater after PrepareStructure, so the subclass structure
        // step has finished before styles are updated.
        foreach (ZenbeMex.Style style in abfp().Styles)
        {
            LayoutUpdater.dviz(style);
        }

        PrepareCommentIndex();
        this.davz();
        this.dawa();
        dawb();
        dawc();
        dawe();
        // Pending imports are applied before list fixes and table finalization, so those later
        // passes also see the content moved in from imported documents.
        this.ApplyPendingImports();
        // The calls from here to fgkp on the same Lists collection bracket FixListStyles, dawr,
        // FinalizeTables and dawd.
        abfp().Lists.fgkr();
        this.FixListStyles();
        dawr();
        FinalizeTables();
        dawd();
        abfp().Lists.fgkp();
        daws();
    }

    internal void RegisterCommentRange(int id, int value)
    {
        GetCommentIndex().cizl(id, value);
    }

    internal void MoveParagraphOutOfComment(int id, ZenbeMex.Paragraph paragraph)
    {
        // Only paragraphs under a Comment node take part in the index: their id is remapped
        // through cizm first, and the paragraph is then registered under the remapped id. Other
        // paragraphs receive the id unchanged and are not registered.
        bool insideComment = paragraph.GetAncestor(ZenbeMex.NodeType.Comment) != null;
        if (insideComment)
        {
            id = GetCommentIndex().cizm(id);
        }

        paragraph.fhlw(id);
        if (insideComment)
        {
            GetCommentIndex().cizl(id, paragraph);
        }
    }

    internal void RegisterCommentRangeFlagged(int id, int value, bool flag)
    {
        GetCommentIndex().cizl(id, value, flag);
    }

    internal fpi GetCommentRange(int id)
    {
        return GetCommentIndex().cizl(id);
    }

    /// <summary>
    /// Lazy accessor; every caller after the first gets the same instance.
    /// </summary>
    internal ListContext GetListContext()
    {
        if (listContext == null)
        {
            listContext = new ListContext(dawv().cets());
        }

        return listContext;
    }

    private void FixListStyles()
    {
        foreach (ZenbeMex.Lists.List list in abfp().Lists)
        {
            this.FixListStyleLink(list);
        }
    }

    /// <summary>
    /// Follows the chain list, then its list style, then the list that style points to, until it
    /// reaches a list with no Style or one whose style points back to itself. For example, list A
    /// whose style names list B, where B has no style, returns B. It returns null when the input is
    /// null or a style names a list id that is not in the document.
    /// </summary>
    private ZenbeMex.Lists.List ResolveListStyleBase(ZenbeMex.Lists.List list)
    {
        if (list == null)
        {
            return null;
        }

        if (list.Style == null)
        {
            return list;
        }

        ZenbeMex.Lists.List styleList = abfp().Lists.GetListByListId(list.Style.fiuu().cghs());
        if (styleList == null)
        {
            return null;
        }

        // A style that refers back to the same list id ends the recursion with that list.
        if (styleList.ListId == list.ListId)
        {
            return list;
        }

        return this.ResolveListStyleBase(styleList);
    }

    /// <summary>
    /// Only list-type styles found by the list's fgjt().euxh() key, and whose fiuj() is not 12, are
    /// adjusted.
    /// </summary>
    private void FixListStyleLink(ZenbeMex.Lists.List list)
    {
        ZenbeMex.Style style = abfp().Styles.fiwt(list.fgjt().euxh(), false);
        if (style != null && style.Type == ZenbeMex.StyleType.List && style.fiuj() != 12)
        {
            ZenbeMex.Lists.List listByListId = abfp().Lists.GetListByListId(style.fiuu().cghs());
            // When the list the style refers to cannot be resolved to a base list, the style is
            // relinked to this list's id so that the chain ends at an existing list.
            if (this.ResolveListStyleBase(listByListId) == null)
            {
                style.fiuu().cghl(list.ListId);
            }

            // A value of 12 on the referenced list's fgjt().euxh() is copied onto this list.
            if (listByListId != null && listByListId.fgjt().euxh() == 12)
            {
                list.fgjt().euxb(12);
            }
        }
    }

    /// <summary>
    /// Returns at once when nothing is queued; otherwise Styles.fixl runs once before the loop.
    /// Each import merges headers and footers, moves the content in at its placeholder and then
    /// removes the placeholder. For example, a placeholder that is the first child of a Body and an
    /// imported document with two sections trigger both header/footer passes, while a mid-body
    /// placeholder with a one-section document triggers neither.
    /// </summary>
    private void ApplyPendingImports()
    {
        if (pendingImports.Count <= 0)
        {
            return;
        }

        abfp().Styles.fixl();
        for (int i = 0; i < pendingImports.Count; i++)
        {
            PendingImport item = pendingImports[i];
            ZenbeMex.Document importedDocument = item.dsra();
            ZenbeMex.CompositeNode placeholder = item.dsqy();
            ZenbeMex.ImportFormatMode importFormatMode = item.dsrb();
            bool useTargetNode = item.dsrc();
            bool isFirstInBody = false;
            // Only a placeholder that sits directly in a Body can count as first in body; other
            // parents leave the flag false.
            ZenbeMex.Node parentNode = placeholder.ParentNode;
            if (parentNode != null && parentNode.NodeType == ZenbeMex.NodeType.Body)
            {
                isFirstInBody = ((ZenbeMex.Body)parentNode).FirstChild == placeholder;
            }

            if (isFirstInBody || importedDocument.Sections.Count > 1)
            {
                ImportHeadersFooters(importedDocument, placeholder, importFormatMode);
            }

            // The dsrc flag picks between cjiq with the item's dsqz node and the generic
            // MoveContent path.
            if (useTargetNode)
            {
                cjiq(importedDocument, placeholder, item.dsqz());
            }
            else
            {
                MoveContent(importedDocument, placeholder, importFormatMode);
            }

            if (isFirstInBody && importedDocument.Sections.Count > 1)
            {
                ImportLastHeadersFooters(importedDocument, placeholder, importFormatMode);
            }

            abfp().fdeu().abik(importedDocument.fdeu());
            // Removal comes after the moves because MoveContent, cjiq and both header/footer
            // passes use the placeholder and its section as their target.
            placeholder.Remove();
            // One DataLoss warning is raised for every queued import.
            this.davz(ZenbeMex.WarningType.DataLoss, ZenbeMex.WarningSource.Docx, StringTable.cgza(1247655176));
        }

        pendingImports.Clear();
    }

    private static void CopyParagraphFormat(ZenbeMex.Paragraph target, ZenbeMex.Paragraph source)
    {
        target.fhlu().eekw(source.fhlu(), ParagraphFormat3.cggz);
        if (target.fhlu().bedf(ParagraphFormat3.cggz))
        {
            target.fhlu().eekw(source.fhlu(), ParagraphFormat3.cgha);
        }
    }

    /// <summary>
    /// EnsureMinimum on the document and on its last body guarantees a first and a last child, so
    /// the range covers all body content from the first section through the last one.
    /// </summary>
    private static void MoveContent(ZenbeMex.Document document, ZenbeMex.CompositeNode target, ZenbeMex.ImportFormatMode mode)
    {
        document.EnsureMinimum();
        ZenbeMex.Body body = document.LastSection.Body;
        body.EnsureMinimum();
        NodeRange range = new NodeRange(document.FirstSection.Body.FirstChild, body.LastChild);
        NodeImporterAdapter importer = new NodeImporterAdapter(document, target.Document, mode);
        NodeMover.avxu(range, target, importer, null, ImportFlags.None);
    }

    /// <summary>
    /// Headers and footers of the imported first section are appended into the section that holds
    /// the target. When the imported document has more than one section and the target section has
    /// a following sibling, that sibling's headers and footers are imported the other way, into the
    /// imported document, and prepended to each imported section for which both fimz() and fhgc()
    /// are false.
    /// </summary>
    private static void ImportHeadersFooters(ZenbeMex.Document document, ZenbeMex.CompositeNode target, ZenbeMex.ImportFormatMode mode)
    {
        ZenbeMex.NodeImporter nodeImporter = new ZenbeMex.NodeImporter(document, target.Document, mode);
        ZenbeMex.Section section = (ZenbeMex.Section)target.GetAncestor(ZenbeMex.NodeType.Section);
        if (document.FirstSection.HeadersFooters.Count > 0)
        {
            MergeHeadersFooters(document.FirstSection.HeadersFooters, section, nodeImporter, true);
        }

        if (document.Sections.Count > 1 && section.NextSibling != null)
        {
            // The source and destination are swapped here because the content flows from the host
            // document into the imported one.
            ZenbeMex.NodeImporter reverseImporter = new ZenbeMex.NodeImporter(target.Document, document, mode);
            ZenbeMex.Section nextSection = (ZenbeMex.Section)section.NextSibling;
            foreach (ZenbeMex.Section current in document.Sections)
            {
                if (!current.fimz() && !current.fhgc())
                {
                    MergeHeadersFooters(nextSection.HeadersFooters, current, reverseImporter, false);
                }
            }
        }
    }

    /// <summary>
    /// Used only for a placeholder that is first in its body and a multi-section import; the
    /// imported last section's headers and footers are appended into the target section.
    /// </summary>
    private static void ImportLastHeadersFooters(ZenbeMex.Document document, ZenbeMex.CompositeNode target, ZenbeMex.ImportFormatMode mode)
    {
        ZenbeMex.Section section = (ZenbeMex.Section)target.GetAncestor(ZenbeMex.NodeType.Section);
        ZenbeMex.NodeImporter nodeImporter = new ZenbeMex.NodeImporter(document, target.Document, mode);
        MergeHeadersFooters(document.LastSection.HeadersFooters, section, nodeImporter, true);
    }

    /// <summary>
    /// Matches headers and footers by HeaderFooterType. A type missing from the target is added as
    /// the imported copy. An existing one is extended: in append mode an empty paragraph is added
    /// and then fhia is applied to the item and the existing node; in prepend mode the content goes
    /// in front.
    /// </summary>
    private static void MergeHeadersFooters(ZenbeMex.HeaderFooterCollection source, ZenbeMex.Section target, ZenbeMex.NodeImporter importer, bool append)
    {
        foreach (ZenbeMex.HeaderFooter item in source)
        {
            ZenbeMex.HeaderFooter importedHeaderFooter = (ZenbeMex.HeaderFooter)importer.ImportNode(item, true);
            ZenbeMex.HeaderFooter existingHeaderFooter = target.HeadersFooters[item.HeaderFooterType];
            if (existingHeaderFooter != null)
            {
                if (append)
                {
                    existingHeaderFooter.AppendParagraph(string.Empty);
                    importer.fhia(item, existingHeaderFooter);
                }
                else
                {
                    // Prepend mode inserts an empty separator paragraph first, then moves children
                    // from last to first. For example, imported [P1,P2] and existing [E] become
                    // [N,E], then [P2,N,E], then [P1,P2,N,E], which keeps the imported order.
                    existingHeaderFooter.PrependChild(new ZenbeMex.Paragraph(existingHeaderFooter.Document));
                    while (importedHeaderFooter.HasChildNodes)
                    {
                        existingHeaderFooter.PrependChild(importedHeaderFooter.LastChild);
                    }
                }
            }
            else
            {
                target.HeadersFooters.Add(importedHeaderFooter);
            }
        }
    }

    /// <summary>
    /// Calls the parameterless cizl and then cizm on the index, in that order.
    /// </summary>
    private void PrepareCommentIndex()
    {
        GetCommentIndex().cizl();
        GetCommentIndex().cizm();
    }

    /// <summary>
    /// Opens a section and body if needed, then reads until the element that was current on entry
    /// closes. Each step reports progress, sends one particular element to dawa(true) and every
    /// other element to the state tracker. When damo() is not empty afterwards, a closing paragraph
    /// is added.
    /// </summary>
    protected void ProcessFieldSequence(ZenbeMex.DocumentBase document)
    {
        LoadingNotifier notifier = new LoadingNotifier(document, dawu());
        this.EnsureSection(document);
        // The element name captured here marks where the loop must stop.
        string endElement = CurrentContext().aavj();
        while (CurrentContext().aaux(endElement))
        {
            notifier.NotifyLoading(CurrentContext().aavv());
            if (CurrentContext().aavj() == StringTable.cgza(1247568888))
            {
                this.dawa(true);
            }
            else
            {
                ServiceLocator.GetStateTracker().cmyr(this);
            }
        }

        if (CurrentContext().damo().Length > 0)
        {
            this.AddParagraph(abfp());
        }
    }

    /// <summary>
    /// Opens a Section and then a Body whenever the current node is not a Body, so that content
    /// read afterwards lands inside a body.
    /// </summary>
    protected void EnsureSection(ZenbeMex.DocumentBase document)
    {
        if (dawm().NodeType != ZenbeMex.NodeType.Body)
        {
            this.davz(new ZenbeMex.Section(document));
            this.davz(new ZenbeMex.Body(document));
        }
    }

    /// <summary>
    /// The counterpart of EnsureSection: it closes the Body, gives the section dauj when
    /// dauj.bedi() is positive and daxa() otherwise, then closes the Section.
    /// </summary>
    protected void EnsureSectionBreak()
    {
        if (dawm().NodeType == ZenbeMex.NodeType.Body)
        {
            this.davz(ZenbeMex.NodeType.Body);
            ((ZenbeMex.Section)dawm()).fimu(dauj.bedi() > 0 ? dauj : daxa());
            this.davz(ZenbeMex.NodeType.Section);
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override TokenReader3 CurrentContext()
    {
        return currentContext;
    }

    /// <summary>
    /// Resolves the name against the current reader and returns null when StringHelper.dwlf rejects
    /// the result, before the model is asked for the part.
    /// </summary>
    private DocumentSource3 FindPart(string name)
    {
        string partName = ResolvePartName(name);
        if (!StringHelper.dwlf(partName))
        {
            return null;
        }

        return model.duvu(partName);
    }

    /// <summary>
    /// Returns null for an unknown part. The stream is rewound first because it may have been read
    /// before; a stream that BinaryContainer.bicr recognizes is unpacked through the container, and
    /// any other stream is wrapped as it is.
    /// </summary>
    public override ITextFormatter LoadDocument(string name)
    {
        DocumentSource3 part = this.FindPart(name);
        if (part == null)
        {
            return null;
        }

        part.dlms().Position = 0L;
        if (BinaryContainer.bicr(part.dlms()))
        {
            BinaryContainer container = new BinaryContainer(part.dlms());
            return new EmbeddedObjectSource(container.bicv());
        }

        return new EmbeddedObject(part.dlms(), part.dlmr(), part.dlmq());
    }

    /// <summary>
    /// Opens a paragraph node, applies an empty property bag through ElementVisitor4 and closes the
    /// node again.
    /// </summary>
    internal void AddParagraph(ZenbeMex.DocumentBase document)
    {
        ZenbeMex.Paragraph node = new ZenbeMex.Paragraph(document);
        this.davz(node);
        ElementVisitor4.ehvl(this, new PropertyBag4());
        this.davz(ZenbeMex.NodeType.Paragraph);
    }

    /// <summary>
    /// contentType starts empty and is only filled on the branches that find image data; every byte
    /// array returned passes through davz.
    /// </summary>
    internal byte[] ExtractImage(DocumentSource3 source, out string contentType)
    {
        contentType = string.Empty;
        if (HasImageData(source))
        {
            // Taken only when the ConvertMetafilesToPng option is set and ByteTransform.abom
            // accepts the part name's awab lookup.
            if (dawu().ConvertMetafilesToPng && ByteTransform.abom(StyleRegistry.awab(source.dlmp())))
            {
                ImageData3 imageData = ByteTransform.abpr(HeaderCodec.DecodeStream(source.dlms()));
                System.Drawing.SizeF size = new System.Drawing.SizeF((float)imageData.evvg(), (float)imageData.evvh());
                contentType = StringTable.cgza(1247037158);
                // The first decode consumed the stream to obtain the dimensions, so it is rewound
                // and decoded again to produce the resized bytes.
                source.dlms().Position = 0L;
                using (System.IO.Stream stream = HeaderCodec.DecodeStream(source.dlms()))
                {
                    return this.davz(ImageResizer.ResizeImageStream(stream, size, false, null));
                }
            }

            contentType = source.dlmr();
            source.dlms().Position = 0L;
            // Parts with this one content type are unwrapped through
            // ValueFormatter.UnwrapCompoundFile instead of being returned as read.
            if (contentType == StringTable.cgza(1247110232))
            {
                return this.davz(ValueFormatter.UnwrapCompoundFile(StreamHelper2.ReadAllBytes(source.dlms())));
            }

            if (ByteTransform.aboy(source.dlms()))
            {
                // aboy advanced the stream, so it is rewound before the image data is read and
                // rewound again before the transform reads it.
                source.dlms().Position = 0L;
                ImageData3 imageData2 = ByteTransform.abpr(source.dlms());
                source.dlms().Position = 0L;
                return this.davz(ByteTransform.abom(source.dlms(), imageData2));
            }

            return this.davz(StreamHelper2.ReadAllBytes(source.dlms()));
        }

        // Parts rejected by HasImageData yield the output of ByteTransform.abon(), and contentType
        // stays empty.
        return this.davz(ByteTransform.abon());
    }

    internal byte[] GetPartBytes(string name)
    {
        DocumentSource3 part = this.FindPart(name);
        if (part != null)
        {
            return StreamHelper2.ReadAllBytes(part.dlms());
        }

        return null;
    }

    /// <summary>
    /// Resolution depends on the reader that is current, so the same name can map to different
    /// parts while a nested context is pushed.
    /// </summary>
    public override string ResolvePartName(string name)
    {
        return currentContext.GetSource().dlmp(name);
    }

    /// <summary>
    /// A name with no custom XML part reference counts as empty.
    /// </summary>
    public override bool IsPartEmpty(string name)
    {
        CustomXmlPartRef partRef = currentContext.GetSource().dlmu().bijn(name);
        if (partRef != null)
        {
            return partRef.ctjj();
        }

        return true;
    }

    /// <summary>
    /// Uses the same lookup as IsPartEmpty but returns ctjj() directly, with no fallback for a
    /// missing reference.
    /// </summary>
    internal bool HasPartContent(string name)
    {
        return currentContext.GetSource().dlmu().bijn(name).ctjj();
    }

    public override void Finish()
    {
    }

    /// <summary>
    /// Walks child elements until one particular end element. One element kind is handed to the
    /// state tracker together with the shape inside a RenderScope attm/attn pair; all others are
    /// skipped with aauy. The result is always false.
    /// </summary>
    public override bool ProcessShapeContent(ZenbeMex.Drawing.ShapeBase shape)
    {
        while (currentContext.aaux(StringTable.cgza(1247570022)))
        {
            if (currentContext.aavj() == StringTable.cgza(1247595899))
            {
                RenderScope.attm();
                ServiceLocator.GetStateTracker().cmyq(this, shape);
                RenderScope.attn();
            }
            else
            {
                currentContext.aauy();
            }
        }

        return false;
    }

    /// <summary>
    /// Depends on footnoteResolver, which ProcessDocument creates.
    /// </summary>
    internal override ZenbeMex.Notes.Footnote GetFootnote(ZenbeMex.Notes.FootnoteType type, int id)
    {
        return footnoteResolver.csur(type, id);
    }

    /// <summary>
    /// The first comment registered for an id wins, and later comments with the same id are
    /// ignored.
    /// </summary>
    internal override void RegisterComment(ZenbeMex.Comment comment)
    {
        if (!comments.abdu(comment.Id))
        {
            comments.abdr(comment.Id, comment);
        }
    }

    internal override ZenbeMex.Comment GetComment(int id)
    {
        return comments[id];
    }

    /// <summary>
    /// Both of these overrides throw on every call.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal override bool IsTrackingRevisions()
    {
        throw new System.InvalidOperationException(StringTable.cgza(1247655135));
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override bool IsTrackingFormatting()
    {
        throw new System.InvalidOperationException(StringTable.cgza(1247655135));
    }

    /// <summary>
    /// The name is resolved against the current reader before loading. An unknown part returns null
    /// and leaves the stack untouched; otherwise the current reader is saved and the new one
    /// inherits its warning callback.
    /// </summary>
    internal DocxLoader PushPartContext(string name)
    {
        DocumentSource3 part = this.LoadPart(ResolvePartName(name));
        if (part == null)
        {
            return null;
        }

        contextStack.Push(currentContext);
        currentContext = new DocxLoader(part, currentContext.damu(), ZenbeMex.WarningSource.Docx, dawv());
        return currentContext;
    }

    /// <summary>
    /// Resolves against the main part whatever reader is current at the time.
    /// </summary>
    internal virtual DocxLoader OpenPartContext(string name)
    {
        return this.PushSubContext(mainPart, name);
    }

    internal DocxLoader PushSubContext(DocumentSource3 source, string name)
    {
        DocumentSource3 part = this.ResolvePart(source, name);
        if (part == null)
        {
            return null;
        }

        return this.PushContext(new DocxLoader(part, dawu().WarningCallback, ZenbeMex.WarningSource.Docx, dawv()));
    }

    /// <summary>
    /// Each push must be matched by a pop. A pop on an empty stack sets currentContext to null, and
    /// later calls such as ResolvePartName read through it.
    /// </summary>
    internal virtual DocxLoader PopContext()
    {
        currentContext = ((contextStack.Count > 0) ? contextStack.Pop() : null);
        return currentContext;
    }

    internal DocxLoader PushContext(DocxLoader context)
    {
        contextStack.Push(currentContext);
        currentContext = context;
        return currentContext;
    }

    /// <summary>
    /// The new reader works on the current reader's source, positioned by an element name and
    /// attributes rather than by a new part.
    /// </summary>
    internal DocxLoader PushNamedContext(string name, System.Collections.Generic.IDictionary<string, string> attributes)
    {
        DocxLoader loader = new DocxLoader(currentContext.GetSource(), dawv(), name, attributes);
        return this.PushContext(loader);
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override bool AllowsNesting()
    {
        return true;
    }

    internal DocumentSource3 ResolvePart(DocumentSource3 source, string name)
    {
        return model.duvu(source, name);
    }

    internal DocumentSource3 ResolvePartByName(string name)
    {
        return model.duvv(name);
    }

    internal DocumentSource3 LoadPart(string name)
    {
        return model.duvu(name);
    }

    /// <summary>
    /// The properties argument is not used; the shape is read through this loader.
    /// </summary>
    ZenbeMex.Drawing.ShapeBase IShapeResolver.ResolveShape(PropertyBag4 properties)
    {
        ShapeReader reader = new ShapeReader();
        return reader.ReadShape(this);
    }

    internal void QueuePendingImport(PendingImport pendingImport)
    {
        pendingImports.Add(pendingImport);
    }

    protected AssemblyModel GetResourceStore()
    {
        return model;
    }

    internal DocumentSource3 GetMainPart()
    {
        return mainPart;
    }

    internal System.Collections.Generic.List<int> GetIndexes()
    {
        return indexes;
    }

    internal bool IsPaused()
    {
        return paused;
    }

    internal void SetPaused(bool value)
    {
        paused = value;
    }

    internal System.Collections.Generic.List<PendingImport> GetPendingImports()
    {
        return pendingImports;
    }

    internal bool IsValidPart(string name)
    {
        return HasImageData(this.FindPart(name));
    }

    /// <summary>
    /// A null source, one particular content type and one particular part name are rejected.
    /// Another content type is accepted even with an empty stream; everything else needs a
    /// non-empty stream.
    /// </summary>
    private static bool HasImageData(DocumentSource3 source)
    {
        if (source == null)
        {
            return false;
        }

        if (source.dlmr() == StringTable.cgza(1247037267) || source.dlmp() == StringTable.cgza(1247034026))
        {
            return false;
        }

        if (source.dlmr() == StringTable.cgza(1247590970))
        {
            return true;
        }

        return source.dlms().Length != 0;
    }

    /// <summary>
    /// Calls fjco on every table collected in dauh; ProcessDocument runs this after list styles are
    /// fixed.
    /// </summary>
    private void FinalizeTables()
    {
        foreach (ZenbeMex.Tables.Table table in dauh)
        {
            table.fjco();
        }
    }

    private CommentMarkerIndex GetCommentIndex()
    {
        return commentIndex;
    }

    /// <summary>
    /// ProcessDocument calls this after the footnote resolver exists and before styles are updated.
    /// </summary>
    protected abstract void PrepareStructure();
}
/// <summary>
/// Four FormulaValue components that are compared and copied one by one.
/// </summary>
internal sealed class QuadValue2
{
    internal QuadValue2()
    {
    }

    /// <summary>
    /// Used only to build Default from four integers.
    /// </summary>
    private QuadValue2(int first, int second, int third, int fourth)
    {
        FirstValue = new FormulaValue(first);
        SecondValue = new FormulaValue(second);
        ThirdValue = new FormulaValue(third);
        FourthValue = new FormulaValue(fourth);
    }

    /// <summary>
    /// A null argument returns false and the same reference returns true; otherwise all four
    /// components must match through atwy, and the check stops at the first mismatch.
    /// </summary>
    public bool IsSameAs(QuadValue2 other)
    {
        if (other == null)
        {
            return false;
        }

        if (this == other)
        {
            return true;
        }

        if (FirstValue.atwy(other.FirstValue) && SecondValue.atwy(other.SecondValue) && ThirdValue.atwy(other.ThirdValue))
        {
            return FourthValue.atwy(other.FourthValue);
        }

        return false;
    }

    /// <summary>
    /// Builds a new instance from each component's parameterless atwy() result.
    /// </summary>
    internal QuadValue2 Clone()
    {
        return new QuadValue2
        {
            FirstValue = FirstValue.atwy(),
            SecondValue = SecondValue.atwy(),
            ThirdValue = ThirdValue.atwy(),
            FourthValue = FourthValue.atwy()
        };
    }

    internal FormulaValue FirstValue = new FormulaValue();

    internal FormulaValue SecondValue = new FormulaValue();

    internal FormulaValue ThirdValue = new FormulaValue();

    internal FormulaValue FourthValue = new FormulaValue();

    internal static readonly QuadValue2 Default = new QuadValue2(3163, 3163, 18437, 18437);
}
/// <summary>
/// Every factory method throws ErrorCodeException(80) unless a subclass overrides it, so a subclass
/// enables only the exchanges it supplies.
/// </summary>
internal abstract class TlsKeyExchangeFactory : TlsContextBase
{
    /// <summary>
    /// Passed together with eehn() to BigEndianWriter.eoqw in GetCipherSuites.
    /// </summary>
    private static readonly int[] SupportedCipherSuites = new int[]
    {
        4866, 4865, 4867, 49200, 49199, 52392, 49192, 49191, 49172, 49171,
        159, 158, 52394, 107, 103, 57, 51, 157, 156, 61,
        60, 53, 47
    };

    public TlsKeyExchangeFactory(BodyProvider provider)
        : base(provider)
    {
    }

    protected virtual KeyExchange CreateRsaKeyExchange()
    {
        throw new ErrorCodeException(80);
    }

    protected virtual KeyExchange CreateDheKeyExchange()
    {
        throw new ErrorCodeException(80);
    }

    protected virtual SignatureExchange CreateCertificateExchange()
    {
        throw new ErrorCodeException(80);
    }

    protected virtual KeyExchange CreatePskKeyExchange()
    {
        throw new ErrorCodeException(80);
    }

    protected override int[] GetCipherSuites()
    {
        return BigEndianWriter.eoqw(eehn(), SupportedCipherSuites);
    }

    /// <summary>
    /// Picks a factory from the value SecurityContext reports. Both 5 and 19 lead to the PSK
    /// method, and any unlisted value throws the same error as a method that has not been
    /// overridden.
    /// </summary>
    public override CipherSuiteResult CreateKeyExchange()
    {
        switch (SecurityContext.cbvt().ceyp())
        {
            case 3:
                return CreateRsaKeyExchange();
            case 17:
                return CreateDheKeyExchange();
            case 1:
                return CreateCertificateExchange();
            case 5:
            case 19:
                return CreatePskKeyExchange();
            default:
                throw new ErrorCodeException(80);
        }
    }
}
internal sealed partial class LayoutPlacer : IDiffer
{
    /// <summary>
    /// Slack used in every comparison below; the constructor also raises both minimums to at least
    /// this value.
    /// </summary>
    private readonly float tolerance;

    private readonly System.Drawing.RectangleF bounds;

    private readonly float minHeight;

    private readonly float minWidth;

    private readonly OverlapPruner pruner;

    /// <summary>
    /// For example, minimumHeight 0.5 with toleranceValue 2 gives minHeight 2.
    /// </summary>
    public LayoutPlacer(System.Drawing.RectangleF area, float minimumHeight, float minimumWidth, float toleranceValue)
    {
        pruner = new OverlapPruner();
        tolerance = toleranceValue;
        bounds = area;
        minHeight = minimumHeight;
        minWidth = minimumWidth;
        if (minHeight < tolerance)
        {
            minHeight = tolerance;
        }

        if (minWidth < tolerance)
        {
            minWidth = tolerance;
        }
    }

    /// <summary>
    /// Builds rectangles from edges. Each horizontal edge inside the bounds acts as a top; adjacent
    /// pairs of chosen vertical edges act as left and right, and a later horizontal edge closes the
    /// bottom. Each rectangle keeps its four edges, and the list is pruned of covered and
    /// overlapping rectangles before it is returned.
    /// </summary>
    public System.Collections.Generic.IEnumerable<FieldRun> Diff(System.Collections.Generic.ICollection<EntryNodeValue> horizontal, System.Collections.Generic.ICollection<EntryNodeValue> vertical)
    {
        System.Collections.Generic.List<FieldRun> list = new System.Collections.Generic.List<FieldRun>();
        EdgeList horizontalEdges = new EdgeList(horizontal);
        EdgeList verticalEdges = new EdgeList(vertical);
        for (int i = 0; i < horizontalEdges.Count && horizontalEdges[i].emhb() < bounds.Bottom; i++)
        {
            // Edges more than one tolerance above the area are skipped, but the loop continues to
            // later ones.
            if (horizontalEdges[i].emhb() < bounds.Top - tolerance)
            {
                continue;
            }

            EntryNodeValue top = horizontalEdges[i];
            // The top edge's span is widened by 2×tolerance on each side, and positions are taken
            // from the rounded top coordinate. For example, tolerance 1 with the top at 100.4
            // spanning 10 to 50 gives 8, 52, bounds.Top − 0.9, 100.9 and 100 + minHeight, with the
            // far limit a quarter of the area's height below the bottom.
            EdgeList candidates = verticalEdges.befp(top.emhc() - 2f * tolerance, top.emhd() + 2f * tolerance, bounds.Top - 0.900000036f * tolerance, (float)global::System.Math.Round(top.emhb()) + 0.900000036f * tolerance, (float)global::System.Math.Round(top.emhb()) + minHeight, bounds.Bottom + bounds.Height / 4f, 0f);
            ExtendCandidates(candidates, verticalEdges, top);
            for (int j = 0; j < candidates.Count - 1; j++)
            {
                EntryNodeValue left = candidates[j];
                EntryNodeValue right = candidates[j + 1];
                // Pairs closer together than minWidth are skipped, so narrow slivers never become
                // rectangles.
                if (!(right.emhb() - left.emhb() < minWidth))
                {
                    EntryNodeValue bottom = FindClosingEdge(left, top, right, horizontalEdges, i);
                    if (bottom != null)
                    {
                        FieldRun run = new FieldRun(System.Drawing.RectangleF.FromLTRB(left.emhb(), top.emhb(), right.emhb(), bottom.emhb()));
                        run.cdqf(new EntryNodeValue[4] { top, left, right, bottom });
                        list.Add(run);
                    }
                }
            }
        }

        // Mostly covered rectangles are removed before overlaps are resolved.
        pruner.RemoveMostlyCovered(list);
        pruner.RemoveOverlaps(list);
        return list;
    }

    /// <summary>
    /// Scans the horizontal edges after the top and returns the first one that is at least
    /// minHeight lower, covers the middle 30% of the width and comes within 2×tolerance of one
    /// side. For example, left 0 and right 100 give limits of 35 and 65; with tolerance 1, an edge
    /// from 1 to 70 qualifies because 1 &lt; 2.
    /// </summary>
    private EntryNodeValue FindClosingEdge(EntryNodeValue left, EntryNodeValue top, EntryNodeValue right, EdgeList edges, int startIndex)
    {
        float num = left.emhb() + (right.emhb() - left.emhb()) * 0.35f;
        float num2 = right.emhb() - (right.emhb() - left.emhb()) * 0.35f;
        for (int i = startIndex + 1; i < edges.Count && edges[i].emhb() <= bounds.Bottom + tolerance * 2f; i++)
        {
            EntryNodeValue edge = edges[i];
            if (edge.emhb() - top.emhb() >= minHeight && edge.emhc() < num && edge.emhd() > num2 && (edge.emhc() < left.emhb() + 2f * tolerance || edge.emhd() > right.emhb() - 2f * tolerance))
            {
                return edge;
            }
        }

        return null;
    }

    /// <summary>
    /// Acts only when exactly one vertical candidate was found. A candidate at the top edge's start
    /// gets a partner appended from a forward search, and one at its end gets a partner inserted in
    /// front from a backward search, so the pair loop in Diff has something to pair.
    /// </summary>
    private void ExtendCandidates(EdgeList candidates, EdgeList verticalEdges, EntryNodeValue top)
    {
        PlacementContext context = new PlacementContext();
        context.Anchor = top;
        if (candidates.Count != 1)
        {
            return;
        }

        context.Neighbor = candidates[0];
        if (FloatComparer.IsWithin(candidates[0].emhb(), context.Anchor.emhc(), 2f * tolerance))
        {
            EntryNodeValue match = verticalEdges.Find(context.cjlc);
            if (match != null)
            {
                candidates.Add(match);
            }
        }
        else if (FloatComparer.IsWithin(candidates[0].emhb(), context.Anchor.emhd(), 2f * tolerance))
        {
            EntryNodeValue match2 = verticalEdges.FindLast(context.cjld);
            if (match2 != null)
            {
                candidates.Insert(0, match2);
            }
        }
    }

    private sealed partial class PlacementContext
    {
        /// <summary>
        /// Both fields are set in ExtendCandidates before the cjlc or cjld search reads the
        /// context.
        /// </summary>
        public EntryNodeValue Anchor;

        public EntryNodeValue Neighbor;
    }
}
internal sealed class ListBlockNode : AxisScale
{
    internal ListBlockNode(MarkdownDelimiterParser parser, int level)
        : base(parser, level)
    {
    }

    /// <summary>
    /// Only list items can match, and only while apsw() is false for this node; the rest of the
    /// decision is made by NodeFactory2.atxq.
    /// </summary>
    internal override bool MatchesNode(ElementNode node)
    {
        if (node != null && node.Kind() == NodeKind.ListItem && !apsw())
        {
            return NodeFactory2.atxq(this, node);
        }

        return false;
    }

    internal override BlockBase2 CreateBuilder()
    {
        return new NodeFactory2();
    }

    /// <summary>
    /// Returns the previous sibling only when it exists, its apsw() is false, it is a ClosedBlock
    /// and its aptb() + 1 equals this node's aptc(). For example, aptb 4 and aptc 5 qualify.
    /// </summary>
    internal ClosedBlock GetPrecedingListNode()
    {
        ElementNode previous = (ElementNode)apst();
        if (previous == null || previous.apsw())
        {
            return null;
        }

        if (previous.Kind() != NodeKind.ClosedBlock)
        {
            return null;
        }

        if (previous.aptb() + 1 != aptc())
        {
            return null;
        }

        return (ClosedBlock)previous;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override NodeKind Kind()
    {
        return NodeKind.ListBlock;
    }

    /// <summary>
    /// Blocks of this kind never accept children.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    protected override bool AllowsChildren()
    {
        return false;
    }
}
