/*
 * Exposes a font held in a DocumentState as a DocumentBase of format Type1. Names come from the
 * state's style sheet and title, glyphs are decoded on demand from the font's bdiy blobs, and
 * style flags are inferred from the name string. The character map, the metrics source and both
 * LocaleTables are created lazily on first use, each under its own lock object. Find takes either
 * a Label, resolved by name through bdiz, or a UIntValue used directly as the blob index.
 */
using System;
using System.Collections.Generic;

using System.Linq;

internal class FontTypeface : DocumentBase
{
    private DocumentState fontData;
    private CharacterMap characterMap;
    private GlyphMetricsSource glyphMetrics;
    private FontDescriptor2 descriptor;
    private ByteSegmentBuffer glyphBuffer;
    /// <summary>
    /// Starts empty and is handed out by reference through GetAdvanceWidths, so every caller reads
    /// and fills the same list.
    /// </summary>
    private List<double> advanceWidths;
    private LocaleTable leftMargin;
    private LocaleTable rightMargin;
    /// <summary>
    /// Each lazily created member has its own lock, so creating one never waits on another.
    /// </summary>
    private object leftMarginLock = new object();
    private object rightMarginLock = new object();
    private object characterMapLock = new object();
    private object glyphMetricsLock = new object();

    internal FontTypeface(FontDescriptor2 file)
    {
        fontData = new DocumentState();
        glyphBuffer = new ByteSegmentBuffer();
        descriptor = file;
        advanceWidths = new List<double>();
        return;
    }

    internal virtual DocumentState GetFontData()
    {
        return fontData;
    }

    internal virtual void SetFontData(DocumentState container)
    {
        fontData = container;
        return;
    }

    internal List<double> GetAdvanceWidths()
    {
        return advanceWidths;
    }

    public override FontFormat GetSection()
    {
        return FontFormat.Type1;
    }

    public override string GetFooter()
    {
        return GetFontData().GetStyleSheet().abqz();
    }

    internal void ApplyFamilyName(string value)
    {
        GetFontData().GetStyleSheet().abra(value);
        return;
    }

    public override string GetHeader()
    {
        return GetFontData().GetTitle();
    }

    internal void ApplySubfamilyName(string value)
    {
        GetFontData().SetTitle(value);
        return;
    }

    /// <summary>
    /// Double-checked: the field is tested again inside the lock, so threads that pass the first
    /// test together create only one LocaleTable. Header replaces the value without taking the
    /// lock.
    /// </summary>
    public override LocaleTable GetLeftMargin()
    {
        if (leftMargin == null)
        {
            lock (leftMarginLock)
            {
                if (leftMargin == null)
                {
                    leftMargin = new LocaleTable(GetHeader());
                }
            }
        }
        return leftMargin;
    }

    internal override void Header(LocaleTable value)
    {
        leftMargin = value;
        return;
    }

    public override LocaleTable GetRightMargin()
    {
        if (rightMargin == null)
        {
            lock (rightMarginLock)
            {
                if (rightMargin == null)
                {
                    rightMargin = new LocaleTable(GetHeader());
                }
            }
        }
        return rightMargin;
    }

    internal override void Footer(LocaleTable value)
    {
        rightMargin = value;
        return;
    }

    public override string GetTitle()
    {
        return GetFontData().GetStyleSheet().abrb();
    }

    internal void ApplyFullName(string value)
    {
        GetFontData().GetStyleSheet().abrc(value);
        return;
    }

    public override FontFlags GetBody()
    {
        return DetectFontFlags();
    }

    /// <summary>
    /// Counts the bdiy blobs, the same array that LoadGlyph indexes by glyph id.
    /// </summary>
    public override int GetPageCount()
    {
        return GetFontData().GetFont().bdiy.Length;
    }

    public override IGeometryCalculator GetStyle()
    {
        if (glyphMetrics == null)
        {
            lock (glyphMetricsLock)
            {
                if (glyphMetrics == null)
                {
                    glyphMetrics = new GlyphMetricsSource(this);
                }
            }
        }
        return glyphMetrics;
    }

    public override IHandleTable GetCreator()
    {
        if (characterMap == null)
        {
            lock (characterMapLock)
            {
                if (characterMap == null)
                {
                    characterMap = new CharacterMap(this);
                }
            }
        }
        return characterMap;
    }

