/*
 * Shapes byte data through a ShapingEngine, caches the results, and formats shaped glyph clusters
 * as text for the log sink. GetOrShape first turns the input array into a key through GetHashKey.
 * It then looks up a result for that key and crop rectangle, and only on a miss runs the engine
 * again and names the output with BuildKey. Names come from a per-instance counter combined with
 * the base path. Glyph mappers obtained per font supply the glyph numbers used by
 * ApplyClusterCodepoints and DescribeClusters.
 */
using System;
using System.Text;

internal abstract partial class GlyphShaper
{
    private readonly HashKeyedCache<ShapeResult> shapeResults = new HashKeyedCache<ShapeResult>();
    private readonly IndexedList<byte[]> hashKeys = new IndexedList<byte[]>();
    private readonly IndexedList<byte[]> hashSources = new IndexedList<byte[]>();
    private readonly ItemMap<GlyphMapperBase> glyphMappers = new ItemMap<GlyphMapperBase>();
    private readonly string basePath;
    private GlyphCache extraData;
    private readonly HintingOptions hintingMode;
    private readonly AlignmentOptions alignmentMode;
    private readonly ILogSink logSink;
    private readonly ShapingEngine engine;
    private int counter;
    internal abstract bool SupportsShaping();
    private SaveArgs shapingState = new SaveArgs();

    /// <summary>
    /// A null log sink throws here. Hinting and alignment options are both built from the same
    /// useHinting flag.
    /// </summary>
    protected GlyphShaper(string basePath, int capacity, ILogSink logSink, bool useHinting)
    {
        if (logSink == null)
        {
            throw new ArgumentNullException(StringTable2.Lookup(-2076719526));
        }

        this.basePath = basePath;
        this.logSink = logSink;
        this.engine = new ShapingEngine(capacity, logSink, LogCategory.Shaping);
        this.hintingMode = HintingOptions.Create(useHinting);
        this.alignmentMode = AlignmentOptions.Create(useHinting);
    }

    internal virtual string ResolveKey(FontMatch font) => this.BuildKey(font);

    /// <summary>
    /// On a miss, the new result holds a fresh name, the image loaded from the processed bytes, and
    /// the bytes themselves; it is then stored under that key and crop for later lookups.
    /// </summary>
    internal virtual ShapeResult GetOrShape(byte[] data, CropRectangle crop)
    {
        var key = this.GetHashKey(data);
        ShapeResult result = this.shapeResults.Get(key, crop);
        if (result == null)
        {
            byte[] res = this.engine.Process(key, crop);
            result = new ShapeResult(this.BuildKey(res), ImageCodecHelper.LoadFromBytes(res), res);
            this.shapeResults.Set(key, crop, result);
        }

        return result;
    }

    internal virtual void Reset()
    {
    }

    /// <summary>
    /// Every glyph index goes through the font's mapper, but a codepoint-to-glyph entry is cached
    /// only for clusters with exactly one codepoint and one glyph.
    /// </summary>
    internal void ApplyClusterCodepoints(FontMatch font, ZenbeMex.Shaping.Cluster[] clusters)
    {
        GlyphMapperBase mapper = this.GetGlyphMapper(font);
        foreach (ZenbeMex.Shaping.Cluster cluster in clusters)
        {
            foreach (ZenbeMex.Shaping.Glyph glyph in cluster.Glyphs)
            {
                int num = mapper.GetGlyph(glyph.GlyphIndex);
                if (cluster.Codepoints.Length == 1 && cluster.Glyphs.Length == 1)
                {
                    mapper.SetCachedGlyph(cluster.Codepoints[0], num);
                }
            }
        }
    }

    internal string DescribeClusters(FontMatch font, ZenbeMex.Shaping.Cluster[] clusters, float scale, bool rightToLeft)
    {
        GlyphMapperBase mapper = this.GetGlyphMapper(font);
        var stringBuilder = new StringBuilder();
        foreach (ZenbeMex.Shaping.Cluster cluster in clusters)
        {
            stringBuilder.Append(GlyphShaper.DescribeCluster(cluster));
            foreach (ZenbeMex.Shaping.Glyph glyph in cluster.Glyphs)
            {
                int num = mapper.GlyphCache()[glyph.GlyphIndex];
                // Advance plus additional advance is clamped at 0, so an advance of -5 with an
                // extra 2 reports 0.
                short num2 = System.Math.Max((short)(glyph.Advance + glyph.AdditionalAdvance), (short)0);
                stringBuilder.AppendFormat(StringTable2.Lookup(-2076719548), num, GlyphShaper.ToPercent((int)num2, font), GlyphShaper.DescribeOffset(glyph, font, rightToLeft));
            }
        }

        // Drops the last character appended, when anything was appended at all.
        if (stringBuilder.Length > 0)
        {
            stringBuilder.Length--;
        }

        return stringBuilder.ToString();
    }

