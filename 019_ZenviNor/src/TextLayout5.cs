/*
 * Keeps a font's names, metrics and source host, and turns character data into scaled
 * measurements. Width measurements add up per-character start offsets from the width map, then
 * divide by the scale over the requested size. The level and glyph-metric queries first register
 * each character with a lazily created glyph mapper under a lock on the instance, build a glyph
 * map, and then read outline values from it. LoadDescriptor must run before alias checks, and a
 * scheme must be set before HasColorScheme.
 */
using System;
using System.Collections;

[Serializable]
internal sealed class TextLayout5
{
    private bool isCompact;
    private bool isReadOnly;
    private bool isEnabled;
    private ResourceIndex2 scheme;
    private string[] aliases;
    private string primaryName;
    private string secondaryName;
    private string tertiaryName;
    private string description;
    private CharacterSet widthMap;
    /// <summary>
    /// Created on first use by GetOrCreateCharIndex and reused afterwards; the queries here
    /// register characters and build the map inside lock(this).
    /// </summary>
    private GlyphMapper charIndex;
    private FontStyle3 options;
    /// <summary>
    /// Divisor of every scaled measurement: results are multiplied by the requested size and
    /// divided by this value.
    /// </summary>
    private int scale;
    private int ascent;
    private int descent;
    private int lineGap;
    private int leading;
    private int kerning;
    private int tracking;
    private int padding;
    private int margin;
    private int indent;
    private int width;
    private int height;
    private int weight;
    private int offset;
    private int stride;
    private int depth;
    private float ratio;
    private StreamSource3 host;
    private byte[] payload;
    private short minimum;
    private short maximum;
    private short fallback;

    /// <summary>
    /// Does no locking of its own; callers in this class call it inside lock(this), so concurrent
    /// queries here share one mapper.
    /// </summary>
    public GlyphMapper GetOrCreateCharIndex()
    {
        if (this.charIndex == null)
            this.charIndex = new GlyphMapper(this, false);
        return this.charIndex;
    }

    public string GetPrimaryName() => this.primaryName;

    public string GetSecondaryName() => this.secondaryName;

    public string GetTertiaryName() => this.tertiaryName;

    public string GetDescription() => this.description;

    /// <summary>
    /// Checks the host first: no host gives null, a file source gives its path, a memory block
    /// gives its own label when it has one, and any other host falls back to BuildDefaultLabel.
    /// </summary>
    public string ResolveLabel()
    {
        if (this.GetHost() == null)
            return (string) null;
        if (this.GetHost() is FileStreamSource2)
        {
            FileStreamSource2 fileSource = (FileStreamSource2) this.GetHost();
            return fileSource.GetPath();
        }
        if (this.GetHost() is MemoryBlock)
        {
            MemoryBlock memoryBlock = (MemoryBlock) this.GetHost();
            return memoryBlock.GetLabel() == null ? this.BuildDefaultLabel() : memoryBlock.GetLabel();
        }
        return this.BuildDefaultLabel();
    }

    public CharacterSet GetWidthMap() => this.widthMap;

    public void SetWidthMap(CharacterSet value) => this.widthMap = value;

    public FontStyle3 GetOptions() => this.options;

    public void SetOptions(FontStyle3 value) => this.options = value;

    public int GetScale() => this.scale;

    public void SetScale(int value) => this.scale = value;

    public int GetAscent() => this.ascent;

    public void SetAscent(int value) => this.ascent = value;

    public int GetDescent() => this.descent;

    public void SetDescent(int value) => this.descent = value;

    /// <summary>
    /// Plain sum of the stored values, e.g. ascent 800 and descent 200 give 1000; no sign is
    /// applied, so a negative descent would lower the result.
    /// </summary>
    public int GetCombinedSpacing() => this.ascent + this.descent;

    public int GetLineGap() => this.lineGap;

    public void SetLineGap(int value) => this.lineGap = value;

    public int GetLeading() => this.leading;

    public void SetLeading(int value) => this.leading = value;

    public int GetTracking() => this.tracking;

    public void SetTracking(int value) => this.tracking = value;

    public int GetPadding() => this.padding;

    public void SetPadding(int value) => this.padding = value;

    public int GetMargin() => this.margin;

    public void SetMargin(int value) => this.margin = value;

    public int GetIndent() => this.indent;

    public void SetIndent(int value) => this.indent = value;

    public int GetKerning() => this.kerning;

    public void SetKerning(int value) => this.kerning = value;

    public int GetWidth() => this.width;

    public void SetWidth(int value) => this.width = value;

    public int GetHeight() => this.height;

    public void SetHeight(int value) => this.height = value;

    public int GetWeight() => this.weight;

