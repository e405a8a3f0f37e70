/*
 * Represents a font face read from an IDocument and answers glyph and width queries from tables in
 * its Ay store. A glyph name is resolved to a glyph index through the FontCmap char map.
 * GetCharSize(int) then chooses a table directory for that glyph, builds a tf that writes into a
 * fresh PageCanvas, and has a TokenWriter process a SegmentedBuffer slice taken from
 * fontTable.n(). MeasureString adds up c() from those PageCanvas results and scales the sum by
 * fontSize/1000. The two EnglishVariant objects are created lazily under separate locks, and the
 * style flags are recomputed whenever the location is set.
 */
using System;
using System.Collections;

internal class FontFace : FontBase
{
    private string originalName;
    private string name;
    private string ctxFontName;
    private ry tableDirectory;
    private ry[] tableDirectories;
    private Lc fontStyle;
    private By cmapGlyphProvider;
    private Ay fontTable;
    private FontCmap nameTable;
    private IDocument fontStream;
    private EnglishVariant msEncodedFontFamilyMetadata;
    private EnglishVariant macEncodedFontFamilyMetadata;
    private ArrayList otVarInstances;

    /// <summary>
    /// Giving each lazy getter its own lock lets the two initialise independently.
    /// </summary>
    private object _encodedFontFamilyMetadataSyncRoot = new object();
    private object _macEncodedFontFamilyMetadataSyncRoot = new object();

    internal FontFace(IDocument fontStream)
    {
        cmapGlyphProvider = new By(this);
        fontTable = new Ay();
        nameTable = new FontCmap(this);
        this.fontStream = fontStream;
        fontStyle = default(Lc);
        otVarInstances = new ArrayList();
    }

    internal Ay GetStore()
    {
        return fontTable;
    }

    internal ry[] GetTableDirectories()
    {
        return tableDirectories;
    }

    internal void SetTableDirectories(ry[] value)
    {
        tableDirectories = value;
    }

    internal ry GetTableDirectory()
    {
        return tableDirectory;
    }

    internal void SetTableDirectory(ry value)
    {
        tableDirectory = value;
    }

