/// <summary>
/// Gathers unrelated internal helpers for the ZenbeMex document and layout engine. It includes
/// math-section layout, a header-checked cipher transform, a CSV dump of property entries, a lazily
/// grown power table for a multiplier, and a theme XML writer that emits color, font and format
/// schemes in a fixed nesting. The largest part places glyph clusters into runs from fonts, offsets
/// and spacing, then measures them. Smaller pieces rewrite field references in token streams, carry
/// a one-byte error code through serialization, and split frames into consecutive groups by whether
/// each has a header or footer.
/// </summary>
internal sealed class NamedStringElement : ChatMessage {
    internal NamedStringElement(string text) : base(text) {
    }
    [System.Runtime.CompilerServices.SpecialName]
    [ZenbeMex.XAttr.xyy]
    protected override string ResolveName() {
        return StringTable.cgza(1247172854);
    }
}
/// <summary>
/// All three fields start at offset 0 and share the same memory, so writing through one view
/// changes what the other two read. Only one view is meaningful at a time.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Explicit)]
internal struct SharedBufferView {
    [System.Runtime.InteropServices.FieldOffset(0)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal LayoutUnion AsPrimary;
    [System.Runtime.InteropServices.FieldOffset(0)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal CellState AsSecondary;
    [System.Runtime.InteropServices.FieldOffset(0)]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal rwy AsTertiary;
    /// <summary>
    /// Computed once by SizeCalculator when the type is first used, then kept for the life of the
    /// process.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly int Size = SizeCalculator<SharedBufferView>.dhub();
}
/// <summary>
/// Lays out the nodes of the wrapped math container in a fixed order. Arrange converts and splits
/// them into sections for a given width, Draw renders those sections, and CreateResult collects the
/// closed ones into a group.
/// </summary>
internal sealed class SectionBuilder : IShapeGeometry {
    /// <summary>
    /// Holds the converted node metrics from the last Arrange call. It stays null until Arrange
    /// runs.
    /// </summary>
    private System.Collections.Generic.List<ILayoutMetrics> items;
    private readonly IMathContainer container;
    private readonly IModuleProvider moduleProvider;
    /// <summary>
    /// Starts as an empty list, so Draw and CreateResult before Arrange draw nothing and return an
    /// empty group.
    /// </summary>
    private System.Collections.Generic.IList<RangeSpan> sections = new System.Collections.Generic.List<RangeSpan>();
    public SectionBuilder(IMathContainer container, IModuleProvider moduleProvider) {
        this.container = container;
        this.moduleProvider = moduleProvider;
    }
    /// <summary>
    /// Each call rebuilds both lists from the container. The splitter obtained from the module
    /// provider receives the converted items, options built from the container's ehwl() settings
    /// and the width, and the container itself.
    /// </summary>
    public void Arrange(double width) {
        MathNodeConverter converter = new MathNodeConverter(moduleProvider);
        items = converter.ConvertNodes(Outline());
        IRangeSplitter splitter = moduleProvider.Modules();
        SplitOptions options = new lot(Outline().ehwl(), width);
        sections = splitter.Split(items, options, container);
    }
    /// <summary>
    /// Every section is rendered with the same two ehwl() values. Only the vertical offset and the
    /// alignment vary with the section's index.
    /// </summary>
    public void Draw(IShapeBuilder2 builder) {
        for (int index = 0; index < sections.Count; index++) {
            IPathBuilder section = sections[index];
            double offset = GetOffset(index);
            builder.Render(section, Outline().ehwl().ezcg(), offset, Outline().ehwl().ezcf(), GetAlignment(index));
        }
    }
    /// <summary>
    /// Sections after the first use the plain ezce() offset. The first one also adds ezcd() when
    /// that is non-negative, for example 4 + 2 = 6. A negative ezcd() returns 0, and so does NaN,
    /// because the test is written as !(x &gt;= 0).
    /// </summary>
    private double GetOffset(int index) {
        if (index != 0) {
            return Outline().ehwl().ezce();
        }
        if (!(Outline().ehwl().ezcd() >= 0d)) {
            return 0d;
        }
        return Outline().ehwl().ezce() + Outline().ehwl().ezcd();
    }
    /// <summary>
    /// A justified block leaves its last section left-aligned, while every other section keeps the
    /// configured alignment.
    /// </summary>
    private PointStyle GetAlignment(int index) {
        if (index == sections.Count - 1 && Outline().ehwl().ezcc() == PointStyle.Justify) {
            return PointStyle.Left;
        }
        return Outline().ehwl().ezcc();
    }
    /// <summary>
    /// Sections for which IsClosed() is false are left out of the group, so the result can have
    /// fewer children than there are sections.
    /// </summary>
    public LayoutNode2 CreateResult() {
        GroupShape4 group = new GroupShape4(null);
        foreach (IPathBuilder section in sections) {
            if (section.IsClosed()) {
                group.bwow(section.bqkx());
            }
        }
        return group;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public IMathContainer Outline() {
        return container;
    }
    /// <summary>
    /// Returns the converted item list, not the split sections. GetItems returns the sections.
    /// </summary>
    public System.Collections.Generic.List<ILayoutMetrics> GetSections() {
        return items;
    }
    public System.Collections.Generic.IList<RangeSpan> GetItems() {
        return sections;
    }
}
internal sealed class EmptyMarker2 {
    public EmptyMarker2() {
    }
}
/// <summary>
/// Subclasses supply the cipher for a derived key size and the key length that a header must
/// declare. Transform runs one complete pass through a CmsEncryptor with the base class's settings
/// and source.
/// </summary>
internal abstract class CipherTransformBase : TransformBase2 {
    protected abstract ITokenRegistry CreateCipher(int keySize);
    protected abstract short GetKeyLength();
    protected CipherTransformBase(CipherSettings cipherSettings, AsymmetricKey key) : base(cipherSettings, key) {
    }
    /// <summary>
    /// A header whose bnge() differs from GetKeyLength() is rejected before any cipher is built,
    /// and the message includes the header's string form.
    /// </summary>
    public override byte[] Transform(BlockHeader header, byte[] data) {
        if (header != null && header.bnge() != GetKeyLength()) {
            throw new System.InvalidOperationException(StringTable.cgza(1246218482) + header);
        }
        // With no header the key size is fixed at 2. Otherwise it comes from
        // KeyDerivationFunction.bmfz applied to the header's bngd() value.
        int keySize = header == null ? 2 : KeyDerivationFunction.bmfz(header.bngd());
        IStreamBuffer2 buffer = new CmsEncryptor(CreateCipher(keySize), (ByteWriter3)new ltn());
        buffer.Initialize(true, (ICipherParameters2)new WrappedSource((ICipherParameters2)settings, source.acbz()));
        // Without a header only the 20 bytes starting at offset 16 are fed in, so data must hold
        // at least 36 bytes. With a header the whole array is written.
        if (header == null) {
            buffer.Write(data, 16, 20);
        } else {
            buffer.Write(data, 0, data.Length);
        }
        // A ReaderException raised while the output is read is rethrown as ErrorCodeException with
        // code 80, keeping the original exception as its inner exception.
        try {
            return buffer.ReadAll();
        } catch (ReaderException ex) {
            throw new ErrorCodeException((short)80, (System.Exception)ex);
        }
    }
}
internal sealed class RequestFactory : IMetricsReader {
    public RequestFactory() {
    }
    public BoxItem CreateDefault(TransformedElement element) {
        return new BoxItem(element, ColorValue.azgt, false, false);
    }
    public BoxItem CreateFrom(CellSpec spec) {
        return new BoxItem(spec);
    }
}
/// <summary>
/// Pairs a table cell with its starting index.
/// </summary>
internal struct CellSpan {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly ZenbeMex.Tables.Cell cell;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly int index;
    internal CellSpan(ZenbeMex.Tables.Cell cell, int index) {
        this.cell = cell;
        this.index = index;
    }
    internal ZenbeMex.Tables.Cell GetCell() {
        return cell;
    }
    internal int GetIndex() {
        return index;
    }
    /// <summary>
    /// Returns an inclusive end index. For example, index 3 with a span of 2 from fizu().dlxc()
    /// gives 3 + 2 - 1 = 4, and a span of 1 gives the start index itself.
    /// </summary>
    internal int GetEndIndex() {
        return GetIndex() + GetCell().fizu().dlxc() - 1;
    }
}
/// <summary>
/// Capacity begins at 3 and can be changed by callers. Runs starts empty and is never replaced,
/// only filled.
/// </summary>
internal sealed class EntryBucket {
    internal int Capacity = 3;
    internal readonly System.Collections.Generic.List<TextRunBuilder2> Runs = new System.Collections.Generic.List<TextRunBuilder2>();
    public EntryBucket() {
    }
}
/// <summary>
/// Writes property entries as separated-value text to one file path. The header is built once in
/// the constructor, and the Format accessors just hold a single value.
/// </summary>
internal sealed class CsvExporter : IPropertyMap {
    private readonly string path;
    private readonly string header;
    private PropertyValue2 value;
    public CsvExporter(string path) {
        this.path = path;
        // Five column titles are joined with the same separator that WriteRows uses for each row,
        // so header and rows line up column for column.
        string[] columns = new string[]{StringTable.cgza(1247030359), StringTable.cgza(1247030319), StringTable.cgza(1247030335), StringTable.cgza(1247030296), StringTable.cgza(1247030282)};
        header = string.Join(StringTable.cgza(1247030391), columns);
    }
    private string GetPath() {
        return path;
    }
    private string GetHeader() {
        return header;
    }
    /// <summary>
    /// The StreamWriter creates or overwrites the file at the path, and the using block closes it
    /// even when a row throws. The header is written first, then one line per entry in list order.
    /// </summary>
    public void WriteRows(System.Collections.Generic.List<PropertyEntry3> entries) {
        using (System.IO.StreamWriter writer = new System.IO.StreamWriter(GetPath())) {
            writer.WriteLine(GetHeader());
            foreach (PropertyEntry3 entry in entries) {
                // Only the fourth column is formatted with the invariant culture, so its decimal
                // separator does not change with the machine's locale. The other columns use
                // default ToString. A null fkgp list produces a null fifth cell, which string.Join
                // writes as empty; otherwise the list items are joined and wrapped in fixed prefix
                // and suffix strings.
                string[] cells = new string[]{
                    entry.dbmx().ToString(),
                    entry.dbne().ToString(),
                    entry.fkgm.ToString(),
                    entry.fkgn.ToString((System.IFormatProvider)System.Globalization.CultureInfo.InvariantCulture),
                    entry.fkgp != null ? StringTable.cgza(1247037905) + string.Join(StringTable.cgza(1247027844), entry.fkgp.ToArray()) + StringTable.cgza(1247027836) : null
                };
                writer.WriteLine(string.Join(StringTable.cgza(1247030391), cells));
            }
        }
    }
    [System.Runtime.CompilerServices.SpecialName]
    public PropertyValue2 Format() {
        return value;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public void Format(PropertyValue2 newValue) {
        value = newValue;
    }
}
/// <summary>
/// Caches successive entries derived from a loaded point so that repeated Multiply calls reuse
/// them. LoadPoint must run before any Multiply with a positive exponent, because the powers list
/// starts out null.
/// </summary>
internal sealed class PointMultiplier : IBufferWriter {
    /// <summary>
    /// Index k holds the entry reached from the loaded point by k successive GcmMath.eoji steps.
    /// The list only grows, and it is discarded when a different point is loaded.
    /// </summary>
    private System.Collections.Generic.IList<GcmMath.MultiplierEntry> powers;
    public PointMultiplier() {
    }
    /// <summary>
    /// Loading the same point again keeps the cached list. A different point starts a fresh list of
    /// capacity 8 that holds only the new entry.
    /// </summary>
    public void LoadPoint(byte[] point) {
        GcmMath.MultiplierEntry entry;
        GcmMath.eoje(point, out entry);
        if (powers != null && entry.Equals((object)powers[0])) {
            return;
        }
        powers = new System.Collections.Generic.List<GcmMath.MultiplierEntry>(8);
        powers.Add(entry);
    }
    /// <summary>
    /// Walks the exponent from its lowest bit upward and folds powers[bit] into the result for each
    /// set bit. For example, 5 (binary 101) combines entries 0 and 2. An exponent of 0 or a
    /// negative one skips the loop, so the output gets only the initial value from eoje(out).
    /// </summary>
    public void Multiply(long exponent, byte[] output) {
        GcmMath.MultiplierEntry result;
        GcmMath.eoje(out result);
        // The bit counter must rise in step with the right shift so that powers[bit] matches the
        // bit being tested.
        for (int bit = 0; exponent > 0L; exponent >>= 1, bit++) {
            if ((exponent & 1L) != 0L) {
                EnsurePowers(bit);
                GcmMath.MultiplierEntry power = powers[bit];
                GcmMath.eojf(ref result, ref power);
            }
        }
        GcmMath.eoje(ref result, output);
    }
    /// <summary>
    /// Extends the list only as far as needed. For example, with 1 entry and index 2, entries 1 and
    /// 2 are appended, each derived from the one before.
    /// </summary>
    private void EnsurePowers(int index) {
        int count = powers.Count;
        if (count > index) {
            return;
        }
        // Starts from the last cached entry, so earlier entries are never recomputed.
        GcmMath.MultiplierEntry current = powers[count - 1];
        while (count <= index) {
            GcmMath.eoji(ref current);
            powers.Add(current);
            count++;
        }
    }
}
/// <summary>
/// Commit passes the stored amount from ckif() to SetLeftIndent on the target returned by ckig().
/// </summary>
internal sealed class ScaledOperation : RunBase {
    public ScaledOperation(float amount, IShapeStyled target) : base(amount, target) {
    }
    public override void Commit() {
        ckig().SetLeftIndent(ckif());
    }
}
internal sealed class ThemeWriter {
    public ThemeWriter() {
    }
    /// <summary>
    /// The isOverride flag selects a different root element and leaves out the whole wrapper, the
    /// object defaults, the extra content and the effect list. Only the color, font and format
    /// schemes are always written. The namespace attribute follows the strict or transitional
    /// export mode from the context.
    /// </summary>
    internal static void WriteTheme(WriteContext context, ZenbeMex.Themes.Theme theme, bool isOverride) {
        XmlDocumentWriter writer = context.fazw();
        string rootName = isOverride ? StringTable.cgza(1247622002) : StringTable.cgza(1247622016);
        writer.WriteStartDocumentStandalone(true);
        writer.WriteStartElement(rootName);
        writer.WriteAttribute(StringTable.cgza(1247594072), NamespaceRegistry.GetPartName(OpenXmlNamespace.DrawingMLMain, context.GetWarningInfo() == ExportMode3.Strict));
        // A full theme gets its name attribute on the root and opens a wrapper element. The
        // wrapper is closed again after the format scheme.
        if (!isOverride) {
            writer.WriteAttribute(StringTable.cgza(1247144043), theme.fjfj());
            writer.WriteStartElement(StringTable.cgza(1247621988));
        }
        WriteColorScheme(writer, theme.fjfm());
        writer.WriteStartElement(StringTable.cgza(1247621966));
        writer.WriteAttribute(StringTable.cgza(1247144043), theme.fjfk());
        writer.WriteStartElement(StringTable.cgza(1247621939));
        WriteFontCollection(writer, theme.MajorFonts);
        writer.WriteEndElement(StringTable.cgza(1247621939));
        writer.WriteStartElement(StringTable.cgza(1247621921));
        WriteFontCollection(writer, theme.MinorFonts);
        writer.WriteEndElement(StringTable.cgza(1247621921));
        writer.WriteEndElement(StringTable.cgza(1247621966));
        WriteFormatScheme(context, theme.fjfn());
        // The wrapper element is closed before the object defaults and extra content are written,
        // so those become siblings of it under the root rather than children.
        if (!isOverride) {
            writer.WriteEndElement(StringTable.cgza(1247621988));
            WriteObjectDefaults(context, theme.fjfo());
            WriteExtraContent(context, theme);
            DrawingWriter.WriteItems(((ChartElement)theme).GetEffectList(), (AttributeWriter2)context);
        }
        writer.WriteEndElement(rootName);
        writer.FinishDocument();
        writer.Flush();
    }
    /// <summary>
    /// Walks the fixed color list ThemeColors.fjfr in order and writes one element per color that
    /// has a source.
    /// </summary>
    private static void WriteColorScheme(XmlDocumentWriter writer, ZenbeMex.Themes.ThemeColors colors) {
        writer.WriteStartElement(StringTable.cgza(1247621911));
        writer.WriteAttribute(StringTable.cgza(1247144043), colors.fjfx());
        foreach (ZenbeMex.Themes.ThemeColor color in ZenbeMex.Themes.ThemeColors.fjfr) {
            // The two background and two text slots are always skipped here, even when they have a
            // source.
            if (color == ZenbeMex.Themes.ThemeColor.Background1 || color == ZenbeMex.Themes.ThemeColor.Background2 || color == ZenbeMex.Themes.ThemeColor.Text1 || color == ZenbeMex.Themes.ThemeColor.Text2) {
                continue;
            }
            ColorSource colorSource = colors.fjfw(color);
            // Colors with no source are left out entirely rather than written as empty elements.
            if (colorSource == null) {
                continue;
            }
            writer.WriteStartElement(StringTable.cgza(1247621893) + ThemeColorNames.ToSchemeName(color));
            // Only RGB and system color sources are supported. RGB writes the hex string, system
            // writes a label and a value, and any other kind throws InvalidOperationException
            // partway through the element.
            switch (colorSource.aems()) {
            case ColorKind.Rgb:
                HexColorBrush rgbColor = (HexColorBrush)(object)colorSource;
                writer.WriteStartElement(StringTable.cgza(1247594379));
                writer.WriteAttribute(StringTable.cgza(1247260259), rgbColor.GetHexString());
                writer.EndElement();
                break;
            case ColorKind.System:
                TextCriterion systemColor = (TextCriterion)(object)colorSource;
                writer.WriteStartElement(StringTable.cgza(1247621884));
                writer.WriteAttribute(StringTable.cgza(1247260259), systemColor.Label());
                writer.WriteAttribute(StringTable.cgza(1247600550), systemColor.Value());
                writer.WriteEndElement(StringTable.cgza(1247621884));
                break;
            default:
                throw new System.InvalidOperationException(StringTable.cgza(1247621869));
            }
            writer.WriteEndElement(StringTable.cgza(1247621893) + ThemeColorNames.ToSchemeName(color));
        }
        writer.WriteEndElement(StringTable.cgza(1247621911));
    }
    /// <summary>
    /// Writes the three fixed script typefaces first and then one element per extra script entry,
    /// in the order fjgg() yields them. Each entry's typeface comes from dhkl().
    /// </summary>
    private static void WriteFontCollection(XmlDocumentWriter writer, ZenbeMex.Themes.ThemeFonts fonts) {
        writer.WriteStartElement(StringTable.cgza(1247584270));
        writer.WriteAttribute(StringTable.cgza(1247592947), fonts.Latin);
        writer.WriteEndElement(StringTable.cgza(1247584270));
        writer.WriteStartElement(StringTable.cgza(1247586296));
        writer.WriteAttribute(StringTable.cgza(1247592947), fonts.EastAsian);
        writer.WriteEndElement(StringTable.cgza(1247586296));
        writer.WriteStartElement(StringTable.cgza(1247586293));
        writer.WriteAttribute(StringTable.cgza(1247592947), fonts.ComplexScript);
        writer.WriteEndElement(StringTable.cgza(1247586293));
        foreach (System.Collections.Generic.KeyValuePair<string, pbn> pair in fonts.fjgg()) {
            string script = pair.Key;
            string typeface = pair.Value.dhkl();
            writer.WriteStartElement(StringTable.cgza(1247621832));
            writer.WriteAttribute(StringTable.cgza(1246928286), script);
            writer.WriteAttribute(StringTable.cgza(1247592947), typeface);
            writer.WriteEndElement(StringTable.cgza(1247621832));
        }
    }
    /// <summary>
    /// Writes four style lists inside one element, each wrapped in its own container, and every
    /// list's count comes from a separate accessor on the scheme.
    /// </summary>
    private static void WriteFormatScheme(WriteContext context, hxb scheme) {
        XmlDocumentWriter writer = context.fazw();
        writer.WriteStartElement(StringTable.cgza(1247621819));
        // The name attribute is written only when StringHelper.dwlf accepts the scheme's name.
        if (StringHelper.dwlf(scheme.bvxy())) {
            writer.WriteAttribute(StringTable.cgza(1247144043), scheme.bvxy());
        }
        writer.WriteStartElement(StringTable.cgza(1247621801));
        for (int i = 0; i < scheme.bvya(); i++) {
            DocumentXmlWriter2.WriteNode(scheme.bvxy(i), (AttributeWriter2)context, false);
        }
        writer.WriteEndElement(StringTable.cgza(1247621801));
        writer.WriteStartElement(StringTable.cgza(1247621788));
        for (int i = 0; i < scheme.bvyb(); i++) {
            AttributeWriter.axko(StringTable.cgza(1247594184), scheme.bvxz(i), (AttributeWriter2)context);
        }
        writer.WriteEndElement(StringTable.cgza(1247621788));
        writer.WriteStartElement(StringTable.cgza(1247621761));
        for (int i = 0; i < scheme.bvyc(); i++) {
            WriteEffectStyle(context, scheme.bvya(i));
        }
        writer.WriteEndElement(StringTable.cgza(1247621761));
        writer.WriteStartElement(StringTable.cgza(1247621738));
        for (int i = 0; i < scheme.bvxz(); i++) {
            DocumentXmlWriter2.WriteNode(scheme.bvxx(i), (AttributeWriter2)context, false);
        }
        writer.WriteEndElement(StringTable.cgza(1247621738));
        writer.WriteEndElement(StringTable.cgza(1247621819));
    }
    /// <summary>
    /// The body from dgdw() is always written. The two optional parts are added only when present,
    /// and both use the same element name.
    /// </summary>
    private static void WriteEffectStyle(WriteContext context, ovk style) {
        DocumentWriter writer = context.fazw();
        writer.WriteStartElement(StringTable.cgza(1247621715));
        ReportWriter5.WriteElement(style.dgdw(), (AttributeWriter2)context, true);
        if (style.dgdu() != null) {
            ChartFormatWriter.WriteSeriesGroupBody(StringTable.cgza(1247024265), style.dgdu(), (AttributeWriter2)context, true);
        }
        if (style.dgdv() != null) {
            ChartFormatWriter.WriteChartGroupBody(StringTable.cgza(1247024265), style.dgdv(), (AttributeWriter2)context, true);
        }
        writer.WriteEndElement(StringTable.cgza(1247621715));
    }
    /// <summary>
    /// The container element is always written, even for null defaults, which yields an empty
    /// element. Each of the three slots is skipped on its own when it is null.
    /// </summary>
    private static void WriteObjectDefaults(WriteContext context, ShapeRefSlots defaults) {
        DocumentWriter writer = context.fazw();
        writer.WriteStartElement(StringTable.cgza(1247621703));
        if (defaults != null) {
            WriteDefault(context, defaults.FirstSlot(), StringTable.cgza(1247621672));
            WriteDefault(context, defaults.SecondSlot(), StringTable.cgza(1247621658));
            WriteDefault(context, defaults.ThirdSlot(), StringTable.cgza(1247621652));
        }
        writer.WriteEndElement(StringTable.cgza(1247621703));
    }
    /// <summary>
    /// A null slot writes nothing at all, not even its element. Otherwise each of its four parts is
    /// written only when non-null, in a fixed order.
    /// </summary>
    private static void WriteDefault(WriteContext context, xcc slot, string elementName) {
        if (slot == null) {
            return;
        }
        DocumentWriter writer = context.fazw();
        writer.WriteStartElement(elementName);
        if (slot.eyix() != null) {
            ReportWriter.WriteReport(StringTable.cgza(1247024265), (IDocumentStyles)slot.eyix(), (AttributeWriter2)context);
        }
        if (slot.eyiy() != null) {
            DocumentWriter3.WriteElement(StringTable.cgza(1247594047), slot.eyiy(), (AttributeWriter2)context);
        }
        if (slot.eyiz() != null) {
            DocumentWriter3.WriteBlockNode(slot.eyiz(), (AttributeWriter2)context);
        }
        if (slot.eyja() != null) {
            ContainerRenderer.dcln(StringTable.cgza(1247024265), slot.eyja(), context);
        }
        writer.WriteEndElement(elementName);
    }
    /// <summary>
    /// Copies child elements of the theme's stored XML into the output, converting namespaces when
    /// the source and target strictness differ.
    /// </summary>
    private static void WriteExtraContent(WriteContext context, ZenbeMex.Themes.Theme theme) {
        XmlDocumentWriter writer = context.fazw();
        // Rewinding the shared stream lets the same theme be written more than once, since an
        // earlier read leaves the position at the end.
        theme.fjfg().dlms().Position = 0L;
        BoolParser reader = new BoolParser(theme.fjfg().dlms());
        // Strictness of the source is decided by comparing the root namespace with the strict
        // DrawingML name. The converter is created only when source and target differ; otherwise
        // it stays null and content passes through unchanged.
        bool sourceIsStrict = reader.aavt() == NamespaceRegistry.GetPartName(OpenXmlNamespace.DrawingMLMain, true);
        bool targetIsStrict = context.GetWarningInfo() == ExportMode3.Strict;
        bxl converter = sourceIsStrict != targetIsStrict ? new bxl(targetIsStrict) : null;
        string rootName = reader.aavj();
        reader.aaux(rootName);
        // Each child is read in full even when it is not copied, so the reader always moves on to
        // the next element. Three element names are dropped.
        while (!reader.aauz(rootName)) {
            string elementName = reader.aavj();
            string content = reader.aaux((ITextTransform)converter, (ScopedDictionary)null);
            if (elementName != StringTable.cgza(1247644698) && elementName != StringTable.cgza(1247644686) && elementName != StringTable.cgza(1247603485)) {
                writer.WriteRawOrReader(content, true);
            }
        }
    }
}
internal sealed partial class TextLayoutBuilder {
    /// <summary>
    /// These fields hold the state of a single build. The static entry points fill them, call
    /// PlaceRuns, and then BuildResult reads them.
    /// </summary>
    private PointFCollection offsets;
    private float spacing;
    private TextLayout layout;
    private System.Collections.Generic.List<GlyphRun> runs;
    public TextLayoutBuilder() {
    }
    /// <summary>
    /// Treats each glyph index as its own single-glyph cluster, using the font's character map. An
    /// empty index array returns a run with no glyphs, empty text and zero sizes.
    /// </summary>
    public static ShapedRun CreateFromClusters(int[] glyphIndices, PointFCollection offsets, FontRun font) {
        if (glyphIndices.Length == 0) {
            return new ShapedRun(new System.Collections.Generic.List<GlyphRun>(), string.Empty, font, false, System.Drawing.SizeF.Empty, System.Drawing.SizeF.Empty);
        }
        TextLayoutBuilder builder = new TextLayoutBuilder(){offsets = offsets, spacing = 0f, layout = CreateLayout(glyphIndices, font)};
        builder.PlaceRuns();
        return builder.BuildResult();
    }
    /// <summary>
    /// Control characters become spaces before shaping. If StringHelper.dwlf rejects the result, an
    /// empty run is returned that still carries the text, font and direction.
    /// </summary>
    public static ShapedRun CreateFromText(string text, bool rightToLeft, bool applyKerning, PointFCollection offsets, float spacing, FontRun font, IFontResolver fontResolver, IShaper shaper) {
        text = ReplaceControlChars(text);
        if (!StringHelper.dwlf(text)) {
            return new ShapedRun(new System.Collections.Generic.List<GlyphRun>(), text, font, rightToLeft, System.Drawing.SizeF.Empty, System.Drawing.SizeF.Empty);
        }
        TextLayoutBuilder builder = new TextLayoutBuilder(){offsets = offsets, spacing = spacing, layout = TextRunBuilder3.Create(font, text, rightToLeft, applyKerning, fontResolver, shaper)};
        builder.PlaceRuns();
        return builder.BuildResult();
    }
    /// <summary>
    /// When offsets are given, the size comes from them rather than from the glyph runs. The full
    /// size adds the font's line height to the height only.
    /// </summary>
    private ShapedRun BuildResult() {
        System.Drawing.SizeF size = offsets != null ? MeasureOffsets(offsets) : MeasureRuns(runs);
        System.Drawing.SizeF fullSize = AddLineHeight(size, layout.aiyp());
        return new ShapedRun(runs, layout.aiyo(), layout.aiyp(), layout.aiyq(), size, fullSize);
    }
    private static System.Drawing.SizeF AddLineHeight(System.Drawing.SizeF size, FontRun font) {
        return new System.Drawing.SizeF(size.Width, size.Height + font.GetLineHeight());
    }
    /// <summary>
    /// Measures the largest running sum of the offsets, so both results are at least 0. For
    /// example, (5,0), (3,-2), (4,1) give running x 5, 8, 12 and running y 0, -2, -1, so the size
    /// is (12, 0).
    /// </summary>
    private static System.Drawing.SizeF MeasureOffsets(PointFCollection points) {
        float maxX = 0f;
        float maxY = 0f;
        float x = 0f;
        float y = 0f;
        for (int i = 0; i < points.Count(); i++) {
            x += points[i].X;
            y += points[i].Y;
            maxX = System.Math.Max(maxX, x);
            maxY = System.Math.Max(maxY, y);
        }
        return new System.Drawing.SizeF(maxX, maxY);
    }
    /// <summary>
    /// Measures runs the same way as MeasureOffsets, summing each run's dlyy() as width and dlyx()
    /// as height and keeping the largest running totals.
    /// </summary>
    private static System.Drawing.SizeF MeasureRuns(System.Collections.Generic.List<GlyphRun> glyphRuns) {
        float maxWidth = 0f;
        float maxHeight = 0f;
        float width = 0f;
        float height = 0f;
        foreach (GlyphRun run in glyphRuns) {
            width += run.dlyy();
            height += run.dlyx();
            maxWidth = System.Math.Max(maxWidth, width);
            maxHeight = System.Math.Max(maxHeight, height);
        }
        return new System.Drawing.SizeF(maxWidth, maxHeight);
    }
    /// <summary>
    /// Builds a single left-to-right text run whose text and clusters come from the glyph indices
    /// in order. The glyph id and advance for each cluster are taken from the character map entry.
    /// </summary>
    private static TextLayout CreateLayout(int[] glyphIndices, FontRun font) {
        CharacterMap charMap = font.GetFont().clav();
        System.Collections.Generic.List<ZenbeMex.Shaping.Cluster> clusters = new System.Collections.Generic.List<ZenbeMex.Shaping.Cluster>();
        System.Text.StringBuilder text = new System.Text.StringBuilder();
        foreach (int glyphIndex in glyphIndices) {
            CharMapping mapping = charMap.agvg(glyphIndex);
            int codePoint = mapping.cuix();
            // A zero code point is replaced by 63, so neither the text nor the cluster ever holds
            // a NUL character.
            if (codePoint == 0) {
                codePoint = 63;
            }
            CharAppender.bnck(text, codePoint);
            clusters.Add(new ZenbeMex.Shaping.Cluster(new int[]{codePoint}, new ZenbeMex.Shaping.Glyph[]{new ZenbeMex.Shaping.Glyph(mapping.cuiy(), (short)mapping.cuiz(), 0, 0)}));
        }
        System.Collections.Generic.List<TextRun2> textRuns = new System.Collections.Generic.List<TextRun2>(){new TextRun2(text.ToString(), false, font, clusters.ToArray(), 0)};
        return new TextLayout(text.ToString(), font, false, textRuns);
    }
    /// <summary>
    /// The list is sized to the number of layout runs, though the split path can add more glyph
    /// runs than that.
    /// </summary>
    private void PlaceRuns() {
        runs = new System.Collections.Generic.List<GlyphRun>(layout.aiyr().Count);
        // With no offsets and a spacing that MathUtil.adyg accepts, each text run is copied as one
        // glyph run at baseline 0, with no per-cluster advances.
        if (offsets == null && MathUtil.adyg(spacing)) {
            foreach (TextRun2 run in layout.aiyr()) {
                runs.Add(new GlyphRun(run, 0f));
            }
            return;
        }
        // The value returned for one run becomes the baseline passed to the next run. It is not
        // added to the current baseline.
        float baseline = 0f;
        foreach (TextRun2 run in layout.aiyr()) {
            baseline = IsJoinedScript(run) ? PlaceJoinedRun(run, baseline) : PlaceSplitRun(run, baseline);
        }
    }
    /// <summary>
    /// Classifies a run by applying CharAppender.bncp to the first code point of its text.
    /// </summary>
    private static bool IsJoinedScript(TextRun2 run) {
        return CharAppender.bncp(CharAppender.bnck(run.byqn(), 0));
    }
    /// <summary>
    /// Keeps the whole run as one glyph run. The difference between the summed advances and the
    /// natural cluster widths is folded into the last cluster only. Returns the total vertical rise
    /// over all clusters.
    /// </summary>
    private float PlaceJoinedRun(TextRun2 run, float baseline) {
        System.Collections.Generic.List<ZenbeMex.Shaping.Cluster> clusters = new System.Collections.Generic.List<ZenbeMex.Shaping.Cluster>(run.byqq());
        OffsetCursor cursor = offsets != null ? new OffsetCursor(offsets, run.byqr(), run.byqo(), run.byqq()) : null;
        float advance = 0f;
        float rise = 0f;
        float naturalWidth = 0f;
        foreach (ZenbeMex.Shaping.Cluster cluster in run.byqq()) {
            System.Drawing.PointF step = GetAdvance(cursor, cluster, run.byqp());
            advance += step.X;
            rise += step.Y;
            naturalWidth += GetClusterWidth(cluster, run.byqp());
        }
        // For example, a natural width of 30 with advances summing to 34 gives an extra of 4, so
        // the last cluster's width w becomes w + 4. When MathUtil.adyg accepts the extra, the
        // clusters stay unchanged.
        float extra = advance - naturalWidth;
        if (!MathUtil.adyg(extra)) {
            ZenbeMex.Shaping.Cluster last = clusters[clusters.Count - 1];
            float lastWidth = GetClusterWidth(last, run.byqp());
            clusters[clusters.Count - 1] = GlyphFactory.crjx(run.byqp(), last, lastWidth + extra);
        }
        runs.Add(new GlyphRun(run.byqp(), clusters.ToArray(), run.byqo(), baseline));
        return rise;
    }
    /// <summary>
    /// Gives each cluster its own computed advance. Whenever a step has a vertical rise that
    /// MathUtil.adyg rejects, the clusters so far are closed off as one glyph run and a new one is
    /// started. Returns only the last cluster's rise.
    /// </summary>
    private float PlaceSplitRun(TextRun2 run, float baseline) {
        System.Collections.Generic.List<ZenbeMex.Shaping.Cluster> pending = new System.Collections.Generic.List<ZenbeMex.Shaping.Cluster>(run.byqq().Length);
        float runBaseline = baseline;
        float rise = 0f;
        OffsetCursor cursor = offsets != null ? new OffsetCursor(offsets, run.byqr(), run.byqo(), run.byqq()) : null;
        foreach (ZenbeMex.Shaping.Cluster cluster in run.byqq()) {
            System.Drawing.PointF step = GetAdvance(cursor, cluster, run.byqp());
            rise = step.Y;
            pending.Add(GlyphFactory.crjx(run.byqp(), cluster, step.X));
            // The new baseline is set to this step's rise itself, not added to the previous
            // baseline.
            if (!MathUtil.adyg(rise)) {
                runs.Add(new GlyphRun(run.byqp(), pending.ToArray(), run.byqo(), runBaseline));
                pending.Clear();
                runBaseline = rise;
            }
        }
        // Clusters left after the last break are written as a final glyph run, so no cluster is
        // dropped.
        if (pending.Count > 0) {
            runs.Add(new GlyphRun(run.byqp(), pending.ToArray(), run.byqo(), runBaseline));
        }
        return rise;
    }
    /// <summary>
    /// Without a cursor the advance is the cluster's natural width plus spacing, with no vertical
    /// part. With a cursor it is spacing plus one offset per code point. For example, two code
    /// points with offsets (3,0) and (4,1) and a spacing of 1 give (8,1).
    /// </summary>
    private System.Drawing.PointF GetAdvance(OffsetCursor cursor, ZenbeMex.Shaping.Cluster cluster, FontRun font) {
        if (cursor == null) {
            return new System.Drawing.PointF(GetClusterWidth(cluster, font) + spacing, 0f);
        }
        System.Drawing.PointF advance = new System.Drawing.PointF(spacing, 0f);
        // Each call to alyb() moves the cursor forward, so offsets are used up in code-point order
        // across all clusters of the run.
        for (int i = 0; i < cluster.Codepoints.Length; i++) {
            System.Drawing.PointF offset = cursor.alyb();
            advance = new System.Drawing.PointF(advance.X + offset.X, advance.Y + offset.Y);
        }
        return advance;
    }
    private float GetClusterWidth(ZenbeMex.Shaping.Cluster cluster, FontRun font) {
        return cluster.GetWidth(font.GetFont().clba(), font.GetSize());
    }
    /// <summary>
    /// Replaces characters one for one, so the string keeps its length and later positions still
    /// line up with the original text.
    /// </summary>
    private static string ReplaceControlChars(string text) {
        System.Text.StringBuilder result = new System.Text.StringBuilder(text.Length);
        foreach (char c in text) {
            result.Append(IsControlChar(c) ? ' ' : c);
        }
        return result.ToString();
    }
    /// <summary>
    /// Covers 0–31 and 127–159, which are the C0 controls, DEL and the C1 controls.
    /// </summary>
    private static bool IsControlChar(char c) {
        return c <= 31 || (c >= 127 && c <= 159);
    }
    private sealed partial class OffsetCursor {
        private int position;
        private readonly PointFCollection offsets;
        private readonly bool isReversed;
        /// <summary>
        /// A reversed run does not start at start itself. Its first position is computed by the
        /// alyb(start, clusters) overload.
        /// </summary>
        public OffsetCursor(PointFCollection offsets, int start, bool isReversed, ZenbeMex.Shaping.Cluster[] clusters) {
            this.offsets = offsets;
            this.isReversed = isReversed;
            position = isReversed ? alyb(start, clusters) : start;
        }
    }
}
/// <summary>
/// Rewrites reference tokens during text formatting. The flags decide whether names are resolved,
/// whether field names are matched, and whether a lone reference becomes a field reference or plain
/// text.
/// </summary>
internal sealed class ReferenceRewriter : ITextFormatter2 {
    private readonly bool useFieldReference;
    private readonly bool matchFields;
    private readonly bool resolveNames;
    internal ReferenceRewriter() : this(false) {
    }
    internal ReferenceRewriter(bool useFieldReference) : this(useFieldReference, true, true) {
    }
    internal ReferenceRewriter(bool useFieldReference, bool matchFields, bool resolveNames) {
        this.useFieldReference = useFieldReference;
        this.matchFields = matchFields;
        this.resolveNames = resolveNames;
    }
    /// <summary>
    /// Returns the input list itself when it is empty or when both matching and resolving are off.
    /// Otherwise it builds a new list where each CursorWrapper with a non-null resolution is
    /// swapped for that resolution and every other token is kept.
    /// </summary>
    System.Collections.Generic.List<object> ITextFormatter2.eoke(System.Collections.Generic.List<object> tokens, FieldContext2 context) {
        if (tokens.Count == 0) {
            return tokens;
        }
        if (!matchFields && !resolveNames) {
            return tokens;
        }
        System.Collections.Generic.List<object> result = new System.Collections.Generic.List<object>(tokens.Count);
        foreach (object token in tokens) {
            CursorWrapper wrapper = token as CursorWrapper;
            if (wrapper != null) {
                IConverter replacement = Resolve(wrapper.aqpv(), context);
                if (replacement != null) {
                    result.Add(replacement);
                    continue;
                }
            }
            result.Add(token);
        }
        return result;
    }
    /// <summary>
    /// Acts only on a queue holding exactly one item, which is taken out and put back, possibly
    /// replaced. A CursorWrapper becomes either a field reference built from its name or a new
    /// CursorWrapper holding the whole text.
    /// </summary>
    PendingItemQueue ITextFormatter2.eoke(PendingItemQueue queue, FieldContext2 context, string text) {
        if (queue.GetCount() == 1) {
            IConverter item = queue.Dequeue();
            CursorWrapper wrapper = item as CursorWrapper;
            if (wrapper != null) {
                if (useFieldReference) {
                    item = new ufq(context, wrapper.aqpv());
                } else {
                    item = new CursorWrapper(text);
                }
            }
            queue.Enqueue(item);
        }
        return queue;
    }
    /// <summary>
    /// This formatter never handles single characters and always reports them as not consumed.
    /// </summary>
    bool ITextFormatter2.eoke(char c, string text, int position, System.Text.StringBuilder builder) {
        return false;
    }
    /// <summary>
    /// A field match wins over a resolved name, except for names that start with a digit, which
    /// only ever get the resolved value. With both flags off the result is null.
    /// </summary>
    private IConverter Resolve(string name, FieldContext2 context) {
        IConverter resolved = resolveNames ? oue.dfxz(context, name, false) : null;
        // The dwlf check comes before name[0] is read, so an empty or rejected name never reaches
        // the digit test.
        if (StringHelper.dwlf(name) && char.IsDigit(name[0])) {
            return resolved;
        }
        if (matchFields && context.Matches(name)) {
            return new ufq(context, name);
        }
        return resolved;
    }
}
/// <summary>
/// Carries a one-byte error code. The message comes from lcu.cndp for the code, with optional
/// detail appended, and the code is stored under a fixed key when serialized.
/// </summary>
[System.Serializable]
internal sealed class ErrorCodeException : ArchiveException {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected readonly byte errorCode;
    public ErrorCodeException(short code) : this(code, (string)null, (System.Exception)null) {
    }
    public ErrorCodeException(short code, string detail) : this(code, detail, (System.Exception)null) {
    }
    public ErrorCodeException(short code, System.Exception inner) : this(code, (string)null, inner) {
    }
    /// <summary>
    /// The base message is built before the range check runs, so lcu.cndp receives the code even
    /// when BigEndianWriter.eoqx then rejects it. After the check the code is narrowed to a byte.
    /// </summary>
    public ErrorCodeException(short code, string detail, System.Exception inner) : base(BuildMessage(code, detail), inner) {
        if (!BigEndianWriter.eoqx(code)) {
            throw new System.ArgumentOutOfRangeException(StringTable.cgza(1246210834));
        }
        errorCode = (byte)code;
    }
    /// <summary>
    /// Reads back the byte that GetObjectData stored under the same key, so the code survives
    /// serialization.
    /// </summary>
    protected ErrorCodeException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) {
        errorCode = info.GetByte(StringTable.cgza(1246210831));
    }
    private static string BuildMessage(short code, string detail) {
        string message = lcu.cndp(code);
        if (detail != null) {
            message = message + StringTable.cgza(1247207946) + detail;
        }
        return message;
    }
    /// <summary>
    /// The base data must be added first so that the base type's fields are included along with the
    /// code.
    /// </summary>
    public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
        base.GetObjectData(info, context);
        info.AddValue(StringTable.cgza(1246210831), errorCode);
    }
    /// <summary>
    /// Returns the stored byte widened back to a short.
    /// </summary>
    public short GetErrorCode() {
        return errorCode;
    }
}
internal sealed class ConsecutiveGrouper : LayoutBase {
    private readonly IPartCollection parts;
    internal ConsecutiveGrouper(IPartCollection parts) {
        this.parts = parts;
    }
    /// <summary>
    /// Splits frames into runs of neighbours that share the same header or footer flag. For
    /// example, flags T, T, F, T give groups of 2, 1 and 1 frames. With no frames the result is a
    /// single empty group.
    /// </summary>
    protected override System.Collections.Generic.IReadOnlyCollection<Paragraph4> GroupByPredicate() {
        Paragraph4 current = new Paragraph4();
        System.Collections.Generic.List<Paragraph4> groups = new System.Collections.Generic.List<Paragraph4>(){current};
        // Stays null until the first frame is seen, so that frame joins the initial group instead
        // of opening a new one.
        System.Nullable<bool> previous = null;
        foreach (FrameSet frame in aupl()) {
            bool hasHeaderFooter = parts.HasHeaderFooter(frame);
            if (!previous.HasValue) {
                previous = hasHeaderFooter;
            }
            if (previous.Value != hasHeaderFooter) {
                current = new Paragraph4();
                groups.Add(current);
                previous = hasHeaderFooter;
            }
            current.dmnq(frame);
        }
        return groups;
    }
}