    /// <summary>
    /// Returns null when bdiz has no entry for the name.
    /// </summary>
    public virtual Drawable GetGlyphByName(string str)
    {
        Drawable glyph = null;
        if (GetFontData().GetFont().bdiz.ContainsKey(str))
        {
            glyph = LoadGlyph((uint)GetFontData().GetFont().bdiz[str]);
        }
        return glyph;
    }

    /// <summary>
    /// Indexes bdiy directly, so an id past its end throws; Find turns that into null. The observer
    /// receives the new glyph and is set as the applier's progress sink before decoding starts.
    /// Undo is in finally, so it follows every Append to the shared glyphBuffer even when decoding
    /// throws.
    /// </summary>
    public Drawable LoadGlyph(uint glyphId)
    {
        NamedBlob blob = GetFontData().GetFont().bdiy[(int)glyphId];
        Drawable glyph = new Drawable();
        ActionApplier applier = new ActionApplier(GetFontData().GetClipPath().qzp());
        ShapingObserver observer = new ShapingObserver(applier, this, glyph);
        applier.SetProgressSink(observer);
        try
        {
            glyphBuffer.Append(blob.GetData());
            applier.SetLayoutInfo(glyphBuffer);
        }
        finally
        {
            glyphBuffer.Undo();
        }
        registry.bwlg(1);
        return glyph;
    }

    /// <summary>
    /// Any exception during lookup yields null. An argument that is neither a Label nor a
    /// UIntValue, including null, falls through and throws GlyphException.
    /// </summary>
    public override Drawable Find(ValueObjectBase character)
    {
        try
        {
            Label label = character as Label;
            if (label != null)
            {
                return GetGlyphByName(label.GetText());
            }
            UIntValue number = character as UIntValue;
            if (number != null)
            {
                return LoadGlyph(number.GetValue());
            }
        }
        catch (Exception)
        {
            return null;
        }
        throw new GlyphException(StringTable.GetString(1522877942));
    }

    /// <summary>
    /// Returns null, not an empty array, when there is no font or no blob array. Otherwise it
    /// returns one Label per blob in index order, so element i names glyph i.
    /// </summary>
    public override ValueObjectBase[] GetAll()
    {
        ValueObjectBase[] values = null;
        if (GetFontData().GetFont() != null && GetFontData().GetFont().bdiy != null)
        {
            values = new ValueObjectBase[GetFontData().GetFont().bdiy.Length];
            int num = 0;
            foreach (NamedBlob blob in GetFontData().GetFont().bdiy)
            {
                values[num] = new Label(blob.GetName());
                num++;
            }
        }
        return values;
    }

    public override GlyphKind GetRoot()
    {
        return GlyphKind.Cubic;
    }

    public override FontDescriptor2 GetFont()
    {
        return descriptor;
    }

    /// <summary>
    /// Rejects instances that are StreamDocument with CssException.
    /// </summary>
    internal override IDualCollection ResolveContext()
    {
        if (this is StreamDocument)
        {
            throw new CssException(StringTable.GetString(1522877898));
        }
        return new CachedNodeWrapper(this);
    }

    /// <summary>
    /// Only Type1 is accepted. Any other format throws CssException without a message.
    /// </summary>
    public override DocumentBase Build(FontFormat type)
    {
        if (type != FontFormat.Type1)
        {
            throw new CssException();
        }
        return ServiceLocator.Instance().GetReader().carf(this).Build();
    }

    /// <summary>
    /// Lowercases the abrb() string, the same one GetTitle returns. One table substring sets Bold;
    /// either of two others, or a nonzero abrd(), sets Italic, and both flags can combine. With a
    /// null name no flag is set, even when abrd() is nonzero. When nothing matched, Regular is
    /// returned instead of 0.
    /// </summary>
    private FontFlags DetectFontFlags()
    {
        FontFlags value = 0;
        string value2 = this.GetFontData().GetStyleSheet().abrb();
        double value3 = this.GetFontData().GetStyleSheet().abrd();
        if (value2 != null)
        {
            string value4 = value2.ToLower();
            if (value4.IndexOf(StringTable.GetString(1522941617)) != -1)
            {
                value |= FontFlags.Bold;
            }
            if (value3 != 0 || value4.IndexOf(StringTable.GetString(1522941348)) != -1 || value4.IndexOf(StringTable.GetString(1522941355)) != -1)
            {
                value |= FontFlags.Italic;
            }
        }
        if (value == 0)
        {
            value = FontFlags.Regular;
        }
        return value;
    }
}
