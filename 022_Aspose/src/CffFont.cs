/*
 * Holds a CFF font's names, style flags, its main glyph set with optional alternate sets, and
 * lazily built name items. Glyph requests come in through FindEntry, either by numeric id or by
 * name. A name is resolved through the glyph table's name map to an id. CreateGlyph then picks the
 * main or an alternate glyph set, slices that glyph's charstring bytes and feeds them to a handler
 * that draws into a new Canvas. The glyph set must be assigned through SetGlyphSet before glyph
 * counts, keys, widths or glyphs are requested, because all of those dereference it.
 */
using System.Collections.Generic;
using System.Threading;

internal class CffFont : LayerBase
{
    private string familyName;
    private string fullName;
    private string styleName;
    private FontStyle2 glyphSet;
    private FontStyle2[] alternateGlyphSets;
    private CellFlags styleFlags;
    private GlyphMetricsCache metrics;
    private LayerDataBundle glyphMap;
    private aji glyphTable;
    private ImageSource source;
    private ChildItem nameItem;
    private ChildItem alternateNameItem;
    private List<int> glyphIndices;
    /// <summary>
    /// Each lazily created name item has its own lock, so building one item never waits on the
    /// other.
    /// </summary>
    private object nameLock = new object();
    private object alternateNameLock = new object();

    internal CffFont(ImageSource source)
    {
        this.metrics = new GlyphMetricsCache(this);
        this.glyphMap = new LayerDataBundle();
        this.glyphTable = new aji(this);
        this.source = source;
        this.styleFlags = default(CellFlags);
        this.glyphIndices = new List<int>();
    }

    internal LayerDataBundle GetGlyphMap()
    {
        return this.glyphMap;
    }

    internal FontStyle2[] GetAlternateGlyphSets()
    {
        return this.alternateGlyphSets;
    }

    internal void SetAlternateGlyphSets(FontStyle2[] glyphSets)
    {
        this.alternateGlyphSets = glyphSets;
    }

    internal FontStyle2 GetGlyphSet()
    {
        return this.glyphSet;
    }

    internal void SetGlyphSet(FontStyle2 glyphSet)
    {
        this.glyphSet = glyphSet;
    }

    internal List<int> GetGlyphIndices()
    {
        return this.glyphIndices;
    }

    public override CellKind FontFormat()
    {
        return CellKind.CFF;
    }

    public override string FullName()
    {
        return this.fullName;
    }

    internal void SetFullName(string name)
    {
        this.fullName = name;
    }

    public override string GetText()
    {
        return this.familyName;
    }

    internal void SetFamilyName(string name)
    {
        this.familyName = name;
    }

    public override ChildItem GetNameItem()
    {
        // This is a double-checked lock. The outer test skips locking once the item exists, and
        // the inner test stops a second thread from building another item after it waited on the
        // lock. A null family name becomes an empty name.
        if (this.nameItem == null)
        {
            Monitor.Enter(this.nameLock);
            try
            {
                if (this.nameItem == null)
                {
                    this.nameItem = new ChildItem(this.GetText() != null ? this.GetText() : string.Empty);
                }
            }
            finally
            {
                Monitor.Exit(this.nameLock);
            }
        }

        return this.nameItem;
    }

    /// <summary>
    /// AddChild replaces the name item outright. Passing null makes the next GetNameItem rebuild
    /// the item from the family name.
    /// </summary>
    internal override void AddChild(ChildItem item)
    {
        this.nameItem = item;
    }

    public override ChildItem GetAlternateNameItem()
    {
        if (this.alternateNameItem == null)
        {
            Monitor.Enter(this.alternateNameLock);
            try
            {
                if (this.alternateNameItem == null)
                {
                    // The alternate item is built from the family name, just as GetNameItem does,
                    // not from the full name.
                    this.alternateNameItem = new ChildItem(this.GetText() != null ? this.GetText() : string.Empty);
                }
            }
            finally
            {
                Monitor.Exit(this.alternateNameLock);
            }
        }

        return this.alternateNameItem;
    }

    internal override void RemoveChild(ChildItem item)
    {
        // RemoveChild stores the given item as the alternate name item. Passing null makes the
        // next GetAlternateNameItem rebuild it.
        this.alternateNameItem = item;
    }

    public override string GetStyleName()
    {
        return this.styleName;
    }

    internal void SetStyleName(string name)
    {
        this.styleName = name;
        // The style flags are recomputed from the name on every set, so GetStyleFlags always
        // reflects the last style name given here.
        this.styleFlags = LayerBase.ung(this.styleName);
    }

    public override CellFlags GetStyleFlags()
    {
        return this.styleFlags;
    }

    public bool HasOutlines()
    {
        return this.GetGlyphSet().ixd().ytb();
    }

    public override int GetGlyphCount()
    {
        return this.GetGlyphSet().ixe().Count;
    }

    public override IFontMetrics GetMetrics()
    {
        return this.metrics;
    }