    /// <summary>
    /// Counts UTF-16 code units, with a supplementary codepoint counting twice, so one such
    /// codepoint with one glyph still gets a description. Only one-unit, one-glyph clusters return
    /// an empty string.
    /// </summary>
    private static string DescribeCluster(ZenbeMex.Shaping.Cluster cluster)
    {
        int num = 0;
        foreach (int codepoint in cluster.Codepoints)
        {
            num++;
            if (UnicodeHelper2.IsSupplementary(codepoint))
            {
                num++;
            }
        }

        if (num == 1 && cluster.Glyphs.Length == 1)
        {
            return string.Empty;
        }

        return string.Format(StringTable2.Lookup(-2076719510), num, cluster.Glyphs.Length);
    }

    /// <summary>
    /// Returns empty when both offsets are zero. The horizontal offset is negated for right-to-left
    /// text.
    /// </summary>
    private static string DescribeOffset(ZenbeMex.Shaping.Glyph glyph, FontMatch font, bool rightToLeft)
    {
        if (glyph.AdvanceOffset == 0 && glyph.AscenderOffset == 0)
        {
            return string.Empty;
        }

        return string.Format(StringTable2.Lookup(-2076719462), GlyphShaper.ToPercent(rightToLeft ? (-glyph.AdvanceOffset) : glyph.AdvanceOffset, font), GlyphShaper.ToPercent((int)glyph.AscenderOffset, font));
    }

    /// <summary>
    /// Gives font units as a percentage of the em: 1024 units in a 2048-unit em give 50.
    /// </summary>
    private static string ToPercent(int value, FontMatch font) => NumberFormatter3.Format(value * 100f / font.GetUnitsPerEm());

    internal void WriteText(LogLevel level, string text) => this.logSink.Emit(level, LogCategory.Shaping, text);

    private byte[] GetHashKey(byte[] data)
    {
        // The key is the array's reference hash and not a hash of its contents, so identical bytes
        // in a different array are processed again. Two arrays with the same hash replace each
        // other's entry.
        int hashCode = data.GetHashCode();
        byte[] array = this.hashKeys[hashCode];
        if (array == null || !object.ReferenceEquals(this.hashSources[hashCode], data))
        {
            array = this.engine.Process(data);
            this.hashKeys[hashCode] = array;
            this.hashSources[hashCode] = data;
        }

        return array;
    }

    /// <summary>
    /// The counter is incremented before use, so the first generated name uses 1.
    /// </summary>
    protected virtual string BuildKey(byte[] data)
    {
        ImageFormat3 format = ImageCodecHelper.DetectFormat(data);
        string value = string.Format(StringTable2.Lookup(-2076719477), this.NextIndex(), ControlKindTable.GetAlternateName(format));
        return this.QualifyName(value);
    }

    protected string QualifyName(string name) => UriPathHelper.CombinePaths(this.basePath, name);

    private int NextIndex() => ++this.counter;

    internal SaveArgs GetShapingState() => this.shapingState;

    internal void SetShapingState(SaveArgs value) => this.shapingState = value;

    internal ItemMap<GlyphMapperBase> GetGlyphInfoCache() => this.glyphMappers;

    internal ShapingEngine GetEngine() => this.engine;

    internal HintingOptions GetHintingMode() => this.hintingMode;

    internal AlignmentOptions GetAlignmentMode() => this.alignmentMode;

    protected HashKeyedCache<ShapeResult> GetShapeResults() => this.shapeResults;

    /// <summary>
    /// Created on the first request and kept from then on.
    /// </summary>
    internal GlyphCache GetExtraData()
    {
        if (this.extraData == null)
        {
            this.extraData = new GlyphCache();
        }

        return this.extraData;
    }
}
