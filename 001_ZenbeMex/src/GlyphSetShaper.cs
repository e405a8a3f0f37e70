/*
 * Builds a table of outline paths keyed by glyph index for one font and one set of glyph indices,
 * then serves lookups by glyph index or by code point. The convenience constructors differ only in
 * how the FontBase is made and how the index set is gathered: from text, shaped clusters, a glyph
 * mapper or a single index. LoadGlyphs runs once in the main constructor. It first asks mwf.czjp
 * for outlines of the matching characters and remaps them to glyph indices, and falls back to
 * reading the font file when that path is skipped or yields null. The optional transform and
 * flattening are applied the same way in both paths.
 */
using System.Collections.Generic;
using System.Text;
using ZenbeMex.Shaping;

internal sealed class GlyphSetShaper
{
    public GlyphSetShaper(FontBase font, IntList glyphIndices, bool transformOutlines, bool flatten)
    {
        this.font = font;
        this.transformOutlines = transformOutlines;
        this.flatten = flatten;
        this.glyphIndices = glyphIndices;
        this.glyphs = this.LoadGlyphs();
    }

    /// <summary>
    /// A single-index set, with neither transform nor flattening.
    /// </summary>
    public GlyphSetShaper(FontMatch match, float size, int glyphIndex) : this(GlyphSetShaper.CreateRun(match, size), GlyphSetShaper.SingleIndexSet(glyphIndex), false, false)
    {
    }

    public GlyphSetShaper(FontBase font, string text, bool transformOutlines, bool flatten) : this(font, GlyphSetShaper.CollectGlyphIndices(font.cfvr(), text), transformOutlines, flatten)
    {
    }

    public GlyphSetShaper(GlyphMapperBase mapper, float size, bool transformOutlines, bool flatten) : this(GlyphSetShaper.CreateRun(mapper.Font(), size), GlyphSetShaper.CollectMapperGlyphs(mapper), transformOutlines, flatten)
    {
    }

    public GlyphSetShaper(FontBase font, Cluster[] clusters, bool transformOutlines, bool flatten) : this(font, GlyphSetShaper.CollectClusterGlyphs(clusters), transformOutlines, flatten)
    {
    }

    public GlyphSetShaper(FontMatch match, float size, string text, bool transformOutlines, bool flatten) : this(GlyphSetShaper.CreateRun(match, size), GlyphSetShaper.CollectGlyphIndices(match, text), transformOutlines, flatten)
    {
    }

    public GlyphSetShaper(FontMatch match, float size, IntList glyphIndices, bool transformOutlines, bool flatten) : this(GlyphSetShaper.CreateRun(match, size), glyphIndices, transformOutlines, flatten)
    {
    }

    public PathData GetGlyphAt(int codePoint)
    {
        return this.GetCachedGlyph(this.ToGlyphIndex(codePoint));
    }

    public PathData GetCachedGlyph(int glyphIndex)
    {
        // A null entry gives null; otherwise aegz of the stored path is returned.
        PathData path = this.glyphs[glyphIndex];
        if (path == null)
        {
            return null;
        }
        return path.aegz();
    }

