/// <summary>
/// ReadOnlyList makes every IList&lt;T&gt; mutator throw NotSupportedException, so subclasses
/// implement only the read members. TrackedItemCollection records the step of a paragraph's first
/// visible FrameSet, and FormatEntry holds a fixed set of codes, flags and text. HtmlExporter2
/// turns a document into an e-book. It renders an HTML tree, rewrites parsed style values into
/// attributes and wrapper tags, and serializes the tree. It then cuts the text at a tag once a
/// chunk passes 8192 characters and resolves links across those chunks. Finally it writes header,
/// text, optional index and tag, image, font and three closing records; all lists are built first
/// because the record count is written before any record.
/// </summary>
internal abstract class ReadOnlyList<T> : System.Collections.Generic.IList<T>, System.Collections.Generic.ICollection<T>, System.Collections.Generic.IEnumerable<T>, System.Collections.IEnumerable {
    public abstract bool Contains(T item);
    public abstract void CopyTo(T[] array, int arrayIndex);
    public abstract int Count {
        get;
    }
    public abstract System.Collections.Generic.IEnumerator<T> GetEnumerator();
    public abstract int IndexOf(T item);
    /// <summary>
    /// Indexer reads go through this; the indexer's setter always throws.
    /// </summary>
    protected abstract T GetItem(int index);

    protected ReadOnlyList() {
    }

    public T this[int index] {
        get {
            return GetItem(index);
        }

        // Setting an element is rejected like every other mutator, matching IsReadOnly.
        set {
            throw new System.NotSupportedException();
        }
    }

    /// <summary>
    /// Non-generic enumeration forwards to the typed enumerator.
    /// </summary>
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
        return GetEnumerator();
    }

    public bool IsReadOnly {
        get {
            return true;
        }
    }

    public void Add(T item) {
        throw new System.NotSupportedException();
    }

    public void Clear() {
        throw new System.NotSupportedException();
    }

    public void Insert(int index, T item) {
        throw new System.NotSupportedException();
    }

    public bool Remove(T item) {
        throw new System.NotSupportedException();
    }

    public void RemoveAt(int index) {
        throw new System.NotSupportedException();
    }
}

internal sealed class TrackedItemCollection : Inline2 {
    private readonly InternalStep anchor;

    public TrackedItemCollection(Paragraph4 paragraph) : base(paragraph) {
        // Stays None when the paragraph has no visible FrameSet.
        anchor = InternalStep.None;

        // Stops at the first visible FrameSet in child order, so later visible frames never affect
        // the anchor.
        foreach (FrameSet frame in System.Linq.Enumerable.OfType<FrameSet>(paragraph.GetChildren())) {
            if (frame.IsVisible()) {
                anchor = frame.GetFrameInfo().GetPosition().GetStep();
                break;
            }
        }
    }

    public InternalStep GetAnchor() {
        return anchor;
    }

    public override LayoutKind GetLayoutKind() {
        return LayoutKind.Tracked;
    }

    /// <summary>
    /// Resets every FrameSet child before building the copy, then appends only the start and end
    /// runs to it.
    /// </summary>
    public TextSize CreateDocumentCopy() {
        for (int i = 0; i < GetParagraph().GetChildren().Count; i++) {
            FrameSet frame = GetParagraph().GetChildren()[i] as FrameSet;

            if (frame != null) {
                frame.Reset();
            }
        }

        TextSize copy = new TextSize(GetParagraph());

        copy.Append(GetStartRun());
        copy.Append(GetEndRun());

        return copy;
    }

    /// <summary>
    /// Builds a new list on each call, so the result reflects visibility at the moment of the call.
    /// </summary>
    public System.Collections.Generic.IEnumerable<FrameSet> GetVisibleItems() {
        System.Collections.Generic.List<FrameSet> result = new System.Collections.Generic.List<FrameSet>();

        foreach (FrameSet frame in System.Linq.Enumerable.OfType<FrameSet>(GetParagraph().GetChildren())) {
            if (frame.IsVisible()) {
                result.Add(frame);
            }
        }

        return result;
    }
}

internal sealed class FormatEntry {
    private EntryOwner owner;

    private short firstCode;

    private short secondCode;

    private TiffFieldType layout;

    private short kind;

    private bool flagA;

    private bool flagB;

    private string text;

