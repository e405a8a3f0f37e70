/// <summary>
/// Reads a document part into the document model and warns about content it cannot keep, alongside
/// standalone helpers for a binary float cache, chart state, list bullet and numbering presets, a
/// title record, a table-row layout element and JSON collection converters.
/// DocumentExporter2.SaveDocument creates one PathDataStream and stores it in the context, and
/// every Read method below pulls from context.GetReader(), so each must leave the reader past the
/// element it consumed for the enclosing loop to continue. Root children go to FontTableReader,
/// WatermarkCleaner or ReadBody; the body goes to sections, sections to paragraph groups, then
/// paragraphs, and each paragraph's FormatCollector ends on the context's collector stack. After
/// the root, orphaned pending paragraphs have been moved into the last section, empty sections get
/// a paragraph, form protection is applied and the handler processes the part buffer.
/// </summary>
internal static class DocumentExporter2 {
    /// <summary>
    /// Marks the context as loading before anything else; when the package has no part under the
    /// looked-up name, the method returns with nothing read. Otherwise the part's buffer feeds the
    /// reader that every private Read method shares through the context, and the same buffer is
    /// handed to the handler at the very end.
    /// </summary>
    internal static void SaveDocument(DocumentContext9 context) {
        context.SetLoading(true);
        DocumentSource source = context.GetPackage().FindPart(new string[]{StringTable2.Lookup(-2076285276)});
        if (source == null) {
            return;
        }
        PathDataStream reader = new PathDataStream(source.GetBuffer());
        // The reader is stored on the context before any dispatch because FontTableReader,
        // WatermarkCleaner and ReadBody all fetch it from there rather than taking it as a
        // parameter.
        context.SetReader(reader);
        ElementHandler2 handler = new ElementHandler2(context.GetDocument(), context.GetOptions());
        // Positions on the root element; the loop then visits only its direct children, and each
        // branch must consume its child so the next MoveToNextChild call starts from the right
        // place.
        DocumentContext9.EnsureElement(context, StringTable2.Lookup(-2076305133));
        while (reader.MoveToNextChild(StringTable2.Lookup(-2076305133))) {
            string name = reader.LocalName();
            if (name == StringTable2.Lookup(-2076305107)) {
                FontTableReader.ReadFontTable(context, handler);
            } else if (name == StringTable2.Lookup(-2076305148)) {
                WatermarkCleaner.RemoveWatermarkShapes(context, handler);
            } else if (name == StringTable2.Lookup(-2076873809)) {
                ReadBody(context, handler);
            } else if (name == StringTable2.Lookup(-2076305065)) {
                // This child is not read into the model; only a data-loss warning is raised for it
                // before the loop moves on.
                context.Warn(ZenbeMex.WarningType.DataLoss, true, StringTable2.Lookup(-2076305087));
            } else {
                // Unrecognised children are skipped whole so their descendants are not mistaken
                // for root children.
                reader.Skip();
            }
        }
        // Post-processing runs only after every root child is read, so it sees all sections,
        // including one AppendPendingParagraphs may have created.
        EnsureSectionParagraphs(context);
        ApplyFormProtection(context);
        // The handler processes the whole part buffer last, after sections and protection are in
        // place.
        handler.Process((System.IO.Stream)source.GetBuffer(), true);
    }
    /// <summary>
    /// Gives each section that is not a continuation and whose body has no paragraph one empty
    /// paragraph. Continuation sections stay untouched even when empty, as do sections that already
    /// hold a paragraph.
    /// </summary>
    private static void EnsureSectionParagraphs(DocumentContext9 context) {
        foreach (ZenbeMex.Section section in context.GetDocument().Sections) {
            if (!section.IsContinuation() && !section.Body.HasParagraph()) {
                section.Body.Paragraphs.Add(new ZenbeMex.Paragraph(context.GetDocument()));
            }
        }
    }
    /// <summary>
    /// Acts only when the context reports form protection. Each section without a direct value
    /// under the checked property key is marked form-protected, so a value already set on a section
    /// wins; the document settings are then switched to enforced AllowOnlyFormFields protection.
    /// When the context is not form-protected, sections and settings are left as they were.
    /// </summary>
    private static void ApplyFormProtection(DocumentContext9 context) {
        foreach (ZenbeMex.Section section in context.GetDocument().Sections) {
            if (context.IsFormProtected() && section.GetProperties().GetDirectValue(2390) == null) {
                section.GetProperties().SetFormProtected(true);
            }
        }
        {
            ProtectionSettings protection = context.GetDocument().GetSettings().Protection;
            if (context.IsFormProtected()) {
                protection.SetEnforced(true);
                protection.SetProtectionType(ZenbeMex.ProtectionType.AllowOnlyFormFields);
            }
        }
    }
    /// <summary>
    /// Reads the body element's children: section elements go to ReadSection, six listed names
    /// raise one data-loss warning each, and everything else is skipped. Body state is set before
    /// the loop, and pending paragraphs are flushed after it so they land in the last section read.
    /// </summary>
    private static void ReadBody(DocumentContext9 context, ElementHandler2 handler) {
        context.SetBodyState(false, true);
        while (context.GetReader().MoveToNextChild(StringTable2.Lookup(-2076873809))) {
            string name = context.GetReader().LocalName();
            if (name == StringTable2.Lookup(-2076721033)) {
                ReadSection(context, handler);
                continue;
            }
            if (name == StringTable2.Lookup(-2076305053)
                || name == StringTable2.Lookup(-2076312160)
                || name == StringTable2.Lookup(-2076304996)
                || name == StringTable2.Lookup(-2076305023)
                || name == StringTable2.Lookup(-2076794031)
                || name == StringTable2.Lookup(-2076718242)) {
                context.Warn(ZenbeMex.WarningType.DataLoss, true, StringTable2.Lookup(-2076304969));
                continue;
            }
            context.GetReader().Skip();
        }
        AppendPendingParagraphs(context);
    }
    /// <summary>
    /// Moves paragraphs collected during parsing into the last section. With an empty list it
    /// returns before touching sections, so no section is created needlessly; with no section at
    /// all it builds one from the section info stored under the looked-up key and adds it to the
    /// document.
    /// </summary>
    private static void AppendPendingParagraphs(DocumentContext9 context) {
        if (context.GetPendingParagraphs().Count < 1) {
            return;
        }
        ZenbeMex.Section section = context.GetDocument().LastSection;
        if (section == null) {
            section = SectionBreakHelper.CreateSectionFromBody(context.GetSectionInfos()[StringTable2.Lookup(-2077113310)]);
            context.GetDocument().Sections.Add(section);
        }
        foreach (ZenbeMex.Paragraph paragraph in context.GetPendingParagraphs()) {
            // Paragraphs that already have a parent were placed elsewhere; appending only orphans
            // avoids reparenting them.
            if (paragraph.ParentNode == null) {
                section.Body.AppendChild<ZenbeMex.Paragraph>(paragraph);
            }
        }
        // Clearing the list makes a second call a no-op instead of re-appending the same
        // paragraphs.
        context.GetPendingParagraphs().Clear();
    }
    /// <summary>
    /// Reads one section element. Attributes are read first, while the reader is still on the
    /// section element, then each child updates the current section name and field info before it
    /// is dispatched.
    /// </summary>
    private static void ReadSection(DocumentContext9 context, ElementHandler2 handler) {
        PathDataStream reader = context.GetReader();
        // Starts null and is carried across children, so EnsureTargetSection receives the previous
        // result and the target can be built once and reused for later children.
        ZenbeMex.CompositeNode target = null;
        ReadSectionAttributes(context);
        while (reader.MoveToNextChild(StringTable2.Lookup(-2076721033))) {
            handler.Process(context.GetReader().GetLineInfo());
            // The attribute value is read from the child, unescaped and stored as the current
            // section name before ResolveField runs, since ResolveField receives only the context.
            context.SetCurrentSectionName(FormatHelper3.UnescapeXmlName(context.GetReader().GetAttribute(StringTable2.Lookup(-2076304612), StringTable2.Lookup(-2077113310))));
            SectionInfo sectionInfo = FieldResultUpdater.ResolveField(context);
            // Only children whose local name is not a known attribute name cause the target to be
            // ensured; others keep whatever target already exists, which may still be null.
            if (!FormatHelper3.IsKnownAttributeName(reader.LocalName())) {
                target = FieldResultUpdater.EnsureTargetSection(context, sectionInfo, target);
            }
            // When ProcessFieldCode reports the child handled, nothing else reads it; otherwise a
            // paragraph group is parsed and any other element is skipped.
            if (!FieldResultUpdater.ProcessFieldCode(context, target, sectionInfo, StringTable2.Lookup(-2076308508))) {
                if (reader.LocalName() == StringTable2.Lookup(-2076993854)) {
                    ReadParagraphGroup(context);
                } else {
                    reader.Skip();
                }
            }
        }
    }
    /// <summary>
    /// Walks every attribute of the current section element; either of two listed names raises a
    /// minor formatting-loss warning, and all other attributes pass without any warning.
    /// </summary>
    private static void ReadSectionAttributes(DocumentContext9 context) {
        PathDataStream reader = context.GetReader();
        while (reader.MoveToNextAttribute()) {
            if (reader.LocalName() == StringTable2.Lookup(-2076308982) || reader.LocalName() == StringTable2.Lookup(-2076308987)) {
                context.Warn(ZenbeMex.WarningType.MinorFormattingLoss, false, StringTable2.Lookup(-2076308508));
            }
        }
    }
    /// <summary>
    /// Reads a paragraph group: attributes first, where either of two names raises a major
    /// formatting-loss warning, then child elements, where only paragraph elements are parsed and
    /// the rest are skipped.
    /// </summary>
    private static void ReadParagraphGroup(DocumentContext9 context) {
        PathDataStream reader = context.GetReader();
        while (reader.MoveToNextAttribute()) {
            if (reader.LocalName() == StringTable2.Lookup(-2076308958) || reader.LocalName() == StringTable2.Lookup(-2076308918)) {
                context.Warn(ZenbeMex.WarningType.MajorFormattingLoss, false, StringTable2.Lookup(-2076308868));
            }
        }
        while (reader.MoveToNextChild(StringTable2.Lookup(-2076993854))) {
            if (reader.LocalName() == StringTable2.Lookup(-2076432751)) {
                ReadParagraph(context);
            } else {
                reader.Skip();
            }
        }
    }
    /// <summary>
    /// Each paragraph gets a fresh FormatCollector; attributes are read before content, in the same
    /// order ReadSection and ReadParagraphGroup use.
    /// </summary>
    private static void ReadParagraph(DocumentContext9 context) {
        FormatCollector collector = new FormatCollector();
        ReadParagraphAttributes(context);
        ReadParagraphContent(context, collector);
    }
    /// <summary>
    /// Every attribute raises exactly one warning: the listed names as major formatting loss with
    /// one shared message, and any other name through WarnUnsupportedAttribute together with the
    /// paragraph element name.
    /// </summary>
    private static void ReadParagraphAttributes(DocumentContext9 context) {
        PathDataStream reader = context.GetReader();
        while (reader.MoveToNextAttribute()) {
            string name = reader.LocalName();
            if (name == StringTable2.Lookup(-2076308176)
                || name == StringTable2.Lookup(-2076308141)
                || name == StringTable2.Lookup(-2076308158)
                || name == StringTable2.Lookup(-2076308118)
                || name == StringTable2.Lookup(-2076323842)
                || name == StringTable2.Lookup(-2076308068)
                || name == StringTable2.Lookup(-2076308895)
                || name == StringTable2.Lookup(-2076308843)
                || name == StringTable2.Lookup(-2076308807)
                || name == StringTable2.Lookup(-2076308819)
                || name == StringTable2.Lookup(-2076308783)
                || name == StringTable2.Lookup(-2076308795)
                || name == StringTable2.Lookup(-2076308759)
                || name == StringTable2.Lookup(-2076308194)
                || name == StringTable2.Lookup(-2076308221)
                || name == StringTable2.Lookup(-2076244565)
                || name == StringTable2.Lookup(-2076431406)
                || name == StringTable2.Lookup(-2076307245)
                || name == StringTable2.Lookup(-2076717812)
                || name == StringTable2.Lookup(-2076431382)
                || name == StringTable2.Lookup(-2076914704)
                || name == StringTable2.Lookup(-2076936368)
                || name == StringTable2.Lookup(-2076907344)) {
                context.Warn(ZenbeMex.WarningType.MajorFormattingLoss, false, StringTable2.Lookup(-2076308084));
                continue;
            }
            context.WarnUnsupportedAttribute(StringTable2.Lookup(-2076432751), reader.LocalName());
        }
    }
    /// <summary>
    /// ContentHandler gets the first chance at each child and fills the collector; children it
    /// declines are reported as data loss when they have one of four listed names, and skipped
    /// otherwise.
    /// </summary>
    private static void ReadParagraphContent(DocumentContext9 context, FormatCollector collector) {
        PathDataStream reader = context.GetReader();
        while (reader.MoveToNextChild(StringTable2.Lookup(-2076432751))) {
            if (!ContentHandler.TryHandle(context, collector)) {
                string name = reader.LocalName();
                if (name == StringTable2.Lookup(-2076308046) || name == StringTable2.Lookup(-2076432751) || name == StringTable2.Lookup(-2076397581) || name == StringTable2.Lookup(-2076308008)) {
                    context.Warn(ZenbeMex.WarningType.DataLoss, true, StringTable2.Lookup(-2076308084));
                } else {
                    reader.Skip();
                }
            }
        }
        // The collector is pushed even when no child added anything, so the stack gains one entry
        // per paragraph read.
        context.GetCollectorStack().Push(collector);
    }
}
/// <summary>
/// Stores a float array in a file as a 32-bit count followed by that many single-precision values,
/// using the little-endian layout of BinaryReader and BinaryWriter.
/// </summary>
internal sealed class FloatCache : FileSourceBase {
    /// <summary>
    /// The file extension comes from the string table and is the same for every instance.
    /// </summary>
    public FloatCache(string path) : base(path) {
        SetFileExtension(StringTable2.Lookup(-2076928883));
    }
    /// <summary>
    /// Reads the count first; a negative count, as SaveFloats writes for a null array, yields null,
    /// while zero yields an empty array. A file shorter than its count promises ends in
    /// EndOfStreamException from BinaryReader.
    /// </summary>
    protected override float[] LoadFloats(string path) {
        using (System.IO.FileStream stream = System.IO.File.OpenRead(path))
        using (System.IO.BinaryReader reader = new System.IO.BinaryReader(stream)) {
            int count = reader.ReadInt32();
            if (count < 0) {
                return null;
            }
            float[] values = new float[count];
            for (int i = 0; i < count; i++) {
                values[i] = reader.ReadSingle();
            }
            return values;
        }
    }
    /// <summary>
    /// Example: {1.5f, 2f} writes the count 2 and two floats, twelve bytes in all; null writes only
    /// -1, four bytes, which LoadFloats reads back as null. File.Create truncates any existing file
    /// first.
    /// </summary>
    protected override void SaveFloats(string path, float[] values) {
        using (System.IO.FileStream stream = System.IO.File.Create(path))
        using (System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream)) {
            if (values == null) {
                // The literal is an int, so this writes four bytes, matching the ReadInt32 in
                // LoadFloats.
                writer.Write(-1);
                return;
            }
            writer.Write(values.Length);
            foreach (float value in values) {
                writer.Write(value);
            }
        }
    }
}
/// <summary>
/// Holds chart-level state for a chart shape and exposes it through IShapeProps; drawingContext
/// links back to the builder whose shape supplies the document and the warning callback.
/// </summary>
internal sealed class ChartContext2 : PropertyHolderBase, IShapeProps {
    private bool isDataLinked;
    private ChartErrorBars fillFormat;
    private ChartErrorBars lineFormat;
    private ZenbeMex.Drawing.Charts.ChartLegend legend;
    private ChartCategoryCollection plotAreaFormat;
    private ChartGroup seriesCollection;
    private bool isSmoothed;
    private bool showDataLabels;
    private ChartErrorBars effectFormat;
    /// <summary>
    /// A null value here makes GetChartTitle return null and HasActiveLink false.
    /// </summary>
    private ChartAxisBase workbookLink;
    private ChartAxisLayout plotSettings;
    /// <summary>
    /// GetTitleFontSize, GetDocument and the refresh in SetDataLinkEnabled read this without a null
    /// check, so SetDrawingContext has to be called before them; RaiseWarning alone tolerates null.
    /// </summary>
    [ZenbeMex.XAttr.Link]
    private ChartPartBuilder drawingContext;
    /// <summary>
    /// Stays GhpKind.Default until SetChartType changes it.
    /// </summary>
    private GhpKind chartType = GhpKind.Default;
    public ChartContext2() {
    }
    /// <summary>
    /// Returns null without workbookLink and its explicit title when it has one. Otherwise it
    /// starts from the default alias text and uses the first series name only when there is exactly
    /// one group, its auto title is not deleted, it has at least one series, it has one series or
    /// does not vary colors, and that series has a name reference. Example: one group with two
    /// series and VaryColors set keeps the default text.
    /// </summary>
    public FieldValue GetChartTitle() {
        if (WorkbookLink() == null) {
            return null;
        }
        if (WorkbookLink().GetTitle() != null) {
            return WorkbookLink().GetTitle();
        }
        string title = AliasTable.GetAliasMap();
        if (GetSeriesCollection().GetGroups().Count == 1 && !GetSeriesCollection().GetFirstGroup().IsAutoTitleDeleted()) {
            ChartContext group = GetSeriesCollection().GetFirstGroup();
            if (group.GetSeries().GetCount() > 0) {
                if (group.GetSeries().GetCount() == 1 || !group.IsVaryColors()) {
                    ZenbeMex.Drawing.Charts.ChartSeries series = group.GetSeries()[0];
                    if (series.GetNameReference() != null) {
                        title = series.Name;
                    }
                }
            }
        }
        return AxisLayoutHelper.CreateTitle(title);
    }
    /// <summary>
    /// Multiplies by 1.2 and rounds to the nearest int: 10 gives 12, and 3 gives 3.6 and so 4.
    /// Since 1.2 times an integer never has a fractional part of exactly one half, the midpoint
    /// rule of Math.Round does not come into play apart from floating-point error.
    /// </summary>
    public int ScaleDimension(int value) {
        return (int)System.Math.Round(value * 1.2);
    }
    /// <summary>
    /// Does nothing when there is no drawing context or the shape's document has no warning
    /// callback; otherwise the warning is reported with DrawingML as its source.
    /// </summary>
    public void RaiseWarning(ZenbeMex.WarningType warningType, string description) {
        if (drawingContext == null) {
            return;
        }
        ZenbeMex.IWarningCallback callback = drawingContext.GetShape().Document.WarningCallback;
        if (callback != null) {
            callback.Warning(new ZenbeMex.WarningInfo(warningType, ZenbeMex.WarningSource.DrawingML, description));
        }
    }
    internal void SetDrawingContext(ChartPartBuilder value) {
        drawingContext = value;
    }
    /// <summary>
    /// MemberwiseClone copies the value fields and, by reference, drawingContext; each owned part
    /// that is present is then replaced by its own copy so edits to the clone do not reach the
    /// original. workbookLink gets its owner, seriesCollection its context and legend its clone
    /// target set to the copy, so those parts point back at the clone. Null parts stay null.
    /// </summary>
    internal ChartContext2 Clone() {
        ChartContext2 copy = (ChartContext2)MemberwiseClone();
        if (workbookLink != null) {
            copy.workbookLink = workbookLink.Clone();
            copy.workbookLink.SetOwner(copy);
        }
        if (fillFormat != null) {
            copy.fillFormat = fillFormat.CloneState();
        }
        if (lineFormat != null) {
            copy.lineFormat = lineFormat.CloneState();
        }
        if (effectFormat != null) {
            copy.effectFormat = effectFormat.CloneState();
        }
        if (legend != null) {
            copy.legend = legend.CloneFor(copy);
        }
        if (plotAreaFormat != null) {
            copy.plotAreaFormat = plotAreaFormat.Clone();
        }
        if (seriesCollection != null) {
            ChartGroup groupCopy = seriesCollection.Copy();
            groupCopy.SetContext(copy);
            copy.seriesCollection = groupCopy;
        }
        if (plotSettings != null) {
            copy.plotSettings = plotSettings.Clone();
        }
        // The base property set is cloned as well and handed to the copy through TabStops.
        copy.TabStops(this.CloneProperties());
        return copy;
    }
    internal ChartPartBuilder GetDrawingContext() {
        return drawingContext;
    }
    internal bool IsDataLinked() {
        return isDataLinked;
    }
    internal void SetDataLinked(bool value) {
        isDataLinked = value;
    }
    internal bool IsSmoothed() {
        return isSmoothed;
    }
    internal void SetSmoothed(bool value) {
        isSmoothed = value;
    }
    internal bool ShowDataLabels() {
        return showDataLabels;
    }
    internal void SetShowDataLabels(bool value) {
        showDataLabels = value;
    }
    internal ChartErrorBars GetFillFormat() {
        return fillFormat;
    }
    internal void SetFillFormat(ChartErrorBars value) {
        fillFormat = value;
    }
    internal ChartErrorBars GetLineFormat() {
        return lineFormat;
    }
    internal void SetLineFormat(ChartErrorBars value) {
        lineFormat = value;
    }
    internal ChartErrorBars GetEffectFormat() {
        return effectFormat;
    }
    internal void SetEffectFormat(ChartErrorBars value) {
        effectFormat = value;
    }
    internal GhpKind GetChartType() {
        return chartType;
    }
    internal void SetChartType(GhpKind value) {
        chartType = value;
    }
    internal ZenbeMex.Drawing.Charts.ChartLegend GetLegend() {
        return legend;
    }
    internal void SetLegend(ZenbeMex.Drawing.Charts.ChartLegend value) {
        legend = value;
    }
    internal ChartCategoryCollection GetPlotAreaFormat() {
        return plotAreaFormat;
    }
    internal void SetPlotAreaFormat(ChartCategoryCollection value) {
        plotAreaFormat = value;
    }
    internal ChartGroup GetSeriesCollection() {
        return seriesCollection;
    }
    internal void SetSeriesCollection(ChartGroup value) {
        seriesCollection = value;
    }
    internal ChartAxisLayout GetPlotSettings() {
        return plotSettings;
    }
    internal void SetPlotSettings(ChartAxisLayout value) {
        plotSettings = value;
    }
    public ChartAxisBase WorkbookLink() {
        return workbookLink;
    }
    public void SetWorkbookLink(ChartAxisBase value) {
        workbookLink = value;
    }
    public ElementAlignment DefaultChartKind() {
        return ElementAlignment.None;
    }
    bool IShapeProps.HasActiveLink() {
        // True only when data linking is off and a workbook link exists; SetDataLinkEnabled(false)
        // creates the link, so after that call this reports true.
        return !IsDataLinked() && WorkbookLink() != null;
    }
    string IShapeProps.GetAliasName() {
        return AliasTable.GetAliasMap();
    }
    double IShapeProps.GetTitleFontSize() {
        // 18 normally and 14 when the drawing context is compact; the label size is fixed at 14
        // either way.
        return drawingContext.IsCompact() ? 14 : 18;
    }
    double IShapeProps.GetLabelFontSize() {
        return 14d;
    }
    OpaqueCode IShapeProps.GetOpaqueCode() {
        return OpaqueCode.Chart;
    }
    ChartPartBuilder IShapeProps.GetDrawingContext() {
        return drawingContext;
    }
    internal ZenbeMex.DocumentBase GetDocument() {
        // Reaches the document through the drawing context's shape, so SetDrawingContext must have
        // been called.
        return drawingContext.GetShape().Document;
    }
    public bool DataLinkEnabled() {
        return IsDataLinked();
    }
    /// <summary>
    /// Setting the current value returns early, so no refresh happens. Turning linking off ensures
    /// a workbook link exists and then refreshes the drawing context; turning it on only updates
    /// the flag and keeps any existing link.
    /// </summary>
    public void SetDataLinkEnabled(bool value) {
        if (IsDataLinked() == value) {
            return;
        }
        SetDataLinked(value);
        if (!value) {
            if (workbookLink == null) {
                workbookLink = new ChartAxisBase(this);
            }
            drawingContext.Refresh();
        }
    }
}
/// <summary>
/// Immutable description of a list bullet or numbering preset; every instance is built in the
/// static constructor and registered in the all list, so the set is fixed once the type
/// initialises.
/// </summary>
internal sealed class FormatSpec {
    private readonly bool isBullet;
    private readonly string key;
    private readonly string altFormatKey;
    private readonly ZenbeMex.Lists.ListTemplate listTemplate;
    private readonly ZenbeMex.NumberStyle numberStyle;
    private readonly string bulletFont;
    private readonly string bulletChar;
    private static readonly FormatSpec circleBullet;
    private static readonly FormatSpec defaultBullet;
    private static readonly FormatSpec squareBullet;
    private static readonly FormatSpec arabicNumber;
    private static readonly FormatSpec leadingZeroNumber;
    private static readonly FormatSpec lowercaseLetter;
    private static readonly FormatSpec lowercaseRoman;
    private static readonly FormatSpec uppercaseLetter;
    private static readonly FormatSpec uppercaseRoman;
    /// <summary>
    /// Registration order here is the order FindByKey searches in.
    /// </summary>
    private static readonly System.Collections.Generic.List<FormatSpec> all;
    private FormatSpec(string key, bool isBullet, string altFormatKey, ZenbeMex.Lists.ListTemplate listTemplate, ZenbeMex.NumberStyle numberStyle, string bulletFont, string bulletChar) {
        this.key = key;
        this.isBullet = isBullet;
        this.altFormatKey = altFormatKey;
        this.listTemplate = listTemplate;
        this.numberStyle = numberStyle;
        this.bulletFont = bulletFont;
        this.bulletChar = bulletChar;
    }
    /// <summary>
    /// all must exist before the first Add call because each helper appends to it. The nine presets
    /// kept in fields are the ones FromListLevel, GetPresetByStyle and GetBulletByLevel hand out;
    /// the last five are reachable only through FindByKey. Bullet presets reuse their key as the
    /// alternate format key, while numbering presets get a separate alternate key, empty for three
    /// of them.
    /// </summary>
    static FormatSpec() {
        all = new System.Collections.Generic.List<FormatSpec>();
        circleBullet = AddBullet(StringTable2.Lookup(-2076799154), StringTable2.Lookup(-2076799154), ZenbeMex.Lists.ListTemplate.BulletCircle, StringTable2.Lookup(-2076887546), StringTable2.Lookup(-2076889016));
        defaultBullet = AddBullet(StringTable2.Lookup(-2076433521), StringTable2.Lookup(-2076433521), ZenbeMex.Lists.ListTemplate.BulletDefault, StringTable2.Lookup(-2076970419), StringTable2.Lookup(-2076913400));
        squareBullet = AddBullet(StringTable2.Lookup(-2076720526), StringTable2.Lookup(-2076720526), ZenbeMex.Lists.ListTemplate.BulletSquare, StringTable2.Lookup(-2076970440), StringTable2.Lookup(-2076913315));
        arabicNumber = AddNumber(StringTable2.Lookup(-2076907347), StringTable2.Lookup(-2076898735), ZenbeMex.Lists.ListTemplate.NumberDefault, ZenbeMex.NumberStyle.Arabic);
        leadingZeroNumber = AddNumber(StringTable2.Lookup(-2076434223), StringTable2.Lookup(-2076898735), ZenbeMex.Lists.ListTemplate.NumberDefault, ZenbeMex.NumberStyle.LeadingZero);
        lowercaseLetter = AddNumber(StringTable2.Lookup(-2076433628), StringTable2.Lookup(-2076887082), ZenbeMex.Lists.ListTemplate.NumberLowercaseLetterDot, ZenbeMex.NumberStyle.LowercaseLetter);
        uppercaseLetter = AddNumber(StringTable2.Lookup(-2076433590), StringTable2.Lookup(-2076887882), ZenbeMex.Lists.ListTemplate.NumberUppercaseLetterDot, ZenbeMex.NumberStyle.UppercaseLetter);
        lowercaseRoman = AddNumber(StringTable2.Lookup(-2076433646), StringTable2.Lookup(-2076873754), ZenbeMex.Lists.ListTemplate.NumberLowercaseRomanDot, ZenbeMex.NumberStyle.LowercaseRoman);
        uppercaseRoman = AddNumber(StringTable2.Lookup(-2076433664), StringTable2.Lookup(-2076887810), ZenbeMex.Lists.ListTemplate.NumberUppercaseRomanDot, ZenbeMex.NumberStyle.UppercaseRoman);
        AddNumber(StringTable2.Lookup(-2076434178), StringTable2.Lookup(-2076887082), ZenbeMex.Lists.ListTemplate.NumberLowercaseLetterDot, ZenbeMex.NumberStyle.LowercaseLetter);
        AddNumber(StringTable2.Lookup(-2076434196), StringTable2.Lookup(-2076887882), ZenbeMex.Lists.ListTemplate.NumberUppercaseLetterDot, ZenbeMex.NumberStyle.UppercaseLetter);
        AddNumber(StringTable2.Lookup(-2076433610), string.Empty, ZenbeMex.Lists.ListTemplate.NumberLowercaseLetterDot, ZenbeMex.NumberStyle.LowercaseLetter);
        AddNumber(StringTable2.Lookup(-2076190732), string.Empty, ZenbeMex.Lists.ListTemplate.NumberUppercaseLetterDot, ZenbeMex.NumberStyle.UppercaseLetter);
        AddNumber(StringTable2.Lookup(-2076433510), string.Empty, ZenbeMex.Lists.ListTemplate.NumberDefault, ZenbeMex.NumberStyle.Arabic);
    }
    /// <summary>
    /// Linear search in registration order; the first preset whose key compares equal through
    /// StringHelper.AreEqual wins, and an unmatched key gives null.
    /// </summary>
    internal static FormatSpec FindByKey(string key) {
        foreach (FormatSpec spec in all) {
            if (StringHelper.AreEqual(spec.GetKey(), key)) {
                return spec;
            }
        }
        return null;
    }
    /// <summary>
    /// One looked-up style gives the Arabic numbering preset, another a bullet chosen by level, and
    /// any other value gives null.
    /// </summary>
    internal static FormatSpec GetPresetByStyle(string style, int level) {
        if (style == StringTable2.Lookup(-2076441968)) {
            return arabicNumber;
        }
        if (style == StringTable2.Lookup(-2076441959)) {
            return GetBulletByLevel(level);
        }
        return null;
    }
    /// <summary>
    /// A bullet match from FindBullet takes priority; otherwise the number style picks the
    /// numbering preset, with ordinal, number, ordinal-text and any unlisted style falling back to
    /// Arabic. Because every switch branch returns a preset assigned in the static constructor, the
    /// result is never null.
    /// </summary>
    internal static FormatSpec FromListLevel(ZenbeMex.Lists.ListLevel level) {
        FormatSpec bullet = FindBullet(level);
        if (bullet != null) {
            return bullet;
        }
        switch (level.NumberStyle) {
        case ZenbeMex.NumberStyle.Arabic:
        case ZenbeMex.NumberStyle.Ordinal:
        case ZenbeMex.NumberStyle.Number:
        case ZenbeMex.NumberStyle.OrdinalText:
            return arabicNumber;
        case ZenbeMex.NumberStyle.LeadingZero:
            return leadingZeroNumber;
        case ZenbeMex.NumberStyle.LowercaseLetter:
            return lowercaseLetter;
        case ZenbeMex.NumberStyle.LowercaseRoman:
            return lowercaseRoman;
        case ZenbeMex.NumberStyle.UppercaseLetter:
            return uppercaseLetter;
        case ZenbeMex.NumberStyle.UppercaseRoman:
            return uppercaseRoman;
        default:
            return arabicNumber;
        }
    }
    /// <summary>
    /// Reference equality short-circuits; otherwise all seven fields must match, with key and
    /// alternate key compared by == and bullet font and character through StringHelper.AreEqual.
    /// </summary>
    internal bool IsSameAs(FormatSpec other) {
        if (other == null) {
            return false;
        }
        if ((object)this == (object)other) {
            return true;
        }
        return this.IsBullet() == other.IsBullet() && GetAltFormatKey() == other.GetAltFormatKey() && GetListTemplate() == other.GetListTemplate() && GetNumberStyle() == other.GetNumberStyle() && this.GetKey() == other.GetKey() && StringHelper.AreEqual(GetBulletFont(), other.GetBulletFont()) && StringHelper.AreEqual(GetBulletChar(), other.GetBulletChar());
    }
    /// <summary>
    /// Cycles through three bullets by level: 0 default, 1 circle, 2 square, so level 4 gives
    /// circle and level 5 square. A negative level gives a negative remainder in C#, such as -1,
    /// which falls to the default case and returns null.
    /// </summary>
    private static FormatSpec GetBulletByLevel(int level) {
        switch (level % 3) {
        case 0:
            return defaultBullet;
        case 1:
            return circleBullet;
        case 2:
            return squareBullet;
        default:
            return null;
        }
    }
    /// <summary>
    /// The number format is compared against the same looked-up strings the static constructor
    /// stores as bullet font for the default, circle and square presets. If none matches, bullet or
    /// no-number styles still get a bullet cycled by level number, and any other style gives null
    /// so FromListLevel falls back to numbering.
    /// </summary>
    private static FormatSpec FindBullet(ZenbeMex.Lists.ListLevel level) {
        string numberFormat = level.NumberFormat;
        if (numberFormat == StringTable2.Lookup(-2076970419)) {
            return defaultBullet;
        }
        if (numberFormat == StringTable2.Lookup(-2076887546)) {
            return circleBullet;
        }
        if (numberFormat == StringTable2.Lookup(-2076970440)) {
            return squareBullet;
        }
        if (level.NumberStyle == ZenbeMex.NumberStyle.Bullet || level.NumberStyle == ZenbeMex.NumberStyle.None) {
            return GetBulletByLevel(level.GetLevelNumber());
        }
        return null;
    }
    private static FormatSpec AddBullet(string key, string altFormatKey, ZenbeMex.Lists.ListTemplate listTemplate, string bulletFont, string bulletChar) {
        // Bullets always carry NumberStyle.Bullet and a true isBullet flag.
        FormatSpec spec = new FormatSpec(key, true, altFormatKey, listTemplate, ZenbeMex.NumberStyle.Bullet, bulletFont, bulletChar);
        all.Add(spec);
        return spec;
    }
    private static FormatSpec AddNumber(string key, string altFormatKey, ZenbeMex.Lists.ListTemplate listTemplate, ZenbeMex.NumberStyle numberStyle) {
        // Numbering presets get empty bullet font and character, so IsSameAs sees them as equal on
        // those two fields.
        FormatSpec spec = new FormatSpec(key, false, altFormatKey, listTemplate, numberStyle, string.Empty, string.Empty);
        all.Add(spec);
        return spec;
    }
    internal bool IsBullet() {
        return isBullet;
    }
    internal string GetKey() {
        return key;
    }
    internal string GetAltFormatKey() {
        return altFormatKey;
    }
    internal ZenbeMex.Lists.ListTemplate GetListTemplate() {
        return listTemplate;
    }
    internal ZenbeMex.NumberStyle GetNumberStyle() {
        return numberStyle;
    }
    internal string GetBulletFont() {
        return bulletFont;
    }
    internal string GetBulletChar() {
        return bulletChar;
    }
}
/// <summary>
/// Binary record of the Title kind whose first data byte is kept apart from the rest: GetFirstByte
/// reads index 0 and GetPayloadBytes copies the bytes after it.
/// </summary>
internal sealed class TitleRecord : BinaryRecord5 {
    public TitleRecord(bool isInternal, bool isEncoded, byte[] data) : base(RecordKind2.Title, isInternal, isEncoded, data) {
    }
    /// <summary>
    /// Builds the data from a separate first byte and payload and always marks it as not encoded;
    /// the int is narrowed to a byte, so 300 is stored as 44 in the default unchecked context.
    /// </summary>
    public TitleRecord(bool isInternal, int firstByte, byte[] payload) : base(RecordKind2.Title, isInternal, false, ByteArrayHelper.Prepend(payload, (byte)firstByte)) {
    }
    /// <summary>
    /// Returns the byte widened to an int between 0 and 255; the data needs at least one byte.
    /// </summary>
    public int GetFirstByte() {
        return Data[0];
    }
    public byte[] GetPayloadBytes() {
        return ByteArrayHelper.CopyRange(Data, 1, Data.Length);
    }
}
/// <summary>
/// Layout element for a table row on a page: coordinates come from the source entity converted to
/// points, and layout visits the row's cells between a start and an end call.
/// </summary>
internal sealed class BorderStyle2 : LayoutElement {
    private readonly PageNode page;
    internal BorderStyle2(LayoutEntity2 source, PageNode page) : base(source) {
        this.page = page;
    }
    /// <summary>
    /// Each coordinate getter returns 0 without a source, so a detached element reports an empty
    /// box at the origin.
    /// </summary>
    internal override float GetX() {
        if (GetSource() == null) {
            return 0f;
        }
        return UnitConverter.ToPoints(GetSource().Left());
    }
    internal override float GetWidth() {
        if (GetSource() == null) {
            return 0f;
        }
        return UnitConverter.ToPoints(GetSource().Width());
    }
    internal override float GetY() {
        if (GetSource() == null) {
            return 0f;
        }
        return UnitConverter.ToPoints(GetSource().Top());
    }
    internal override float GetHeight() {
        if (GetSource() == null) {
            return 0f;
        }
        return UnitConverter.ToPoints(GetSource().Height());
    }
    /// <summary>
    /// The rectangle is shifted left by the element's own X and spans the page width at the row's
    /// height; an element at X = 72 starts at -72.
    /// </summary>
    internal override System.Drawing.RectangleF Bounds {
        get {
            return new System.Drawing.RectangleF(-GetX(), 0f, UnitConverter.ToPoints(page.Width()), GetHeight());
        }
    }
    /// <summary>
    /// Requires the source to be a TableRowLayout, since the cast throws InvalidCastException
    /// otherwise. Without a source nothing is visited, not even the start and end calls.
    /// </summary>
    internal override void Layout(DocumentVisitor4 visitor) {
        if (GetSource() == null) {
            return;
        }
        TableRowLayout row = (TableRowLayout)(object)GetSource();
        visitor.VisitStart(this);
        LayoutElement.LayoutChain(visitor, row.GetFirstCell());
        visitor.VisitEnd(this);
    }
    /// <summary>
    /// Returns the row's IsInTable result and, like Layout, needs a TableRowLayout source.
    /// </summary>
    internal bool IsFloating() {
        return ((TableRowLayout)(object)GetSource()).IsInTable();
    }
}
/// <summary>
/// Chooses and builds a JSON converter for any enumerable type by testing it against a fixed
/// sequence of collection shapes and closing a generic converter over it through reflection.
/// </summary>
[RequiresRuntimeCode("JSON serialization and deserialization might require types that cannot be statically analyzed and might need runtime code generation. Use System.Text.Json source generation for native AOT applications.")]
internal sealed class CollectionConverterFactory2 : JsonConverterFactoryBase {
    [RequiresDynamicCode("JSON serialization and deserialization might require types that cannot be statically analyzed. Use the overload that takes a JsonTypeInfo or JsonSerializerContext, or make sure all of the required types are preserved.")]
    public CollectionConverterFactory2() {
    }
    /// <summary>
    /// Shared instances returned for the exact non-generic interface types, so those requests need
    /// no reflection.
    /// </summary>
    private static readonly DictionaryWriter2<System.Collections.IDictionary> dictionaryConverter = new DictionaryWriter2<System.Collections.IDictionary>();
    private static readonly EnumerableSerializer<System.Collections.IEnumerable> enumerableConverter = new EnumerableSerializer<System.Collections.IEnumerable>();
    private static readonly CollectionSerializer<System.Collections.IList> listConverter = new CollectionSerializer<System.Collections.IList>();
    /// <summary>
    /// Accepts every type assignable to non-generic IEnumerable; CreateConverter ends in an else
    /// branch, so each such type reaches some converter.
    /// </summary>
    public override bool CanConvert(System.Type typeToConvert) {
        return typeof(System.Collections.IEnumerable).IsAssignableFrom(typeToConvert);
    }
    [PlatformWarning("ReflectionAnalysis", "IL2026:RequiresUnreferencedCode", Justification = "The ctor is marked RequiresUnreferencedCode.")]
    public override JsonConverter CreateConverter(System.Type typeToConvert, SerializationContext context) {
        System.Type elementType = null;
        System.Type keyType = null;
        System.Type converterType, actualType;
        if (typeToConvert.IsArray) {
            // Multi-dimensional arrays go to the generic resolver instead of the array converter.
            if (typeToConvert.GetArrayRank() > 1) {
                return ConverterResolver.CreateGenericConverter(typeToConvert, null);
            }
            converterType = typeof(ArrayCollector<,>);
            elementType = typeToConvert.GetElementType();
        } else if ((actualType = TypeHelper.GetCompatibleGenericBaseClass(typeToConvert, typeof(System.Collections.Generic.List<>))) != null) {
            converterType = typeof(ListConverter2<,>);
            elementType = actualType.GetGenericArguments()[0];
        } else if ((actualType = TypeHelper.GetCompatibleGenericBaseClass(typeToConvert, typeof(System.Collections.Generic.Dictionary<,>))) != null) {
            System.Type[] arguments = actualType.GetGenericArguments();
            converterType = typeof(DictionaryConverter<,,>);
            keyType = arguments[0];
            elementType = arguments[1];
        } else if (TypeHelper.IsImmutableDictionaryType(typeToConvert)) {
            System.Type[] arguments = typeToConvert.GetGenericArguments();
            converterType = typeof(ImmutableDictionaryConverter<,,>);
            keyType = arguments[0];
            elementType = arguments[1];
        } else if ((actualType = TypeHelper.GetCompatibleGenericInterface(typeToConvert, typeof(System.Collections.Generic.IDictionary<,>))) != null) {
            System.Type[] arguments = actualType.GetGenericArguments();
            converterType = typeof(DictionaryEntryAssigner<,,>);
            keyType = arguments[0];
            elementType = arguments[1];
        } else if ((actualType = TypeHelper.GetCompatibleGenericInterface(typeToConvert, typeof(System.Collections.Generic.IReadOnlyDictionary<,>))) != null) {
            System.Type[] arguments = actualType.GetGenericArguments();
            converterType = typeof(DictionaryWriter<,,>);
            keyType = arguments[0];
            elementType = arguments[1];
        } else if (TypeHelper.IsImmutableEnumerableType(typeToConvert)) {
            converterType = typeof(ReadOnlyCollectionConverter<,>);
            elementType = typeToConvert.GetGenericArguments()[0];
        } else if ((actualType = TypeHelper.GetCompatibleGenericInterface(typeToConvert, typeof(System.Collections.Generic.IList<>))) != null) {
            converterType = typeof(IListConverter<,>);
            elementType = actualType.GetGenericArguments()[0];
        } else if ((actualType = TypeHelper.GetCompatibleGenericInterface(typeToConvert, typeof(System.Collections.Generic.ISet<>))) != null) {
            converterType = typeof(SetAccumulator<,>);
            elementType = actualType.GetGenericArguments()[0];
        } else if ((actualType = TypeHelper.GetCompatibleGenericInterface(typeToConvert, typeof(System.Collections.Generic.ICollection<>))) != null) {
            converterType = typeof(CollectionConverter<,>);
            elementType = actualType.GetGenericArguments()[0];
        } else if ((actualType = TypeHelper.GetCompatibleGenericBaseClass(typeToConvert, typeof(System.Collections.Generic.Stack<>))) != null) {
            converterType = typeof(StackAccumulator<,>);
            elementType = actualType.GetGenericArguments()[0];
        } else if ((actualType = TypeHelper.GetCompatibleGenericBaseClass(typeToConvert, typeof(System.Collections.Generic.Queue<>))) != null) {
            converterType = typeof(QueuedCollector<,>);
            elementType = actualType.GetGenericArguments()[0];
        } else if ((actualType = TypeHelper.GetCompatibleGenericBaseClass(typeToConvert, typeof(System.Collections.Concurrent.ConcurrentStack<>))) != null) {
            converterType = typeof(ConcurrentStackPusher<,>);
            elementType = actualType.GetGenericArguments()[0];
        } else if ((actualType = TypeHelper.GetCompatibleGenericBaseClass(typeToConvert, typeof(System.Collections.Concurrent.ConcurrentQueue<>))) != null) {
            converterType = typeof(ConcurrentQueueConverter<,>);
            elementType = actualType.GetGenericArguments()[0];
        } else if ((actualType = TypeHelper.GetCompatibleGenericInterface(typeToConvert, typeof(System.Collections.Generic.IEnumerable<>))) != null) {
            converterType = typeof(ListCollector<,>);
            elementType = actualType.GetGenericArguments()[0];
        } else if (typeof(System.Collections.IDictionary).IsAssignableFrom(typeToConvert)) {
            if (typeToConvert == typeof(System.Collections.IDictionary)) {
                return dictionaryConverter;
            }
            converterType = typeof(DictionaryWriter2<>);
        } else if (typeof(System.Collections.IList).IsAssignableFrom(typeToConvert)) {
            if (typeToConvert == typeof(System.Collections.IList)) {
                return listConverter;
            }
            converterType = typeof(CollectionSerializer<>);
        } else if (MethodLookup.IsStackOrQueue(typeToConvert)) {
            converterType = typeof(ObjectConverter2<>);
        } else {
            if (typeToConvert == typeof(System.Collections.IEnumerable)) {
                return enumerableConverter;
            }
            converterType = typeof(EnumerableSerializer<>);
        }
        // The converter's generic arity decides the type arguments: one takes only the collection
        // type, two add the element type, three add key then element. Example: Dictionary<string,
        // int> gives DictionaryConverter<Dictionary<string, int>, string, int>.
        int argumentCount = converterType.GetGenericArguments().Length;
        System.Type genericType;
        if (argumentCount == 1) {
            genericType = converterType.MakeGenericType(new System.Type[]{typeToConvert});
        } else if (argumentCount == 2) {
            CallState.AssertNotNull(elementType);
            genericType = converterType.MakeGenericType(new System.Type[]{typeToConvert, elementType});
        } else {
            CallState.AssertNotNull(elementType);
            CallState.AssertNotNull(keyType);
            genericType = converterType.MakeGenericType(new System.Type[]{typeToConvert, keyType, elementType});
        }
        // No arguments are passed, so the closed converter type's public parameterless constructor
        // is the one used.
        return (JsonConverter)System.Activator.CreateInstance(genericType, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public, (System.Reflection.Binder)null, (object[])null, (System.Globalization.CultureInfo)null);
    }
}
