/*
 * Represents a font assembled from named tables held in a ProcessingContext. The parameterless
 * constructor builds an empty font: it fills each context slot with a fresh table, subscribes
 * OnNameChanged to the name table and adds a frame glyph. The source/context constructor wraps
 * existing tables, and AddTable routes further tables into slots by tag. Name setters update
 * cached fields and write through to the name table, whose change events also refresh those
 * caches. Glyph lookups use the embedded CFF font when one exists and the resolution data
 * otherwise; string shaping runs substitution, then positioning, then shaper passes.
 */
using System;
using System.Collections.Generic;

internal class FontFile : LayerBase
{
    /// <summary>
    /// Returned by GlyphTable; both populating constructors create it bound to this font.
    /// </summary>
    private GlyphMapper glyphMapper;
    /// <summary>
    /// Created on the first Metrics call and reused afterwards.
    /// </summary>
    private GlyphMetricsProvider metricsProvider;
    /// <summary>
    /// Every table getter and setter goes through this context. GetContext is virtual, so the
    /// methods here that call it can see a context supplied by a subclass, while HasRequiredTables,
    /// FindGlyphs, CreateCharacterSet and AddTable read this field directly.
    /// </summary>
    private ProcessingContext context;
    /// <summary>
    /// Only set by the source/context constructor; otherwise Source returns null.
    /// </summary>
    private ImageSource source;
    /// <summary>
    /// Filled at most once by EnsureEmbeddedFont; null when the context holds no code-block result.
    /// </summary>
    private LayerBase embeddedFont;
    /// <summary>
    /// Kept separate from embeddedFont so that a missing embedded font is remembered and the lookup
    /// is not repeated on every call.
    /// </summary>
    private bool embeddedFontLoaded;
    /// <summary>
    /// Cached copies of name-table entries. SetFamilyName, SetSubfamilyName, SetFullName and
    /// OnNameChanged keep them in step with the table.
    /// </summary>
    private string fullName;
    private string familyName;
    private string subfamilyName;
    /// <summary>
    /// Derived from subfamilyName through LayerBase.ung whenever the subfamily name is set or
    /// changes in the name table.
    /// </summary>
    private CellFlags style;

    // thread safety
    private object embeddedFontLock = new object();
    /// <summary>
    /// Guards only the lazy creation in FullNameItem.
    /// </summary>
    private object fullNameLock = new object();
    /// <summary>
    /// Guards only the lazy creation in PostScriptItem.
    /// </summary>
    private object postScriptLock = new object();

    /// <summary>
    /// Assigned by OnNameChanged, by AddChild, or lazily from the full name text on first read.
    /// </summary>
    private ChildItem fullNameItem;
    /// <summary>
    /// Assigned by OnNameChanged, by RemoveChild, or lazily on first read, in which case it is
    /// built from the full name text.
    /// </summary>
    private ChildItem postScriptItem;
    /// <summary>
    /// Read only by GlyphCount, and only when the context has no coding setup.
    /// </summary>
    private bool useEmbeddedFont;
    /// <summary>
    /// Selects the subsetter in CreateSubset; the default value picks TrueTypeFontSubsetter.
    /// </summary>
    private fmv hintingMode;