    public FormatEntry(EntryOwner entryOwner, short first, short second, TiffFieldType entryLayout, short entryKind, bool firstFlag, bool secondFlag, string entryText) {
        owner = entryOwner;
        firstCode = first;
        secondCode = second;
        layout = entryLayout;
        kind = entryKind;
        flagA = firstFlag;
        flagB = secondFlag;
        text = entryText;
    }

    public override string ToString() {
        // The text is used only when kind is 65 and the text is non-empty; every other case falls
        // back to the owner's string.
        if (kind != 65 || text.Length == 0) {
            return owner.ToString();
        }

        return text;
    }

    public EntryOwner GetOwner() {
        return owner;
    }

    public short GetFirstCode() {
        return firstCode;
    }

    public short GetSecondCode() {
        return secondCode;
    }

    public TiffFieldType GetLayout() {
        return layout;
    }

    public short GetKind() {
        return kind;
    }

    public bool GetFlagA() {
        return flagA;
    }

    public bool GetFlagB() {
        return flagB;
    }

    public string GetText() {
        return text;
    }

    /// <summary>
    /// Text is the only field that can change after construction.
    /// </summary>
    internal void SetText(string value) {
        text = value;
    }
}

internal sealed class HtmlExporter2 : EbookWriterBase, IPageSaver {
    public HtmlExporter2() {
    }

    ZenbeMex.Saving.SaveOutputParameters IPageSaver.Save(SaveContext2 context) {
        // The context must be set and prepared before the save options are read from it.
        this.SetContext(context);

        GetContext().Prepare();

        this.SetOptions(((ZenbeMex.Saving.HtmlSaveOptions)GetContext().SaveOptions).CloneOptions());

        // ConfigureOptions adjusts the options held by this exporter, and every later step reads
        // those adjusted values.
        ConfigureOptions(GetOptions());

        // resources collects what the export writes, and the image and font records are taken from
        // it later; navigation gathers points down to NavigationMapLevel.
        IOutputStream resources = new IOutputStream();
        ParagraphVisitor2 navigation = new ParagraphVisitor2(GetOptions().NavigationMapLevel);

        ElementBase4 root;

        // The HTML bytes written into the buffer are discarded; only the element tree of the first
        // page is kept.
        using (System.IO.MemoryStream buffer = new System.IO.MemoryStream()) {
            HtmlExporter exporter = new HtmlExporter(GetContext().Document, buffer, null, GetOptions(), GetContext(), resources, navigation);

            navigation.Attach(exporter);
            exporter.WriteDocument();

            root = exporter.Pages[0].GetRoot();

            // Throws if the root's second child has a particular name, before any conversion runs;
            // this needs at least two root children.
            if (((ElementBase4)root.GetChildren()[1]).GetName() == StringTable.GetString(1247641690)) {
                throw new System.InvalidOperationException(StringTable.GetString(1247788748));
            }
        }

        // The tree is rewritten before the style element is removed and bookmarks are indexed, so
        // serialization sees the converted tree.
        ConvertElement(root);
        RemoveStyleElement(root);

        HtmlPageList links = new HtmlPageList(GetOptions());

        links.IndexBookmarks(root);

        string html = HtmlSerializer.Serialize((LayoutNode9)root, GetOptions());
        System.Collections.Generic.List<TextSpan> chunks = SplitIntoChunks(html, GetOptions().Encoding);

        // Links resolve in two passes: every chunk's references and offsets are registered first,
        // then each chunk's text is rewritten, so a link can target a chunk that comes later.
        foreach (TextSpan chunk in chunks) {
            links.ApplyReferences(chunk.GetLabel(), chunk.GetStart(), chunk.GetEnd());
        }

        foreach (TextSpan chunk in chunks) {
            chunk.SetLabel(links.ReplaceAll(chunk.GetLabel()));
        }

        System.Text.StringBuilder builder = new System.Text.StringBuilder();

        foreach (TextSpan chunk in chunks) {
            builder.Append(chunk.GetLabel());
        }

        // html is rebuilt from the rewritten chunks, so the byte length below is measured after
        // link replacement.
        html = builder.ToString();

        int textLength = GetOptions().Encoding.GetByteCount(html);
        System.Collections.Generic.List<ExtraRecord> imageRecords = EbookWriterBase.CollectImageRecords(resources);
        System.Collections.Generic.List<ExtraRecord> fontRecords = EbookWriterBase.CollectFontRecords(resources);
        // Text records are cut from the final HTML with a piece size of 4096.
        System.Collections.Generic.List<TextRecord> textRecords = EbookWriterBase.CreateTextRecords(html, GetOptions().Encoding, 4096, true);
        SequenceSourceAdapter source = new SequenceSourceAdapter(chunks);

        // Navigation items are located through the chunks and paired with the total byte length;
        // whether the layout has items decides if index and tag records exist.
        TreeLayout layout = new TreeLayout(source.BuildNavigationItems(navigation.GetNavigationPoints(), GetOptions().Encoding), textLength);

        IndexTagTable tagTable = null;
        System.Collections.Generic.List<IndexRecord> indexRecords = null;

        if (layout.HasItems()) {
            tagTable = new IndexTagTable(GetOptions().Encoding);
            indexRecords = BuildIndexRecords(layout.Items(), tagTable, GetOptions().Encoding);
        }

        this.SetWriter(new ByteWriter(GetContext().OutputStream));

        // Starts at one for the header record written before the text records.
        int recordCount = 1;

        recordCount += textRecords.Count;
        recordCount += layout.HasItems() ? indexRecords.Count : 0;
        recordCount += layout.HasItems() ? tagTable.GetRecords().Count : 0;

        // key counts the records that come before the images: 10 text records and no layout items
        // give 1 + 10 = 11, and adding 3 index and 2 tag records makes it 16.
        int key = recordCount;

        recordCount += imageRecords.Count;
        recordCount += fontRecords.Count;
        // These three increments cover the flow, count and end records written last.
        recordCount++;
        recordCount++;
        recordCount++;
        // The total written here must equal the records written below, in this same order.
        this.WriteRecordCount(recordCount);
        this.WriteHeaderRecord(6, textLength, textRecords.Count, key);
        this.WriteTextRecords(textRecords);

        if (layout.HasItems()) {
            // The position is taken from the writer just before the index records are written, so
            // it refers to the first of them.
            GetHeader().SetIndexRecord(GetWriter().GetRecordIndex());
            this.WriteIndexRecords(indexRecords);
            this.WriteTagRecords(tagTable.GetRecords());
        }

        this.WriteImageRecords(imageRecords);
        this.WriteFontRecords(fontRecords);
        this.WriteFlowRecord();
        this.WriteCountRecord(textLength);
        this.WriteEndRecord();

        return new ZenbeMex.Saving.SaveOutputParameters(StringTable.GetString(1247033924));
    }