    public void SetWeight(int value) => this.weight = value;

    public int GetOffset() => this.offset;

    public void SetOffset(int value) => this.offset = value;

    public int GetStride() => this.stride;

    public void SetStride(int value) => this.stride = value;

    public int GetDepth() => this.depth;

    public void SetDepth(int value) => this.depth = value;

    public float GetRatio() => this.ratio;

    public void SetRatio(float value) => this.ratio = value;

    /// <summary>
    /// Measures the whole string; a null text throws when its Length is read.
    /// </summary>
    public float MeasureText(string text, float size) => this.MeasureRange(text, 0, text.Length, size);

    public double MeasureWidth(string text, double size)
    {
        GlyphMapper mapper;
        Hashtable glyphMap;
        // Every character is registered before BuildGlyphMap, so the map holds an outline for each
        // glyph read below; the later GetGlyphIndex calls run outside the lock on the same mapper.
        lock (this)
        {
            mapper = this.GetOrCreateCharIndex();
            foreach (char ch in text)
                mapper.GetGlyphIndex(ch);
            glyphMap = mapper.BuildGlyphMap();
        }
        int num = 0;
        for (int index = 0; index < text.Length; ++index)
        {
            CharacterInfo info = this.widthMap.GetCharacterInfo(text[index]);
            // Only the last character may reach past its advance: it contributes the larger of its
            // outline top and its start offset, while the others add only their start offset.
            if (index == text.Length - 1)
            {
                int glyphIndex = mapper.GetGlyphIndex(text[index]);
                // A negative index means no glyph, so a last character without one adds nothing,
                // not even its offset.
                if (glyphIndex >= 0)
                {
                    OutlineTracer outline = (OutlineTracer) glyphMap[(object) glyphIndex];
                    num += Math.Max((int) outline.GetTop(), (int) info.GetStartOffset());
                }
            }
            else
                num += (int) info.GetStartOffset();
        }
        // Example: offsets 500 and 600 with a last-glyph top of 650 give 500 + 650 = 1150; at size
        // 12 and scale 1000 that becomes 13.8. Empty text returns 0.
        return (double) num * size / (double) this.GetScale();
    }

    public float MeasureRange(string text, int start, int length, float size)
    {
        // Only the end is clamped to the text length, so "abc" with start 1 and length 5 sums the
        // characters at 1 and 2; start itself is not checked.
        int end = start + length;
        if (end > text.Length)
            end = text.Length;
        int total = 0;
        for (int index = start; index < end; ++index)
            total += this.GetCharOffset(text[index]);
        return this.ScaleValue((float) total, size);
    }

    public float MeasureChar(char ch, float size) => this.ScaleValue((float) this.GetCharOffset(ch), size);

    /// <summary>
    /// Each character's advance is its start offset in the width map, so the width map must be set
    /// before any measurement.
    /// </summary>
    private int GetCharOffset(char ch) => this.widthMap.GetCharacterInfo(ch).GetStartOffset();

    public short GetMaxLevel(string text)
    {
        GlyphMapper mapper;
        Hashtable glyphMap;
        lock (this)
        {
            mapper = this.GetOrCreateCharIndex();
            foreach (char ch in text)
                mapper.GetGlyphIndex(ch);
            glyphMap = mapper.BuildGlyphMap();
        }
        // Starts at -1, which is returned when no character has a glyph, including for empty text.
        short num = -1;
        foreach (char ch in text)
        {
            int glyphIndex = mapper.GetGlyphIndex(ch);
            if (glyphIndex >= 0)
            {
                OutlineTracer outline = (OutlineTracer) glyphMap[(object) glyphIndex];
                if ((int) outline.GetBottom() > (int) num)
                    num = outline.GetBottom();
            }
        }
        return num;
    }

    public short GetMinLevel(string text)
    {
        GlyphMapper mapper;
        Hashtable glyphMap;
        lock (this)
        {
            mapper = this.GetOrCreateCharIndex();
            foreach (char ch in text)
                mapper.GetGlyphIndex(ch);
            glyphMap = mapper.BuildGlyphMap();
        }
        // Starts at short.MaxValue, which is returned when no character has a glyph or the text is
        // empty.
        short num = short.MaxValue;
        foreach (char ch in text)
        {
            int glyphIndex = mapper.GetGlyphIndex(ch);
            if (glyphIndex >= 0)
            {
                OutlineTracer outline = (OutlineTracer) glyphMap[(object) glyphIndex];
                if ((int) outline.GetRight() < (int) num)
                    num = outline.GetRight();
            }
        }
        return num;
    }