    internal static IntList CollectGlyphIndices(FontMatch match, string text)
    {
        IntList indices = new IntList(text.Length);
        using (IEnumerator<int> enumerator = new CodePointEnumerator(text).GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                int codePoint = enumerator.Current;
                // Each code point is mapped to a glyph index through the match's adbx, and the
                // index is added only when dkxh returns false for it.
                int index = match.adbx().bhkq(codePoint);
                if (!indices.dkxh(index))
                {
                    indices.dkxd(index);
                }
            }
        }
        return indices;
    }

    internal static IntList SingleIndexSet(int glyphIndex)
    {
        IntList indices = new IntList();
        indices.dkxd(glyphIndex);
        return indices;
    }

    private static IntList CollectClusterGlyphs(Cluster[] clusters)
    {
        IntList indices = new IntList(clusters.Length);
        foreach (Cluster cluster in clusters)
        {
            foreach (Glyph glyph in cluster.Glyphs)
            {
                if (!indices.dkxh(glyph.GlyphIndex))
                {
                    indices.dkxd(glyph.GlyphIndex);
                }
            }
        }
        return indices;
    }

    private static IntList CollectMapperGlyphs(GlyphMapperBase mapper)
    {
        // Unlike the other collectors, this adds every afnv entry with no dkxh check.
        IntList indices = new IntList(mapper.GlyphCache().afoc());
        for (int i = 0; i < mapper.GlyphCache().afoc(); i++)
        {
            indices.dkxd(mapper.GlyphCache().afnv(i));
        }
        return indices;
    }

    internal static FontBase CreateRun(FontMatch match, float size)
    {
        return new FontBase(size, match.adby(), match);
    }

    private int ToGlyphIndex(int codePoint)
    {
        // Used both for lookups by code point and to rekey the mwf outlines.
        return this.font.cfvr().adbx().bhkq(codePoint);
    }

    private static int ToCodePoint(FontMatch match, int glyphIndex)
    {
        return match.adbx().bhku(glyphIndex).aoon();
    }

    private IndexedList<PathData> LoadGlyphs()
    {
        IndexedList<PathData> list = null;
        // Fonts whose adbr equals the looked-up name skip straight to the font-file path.
        if (GlyphSetShaper.IsNotExcludedFont(this.font.cfvr()))
        {
            IndexedList<PathData> outlines = mwf.czjp(this.font, this.BuildGlyphText());
            list = this.Remap(outlines);
        }
        // A null from Remap, or the skipped branch, triggers the font-file fallback.
        if (list == null)
        {
            list = this.LoadFromFontFile();
        }
        return list;
    }

    private string BuildGlyphText()
    {
        // Turns every requested glyph index back into a code point with bhku and aoon, so mwf.czjp
        // receives characters rather than indices.
        StringBuilder stringBuilder = new StringBuilder(this.glyphIndices.dkxj());
        for (int i = 0; i < this.glyphIndices.dkxj(); i++)
        {
            UnicodeHelper2.AppendCodePoint(stringBuilder, GlyphSetShaper.ToCodePoint(this.font.cfvr(), this.glyphIndices[i]));
        }
        return stringBuilder.ToString();
    }

    private static bool IsNotExcludedFont(FontMatch match)
    {
        return !(match.adbr() == StringTable2.Lookup(-2076888626));
    }

    private IndexedList<PathData> Remap(IndexedList<PathData> outlines)
    {
        if (outlines == null)
        {
            return null;
        }
        // The cursor yields each outline with its code point key, and that key is converted to a
        // glyph index. If two code points share one glyph, the later path overwrites the earlier
        // one.
        IndexedList<PathData> list = new IndexedList<PathData>(outlines.abep());
        IndexedList<PathData>.abp cursor = outlines.abef();
        while (cursor.abew())
        {
            PathData path = cursor.abfb();
            int codePoint = cursor.abfa();
            int index = this.ToGlyphIndex(codePoint);
            // The transform is applied before flattening, in both loading paths.
            if (this.transformOutlines)
            {
                path = ShapeFactory3.evfl(path, false);
            }
            if (this.flatten)
            {
                path = PathFlattener.FlattenPath(path);
            }
            list[index] = path;
        }
        return list;
    }

    private IndexedList<PathData> LoadFromFontFile()
    {
        IndexedList<PathData> list = FontFaceLoader.ReadGlyphMap(this.font.cfvr(), this.glyphIndices);
        for (int i = 0; i < this.glyphIndices.dkxj(); i++)
        {
            int key = this.glyphIndices[i];
            // Requested indices for which abed is false are left untouched.
            if (list.abed(key))
            {
                PathData path = list[key];
                if (this.transformOutlines)
                {
                    path = ShapeFactory3.evfl(path, false);
                }
                if (this.flatten)
                {
                    path = PathFlattener.FlattenPath(path);
                }
                // Only this path applies the ScaleMatrix built from the font's cfvw and the
                // match's adcc; the mwf path stores outlines with just the transform and
                // flattening.
                path.aegy(ContourBuilder.ScaleMatrix(this.font.cfvw(), this.font.cfvr().adcc()));
                list[key] = path;
            }
        }
        return list;
    }

    private readonly FontBase font;

    private readonly bool transformOutlines;

    private readonly bool flatten;

    private readonly IntList glyphIndices;

    private readonly IndexedList<PathData> glyphs;
}