    /// <summary>
    /// Forces inline styles, no document split, list labels as HTML tags and absolute font sizes on
    /// top of the defaults. No split keeps the whole document in Pages[0], the only page Save
    /// reads.
    /// </summary>
    private static void ConfigureOptions(ZenbeMex.Saving.HtmlSaveOptions options) {
        EbookWriterBase.ApplyDefaults(options);

        options.CssStyleSheetType = ZenbeMex.Saving.CssStyleSheetType.Inline;

        options.CssStyleSheetFileName = string.Empty;

        options.DocumentSplitCriteria = ZenbeMex.Saving.DocumentSplitCriteria.None;

        options.ExportListLabels = ZenbeMex.Saving.ExportListLabels.ByHtmlTags;

        options.ExportRelativeFontSize = false;
    }

    /// <summary>
    /// Recurses depth-first and applies at most one name-specific conversion, then the font
    /// conversion, then removes the parsed attribute, then visits child elements. Children are read
    /// after wrapping, so wrappers that WrapChildren inserts are visited too.
    /// </summary>
    private static void ConvertElement(ElementBase4 element) {
        if (CharClass.IsBlockTag(element.GetName())) {
            ConvertBlockStyle(element);
        }
        else if (element.GetName() == StringTable.GetString(1247618092)) {
            NumberListItems(element);
        }
        else if (element.GetName() == StringTable.GetString(1247037764)) {
            SetTableAttribute(element);
        }
        else if (element.GetName() == StringTable.GetString(1247037744)) {
            ConvertBackground(element);
        }
        else if (element.GetName() == StringTable.GetString(1247103157)) {
            ConvertCellStyle(element);
        }
        else if (element.GetName() == StringTable.GetString(1247258081)) {
            ReplacePageBreak(element);
        }

        ConvertFontStyle(element);

        // Removed after conversion so the parsed style value no longer sits on the element when it
        // is serialized.
        element.GetAttributes().Remove(StringTable.GetString(1247103895));

        for (int i = 0; i < element.GetChildren().Count(); i++) {
            LayoutNode9 child = element.GetChildren()[i];

            if (child is ElementBase4) {
                ConvertElement((ElementBase4)child);
            }
        }
    }