    internal ArrayList GetVariationInstances()
    {
        return otVarInstances;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override ic GetFontType()
    {
        return ic.CFF;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetDisplayName()
    {
        return ctxFontName;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override void SetDisplayName(string value)
    {
        ctxFontName = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetTag()
    {
        return originalName;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override void SetTag(string value)
    {
        originalName = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override EnglishVariant GetMsEncodedMetadata()
    {
        // The outer test skips the lock once the value exists. The inner test stops two threads
        // that both saw null from each creating an instance. A null tag is replaced by an empty
        // string.
        if (msEncodedFontFamilyMetadata == null)
        {
            lock (_encodedFontFamilyMetadataSyncRoot)
            {
                if (msEncodedFontFamilyMetadata == null)
                {
                    msEncodedFontFamilyMetadata = new EnglishVariant(GetTag() != null ? GetTag() : string.Empty);
                }
            }
        }

        return msEncodedFontFamilyMetadata;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override void SetMsEncodedMetadata(EnglishVariant value)
    {
        this.msEncodedFontFamilyMetadata = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override EnglishVariant GetMacEncodedMetadata()
    {
        if (macEncodedFontFamilyMetadata == null)
        {
            lock (_macEncodedFontFamilyMetadataSyncRoot)
            {
                if (macEncodedFontFamilyMetadata == null)
                {
                    macEncodedFontFamilyMetadata = new EnglishVariant(GetTag() != null ? GetTag() : string.Empty);
                }
            }
        }

        return macEncodedFontFamilyMetadata;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override void SetMacEncodedMetadata(EnglishVariant value)
    {
        this.macEncodedFontFamilyMetadata = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetLocation()
    {
        return name;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override void SetLocation(string value)
    {
        name = value;
        // Setting the location also recomputes the style, so GetStyle always matches the latest
        // name.
        fontStyle = ParseStyle(this.name);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override Lc GetStyle()
    {
        return fontStyle;
    }

    public bool GetHeaderFlag()
    {
        // This needs SetTableDirectory to have been called first.
        return GetTableDirectory().d().d;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetGlyphCount()
    {
        return GetStore().n().ogm();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override TransformBase2 GetGlyphProvider()
    {
        return cmapGlyphProvider;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CharMapBase GetCharMap()
    {
        return nameTable;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override Sc GetGlyphMode()
    {
        return Sc.Standard;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override IDocument GetDocument()
    {
        return fontStream;
    }

    public override gy CreateSession()
    {
        return new DelegatingSession(this);
    }

    public override PageCanvas ResolveEntry(CharCode ch, RenderContext options)
    {
        // Only CodePoint and CharEntry are accepted, and any other CharCode subtype raises
        // LoadException.
        if (ch is CodePoint)
        {
            return GetCharSize(((CodePoint)ch).d());
        }
        else if (ch is CharEntry)
        {
            return GetCharSize(((CharEntry)ch).d());
        }

        throw new LoadException(ResourceCache.Lookup(596721980));
    }

    public PageCanvas GetCharSize(string index)
    {
        int glyphIndex = FindGlyphIndex(index);
        // An unknown name yields null rather than an exception.
        if (glyphIndex != -1)
        {
            return GetCharSize(glyphIndex);
        }
        return null;
    }

    internal int FindGlyphIndex(string index)
    {
        FontCmap nameTable = this.GetCharMap() as FontCmap;
        if (nameTable != null)
        {
            NameLookupTable glyphIndexes = nameTable.GetNameIndexMap();
            // Only a name for which jpf returns true is looked up. Any other name, or a char map
            // that is not a FontCmap, returns -1.
            if (glyphIndexes.jpf(index))
            {
                return ((CodePoint)this.GetCharMap().GetGlyphByIndex((ushort)glyphIndexes[index])).d();
            }
        }
        return -1;
    }

    public PageCanvas GetCharSize(int glyphIndex)
    {
        double strk = 0;

        ry directory = GetTableDirectory();
        // With a non-empty directory array, the store maps the glyph to a directory index. A null
        // or empty array, or an index past the end, falls back to the single table directory.
        if (tableDirectories != null && tableDirectories.Length > 0)
        {
            byte tableIndex = GetStore().iah().d(glyphIndex);

            if (tableIndex < tableDirectories.Length)
            {
                directory = tableDirectories[tableIndex];
            }
        }

        // strk is taken from the chosen directory and handed to the glyph after it is built,
        // before the buffer is processed.
        strk = directory.ndk().d;

        PageCanvas charSize;
        tf glyph;
        int height, top;
        // height and top are the two values passed to the SegmentedBuffer below.
        fontTable.n().d(glyphIndex, out height, out top);

        TokenWriter reader = new TokenWriter(GetTableDirectory().d().N);
        charSize = new PageCanvas();
        // charSize is passed into the glyph and is also the object returned, so the reader fills
        // it through the glyph.
        glyph = new tf(reader, this, directory, charSize);

        // The glyph has to be attached to the reader before vfiFd runs.
        reader.d((cf)glyph);

        glyph.nlh().c(strk);

        reader.vfiFd(new SegmentedBuffer(this.fontTable.n().ogp(), height, top));
        return charSize;
    }

    public override CharCode[] GetAllCharCodes()
    {
        // This makes one CodePoint per glyph index from 0 to count-1, and i always equals n.
        CharCode[] indexes = new CharCode[fontTable.n().ogm()];
        int i = 0;
        for (int n = 0; n < fontTable.n().ogm(); n++)
        {
            indexes[i] = new CodePoint(n);
            i++;
        }
        return indexes;
    }

    public override double MeasureString(string s, double fontSize, RenderContext options)
    {
        double value = 0d;
        NameLookupTable tableOfIndexes = ((FontCmap)this.GetCharMap()).GetCodeByName();
        for (int i = 0; i < s.Length; ++i)
        {
            // A character may have several candidate names. The first name that is in the table
            // and yields a non-null size counts, and a character with none adds nothing.
            int unicodeCount = CacheFactory.d().heiFd(s[i]);
            for (int n = 0; n < unicodeCount; ++n)
            {
                string unicodeName = CacheFactory.d().heiFd(s[i], n);
                if (tableOfIndexes.jpf(unicodeName))
                {
                    int glyphIndex = tableOfIndexes[unicodeName];
                    PageCanvas charSize = ResolveEntry(new CodePoint(glyphIndex), options);
                    if (charSize != null)
                    {
                        value += charSize.c();
                        break;
                    }
                }
            }
        }
        // Widths are summed in 1000-unit space. For example, a sum of 500 at fontSize 12 gives 6.
        return value * fontSize / 1000d;
    }

    private static Lc ParseStyle(string name)
    {
        Lc style = default(Lc);

        if (name != null)
        {
            // Matching is by substring in the lowercased name, and both flags can be set together.
            string lower = name.ToLower();
            if (lower.IndexOf(ResourceCache.Lookup(596722044)) != -1)
            {
                style |= Lc.Italic;
            }
            if (lower.IndexOf(ResourceCache.Lookup(596701065)) != -1)
            {
                style |= Lc.Bold;
            }
        }

        // When neither flag matched, the style becomes Regular rather than the empty default.
        if ((int)style == 0)
        {
            style = Lc.Regular;
        }

        return style;
    }

    public ushort[] GetGlyphIndices()
    {
        return fontTable.iaj().d();
    }

    public double GetGlyphWidth(int index)
    {
        // An out-of-range index returns -1 instead of throwing. A valid index is turned into a
        // glyph index from the same table before it is measured.
        if (index < 0 || fontTable.iaj().v().Length <= index)
            return -1;

        return GetCharSize((int)fontTable.iaj().v()[index]).c();
    }
}