    public bool TryGetGlyphMetrics(char ch, out short left, out short top)
    {
        GlyphMapper mapper;
        Hashtable glyphMap;
        lock (this)
        {
            mapper = this.GetOrCreateCharIndex();
            // Registers the character so that the map built next contains its outline.
            mapper.GetGlyphIndex(ch);
            glyphMap = mapper.BuildGlyphMap();
        }
        int num = mapper.GetGlyphIndex(ch);
        // For a missing glyph, both outputs are zeroed, as out parameters require, and false is
        // returned.
        if (num < 0)
        {
            left = (short) 0;
            top = (short) 0;
            return false;
        }
        OutlineTracer outline = (OutlineTracer) glyphMap[(object) num];
        left = outline.GetLeft();
        top = outline.GetTop();
        return true;
    }

    public float ScaleValue(float value, float size)
    {
        // Equivalent to value * size / scale: value 1150, scale 1000 and size 12 give 1150 / 83.33
        // = 13.8. A scale of 0 makes num 0, and float division then yields infinity (or NaN for a
        // value of 0) instead of throwing.
        float num = (float) this.GetScale() / size;
        return value / num;
    }

    public void LoadDescriptor(ValueTable table)
    {
        // The three names come from the table's required entries and the description from its
        // default entry. The aliases come from every family-name entry, which ContainsAlias later
        // scans.
        this.primaryName = table.GetRequiredValue(FontStyle.FamilyName);
        this.secondaryName = table.GetRequiredValue(FontStyle.SubfamilyName);
        this.tertiaryName = table.GetRequiredValue(FontStyle.FullName);
        this.description = table.GetDefaultValue(FontStyle.PostScriptName);
        this.aliases = table.GetAllValues(FontStyle.FamilyName);
    }

    public bool ContainsAlias(string name)
    {
        // aliases stays null until LoadDescriptor runs, and iterating it before then throws
        // NullReferenceException.
        foreach (string alias in this.aliases)
        {
            if (BinaryUtil.MatchesName(alias, name))
                return true;
        }
        return false;
    }

    internal bool TryRegisterFont()
    {
        // Load sits outside the try, so its exceptions propagate to the caller; only an
        // InvalidOperationException from one of the two locator lookups turns into false.
        ResourceFileReader reader = new ResourceFileReader(this.GetHost());
        reader.Load(this.tertiaryName);
        try
        {
            reader.GetLocator(ResourceStrings2.GetString(-923530445), this.tertiaryName);
            reader.GetLocator(ResourceStrings2.GetString(-923530440), this.tertiaryName);
        }
        catch (InvalidOperationException)
        {
            return false;
        }
        return true;
    }

    internal ResourceIndex2 GetScheme() => this.scheme;

    internal void SetScheme(ResourceIndex2 value) => this.scheme = value;

    internal bool GetIsEnabled() => this.isEnabled;

    internal void SetIsEnabled(bool value) => this.isEnabled = value;

    internal bool GetIsCompact() => this.isCompact;

    internal void SetIsCompact(bool value) => this.isCompact = value;

    internal bool GetIsReadOnly() => this.isReadOnly;

    internal void SetIsReadOnly(bool value) => this.isReadOnly = value;

    public StreamSource3 GetHost() => this.host;

    public void SetHost(StreamSource3 value) => this.host = value;

    /// <summary>
    /// Relies on SetScheme having supplied a non-null scheme.
    /// </summary>
    public bool HasColorScheme() => this.scheme.HasEntries();

    public byte[] GetPayload() => this.payload;

    public void SetPayload(byte[] value) => this.payload = value;

    public short GetMinimum() => this.minimum;

    public void SetMinimum(short value) => this.minimum = value;

    private string BuildDefaultLabel()
    {
        // The first four bytes take the primary name's hash code, the next four take the options
        // value, and the other eight stay zero. The sixteen bytes are read as a Guid and formatted
        // into the label together with a marker chosen by isCompact. The primary name must already
        // be loaded, since GetHashCode on a null name throws.
        byte[] rgb = new byte[16];
        BinaryUtil.WriteInt32ToBuffer(this.GetPrimaryName().GetHashCode(), rgb, 0);
        BinaryUtil.WriteInt32ToBuffer((int) this.GetOptions(), rgb, 4);
        string str1 = new Guid(rgb).ToString(ResourceStrings2.GetString(-923455177));
        string str2 = this.isCompact ? ResourceStrings2.GetString(-923522046) : ResourceStrings2.GetString(-923521988);
        return string.Format(ResourceStrings2.GetString(-923522040), (object) str1, (object) str2);
    }

    public short GetFallback() => this.fallback;

    public void SetFallback(short value) => this.fallback = value;

    public short GetMaximum() => this.maximum;

    public void SetMaximum(short value) => this.maximum = value;
}