    private static void ConvertFontStyle(ElementBase4 element) {
        ColorValue color;

        IOutputItem style = element.GetAttributes()[StringTable.GetString(1247103895)];

        if (style == null) {
            return;
        }

        PropertyBag2 properties = ResourceLoader2.ParseStyle(style.GetValue(), MatchContext.Default);

        color = properties.GetColor(StringTable.GetString(1247139333));

        PropertyValue fontFamily = properties[StringTable.GetString(1247103138)];
        PropertyValue fontSize = properties[StringTable.GetString(1247103544)];

        // Returns without wrapping when none of the three properties is present, so unstyled
        // elements gain no extra element.
        if (color == (ColorValue)null && fontFamily == null && fontSize == null) {
            return;
        }

        // Attributes go on a new wrapper around the children; an element with no children is
        // returned itself and receives them directly.
        ElementBase4 target = WrapChildren(element, StringTable.GetString(1247037734));

        if (color != (ColorValue)null) {
            NamedAttribute colorAttribute = new NamedAttribute(StringTable.GetString(1247139333), CharClass.ToHtmlColor(color));
            target.GetAttributes().Add(colorAttribute);
        }

        if (fontFamily != null) {
            string face = fontFamily.GetValue().ToCssString();
            NamedAttribute faceAttribute = new NamedAttribute(StringTable.GetString(1247609720), face);
            target.GetAttributes().Add(faceAttribute);
        }

        if (fontSize != null) {
            double points = BorderHelper2.GetWidthOrMin(fontSize.GetValue());
            int sizeIndex = 1;

            // Counts the thresholds reached to get a size index from 1 to 7: 12 points passes 8.5
            // and 11.5 and stops at 13.5, giving 3; anything below 8.5 gives 1 and 23 or more
            // gives 7.
            foreach (double limit in new double[]{8.5, 11.5, 13.5, 17.5, 21d, 23d}) {
                if (points < limit) {
                    break;
                }

                sizeIndex++;
            }

            NamedAttribute sizeAttribute = new NamedAttribute(StringTable.GetString(1247183844), FormatHelper.FormatIntCurrent(sizeIndex));
            target.GetAttributes().Add(sizeAttribute);
        }
    }

    private static void ConvertBlockStyle(ElementBase4 element) {
        IOutputItem style = element.GetAttributes()[StringTable.GetString(1247103895)];

        if (style == null) {
            return;
        }

        PropertyBag2 properties = ResourceLoader2.ParseStyle(style.GetValue(), MatchContext.Default);

        ColorValue background = properties.GetColor(StringTable.GetString(1247104974));

        // Without its own background, the element takes the background from its parent's parsed
        // style, but only when the parent has a particular name.
        if (background == (ColorValue)null) {
            ElementBase4 parent = element.Frame();

            if (parent.GetName() == StringTable.GetString(1247037694)) {
                IOutputItem parentStyle = parent.GetAttributes()[StringTable.GetString(1247103895)];

                if (parentStyle != null) {
                    background = ResourceLoader2.ParseStyle(parentStyle.GetValue(), MatchContext.Default).GetColor(StringTable.GetString(1247104974));
                }
            }
        }

        if (background != (ColorValue)null) {
            NamedAttribute backgroundAttribute = new NamedAttribute(StringTable.GetString(1247609803), CharClass.ToHtmlColor(background));
            element.GetAttributes().Add(backgroundAttribute);
        }

        PropertyValue alignment = properties[StringTable.GetString(1247614536)];

        if (alignment != null) {
            NamedAttribute alignAttribute = null;

            // All four candidates are checked without breaking, so the last matching one wins.
            foreach (Value2 candidate in new Value2[]{Value2.TextSymbol046, Value2.TextSymbol047, Value2.TextSymbol044, Value2.TextSymbol045}) {
                if (alignment.GetValue().GetKeyword().MatchesValue(candidate)) {
                    alignAttribute = new NamedAttribute(StringTable.GetString(1247604661), candidate.GetName());
                }
            }

            if (alignAttribute != null) {
                element.GetAttributes().Add(alignAttribute);
            }
        }
    }