    public override IGlyphTable GetGlyphTable()
    {
        return this.glyphTable;
    }

    public override DefaultKind GetDefaultKind()
    {
        return DefaultKind.Cff;
    }

    public override ImageSource GetSource()
    {
        return this.source;
    }

    internal override IAccessor CreateEnumerator()
    {
        return new CachedDocumentNode(this);
    }

    public override Canvas FindEntry(EquatableKey key)
    {
        OffsetValue offset;
        // An OffsetValue key is treated as a numeric glyph id and a NamedToken key as a glyph
        // name. Any other key type throws.
        if ((offset = (key as OffsetValue)) != null)
        {
            return this.CreateGlyph(offset.GetRawValue());
        }

        NamedToken token;
        if ((token = (key as NamedToken)) != null)
        {
            return this.GetGlyphByName(token.GetText());
        }

        throw new ParseException4(StringTable.DecodeString(2109482820));
    }

    public Canvas GetGlyphByName(string name)
    {
        int index = this.GetGlyphIndexByName(name);
        // A result of -1 means the name is unknown, and the caller gets null rather than an
        // exception.
        if (index != -1)
        {
            return this.CreateGlyph((uint)index);
        }

        return null;
    }

    internal int GetGlyphIndexByName(string name)
    {
        aji table = this.GetGlyphTable() as aji;
        // The cast succeeds for the aji table built in the constructor. The name maps to a code,
        // that code is looked up as an entry id truncated to ushort, and the entry's raw value is
        // the glyph index.
        if (table != null)
        {
            Aspose.Font.NameToCodeMap nameToCodeMap = table.mla();
            if (nameToCodeMap.ContainsKey(name))
            {
                OffsetValue entry = (OffsetValue)this.GetGlyphTable().GetEntryById((ushort)nameToCodeMap[name]);
                return (int)entry.GetRawValue();
            }
        }

        return -1;
    }

    public Canvas CreateGlyph(uint glyphId)
    {
        FontStyle2 style = this.GetGlyphSet();
        double scale = 0.0;
        // With alternate sets present, the main set's selector maps the glyph id to a set index.
        // For example, with two alternate sets, index 1 picks alternateGlyphSets[1], while index 5
        // is out of range and keeps the main set.
        if (this.alternateGlyphSets != null && this.alternateGlyphSets.Length != 0)
        {
            byte setIndex = this.GetGlyphSet().apii().acsj((int)glyphId);
            if ((int)setIndex < this.alternateGlyphSets.Length)
            {
                style = this.alternateGlyphSets[(int)setIndex];
            }
        }

        // The scale is taken from whichever set was chosen, so a glyph from an alternate set is
        // scaled by that set.
        scale = esm.aell(style);
        ChannelInfo3 charStrings = style.ixe();
        int start;
        int length;
        // GetRun yields the offset and byte length of this glyph's charstring inside the shared
        // Data buffer. Only that slice is handed to Accept below.
        charStrings.GetRun((int)glyphId, out start, out length);
        ListSegmentHandler handler = new ListSegmentHandler(style.ixd().yti());
        Canvas image = new Canvas();
        cus glyphContainer = new cus(handler, this, style, image);
        // The container that wraps the image is registered with the handler and given the scale
        // before Accept consumes the charstring bytes.
        handler.SetCurrentItem(glyphContainer);
        glyphContainer.ascy().aeym(scale);
        handler.Accept(new ByteBuffer(charStrings.Data, start, length));
        MemoryPolicy.ywa(1);
        return image;
    }

    public override EquatableKey[] GetGlyphKeys()
    {
        // The keys are OffsetValue ids from 0 to Count-1. Each one therefore goes back through
        // FindEntry into CreateGlyph.
        EquatableKey[] keys = new EquatableKey[this.GetGlyphSet().ixe().Count];
        int position = 0;
        for (int i = 0; i < this.GetGlyphSet().ixe().Count; i++)
        {
            keys[position] = new OffsetValue((uint)i);
            position++;
        }

        return keys;
    }

    public override LayerBase AddElement(CellKind kind)
    {
        // Only the default CellKind is accepted, and any other kind throws.
        if (kind != default(CellKind))
        {
            throw new ImageFormatException3();
        }

        return ServiceLocator.GetInstance().GetExtraHandler().aekn(this).hpu();
    }

    internal ushort[] GetCodePointMap()
    {
        return this.GetGlyphSet().apig().afms();
    }

    internal double GetGlyphWidth(int index)
    {
        // The index addresses the afmt array, whose entries are glyph ids. An out-of-range index
        // returns -1 instead of a width. Otherwise the whole glyph is rendered just to read its
        // width, so each call costs a full CreateGlyph.
        if (index < 0 || this.GetGlyphSet().apig().afmt().Length <= index)
        {
            return -1;
        }

        Canvas glyph = this.CreateGlyph((uint)this.GetGlyphSet().apig().afmt()[index]);
        return glyph.aeym();
    }
}