    /// <summary>
    /// Initializes a new instance of the <see cref="FontFile"/> class.
    /// </summary>
    /// <param name="font">The source font.</param>
    internal FontFile(FontFile font)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FontFile"/> class.
    /// </summary>
    internal FontFile()
    {
        glyphMapper = new GlyphMapper(this);
        // Each slot gets a new, empty table bound to this context and font. The order matters:
        // AddGlyph later reads the resolution, coding, component, ROI and quant tables, so all of
        // them must be set before the frame glyph is added at the end.
        context = ProcessingContext.CreateContext();
        context.SetMarkerData(new ImageMetadataState(context, this));
        context.GetMarkerData().lqy((short)1);
        context.SetRoiData(new RangeStatistics(context, this));
        context.SetQuantData(new PairTable2(context, this));
        context.SetCodingSetup(new CodingStyle(context, this));
        context.SetTileGridData(new FontWriter(context, this));
        context.SetProgressionInfo(new NameTable(context, this));
        // Subscribed right after the name table is created, so every later name write through this
        // table refreshes the cached name fields.
        context.GetProgressionInfo().adxy(new EventHandler(this.OnNameChanged));
        context.SetBandOrientation(new GlyphNameTable(context, this));
        context.SetPrecinctData(new ResourceBlockStore(context, this));
        context.SetComponentData(new GlyphOffsetTable(context, this));
        context.SetResolutionData(new LzwCodec(context, this));
        // The frame shape is added through AddGlyph, which makes it glyph 0 of the new font;
        // CopyGlyphsFrom relies on this and skips the source's glyph 0 when glyph 0 already exists
        // here.
        Canvas frame = FontUtilities.CreateFrameShape(this);
        this.AddGlyph(frame);
        context.GetPrecinctData().InvokeForRange(65535u, 0u);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FontFile"/> class.
    /// </summary>
    /// <param name="source">The font source.</param>
    /// <param name="context">The loaded tables.</param>
    internal FontFile(ImageSource source, ProcessingContext context)
    {
        // No tables are created here; the caller's context is used as is. OnNameChanged is not
        // subscribed, and names stay null until AddTable installs a name table, which subscribes
        // it.
        glyphMapper = new GlyphMapper(this);
        this.context = context;
        this.source = source;
        style = default(CellFlags);
    }

    /// <summary>
    /// Runs when the name table reports a change. The event args must be NameIdEventArgs, or the
    /// cast throws. Only family, PostScript, full and subfamily ids update caches; any other id is
    /// ignored. String caches are read with atnn, and the ChildItem fields with atno.
    /// </summary>
    private void OnNameChanged(object sender, EventArgs e)
    {
        var nameChange = (NameTable.NameIdEventArgs)e;
        switch (nameChange.Id)
        {
            case NameTable.NameId.FontFamily:
                familyName = GetContext().GetProgressionInfo().atnn(NameTable.NameId.FontFamily);
                break;
            case NameTable.NameId.PostScriptName:
                postScriptItem = GetContext().GetProgressionInfo().atno(NameTable.NameId.PostScriptName);
                break;
            case NameTable.NameId.FullName:
                fullName = GetContext().GetProgressionInfo().atnn(NameTable.NameId.FullName);
                fullNameItem = GetContext().GetProgressionInfo().atno(NameTable.NameId.FullName);
                break;
            case NameTable.NameId.FontSubfamily:
                subfamilyName = GetContext().GetProgressionInfo().atnn(NameTable.NameId.FontSubfamily);
                // The style is rederived so that it always matches the subfamily name now in the
                // table.
                style = LayerBase.ung(subfamilyName);
                break;
        }
    }

    /// <summary>
    /// Determines whether this font needs special handling.
    /// </summary>
    internal bool IsTricky()
    {
        // A global setting can force every font to be treated as tricky; otherwise the
        // font-specific heuristic decides.
        if (SharedDefaults.GetInstance().tge())
        {
            return true;
        }
        return DetectTrickyFont();
    }

    internal fyg GetPrivateData()
    {
        // Private data lives on the source object of the resolution data; SetPrivateData writes to
        // the same place.
        return GetContext().GetResolutionData().GetSource().aupx();
    }

    internal void SetPrivateData(fyg data)
    {
        GetContext().GetResolutionData().GetSource().ajdq(data);
    }

    /// <summary>
    /// Gets the loaded tables.
    /// </summary>
    public virtual ProcessingContext GetContext()
    {
        return context;
    }

    /// <summary>
    /// Sets the loaded tables.
    /// </summary>
    internal virtual void SetContext(ProcessingContext value)
    {
        context = value;
    }

    /// <summary>
    /// Gets the embedded font.
    /// </summary>
    public virtual LayerBase GetEmbeddedFont()
    {
        // Loads lazily on first use, so the first call may build a CFF font from code-block data.
        EnsureEmbeddedFont();
        return embeddedFont;
    }

    public override CellKind FontFormat()
    {
        return CellKind.TTF;
    }

    public override string FamilyName()
    {
        return familyName;
    }

    public override void AddAttributeValue(string value)
    {
        // Sets the family name and marks the name table validated.
        this.SetFamilyName(value, true);
    }

    internal void SetFamilyName(string rValue, bool rSetName)
    {
        // The cache is updated even when there is no name table or the value is null. The
        // write-through happens only when both a name table and a non-null value are present, and
        // rSetName further marks the table validated.
        familyName = rValue;
        if (GetContext().GetProgressionInfo() != null && rValue != null)
        {
            GetContext().GetProgressionInfo().adxy(NameTable.NameId.FontFamily, familyName);
            if (rSetName)
                GetContext().GetProgressionInfo().SetValidated(true);
        }
    }

    public override string SubfamilyName()
    {
        return subfamilyName;
    }

    public override void AddAttribute(string value)
    {
        SetSubfamilyName(value, true);
    }

    internal void SetSubfamilyName(string rValue, bool rSetName)
    {
        subfamilyName = rValue;
        // The style is recomputed even for a null value, before the name table check.
        style = LayerBase.ung(subfamilyName);
        if (GetContext().GetProgressionInfo() != null && rValue != null)
        {
            GetContext().GetProgressionInfo().adxy(NameTable.NameId.FontSubfamily, subfamilyName);
            if (rSetName)
                GetContext().GetProgressionInfo().SetValidated(true);
        }
    }

    public override CellFlags Style()
    {
        return style;
    }

    public override string GetText()
    {
        return fullName;
    }

    public override void SetText(string value)
    {
        SetFullName(value, true);
    }

    internal void SetFullName(string rValue, bool rSetName)
    {
        // This method does not touch fullNameItem; an item created earlier by FullNameItem keeps
        // its old text unless something else replaces it.
        fullName = rValue;
        if (GetContext().GetProgressionInfo() != null && fullName != null)
        {
            GetContext().GetProgressionInfo().adxy(NameTable.NameId.FullName, fullName);
            if (rSetName)
                GetContext().GetProgressionInfo().SetValidated(true);
        }
    }

    public override ChildItem FullNameItem()
    {
        // Double-checked creation: the unlocked test skips the lock once the item exists, and the
        // second test inside the lock stops two threads from both creating it.
        if (fullNameItem == null)
        {
            lock (fullNameLock)
            {
                if (fullNameItem == null)
                {
                    fullNameItem = new ChildItem(this.GetText());
                }
            }
        }

        return fullNameItem;
    }

    /// <summary>
    /// Replaces the full-name item directly, bypassing the name table.
    /// </summary>
    internal override void AddChild(ChildItem value)
    {
        fullNameItem = value;
    }

    public override ChildItem PostScriptItem()
    {
        // Same double-checked pattern as FullNameItem. The fallback item is built from the full
        // name text, because no PostScript name string is cached.
        if (postScriptItem == null)
        {
            lock (postScriptLock)
            {
                if (postScriptItem == null)
                {
                    postScriptItem = new ChildItem(this.GetText());
                }
            }
        }

        return postScriptItem;
    }

    /// <summary>
    /// Replaces the PostScript item directly, bypassing the name table.
    /// </summary>
    internal override void RemoveChild(ChildItem value)
    {
        postScriptItem = value;
    }

    /// <summary>
    /// Gets the number of glyphs in font.
    /// </summary>
    /// <returns>Number of glyphs.</returns>
    public override int GlyphCount()
    {
        // Without a coding setup, the count comes from the embedded font only when useEmbeddedFont
        // is set, code-block data exists and an embedded font loads; otherwise it is 0.
        if (GetContext().GetCodingSetup() == null)
        {
            if (useEmbeddedFont && GetContext().GetCodeBlockData() != null && GetEmbeddedFont() != null)
                return GetEmbeddedFont().GlyphCount(); //get value from original format font headers
            return 0;
        }
        return GetContext().GetCodingSetup().arnf();
    }

    public bool HasGlyphData()
    {
        // True when the precinct data has at least one entry for the key pair 3 and 0.
        return GetContext().GetPrecinctData().GetEntries(3, 0).Length != 0;
    }

    public override IFontMetrics Metrics()
    {
        // Built on first request and cached; no lock is taken here.
        if (this.metricsProvider == null)
        {
            this.metricsProvider = new GlyphMetricsProvider(this);
        }

        return this.metricsProvider;
    }

    public override IGlyphTable GlyphTable()
    {
        return glyphMapper;
    }

    public override DefaultKind Kind()
    {
        return DefaultKind.TrueType;
    }

    public override ImageSource Source()
    {
        return source;
    }

    internal bool UseEmbeddedFont()
    {
        return useEmbeddedFont;
    }

    internal void SetUseEmbeddedFont(bool value)
    {
        useEmbeddedFont = value;
    }

    internal fmv GetHintingMode()
    {
        return hintingMode;
    }

    internal void SetHintingMode(fmv value)
    {
        hintingMode = value;
    }

    /// <summary>
    /// Detects whether the required tables are loaded.
    /// </summary>
    internal bool HasRequiredTables()
    {
        // Color space info and header info must both exist and report available, while the primary
        // tile only needs to exist. FindGlyphs and CreateCharacterSet test the same first two
        // tables before shaping.
        return context.GetColorSpaceInfo() != null && context.GetColorSpaceInfo().IsAvailable() && context.GetHeaderInfo() != null && context.GetHeaderInfo().IsAvailable() && context.GetPrimaryTile() != null;
    }

    /// <summary>
    /// Creates a new font.
    /// </summary>
    internal static LayerBase CreateEmpty()
    {
        // Uses the populating constructor, so the result already has default tables and the frame
        // glyph.
        return new FontFile();
    }

    /// <summary>
    /// Creates a new font based on a prototype.
    /// </summary>
    internal static LayerBase CreateCopy(LayerBase font, FlagHolder3 options)
    {
        // The copy always starts from a fresh empty font. When the prototype is not a FontFile,
        // that empty font is returned unchanged.
        var newFont = new FontFile();
        var prototype = font as FontFile;
        if (prototype != null)
        {
            // With the flag set, private data and three raw data blocks are carried over. Each
            // block replaces the new font's slot with a new table, then receives the prototype's
            // data array. The offset and length returned by ReadData are not used.
            if (options.Flag)
            {
                if (prototype.GetContext().GetMarkerData() != null)
                {
                    newFont.SetPrivateData(prototype.GetContext().GetMarkerData().GetSource());
                }

                byte[] data;
                uint offset, length;
                if (prototype.GetContext().GetPacketHeader() != null)
                {
                    newFont.GetContext().SetPacketHeader(new ShortDataBlock(newFont.GetContext(), newFont));
                    prototype.GetContext().GetPacketHeader().ReadData(out data, out offset, out length);
                    newFont.GetContext().GetPacketHeader().data = data;
                }
                if (prototype.GetContext().GetTagTreeState() != null)
                {
                    newFont.GetContext().SetTagTreeState(new CompressedDataBlock(newFont.GetContext(), newFont));
                    prototype.GetContext().GetTagTreeState().ReadData(out data, out offset, out length);
                    newFont.GetContext().GetTagTreeState().CompressedData = data;
                }
                if (prototype.GetContext().GetMqState() != null)
                {
                    newFont.GetContext().SetMqState(new CompressedTable(newFont.GetContext(), newFont));
                    prototype.GetContext().GetMqState().ReadData(out data, out offset, out length);
                    newFont.GetContext().GetMqState().tableData = data;
                }
            }

            // Six coding-setup values are copied, each through a getter on the prototype and a
            // setter on the new font.
            if (prototype.GetContext().GetCodingSetup() != null)
            {
                newFont.GetContext().GetCodingSetup().tvb(prototype.GetContext().GetCodingSetup().tvg());
                newFont.GetContext().GetCodingSetup().tvc(prototype.GetContext().GetCodingSetup().tvh());
                newFont.GetContext().GetCodingSetup().tve(prototype.GetContext().GetCodingSetup().tvj());
                newFont.GetContext().GetCodingSetup().tuz(prototype.GetContext().GetCodingSetup().tve());
                newFont.GetContext().GetCodingSetup().tvd(prototype.GetContext().GetCodingSetup().tvi());
                newFont.GetContext().GetCodingSetup().tva(prototype.GetContext().GetCodingSetup().tvf());
            }
            if (prototype.GetContext().GetMarkerData() != null)
            {
                newFont.GetContext().GetMarkerData().lqt(prototype.GetContext().GetMarkerData().apvq());
                newFont.GetContext().GetMarkerData().lqu(prototype.GetContext().GetMarkerData().apvx());
                newFont.GetContext().GetMarkerData().lqt(prototype.GetContext().GetMarkerData().apvt());
                newFont.GetContext().GetMarkerData().lqu(prototype.GetContext().GetMarkerData().apvw());
                newFont.GetContext().GetMarkerData().lqv(prototype.GetContext().GetMarkerData().apvy());
                newFont.GetContext().GetMarkerData().lqw(prototype.GetContext().GetMarkerData().lqw());
                newFont.GetContext().GetMarkerData().lqx(prototype.GetContext().GetMarkerData().lqx());
                newFont.GetContext().GetMarkerData().lqt(prototype.GetContext().GetMarkerData().lqv());
            }
            // The new font always has tile grid data from its constructor, so only the prototype
            // side is null-checked. With prototype tile data it is loaded and then set to 8;
            // otherwise one marker value is fed into it.
            if (prototype.GetContext().GetTileGridData() != null)
            {
                newFont.GetContext().GetTileGridData().OnLoadFrom(prototype.GetContext().GetTileGridData());
                newFont.GetContext().GetTileGridData().pjv((ushort)8);
            }
            else if (prototype.GetContext().GetMarkerData() != null)
            {
                newFont.GetContext().GetTileGridData().pju(prototype.GetContext().GetMarkerData().lqw());
            }
            // Six name ids are copied. Names the prototype lacks are skipped, so the new font
            // keeps its own entries for them.
            if (prototype.GetContext().GetProgressionInfo() != null)
            {
                CopyName(newFont, prototype, NameTable.NameId.FontFamily);
                CopyName(newFont, prototype, NameTable.NameId.FontSubfamily);
                CopyName(newFont, prototype, NameTable.NameId.UniqueFontId);
                CopyName(newFont, prototype, NameTable.NameId.FullName);
                CopyName(newFont, prototype, NameTable.NameId.Version);
                CopyName(newFont, prototype, NameTable.NameId.PostScriptName);
            }
        }
        return newFont;
    }

    private static void CopyName(FontFile newFont, FontFile sourceFont, NameTable.NameId rId)
    {
        // A null entry is skipped, not written. This method writes straight to the name table and
        // does not set the cached name fields itself.
        string p = sourceFont.GetContext().GetProgressionInfo().atnn(rId);
        if (p != null)
            newFont.GetContext().GetProgressionInfo().adxy(rId, p);
    }

    internal override IAccessor CreateEnumerator()
    {
        // Returns a new TrackedDocument wrapping this font on each call.
        return new TrackedDocument(this);
    }

    internal ushort AddGlyph(Canvas glyph)
    {
        // A composite's components are added first, recursively, before the composite itself is
        // considered.
        if (glyph is MergedLayerSet)
        {
            MergedLayerSet composite = (MergedLayerSet)glyph;
            foreach (ChannelDescriptor component in composite.GetLayers())
            {
                this.AddGlyph(component.hkw());
            }
        }

        // A glyph that the resolution data already recognizes is not added again; its existing
        // index comes from arvk.
        if (!GetContext().GetResolutionData().vlt(glyph))
        {
            if (GetContext().GetResolutionData() != null)
            {
                // The new glyph's index is the glyph count before adding. For example, with 3
                // glyphs present, the new glyph gets index 3 and the count becomes 4.
                ushort index = GetContext().GetCodingSetup().arnf();
                byte[] glyphData;
                bool added;
                GetContext().GetResolutionData().vlt(glyph, out glyphData, out added);
                // The offsets list is seeded with 0, so the first glyph's end offset is 0 plus its
                // data length.
                if (GetContext().GetComponentData().GetOffsets().Count == 0)
                {
                    GetContext().GetComponentData().GetOffsets().Add(0);
                }
                if (added)
                {
                    // The end offset is the last offset plus the new glyph's byte length; offsets
                    // 0 and 120 followed by a 40-byte glyph give a new entry of 160. The ROI flag
                    // count, the pair record from the glyph and the coding count each advance by
                    // one for the added glyph.
                    uint lastOffset = GetContext().GetComponentData().GetOffsets()[GetContext().GetComponentData().GetOffsets().Count - 1];
                    GetContext().GetComponentData().GetOffsets().Add((uint)(lastOffset + glyphData.Length));
                    RangeStatistics statistics = GetContext().GetRoiData();
                    statistics.SetFlags((ushort)(statistics.GetFlags() + 1));
                    GetContext().GetQuantData().Pairs().aedc(new PairTable2.PairRecord((ushort)glyph.aeym(), (short)glyph.attt()));
                    CodingStyle coding = GetContext().GetCodingSetup();
                    ushort count = coding.arnf();
                    coding.tuy((ushort)(count + 1));
                    MemoryPolicy.yvy(1);
                }
                // The index is returned even when added is false, in which case no count was
                // changed.
                return index;
            }
        }
        else
        {
            return GetContext().GetResolutionData().arvk(glyph);
        }
        // Reached only when the resolution data is null after the first check.
        return 0;
    }

    internal ushort CopyGlyphsFrom(LayerBase font)
    {
        ushort copied = 0;
        Dictionary<uint, string> pendingNames = new Dictionary<uint, string>();
        uint start = 0u;
        // If this font already has glyph 0, such as the frame glyph from the parameterless
        // constructor, copying starts at index 1 so that glyph 0 is not duplicated.
        if (GlyphCount() > 0 && this.GetGlyph(0u) != null)
        {
            start = 1u;
        }

        // Indices are walked in increasing order, and missing glyphs are skipped without counting.
        for (uint index = start; index < (uint)font.GlyphCount(); index++)
        {
            OffsetValue key = new OffsetValue(index);
            Canvas glyph = font.FindEntry(key);
            if (glyph != null)
            {
                if (glyph is MergedLayerSet composite)
                {
                    foreach (ChannelDescriptor component in composite.GetLayers())
                    {
                        // Only components with a higher index, still ahead in the walk, get their
                        // names saved. For example, composite 5 that refers to glyph 9 stores
                        // glyph 9's name at step 5.
                        uint componentIndex = ((OffsetValue)component.hkw().aeyk().attx()).GetRawValue();
                        if (componentIndex > index && !pendingNames.ContainsKey(componentIndex))
                        {
                            pendingNames.Add(componentIndex, GetContext().GetResolutionData().arvl(component.hkw()));
                        }
                    }
                }
                // When the walk reaches a saved index, that name is registered before the glyph is
                // added, then dropped from the dictionary.
                if (pendingNames.ContainsKey(index))
                {
                    GetContext().GetResolutionData().vlt(pendingNames[index]);
                    pendingNames.Remove(index);
                }
                this.AddGlyph(glyph);
                copied++;
            }
        }
        // Counts non-null glyphs passed to AddGlyph, whether or not AddGlyph actually stored a new
        // one.
        return copied;
    }

    /// <summary>
    /// Same walk as the LayerBase overload, but it reads from a remapper, and names are collected
    /// through nested composites as well.
    /// </summary>
    internal ushort CopyGlyphsFrom(ReferenceRemapper remapper)
    {
        ushort copied = 0;
        Dictionary<uint, string> pendingNames = new Dictionary<uint, string>();
        uint start = 0u;
        if (GlyphCount() > 0 && this.GetGlyph(0u) != null)
        {
            start = 1u;
        }

        for (uint index = start; index < (uint)remapper.GetCount(); index++)
        {
            OffsetValue key = new OffsetValue(index);
            Canvas glyph = remapper.GetItem(key);
            if (glyph != null)
            {
                if (glyph is MergedLayerSet composite)
                {
                    this.CollectComponentNames(index, composite, pendingNames);
                }
                if (pendingNames.ContainsKey(index))
                {
                    GetContext().GetResolutionData().vlt(pendingNames[index]);
                    pendingNames.Remove(index);
                }
                this.AddGlyph(glyph);
                copied++;
            }
        }
        return copied;
    }

    /// <summary>
    /// Every comparison uses the outer walk index. The method only descends into a component that
    /// was newly added to the dictionary, so a component already pending is not visited twice.
    /// </summary>
    private void CollectComponentNames(uint index, MergedLayerSet composite, Dictionary<uint, string> pendingNames)
    {
        foreach (ChannelDescriptor component in composite.GetLayers())
        {
            uint componentIndex = ((OffsetValue)component.hkw().aeyk().attx()).GetRawValue();
            if (componentIndex > index && !pendingNames.ContainsKey(componentIndex))
            {
                pendingNames.Add(componentIndex, GetContext().GetResolutionData().arvl(component.hkw()));
                if (component.hkw() is MergedLayerSet nested)
                {
                    this.CollectComponentNames(index, nested, pendingNames);
                }
            }
        }
    }

    /// <summary>
    /// Offset keys look up by index and named tokens by glyph name; other key types give null.
    /// MemoryPolicy.ywa is called only when a glyph is found.
    /// </summary>
    public override Canvas FindEntry(EquatableKey key)
    {
        Canvas glyph = null;
        if (key is OffsetValue offset)
        {
            glyph = this.GetGlyph(offset.GetRawValue());
        }
        else if (key is NamedToken token)
        {
            glyph = this.GetGlyph(token.GetText());
        }

        if (glyph != null)
        {
            MemoryPolicy.ywa(1);
        }
        return glyph;
    }

    public Canvas GetGlyph(string glyphName)
    {
        Canvas result = null;
        // The embedded font takes priority and must be a CffFont, or the cast throws. Without it,
        // the name goes through the glyph name table; with neither, the result is null.
        if (GetEmbeddedFont() != null)
        {
            result = ((CffFont)GetEmbeddedFont()).GetGlyphByName(glyphName);
        }
        else if (GetContext().GetBandOrientation() != null)
        {
            uint i = GetContext().GetBandOrientation().LookupIndex(glyphName);
            result = this.GetGlyph(i);
        }
        return result;
    }

    public Canvas GetGlyph(uint continiousIndex)
    {
        Canvas result = null;
        // The embedded CFF font creates the glyph when present; otherwise the resolution data
        // supplies it.
        if (GetEmbeddedFont() != null)
        {
            result = ((CffFont)GetEmbeddedFont()).CreateGlyph(continiousIndex);
        }
        else
            result = GetContext().GetResolutionData().lfn(continiousIndex);

        return result;
    }

    public override EquatableKey[] Glyphs()
    {
        // Produces OffsetValue keys 0 through count minus 1; the array is empty when the count is
        // 0.
        EquatableKey[] glyphsArray = new EquatableKey[GlyphCount()];
        int idx = 0;
        for (uint i = 0; i < GlyphCount(); i++)
        {
            glyphsArray[idx] = new OffsetValue(i);
            idx++;
        }

        return glyphsArray;
    }

    /// <summary>
    /// Replaces glyph's content at the specific key.
    /// </summary>
    /// <param name="key">The glyph key.</param>
    /// <param name="glyph">The glyph content.</param>
    public virtual void SetGlyph(EquatableKey key, ObservableItemList glyph)
    {
        // Keys that are neither offsets nor named tokens are ignored.
        if (key is OffsetValue offset)
        {
            this.SetGlyph(offset.GetRawValue(), glyph);
            return;
        }

        if (key is NamedToken token)
        {
            this.SetGlyph(token.GetText(), glyph);
        }
    }

    public void SetGlyph(string glyphName, ObservableItemList glyph)
    {
        // Replacing glyphs is not supported when an embedded font exists. Without a glyph name
        // table, the call does nothing.
        if (GetEmbeddedFont() != null)
        {
            throw new NotImplementedException(StringTable.DecodeString(2109589353));
        }
        if (GetContext().GetBandOrientation() != null)
        {
            uint index = GetContext().GetBandOrientation().LookupIndex(glyphName);
            this.SetGlyph(index, glyph);
        }
    }

    public void SetGlyph(uint index, ObservableItemList glyph)
    {
        if (GetEmbeddedFont() != null)
        {
            throw new NotImplementedException(StringTable.DecodeString(2109589353));
        }
        // The index is passed to the resolution data as an int.
        GetContext().GetResolutionData().vlt((int)index, glyph);
    }

    public override EquatableKey[] FindGlyphs(string unicodeString)
    {
        // Falls back to the base lookup when color space or header tables are missing or
        // unavailable, or when FontMatcher finds no sequence for the string.
        if (context.GetColorSpaceInfo() == null || !context.GetColorSpaceInfo().IsAvailable() || context.GetHeaderInfo() == null || !context.GetHeaderInfo().IsAvailable())
        {
            return base.FindGlyphs(unicodeString);
        }

        CodePage codePage;
        string unicodeSequence = FontMatcher.FindFontNameWithCode(this, ItemOwner.Substitution, unicodeString, out codePage);
        if (unicodeSequence == null)
        {
            return base.FindGlyphs(unicodeString);
        }

        emd.emt raw = null;
        raw = new emd().atma(unicodeString, this);
        var run = new GlyphRun(raw, this);

        // Only substitution is applied here, with no positioning or shaper passes; the result is
        // the source key of each glyph left in the run.
        ApplyLayout(this, ItemOwner.Substitution, run, unicodeSequence, codePage);

        List<EquatableKey> result = new List<EquatableKey>();
        foreach (ResourceHandle handle in run.GetGlyphs())
        {
            result.Add(handle.GetSource());
        }

        return result.ToArray();
    }

    /// <summary>
    /// Retrieves the glyph representation of the string.
    /// </summary>
    /// <param name="unicodeString">The unicode string.</param>
    /// <returns>The shaped glyph run.</returns>
    internal GlyphRun CreateCharacterSet(string unicodeString)
    {
        // Uses the same fallbacks as FindGlyphs, but returns an unshaped run built straight from
        // the string.
        if (context.GetColorSpaceInfo() == null || !context.GetColorSpaceInfo().IsAvailable() || context.GetHeaderInfo() == null || !context.GetHeaderInfo().IsAvailable())
        {
            return new GlyphRun(unicodeString, this);
        }

        CodePage codePage;
        string unicodeSequence = FontMatcher.FindFontNameWithCode(this, ItemOwner.Substitution, unicodeString, out codePage);
        if (unicodeSequence == null)
        {
            return new GlyphRun(unicodeString, this);
        }

        emd.emt raw = null;

        raw = new emd().atma(unicodeString, this);
        var run = new GlyphRun(raw, this);
        ApplyLayout(this, ItemOwner.Substitution, run, unicodeSequence, codePage);
        // Positioning runs after substitution, and only when the primary tile exists and reports
        // available.
        if (context.GetPrimaryTile() != null && context.GetPrimaryTile().IsAvailable())
        {
            ApplyLayout(this, ItemOwner.Positioning, run, unicodeSequence, codePage);
        }

        // jxz is applied to every shaped run; jya is applied as well only to vertical runs.
        tv shaper = new tv(this);
        shaper.jxz(run);
        if (run.IsVertical())
        {
            shaper.jya(run);
        }

        return run;
    }

    public override LayerBase AddElement(CellKind kind)
    {
        // Only the default CellKind is accepted; any other kind throws ImageFormatException3.
        if (kind != default(CellKind))
        {
            throw new ImageFormatException3();
        }
        return ServiceLocator.GetInstance().GetExtraHandler().aekn(this).Fetch();
    }

    public LayerBase CreateSubset(CellKind kind, ICollection<uint> glyphIds)
    {
        // Only the default CellKind is accepted. The hinting mode then chooses the subsetter: the
        // default mode uses TrueTypeFontSubsetter, and any other mode uses PaddedRecordWriter.
        if (kind != default(CellKind))
        {
            throw new ImageFormatException3();
        }

        if (hintingMode == default(fmv))
        {
            TrueTypeFontSubsetter subsetter = new TrueTypeFontSubsetter(this);
            return subsetter.SubsetGlyphs(glyphIds);
        }

        PaddedRecordWriter writer = new PaddedRecordWriter(this);
        return writer.hpv(glyphIds);
    }

    private void EnsureEmbeddedFont()
    {
        // Double-checked loading. The flag is set even when there is no code-block data or result,
        // so a font without an embedded CFF part is checked only once.
        if (!embeddedFontLoaded)
        {
            lock (embeddedFontLock)
            {
                if (!embeddedFontLoaded)
                {
                    if (GetContext().GetCodeBlockData() != null && GetContext().GetCodeBlockData().GetResult() != null)
                    {
                        embeddedFont = LayerBase.ung(CellKind.CFF, GetContext().GetCodeBlockData().GetResult());
                    }
                    embeddedFontLoaded = true;
                }
            }
        }
    }

    internal uint GetGlyphIndex(EquatableKey key)
    {
        // Offset keys map straight to their raw index. Named tokens need the glyph name table;
        // every other case, including a missing table, yields glyph 0.
        if (key is OffsetValue offset)
        {
            return offset.GetRawValue();
        }

        if (GetContext().GetBandOrientation() != null)
        {
            if (key is NamedToken token)
            {
                return GetContext().GetBandOrientation().LookupIndex(token.GetText());
            }
        }

        return 0u;
    }

    private bool DetectTrickyFont()
    {
        // The first rule applies only without a name table, and needs the exact cached count and
        // table byte length shown.
        if (GetContext().GetProgressionInfo() == null && GetContext().GetMqState() != null && GetContext().GetMqState().GetCachedValue().Count == 441 && GetContext().GetMqState().GetTableData().Length == 36963)
        {
            return true;
        }

        // The other rules test the family name for substrings, and the third rule also requires
        // the first four characters of the tile grid data to be D, Y, N and A.
        if (FamilyName() != null)
        {
            if (FamilyName().IndexOf(StringTable.DecodeString(2109589156)) > -1)
            {
                return true;
            }
            else if (FamilyName().IndexOf(StringTable.DecodeString(2109589201)) > -1)
            {
                return true;
            }
            else if (FamilyName().IndexOf(StringTable.DecodeString(2109589213)) > -1 &&
                     GetContext().GetTileGridData().aqqx()[0] == 'D' &&
                     GetContext().GetTileGridData().aqqx()[1] == 'Y' &&
                     GetContext().GetTileGridData().aqqx()[2] == 'N' &&
                     GetContext().GetTileGridData().aqqx()[3] == 'A')
            {
                return true;
            }
        }
        return false;
    }

    internal static void ApplyLayout(FontFile font, ItemOwner owner, GlyphRun run, string name, CodePage codePage)
    {
        ChannelReaderFactory factory = new ChannelReaderFactory(font);
        // Substitution reads the layout from the header info and positioning from the primary
        // tile, looked up by the matched name. A missing entry throws DecodeException with the
        // name in its message.
        LayerCollection layers = owner == ItemOwner.Substitution
            ? font.GetContext().GetHeaderInfo().GetMask()[name]
            : font.GetContext().GetPrimaryTile().GetMask()[name];
        if (layers == null)
        {
            throw new DecodeException(string.Format(StringTable.DecodeString(2109589192), name));
        }

        try
        {
            flq root = layers.GetRoot();
            // When the root's id differs from 65535, only that id is registered. Otherwise, ids
            // are gathered from the code page, root and lookups and registered in the order
            // returned.
            if (root.ahlh() != 65535)
            {
                factory.CreateRegistrar(owner).RegisterById(root.ahlh(), run);
            }
            else
            {
                IRegistrar registrar = factory.CreateRegistrar(owner);
                bfj lookups = owner == ItemOwner.Substitution
                    ? font.GetContext().GetHeaderInfo().GetBlendMode()
                    : font.GetContext().GetPrimaryTile().GetBlendMode();
                ushort[] ids = emd.adta(owner, codePage, root, lookups);
                foreach (ushort id in ids)
                {
                    registrar.RegisterById(id, run);
                }
            }
        }
        catch (ChannelDataException)
        {
        }
    }

    internal void AddTable(string tag, fyg tableSource, uint checksum, uint offset, uint length)
    {
        // Tags are lowercased and trimmed before matching, so "  ABCD " compares as "abcd".
        // Unmatched tags are kept with their original spelling.
        string key = tag.ToLower().Trim();
        if (key == StringTable.DecodeString(2109475280))
        {
            // A new name table replaces the old one and gets OnNameChanged subscribed again, so
            // name caches follow tables loaded after construction.
            context.SetProgressionInfo(new NameTable(tableSource, checksum, offset, length));
            context.GetProgressionInfo().adxy(new EventHandler(this.OnNameChanged));
        }
        else if (key == StringTable.DecodeString(2109475237))
        {
            context.SetCodingSetup(new CodingStyle(tableSource, checksum, offset, length));
        }
        else if (key == StringTable.DecodeString(2109475204))
        {
            context.SetMarkerData(new ImageMetadataState(tableSource, checksum, offset, length));
        }
        else if (key == StringTable.DecodeString(2109475307))
        {
            context.SetResolutionData(new LzwCodec(tableSource, checksum, offset, length));
        }
        else if (key == StringTable.DecodeString(2109475094))
        {
            context.SetComponentData(new GlyphOffsetTable(tableSource, checksum, offset, length));
        }
        else if (key == StringTable.DecodeString(2109475225))
        {
            context.SetPrecinctData(new ResourceBlockStore(tableSource, checksum, offset, length));
        }
        else if (key == StringTable.DecodeString(2109475251))
        {
            context.SetRoiData(new RangeStatistics(tableSource, checksum, offset, length));
        }
        else if (key == StringTable.DecodeString(2109475262))
        {
            context.SetQuantData(new PairTable2(tableSource, checksum, offset, length));
        }
        else if (key == StringTable.DecodeString(2109475274))
        {
            context.SetBandOrientation(new GlyphNameTable(tableSource, checksum, offset, length));
        }
        else if (key == StringTable.DecodeString(2109475003))
        {
            context.SetSubbandData(new PairAdjustmentTable(tableSource, checksum, offset, length));
        }
        else if (key == StringTable.DecodeString(2109502738))
        {
            context.SetCodeBlockData(new GlyphTexture(tableSource, checksum, offset, length));
        }
        else if (key == StringTable.DecodeString(2109589226))
        {
            context.SetPacketHeader(new ShortDataBlock(tableSource, checksum, offset, length));
        }
        else if (key == StringTable.DecodeString(2109475324))
        {
            context.SetMqState(new CompressedTable(tableSource, checksum, offset, length));
        }
        else if (key == StringTable.DecodeString(2109475101))
        {
            context.SetTagTreeState(new CompressedDataBlock(tableSource, checksum, offset, length));
        }
        else if (key == StringTable.DecodeString(2109589008))
        {
            context.SetTileGridData(new FontWriter(tableSource, checksum, offset, length));
        }
        else if (key == StringTable.DecodeString(2109475015))
        {
            context.SetGeometryData(new ImageGeometry(tableSource, checksum, offset, length));
        }
        else if (key == StringTable.DecodeString(2109475058))
        {
            context.SetChannelData(new ChannelMap(tableSource, checksum, offset, length));
        }
        else if (key == StringTable.DecodeString(2109589023))
        {
            context.SetProfileData(new VersionedDataBlock(tableSource, checksum, offset, length));
        }
        else if (key == StringTable.DecodeString(2109589002))
        {
            context.SetColorSpaceInfo(new ColorSpace3(tableSource, checksum, offset, length));
        }
        else if (key == StringTable.DecodeString(2109589041))
        {
            context.SetPrimaryTile(new TileContext(tableSource, checksum, offset, length));
        }
        else if (key == StringTable.DecodeString(2109589052))
        {
            context.SetHeaderInfo(new ImageHeader(tableSource, checksum, offset, length));
        }
        else
        {
            // Every recognized tag replaces its context slot; any other tag is appended as a
            // NamedBlock with the original tag text.
            context.AddSegment(new NamedBlock(tag, tableSource, checksum, offset, length));
        }
    }
}