    /// <summary>
    /// Gives each list item that lacks an explicit value the running number, starting from the
    /// list's start attribute or 1. An item with its own value resets the counter to that value
    /// plus one, so start 5 with items [none, value 9, none] gives 5, 9 kept, then 10.
    /// </summary>
    private static void NumberListItems(ElementBase4 element) {
        int number = 1;

        IOutputItem start = element.GetAttributes()[StringTable.GetString(1246911068)];

        if (start != null) {
            number = FormatHelper.ParseIntInvariant(start.GetValue());
        }

        foreach (LayoutNode9 child in element.GetChildren()) {
            if (child is ElementBase4) {
                ElementBase4 item = (ElementBase4)child;

                if (item.GetName() == StringTable.GetString(1247618075)) {
                    IOutputItem value = item.GetAttributes()[StringTable.GetString(1247080929)];

                    if (value != null) {
                        number = FormatHelper.ParseIntInvariant(value.GetValue()) + 1;
                    }
                    else {
                        value = new NamedAttribute(StringTable.GetString(1247080929), FormatHelper.FormatIntCurrent(number));

                        item.GetAttributes().Add(value);

                        number++;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Adds the same fixed attribute to every element of this name.
    /// </summary>
    private static void SetTableAttribute(ElementBase4 element) {
        NamedAttribute attribute = new NamedAttribute(StringTable.GetString(1247103472), StringTable.GetString(1247029289));
        element.GetAttributes().Add(attribute);
    }

    private static void ConvertBackground(ElementBase4 element) {
        IOutputItem style = element.GetAttributes()[StringTable.GetString(1247103895)];

        if (style == null) {
            return;
        }

        ColorValue background = ResourceLoader2.ParseStyle(style.GetValue(), MatchContext.Default).GetColor(StringTable.GetString(1247104974));

        if (background != (ColorValue)null) {
            NamedAttribute backgroundAttribute = new NamedAttribute(StringTable.GetString(1247609803), CharClass.ToHtmlColor(background));

            element.GetAttributes().Add(backgroundAttribute);
        }
    }

    /// <summary>
    /// Copies the background, then nests wrappers. Each matched property wraps the current target's
    /// children, and the new wrapper becomes the target, so later wrappers sit inside earlier ones.
    /// The vertical-align wrapper is innermost and does not update the target.
    /// </summary>
    private static void ConvertCellStyle(ElementBase4 element) {
        IOutputItem style = element.GetAttributes()[StringTable.GetString(1247103895)];

        if (style == null) {
            return;
        }

        PropertyBag2 properties = ResourceLoader2.ParseStyle(style.GetValue(), MatchContext.Default);

        ColorValue background = properties.GetColor(StringTable.GetString(1247104974));

        if (background != (ColorValue)null) {
            NamedAttribute backgroundAttribute = new NamedAttribute(StringTable.GetString(1247609803), CharClass.ToHtmlColor(background));
            element.GetAttributes().Add(backgroundAttribute);
        }

        ElementBase4 target = element;
        PropertyValue fontWeight = properties[StringTable.GetString(1247207591)];

        if (fontWeight != null && fontWeight.GetValue().GetKeyword().MatchesValue(Value2.TextSymbol022)) {
            target = WrapChildren(target, StringTable.GetString(1247037710));
        }

        PropertyValue fontStyle = properties[StringTable.GetString(1247207573)];

        if (fontStyle != null && fontStyle.GetValue().GetKeyword().MatchesValue(Value2.TextSymbol020)) {
            target = WrapChildren(target, StringTable.GetString(1247037702));
        }

        PropertyValue decoration = properties[StringTable.GetString(1247612072)];

        // Both decoration keywords are tested independently, so two wrappers can be added.
        if (decoration != null) {
            if (decoration.GetValue().GetKeyword().MatchesValue(Value2.TextSymbol017)) {
                target = WrapChildren(target, StringTable.GetString(1247593119));
            }

            if (decoration.GetValue().GetKeyword().MatchesValue(Value2.TextSymbol015)) {
                target = WrapChildren(target, StringTable.GetString(1247024137));
            }
        }

        PropertyValue verticalAlign = properties[StringTable.GetString(1247612037)];

        if (verticalAlign != null) {
            if (verticalAlign.GetValue().GetKeyword().MatchesValue(Value2.TextSymbol033)) {
                WrapChildren(target, StringTable.GetString(1247571635));
            }
            else if (verticalAlign.GetValue().GetKeyword().MatchesValue(Value2.TextSymbol034)) {
                WrapChildren(target, StringTable.GetString(1247609154));
            }
        }
    }

    /// <summary>
    /// Moves all children into one new element and returns it; an element with no children is
    /// returned unchanged, so callers keep working on the element itself.
    /// </summary>
    private static ElementBase4 WrapChildren(ElementBase4 element, string tagName) {
        ObjectCollectionBase children = element.GetChildren();

        if (children.Count() > 0) {
            return children.WrapRange(tagName, 0, children.Count());
        }

        return element;
    }

    private static void ReplacePageBreak(ElementBase4 element) {
        IOutputItem style = element.GetAttributes()[StringTable.GetString(1247103895)];

        if (style == null) {
            return;
        }

        PropertyValue pageBreak = ResourceLoader2.ParseStyle(style.GetValue(), MatchContext.Default)[StringTable.GetString(1247612251)];

        // Removes the element and inserts a new empty element into the parent at the position
        // returned by element.Depth().
        if (pageBreak != null && pageBreak.GetValue().GetKeyword().MatchesValue(Value2.TextSymbol026)) {
            ElementBase4 parent = element.Frame();
            int index = element.Depth();

            parent.GetChildren().Remove(element);

            ElementBase4 breakElement = new ElementBase4(StringTable.GetString(1247682536), AttrKind.Element);

            parent.GetChildren().Insert(index, breakElement);
        }
    }

    /// <summary>
    /// Removes only the first matching child of the root's first child. The immediate break stops
    /// the enumeration from continuing over the changed collection.
    /// </summary>
    private static void RemoveStyleElement(ElementBase4 root) {
        ElementBase4 head = (ElementBase4)root.GetChildren()[0];

        foreach (LayoutNode9 child in head.GetChildren()) {
            if (child is ElementBase4) {
                ElementBase4 element = (ElementBase4)child;

                if (element.GetName() == StringTable.GetString(1247103895)) {
                    head.GetChildren().Remove(element);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Cuts a chunk at the first tag occurrence that makes the pending text exceed 8192 characters,
    /// plus a final chunk that runs to the end of the string. Each chunk records its sequence
    /// number and starting byte offset. With tags at 5000 and 9000, no cut is made at 5000; at 9000
    /// chunk 0 covers 0 to 8999 and the next chunk starts there.
    /// </summary>
    private static System.Collections.Generic.List<TextSpan> SplitIntoChunks(string html, System.Text.Encoding encoding) {
        System.Collections.Generic.List<TextSpan> chunks = new System.Collections.Generic.List<TextSpan>();

        int chunkStart = 0;
        int chunkIndex = 0;
        int byteOffset = 0;

        int searchFrom = 0;

        int tagIndex;

        do {
            tagIndex = html.IndexOf(StringTable.GetString(1247145165), searchFrom, System.StringComparison.OrdinalIgnoreCase);

            int length = (tagIndex >= 0 ? tagIndex : html.Length) - chunkStart;

            if (tagIndex < 0 || length > 8192) {
                string text = html.Substring(chunkStart, length);

                TextSpan chunk = new TextSpan(text, chunkIndex, byteOffset);

                chunks.Add(chunk);

                // On the final pass tagIndex is -1, which also ends the loop, so this value is not
                // used again.
                chunkStart = tagIndex;
                chunkIndex++;
                byteOffset += encoding.GetByteCount(text);
            }

            // Searching one past the found tag moves on to the next occurrence; after -1 this
            // becomes 0, but the loop exits.
            searchFrom = tagIndex + 1;
        }
        while (tagIndex >= 0);

        return chunks;
    }

    /// <summary>
    /// Wraps the layout items, tag table and encoding into an entry source and lets
    /// IndexRecordBuilder produce the record list.
    /// </summary>
    private static System.Collections.Generic.List<IndexRecord> BuildIndexRecords(System.Collections.Generic.List<LayoutBox> items, IndexTagTable tagTable, System.Text.Encoding encoding) {
        IndexEntrySource entries = new IndexEntrySource(items, tagTable, encoding);
        IndexRecordBuilder builder = new IndexRecordBuilder(entries, encoding);

        return builder.Build();
    }
}
