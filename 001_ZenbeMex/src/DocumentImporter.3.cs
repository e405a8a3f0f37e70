internal sealed partial class DocumentImporter : IDocumentSaver, System.IDisposable
{
    /// <summary>
    /// Marker text for placeholder runs. MarkRun writes it, and ClassifyParagraph reports a
    /// paragraph holding such a run as Unknown rather than empty, which makes RemoveEmptyParagraph
    /// return false.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private static readonly string zeroWidthSpace = '\u200B'.ToString();
    /// <summary>
    /// Builder over the document passed to the constructor. GetBuilder hands it out only for nodes
    /// of that document and uses the control tracker's builder for any other node.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private readonly ZenbeMex.DocumentBuilder builder;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private readonly ControlTracker controlTracker;
    /// <summary>
    /// These two constructor flags are only forwarded, unchanged, to ReportingEngine.BuildReport
    /// when an inserted document is filled from a data source.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private readonly bool firstEngineOption;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private readonly bool secondEngineOption;
    /// <summary>
    /// Set through SetOptions. All three are forwarded to BuildReport, engineOption and engineText
    /// are also returned by their getters, and applyImageOrientation also decides whether
    /// GetImageOrientation reads the image's orientation.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private bool engineOption;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private bool applyImageOrientation;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private string engineText;
    /// <summary>
    /// Chart state shared by the chart methods. BeginChart sets both fields, AddChartPoint,
    /// SetSeriesColor, SetChartPointCount, EndChart and RemoveChart read them, and ResetChart
    /// clears them. Those calls therefore belong between a BeginChart and the next ResetChart.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private ZenbeMex.Drawing.Shape chartShape;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private ChartSeriesFormatter[] seriesFormatters;
    /// <summary>
    /// Created on the first HTML insertion and reused afterwards. Dispose detaches it and nulls the
    /// field, so a second Dispose does nothing.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private BookmarkNameTracker bookmarkNameTracker;
    
    internal DocumentImporter(ZenbeMex.Document document, ControlTracker controlTracker, bool firstEngineOption, bool secondEngineOption)
    {
        builder = new ZenbeMex.DocumentBuilder(document);
        this.controlTracker = controlTracker;
        this.firstEngineOption = firstEngineOption;
        this.secondEngineOption = secondEngineOption;
    }

    void System.IDisposable.Dispose()
    {
        if (bookmarkNameTracker != null)
        {
            bookmarkNameTracker.Detach();
            bookmarkNameTracker = null;
        }
    }

    void IDocumentSaver.SetOptions(bool engineOption, bool applyImageOrientation, string engineText)
    {
        this.engineOption = engineOption;
        this.applyImageOrientation = applyImageOrientation;
        this.engineText = engineText;
    }

    string IDocumentSaver.DescribeRange(IEntryReader range)
    {
        ZenbeMex.Node start = (ZenbeMex.Node)range.GetKey();
        ZenbeMex.Node end = (ZenbeMex.Node)range.GetValue();
        // Any nonzero relation class produces no message and null is returned. Only ranges
        // classified as 0 go on to pick one of three messages.
        if ((int)RangeVisitorBase.ClassifyRelation(start, end, range.GetMetadata(), true) != 0)
        {
            return null;
        }
        // When either end sits directly in a structured document tag, the first message is chosen
        // only if the two ends have different parents. Ends sharing a parent fall through to the
        // control check.
        if (start.ParentNode.NodeType == ZenbeMex.NodeType.StructuredDocumentTag || end.ParentNode.NodeType == ZenbeMex.NodeType.StructuredDocumentTag)
        {
            if (start.ParentNode != end.ParentNode)
            {
                return StringTable2.Lookup(-2076673534);
            }
        }
        if (ControlTracker.HasControl(start) || ControlTracker.HasControl(end))
        {
            return StringTable2.Lookup(-2076673408);
        }
        return StringTable2.Lookup(-2076672714);
    }

    void IDocumentSaver.MoveRange(IEntryReader range, System.Collections.IDictionary map, object state)
    {
        ZenbeMex.Node start = (ZenbeMex.Node)range.GetKey();
        ZenbeMex.Node end = (ZenbeMex.Node)range.GetValue();
        NodeRangeMover.MoveRange(start, end, map, controlTracker, range.GetMetadata());
    }

    void IDocumentSaver.InsertText(object target, object value, bool asHtml, bool useHtmlFormatting)
    {
        // A null value is written as an empty string. Any other value is written through its
        // ToString.
        string text = value != null ? value.ToString() : string.Empty;
        ZenbeMex.Node node = (ZenbeMex.Node)target;
        ZenbeMex.DocumentBuilder nodeBuilder = this.GetBuilder(node);
        if (asHtml)
        {
            // On the HTML path the insertion is wrapped by PrepareInsertion and CompleteInsertion.
            // The builder's own formatting is applied only when useHtmlFormatting is false.
            this.PrepareInsertion(node, nodeBuilder);
            ZenbeMex.HtmlInsertOptions options = useHtmlFormatting ? ZenbeMex.HtmlInsertOptions.None : ZenbeMex.HtmlInsertOptions.UseBuilderFormatting;
            if (bookmarkNameTracker == null)
            {
                // The tracker is bound to the document of the builder used for the first HTML
                // insertion. Later calls reuse it whichever builder they use.
                bookmarkNameTracker = new BookmarkNameTracker(nodeBuilder.Document);
            }
            nodeBuilder.InsertHtml(text, options, bookmarkNameTracker.GetBookmarkNames());
            CompleteInsertion(node, false, false);
            return;
        }
        nodeBuilder.MoveTo(node);
        // Inside a structured document tag or a tracked control, the builder writes in line-break
        // mode. The finally block restores BreakMode.None even when Write throws, so later writes
        // use the normal mode.
        if (node.ParentNode.NodeType == ZenbeMex.NodeType.StructuredDocumentTag || ControlTracker.HasControl(node))
        {
            nodeBuilder.SetBreakMode(BreakMode.LineBreak);
        }
        try
        {
            nodeBuilder.Write(text);
        }
        finally
        {
            nodeBuilder.SetBreakMode(BreakMode.None);
        }
    }

    void IDocumentSaver.SetImage(object shape, ImageFitMode fitMode, byte[] imageBytes)
    {
        this.SetImageBytes(shape, fitMode, imageBytes);
    }

    void IDocumentSaver.SetImage(object shape, ImageFitMode fitMode, System.IO.Stream stream)
    {
        ZenbeMex.Drawing.Shape imageShape = (ZenbeMex.Drawing.Shape)shape;
        if (stream != null)
        {
            // The caller's stream is consumed and disposed here. Its contents are copied to memory
            // before being handed to the image data.
            using (stream)
            {
                imageShape.ImageData.SetImage(StreamHelper.CopyToMemory(stream));
            }
        }
        else
        {
            // A null stream clears the shape's image before layout is applied.
            imageShape.ImageData.SetImage((System.IO.Stream)null);
        }
        this.ApplyImageLayout(imageShape, fitMode);
    }

    void IDocumentSaver.SetImage(object shape, ImageFitMode fitMode, System.Drawing.Image image)
    {
        ZenbeMex.Drawing.Shape imageShape = (ZenbeMex.Drawing.Shape)shape;
        imageShape.ImageData.SetImage(image);
        this.ApplyImageLayout(imageShape, fitMode);
    }

    bool IDocumentSaver.SetImageFromUri(object shape, ImageFitMode fitMode, string uri)
    {
        // The document's loading callback is temporarily replaced by an adapter that records the
        // action the callback chose. Without an original callback no adapter is installed and the
        // action stays Default.
        ZenbeMex.Loading.IResourceLoadingCallback originalCallback = builder.Document.ResourceLoadingCallback;
        DocumentImporter.ResourceCallbackAdapter adapter = null;
        ZenbeMex.Loading.ResourceLoadingAction action = ZenbeMex.Loading.ResourceLoadingAction.Default;
        if (originalCallback != null)
        {
            adapter = new DocumentImporter.ResourceCallbackAdapter(originalCallback);
            builder.Document.ResourceLoadingCallback = adapter;
        }
        byte[] imageBytes;
        try
        {
            imageBytes = ByteArrayHelper2.LoadResourceBytes(uri, (ZenbeMex.DocumentBase)builder.Document);
        }
        finally
        {
            // The original callback is restored in finally, so a throwing load does not leave the
            // adapter installed on the document.
            if (originalCallback != null)
            {
                builder.Document.ResourceLoadingCallback = originalCallback;
                action = adapter.GetLastAction();
            }
        }
        // When no bytes were loaded, the call counts as handled only if the callback picked a
        // non-Default action. With no callback this returns false.
        if (imageBytes == null)
        {
            return action != ZenbeMex.Loading.ResourceLoadingAction.Default;
        }
        this.SetImageBytes(shape, fitMode, imageBytes);
        return true;
    }

    private void SetImageBytes(object shape, ImageFitMode fitMode, byte[] imageBytes)
    {
        ZenbeMex.Drawing.Shape imageShape = (ZenbeMex.Drawing.Shape)shape;
        imageShape.ImageData.ImageBytes = imageBytes;
        this.ApplyImageLayout(imageShape, fitMode);
    }

    /// <summary>
    /// Orientation is applied before fitting because the fit uses the shape's width and height,
    /// which a transposing orientation swaps.
    /// </summary>
    private void ApplyImageLayout(ZenbeMex.Drawing.Shape shape, ImageFitMode fitMode)
    {
        ImageOrientation orientation = this.GetImageOrientation(shape.ImageData.ImageBytes);
        if (orientation != ImageOrientation.Normal)
        {
            ApplyOrientation(shape, orientation);
            // For a transposing orientation the box is swapped, so 100 wide by 50 high becomes 50
            // by 100. FitWidth and FitHeight also trade places, so the fit still targets the same
            // visible side of the picture.
            if (IsTransposed(orientation))
            {
                double width = shape.Width;
                shape.Width = shape.Height;
                shape.Height = width;
                if (fitMode == ImageFitMode.FitWidth)
                {
                    fitMode = ImageFitMode.FitHeight;
                }
                else if (fitMode == ImageFitMode.FitHeight)
                {
                    fitMode = ImageFitMode.FitWidth;
                }
            }
        }
        ApplyFitMode(shape, fitMode);
    }

    private static void ApplyOrientation(ZenbeMex.Drawing.Shape shape, ImageOrientation orientation)
    {
        // The orientation's rotation is added to the shape's current rotation and wrapped once.
        // For example, 270 + 180 = 450 becomes 90; only one subtraction of 360 is made.
        double rotation = OrientationHelper.GetRotation(orientation) + shape.Rotation;
        if (rotation >= 360.0)
        {
            rotation -= 360.0;
        }
        ZenbeMex.Drawing.FlipOrientation flip = shape.FlipOrientation;
        // A shape flipped on exactly one axis has that flip XORed with Both when the orientation
        // transposes. No flip, and a flip on both axes, are left as they are.
        switch (flip)
        {
            case ZenbeMex.Drawing.FlipOrientation.None:
            case ZenbeMex.Drawing.FlipOrientation.Both:
                break;
            default:
                if (IsTransposed(orientation))
                {
                    flip ^= ZenbeMex.Drawing.FlipOrientation.Both;
                }
                break;
        }
        // The orientation's own flip is combined with the adjusted existing flip by XOR, so two
        // flips on the same axis cancel.
        ZenbeMex.Drawing.FlipOrientation newFlip = OrientationHelper.GetFlip(orientation) ^ flip;
        shape.Rotation = rotation;
        shape.FlipOrientation = newFlip;
    }

    /// <summary>
    /// Orientation is read only when applyImageOrientation is set and the bytes are JPEG. Anything
    /// else counts as Normal and leaves the shape untouched.
    /// </summary>
    private ImageOrientation GetImageOrientation(byte[] imageBytes)
    {
        if (!applyImageOrientation)
        {
            return ImageOrientation.Normal;
        }
        if (!ImageCodecHelper.IsJpegBytes(imageBytes))
        {
            return ImageOrientation.Normal;
        }
        return ImageCodecHelper.ReadOrientation(imageBytes);
    }

    private static bool IsTransposed(ImageOrientation orientation)
    {
        int value = (int)orientation;
        // Orientation codes 5 through 8 are the ones treated as swapping the image's width and
        // height.
        return value >= 5 && value <= 8;
    }

    private static void ApplyFitMode(ZenbeMex.Drawing.Shape shape, ImageFitMode fitMode)
    {
        // With no fit mode or no image, the shape keeps its current size.
        if (fitMode == ImageFitMode.None || !shape.ImageData.HasImage)
        {
            return;
        }
        ZenbeMex.Drawing.ImageSize size = shape.ImageData.ImageSize;
        // FitSizeLimit is resolved to a concrete mode first, so it never reaches the switch. Any
        // other unlisted value throws.
        fitMode = ResolveFitMode(fitMode, shape, size);
        switch (fitMode)
        {
            case ImageFitMode.FitWidth:
                // FitWidth keeps the shape's width and scales its height by the image's aspect
                // ratio. For an image of 200×100 points and a shape width of 50, the height
                // becomes 50 / 200 × 100 = 25.
                shape.Height = shape.Width / size.WidthPoints * size.HeightPoints;
                return;
            case ImageFitMode.FitHeight:
                shape.Width = shape.Height / size.HeightPoints * size.WidthPoints;
                return;
            case ImageFitMode.OriginalSize:
                shape.SetSize(size.WidthPoints, size.HeightPoints);
                return;
            case ImageFitMode.Stretch:
                shape.ImageData.FitImageToShape();
                return;
            default:
                throw new System.InvalidOperationException();
        }
    }

    /// <summary>
    /// Chooses a concrete mode for FitSizeLimit. An image no larger than the shape on either axis
    /// keeps its original size, and one exceeding a single axis is fitted on that axis. One
    /// exceeding both is fitted on the axis it overshoots more. Example: an image of 400×300 in a
    /// 200×100 shape gives ratios 3 (height) and 2 (width), so FitHeight. Equal ratios choose
    /// FitWidth.
    /// </summary>
    private static ImageFitMode ResolveFitMode(ImageFitMode fitMode, ZenbeMex.Drawing.Shape shape, ZenbeMex.Drawing.ImageSize size)
    {
        if (fitMode != ImageFitMode.FitSizeLimit)
        {
            return fitMode;
        }
        if (size.HeightPoints > shape.Height)
        {
            if (size.WidthPoints > shape.Width)
            {
                if (!(size.HeightPoints / shape.Height > size.WidthPoints / shape.Width))
                {
                    return ImageFitMode.FitWidth;
                }
                return ImageFitMode.FitHeight;
            }
            return ImageFitMode.FitHeight;
        }
        if (!(size.WidthPoints > shape.Width))
        {
            return ImageFitMode.OriginalSize;
        }
        return ImageFitMode.FitWidth;
    }

    void IDocumentSaver.InsertHyperlink(object target, string address, string displayText)
    {
        ZenbeMex.Node node = (ZenbeMex.Node)target;
        ZenbeMex.DocumentBuilder nodeBuilder = this.GetBuilder(node);
        // After moving to the node, two properties held on the builder are removed, so the link
        // text is written without them. The hyperlink style is then set on the builder font.
        nodeBuilder.MoveTo(node);
        ((IPropertyStore)nodeBuilder).RemoveValue(160);
        ((IPropertyStore)nodeBuilder).RemoveValue(140);
        // An address containing no slash, backslash, colon or dot is taken as a bookmark name and
        // has its whitespace replaced. For example, "Section 1" links to "Section_1", while
        // "report.docx" is passed on unchanged as an address.
        bool isBookmark = IsBookmarkName(address, node.Document);
        if (isBookmark)
        {
            address = SanitizeBookmarkName(address);
        }
        nodeBuilder.Font.StyleIdentifier = ZenbeMex.StyleIdentifier.Hyperlink;
        nodeBuilder.InsertHyperlink(displayText, address, isBookmark);
    }

    /// <summary>
    /// The item is added to the root control found from the target node. The cast requires that
    /// control to be a structured document tag.
    /// </summary>
    void IDocumentSaver.AddListItem(object target, string value, string displayText)
    {
        ((ZenbeMex.Markup.StructuredDocumentTag)(object)ControlTracker.FindRootControl((ZenbeMex.Node)target)).ListItems.Add(new ZenbeMex.Markup.SdtListItem(displayText, value));
    }

    /// <summary>
    /// Replaces each whitespace character with an underscore and keeps the length unchanged.
    /// InsertBookmark and InsertHyperlink both use it, so a link and the bookmark it names get the
    /// same form.
    /// </summary>
    private static string SanitizeBookmarkName(string name)
    {
        System.Text.StringBuilder result = new System.Text.StringBuilder(name);
        for (int i = 0; i < result.Length; i++)
        {
            if (StringHelper.IsWhitespaceChar((int)result[i]))
            {
                result[i] = '_';
            }
        }
        return result.ToString();
    }

    private static bool IsBookmarkName(string address, ZenbeMex.DocumentBase document)
    {
        char[] separators = new char[4] { '/', '\\', ':', '.' };
        return address.IndexOfAny(separators) < 0;
    }

    void IDocumentSaver.InsertBookmark(IEntryReader range, string name)
    {
        name = SanitizeBookmarkName(name);
        ZenbeMex.Node start = (ZenbeMex.Node)range.GetKey();
        ZenbeMex.Node end = (ZenbeMex.Node)range.GetValue();
        // The start marker goes before the first node and the end marker after the last, so both
        // nodes fall inside the bookmark.
        ZenbeMex.BookmarkStart bookmarkStart = new ZenbeMex.BookmarkStart(start.Document, name);
        start.InsertBeforeSelf((ZenbeMex.Node)bookmarkStart);
        ZenbeMex.BookmarkEnd bookmarkEnd = new ZenbeMex.BookmarkEnd(end.Document, name);
        end.InsertAfterSelf((ZenbeMex.Node)bookmarkEnd);
    }

    void IDocumentSaver.MarkListItems(System.Collections.IEnumerable nodes, bool updateLists)
    {
        foreach (object node in nodes)
        {
            MarkListItem((ZenbeMex.Node)node);
        }
        // List labels are refreshed once, after every node has been marked, and only when the
        // caller asks for it.
        if (updateLists)
        {
            ListLabelUpdater.Update(builder.Document);
        }
    }

    private static void MarkListItem(ZenbeMex.Node node)
    {
        // The parent must be a paragraph or null; any other node type makes the cast throw. Only
        // paragraphs that are list items get the attribute.
        ZenbeMex.Paragraph paragraph = (ZenbeMex.Paragraph)(object)node.ParentNode;
        if (paragraph != null && paragraph.ListFormat.IsListItem)
        {
            paragraph.GetParagraphAttributes().SetAttr(1643, BoxedBool.True);
        }
    }

    void IDocumentSaver.SetChecked(object control, bool isChecked)
    {
        ((ZenbeMex.Markup.StructuredDocumentTag)(object)(ZenbeMex.Node)control).Checked = isChecked;
    }

    void IDocumentSaver.BeginChart(object shape, SeriesContext[] series)
    {
        // The formatter array may hold null entries, which are skipped here and in EndChart.
        // AddChartPoint and SetSeriesColor index it directly, so they must only receive indexes of
        // non-null entries.
        chartShape = (ZenbeMex.Drawing.Shape)shape;
        seriesFormatters = ChartSeriesFormatter.Create(chartShape, series);
        foreach (ChartSeriesFormatter formatter in seriesFormatters)
        {
            if (formatter != null)
            {
                formatter.Start();
            }
        }
    }

    void IDocumentSaver.AddChartPoint(int seriesIndex, object first, object second, object third, System.Drawing.Color color)
    {
        seriesFormatters[seriesIndex].AddPoint(first, second, third, color);
    }

    void IDocumentSaver.SetSeriesColor(int seriesIndex, System.Drawing.Color color)
    {
        seriesFormatters[seriesIndex].SetColor(color);
    }

    void IDocumentSaver.EndChart()
    {
        foreach (ChartSeriesFormatter formatter in seriesFormatters)
        {
            if (formatter != null)
            {
                formatter.Finish();
            }
        }
        // The finished chart shape is registered with the control tracker. RemoveChart instead
        // registers it as detached and takes the shape out of the document.
        controlTracker.InsertControl(chartShape);
    }

    void IDocumentSaver.SetChartPointCount(int count)
    {
        ShapeHelper.SetChartPointCount(chartShape, count);
    }

    void IDocumentSaver.RemoveChart()
    {
        controlTracker.InsertControlDetached(chartShape);
        chartShape.Remove();
    }

    void IDocumentSaver.ResetChart()
    {
        chartShape = null;
        seriesFormatters = null;
    }

    object IDocumentSaver.GetRelatedNode(OperationKind kind, object node)
    {
        ZenbeMex.Node current = (ZenbeMex.Node)node;
        return CellNavigation.GetRelatedNode(kind, current);
    }

    void IDocumentSaver.RemoveNodes(object start, object end)
    {
        NodeRangeRemover.RemoveRange((ZenbeMex.Node)start, (ZenbeMex.Node)end, MergeMode.None);
    }

    void IDocumentSaver.RemoveRange(IEntryReader range, object state)
    {
        ZenbeMex.Node start = (ZenbeMex.Node)range.GetKey();
        ZenbeMex.Node end = (ZenbeMex.Node)range.GetValue();
        NodeRangeRemover.RemoveRange(start, end, range.GetMetadata());
    }

    void IDocumentSaver.RemoveTags(IEntryReader range)
    {
        ZenbeMex.Node start = (ZenbeMex.Node)range.GetKey();
        ZenbeMex.Node end = (ZenbeMex.Node)range.GetValue();
        // The start node is always removed. The end node is removed too unless it is null or the
        // same node, so one node is never removed twice.
        start.Remove();
        if (end != null && end != start)
        {
            end.Remove();
        }
    }

    void IDocumentSaver.ApplyShading(IEntryReader range, System.Drawing.Color color)
    {
        ZenbeMex.Node start = (ZenbeMex.Node)range.GetKey();
        ZenbeMex.Node end = (ZenbeMex.Node)range.GetValue();
        SharedShadingApplier.ApplyShading(start, end, ColorValue2.FromColor(color));
    }

    void IDocumentSaver.ApplyHighlight(IEntryReader range, System.Drawing.Color color)
    {
        ZenbeMex.Node start = (ZenbeMex.Node)range.GetKey();
        ZenbeMex.Node end = (ZenbeMex.Node)range.GetValue();
        TextHighlightApplier.Apply(start, end, ColorValue2.FromColor(color));
    }

    void IDocumentSaver.RemoveOrphanControls()
    {
        controlTracker.RemoveOrphans();
    }

    bool IDocumentSaver.InsertDocument(object target, byte[] data, ImportMode mode, bool isInline, bool keepSourceNumbering, object dataSource)
    {
        ArgumentGuard.Require((object)data, StringTable2.Lookup(-2076672625));
        // Byte input is wrapped in a memory stream and goes through the same load path as a
        // caller's stream.
        return this.LoadAndInsert(target, (System.IO.Stream)new System.IO.MemoryStream(data), mode, isInline, keepSourceNumbering, dataSource);
    }

    bool IDocumentSaver.InsertDocument(object target, System.IO.Stream stream, ImportMode mode, bool isInline, bool keepSourceNumbering, object dataSource)
    {
        ArgumentGuard.Require((object)stream, StringTable2.Lookup(-2076672589));
        return this.LoadAndInsert(target, stream, mode, isInline, keepSourceNumbering, dataSource);
    }

    bool IDocumentSaver.InsertDocument(object target, object document, ImportMode mode, bool isInline, bool keepSourceNumbering, object dataSource)
    {
        ArgumentGuard.Require(document, StringTable2.Lookup(-2076404908));
        return this.InsertImportedDocument(target, (ZenbeMex.Document)document, mode, isInline, keepSourceNumbering, dataSource);
    }

    TriState IDocumentSaver.InsertDocumentFromPath(object target, string path, ImportMode mode, bool isInline, bool keepSourceNumbering, object dataSource)
    {
        ArgumentGuard.Require(path, StringTable2.Lookup(-2076672602));
        System.IO.Stream stream = null;
        try
        {
            // A failure to open the source returns Unknown instead of throwing. A null stream
            // returns True with nothing inserted, and False means the report build for the loaded
            // document failed.
            stream = ZenbeMex.Document.OpenSourceStream(path, builder.Document.ResourceLoadingCallback, false);
        }
        catch
        {
            return TriState.Unknown;
        }
        if (stream == null)
        {
            return TriState.True;
        }
        if (!this.LoadAndInsert(target, stream, mode, isInline, keepSourceNumbering, dataSource))
        {
            return TriState.False;
        }
        return TriState.True;
    }

    private bool LoadAndInsert(object target, System.IO.Stream stream, ImportMode mode, bool isInline, bool keepSourceNumbering, object dataSource)
    {
        ZenbeMex.Document document;
        // The stream is disposed as soon as the document is loaded, including streams the caller
        // passed in.
        using (stream)
        {
            document = new ZenbeMex.Document(stream, CreateLoadOptions(), false);
        }
        return this.InsertImportedDocument(target, document, mode, isInline, keepSourceNumbering, dataSource);
    }

    private bool InsertImportedDocument(object target, ZenbeMex.Document document, ImportMode mode, bool isInline, bool keepSourceNumbering, object dataSource)
    {
        ZenbeMex.Node node = (ZenbeMex.Node)target;
        bool success = true;
        // With a data source, the reporting engine fills the loaded document before insertion. The
        // document is inserted even when the build reports failure, and that result is what this
        // method returns.
        if (dataSource != null)
        {
            success = ZenbeMex.Reporting.ReportingEngine.BuildReport(document, dataSource, engineOption, applyImageOrientation, firstEngineOption, secondEngineOption, engineText);
        }
        ZenbeMex.DocumentBuilder nodeBuilder = this.GetBuilder(node);
        this.PrepareInsertion(node, nodeBuilder);
        ZenbeMex.ImportFormatOptions options = new ZenbeMex.ImportFormatOptions();
        // Sentence and word spacing is always adjusted on import. Numbering is kept from the
        // source only when requested.
        options.AdjustSentenceAndWordSpacing = true;
        options.KeepSourceNumbering = keepSourceNumbering;
        nodeBuilder.InsertDocument(document, ToImportFormatMode(mode), options);
        CompleteInsertion(node, true, isInline);
        return success;
    }

    private static ZenbeMex.ImportFormatMode ToImportFormatMode(ImportMode mode)
    {
        switch (mode)
        {
            case ImportMode.UseDestinationStyles:
                return ZenbeMex.ImportFormatMode.UseDestinationStyles;
            case ImportMode.KeepSourceFormatting:
                return ZenbeMex.ImportFormatMode.KeepSourceFormatting;
            case ImportMode.KeepDifferentStyles:
                return ZenbeMex.ImportFormatMode.KeepDifferentStyles;
            default:
                throw new System.InvalidOperationException(StringTable2.Lookup(-2076672556));
        }
    }

    /// <summary>
    /// Nodes belonging to any other document are written through the control tracker's builder.
    /// </summary>
    private ZenbeMex.DocumentBuilder GetBuilder(ZenbeMex.Node node)
    {
        if (node.Document == builder.Document)
        {
            return builder;
        }
        return controlTracker.Builder();
    }

    private ZenbeMex.Loading.LoadOptions CreateLoadOptions()
    {
        ZenbeMex.Loading.LoadOptions options = new ZenbeMex.Loading.LoadOptions();
        // The source document is loaded with the target document's load settings and its resource
        // loading callback.
        options.ApplySettings(builder.Document.GetLoadSettings());
        options.ResourceLoadingCallback = builder.Document.ResourceLoadingCallback;
        return options;
    }

    object IDocumentSaver.GetContainer(object node)
    {
        return CellNavigation.GetContainerNode((ZenbeMex.Node)node);
    }

    object IDocumentSaver.GetContainingCell(object node)
    {
        return CellNavigation.GetContainingCell((ZenbeMex.Node)node);
    }

    object IDocumentSaver.FindCellInTable(object cell, object table)
    {
        ZenbeMex.Tables.Cell current = (ZenbeMex.Tables.Cell)cell;
        // Walks outward through enclosing cells until one whose row belongs to the given table is
        // found. Returns null when no enclosing cell qualifies.
        while (current != null && current.ParentRow.ParentTable != table)
        {
            current = (ZenbeMex.Tables.Cell)(object)current.GetAncestor(ZenbeMex.NodeType.Cell);
        }
        return current;
    }

    object IDocumentSaver.GetAdjacentCell(object cell, bool forward)
    {
        return CellAccess.GetAdjacentCell((ZenbeMex.Tables.Cell)cell, forward);
    }

    object IDocumentSaver.GetCell(object table, int rowIndex, int columnIndex)
    {
        return CellNavigation.GetCellAt((ZenbeMex.Tables.Table)table, rowIndex, columnIndex);
    }

    bool IDocumentSaver.RemoveEmptyParagraph(object paragraphNode)
    {
        ZenbeMex.Paragraph paragraph = (ZenbeMex.Paragraph)paragraphNode;
        TriState state = TriState.False;
        // The final paragraph and the only paragraph of a cell are never removed. For them the
        // state stays False and the method returns true.
        if (!paragraph.IsFinalParagraph() && !NodeUtils.IsSoleCellParagraph(paragraph))
        {
            state = ClassifyParagraph(paragraph);
            if (state == TriState.True)
            {
                paragraph.Remove();
            }
        }
        // Returns false only in the Unknown case, that is, a paragraph holding a marker run and
        // nothing else that disqualifies it.
        return !(state == TriState.Unknown);
    }

    /// <summary>
    /// Scans the children in order. A structured document tag, a non-blank run, a blank run
    /// containing a page break, or any other non-boundary node makes the result False at once.
    /// Otherwise the paragraph is True (removable) unless a marker run was seen, which gives
    /// Unknown. A disqualifying child anywhere wins over an earlier marker.
    /// </summary>
    private static TriState ClassifyParagraph(ZenbeMex.Paragraph paragraph)
    {
        bool hasMarker = false;
        ZenbeMex.Node child = paragraph.FirstChild;
        while (child != null)
        {
            if (child.NodeType == ZenbeMex.NodeType.StructuredDocumentTag)
            {
                return TriState.False;
            }
            if (child.NodeType == ZenbeMex.NodeType.Run)
            {
                string text = child.GetText();
                if (text == zeroWidthSpace)
                {
                    hasMarker = true;
                }
                else
                {
                    if (!StringHelper.IsBlank(text))
                    {
                        return TriState.False;
                    }
                    if (StringHelper.Contains(text, ZenbeMex.ControlChar.PageBreak, false))
                    {
                        return TriState.False;
                    }
                }
            }
            else if (!NodeUtils.IsBoundaryNode(child))
            {
                return TriState.False;
            }
            child = child.NextSibling;
        }
        if (!hasMarker)
        {
            return TriState.True;
        }
        return TriState.Unknown;
    }

    void IDocumentSaver.MarkRun(object run)
    {
        (run as ZenbeMex.Run).Text = zeroWidthSpace;
    }

    /// <summary>
    /// Conversion to horizontally merged cells runs only when CellAccess reports it is needed;
    /// other tables are left unchanged.
    /// </summary>
    void IDocumentSaver.NormalizeMergedCells(object table)
    {
        ZenbeMex.Tables.Table currentTable = (ZenbeMex.Tables.Table)table;
        if (CellAccess.NeedsMergeConversion(currentTable))
        {
            currentTable.ConvertToHorizontallyMergedCells();
        }
    }

    void IDocumentSaver.MergeCells(object first, object last, bool horizontal)
    {
        ZenbeMex.Tables.Cell firstCell = (ZenbeMex.Tables.Cell)first;
        ZenbeMex.Tables.Cell lastCell = (ZenbeMex.Tables.Cell)last;
        CellAccess.MergeCells(firstCell, lastCell, horizontal);
    }

    string IDocumentSaver.GetCellText(object cell)
    {
        string cellMark = ZenbeMex.ControlChar.Cell;
        int markLength = cellMark.Length;
        System.Text.StringBuilder text = new System.Text.StringBuilder();
        ((ZenbeMex.Tables.Cell)cell).WriteText(text);
        // Only the trailing markLength characters are searched. The cell mark is therefore dropped
        // only where it ends the text, and any earlier occurrence is kept.
        text.Replace(cellMark, string.Empty, text.Length - markLength, markLength);
        return text.ToString();
    }

    int IDocumentSaver.GetCellIndex(object cell)
    {
        return ((ZenbeMex.Tables.Cell)cell).GetIndexInRow();
    }

    int IDocumentSaver.GetCellOffset(object cell)
    {
        return TableCellMetrics.SumPreviousCellWidths((ZenbeMex.Tables.Cell)cell);
    }

    bool IDocumentSaver.IsHorizontallyMerged(object cell)
    {
        return CellAccess.IsHorizontallyMerged((ZenbeMex.Tables.Cell)cell);
    }

    bool IDocumentSaver.IsVerticallyMerged(object cell)
    {
        return CellAccess.IsVerticallyMerged((ZenbeMex.Tables.Cell)cell);
    }

    int IDocumentSaver.GetVerticalSpan(object cell)
    {
        return TableCellMetrics.GetVerticalSpan((ZenbeMex.Tables.Cell)cell);
    }

    int IDocumentSaver.GetHorizontalSpan(object cell)
    {
        return TableCellMetrics.GetHorizontalSpan((ZenbeMex.Tables.Cell)cell);
    }

    object IDocumentSaver.GetRow(object cell)
    {
        return ((ZenbeMex.Tables.Cell)cell).GetRow();
    }

    object IDocumentSaver.GetParentTable(object table)
    {
        // Looks above the table for an enclosing table, which gives the outer table of a nested
        // one.
        return ((ZenbeMex.Tables.Table)table).GetAncestor(ZenbeMex.NodeType.Table);
    }

    object IDocumentSaver.GetRowAt(object table, int index)
    {
        return ((ZenbeMex.Tables.Table)table).Rows[index];
    }

    int IDocumentSaver.GetLastRowIndex(object table)
    {
        return ((ZenbeMex.Tables.Table)table).LastRow.GetRowIndex();
    }

    void IDocumentSaver.WriteError(object target, string message)
    {
        ZenbeMex.Node node = (ZenbeMex.Node)target;
        ZenbeMex.DocumentBuilder nodeBuilder = this.GetBuilder(node);
        nodeBuilder.MoveTo(node);
        // The message is written in bold at the target node. The control enclosing that node is
        // then cleared through the tracker.
        nodeBuilder.Font.Bold = true;
        nodeBuilder.Write(message);
        ControlTracker.ClearAncestorControl(node);
    }

    bool IDocumentSaver.IsValidRange(IEntryReader range)
    {
        // Full merge mode accepts any pair of nodes without checking how start and end relate.
        if (range.GetMetadata() == MergeMode.Full)
        {
            return true;
        }
        ZenbeMex.Node start = (ZenbeMex.Node)range.GetKey();
        ZenbeMex.Node end = (ZenbeMex.Node)range.GetValue();
        return RangeVisitorBase.IsRelated(start, end, range.GetMetadata());
    }

    bool IDocumentSaver.AreInSameCell(object first, object second)
    {
        return CellAccess.AreInSameCell((ZenbeMex.Node)first, (ZenbeMex.Node)second);
    }

    /// <summary>
    /// No entry writer is offered; callers receive null.
    /// </summary>
    IEntryWriter IDocumentSaver.GetEntryWriter()
    {
        return null;
    }

    System.Type IDocumentSaver.GetDocumentType()
    {
        return typeof(ZenbeMex.Document);
    }

    bool IDocumentSaver.GetEngineOption()
    {
        return engineOption;
    }

    string IDocumentSaver.GetEngineText()
    {
        return engineText;
    }

    object IDocumentSaver.GetDocument()
    {
        return builder.Document;
    }

    private sealed partial class ResourceCallbackAdapter : ZenbeMex.Loading.IResourceLoadingCallback
    {
        /// <summary>
        /// The callback that was installed on the document before SetImageFromUri swapped in this
        /// adapter.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private readonly ZenbeMex.Loading.IResourceLoadingCallback innerCallback;
        /// <summary>
        /// The action chosen during the load, read back by SetImageFromUri through GetLastAction
        /// after the original callback is restored.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private ZenbeMex.Loading.ResourceLoadingAction lastAction;
        
        internal ResourceCallbackAdapter(ZenbeMex.Loading.IResourceLoadingCallback innerCallback)
        {
            this.innerCallback = innerCallback;
        }
    }
}
