using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;

/// <summary>
/// Caches the tasks used while drawing: fills, paths, bitmaps, text, fonts and regions.
/// </summary>
internal sealed partial class DrawingCache
{
    /// <summary>
    /// The glyph cache, created on first use.
    /// </summary>
    private GlyphCache glyphCache;

    /// <summary>
    /// The element context.
    /// </summary>
    private readonly ElementContext context;

    /// <summary>
    /// The text tasks.
    /// </summary>
    private readonly ResourceResolver2 textResolver;

    /// <summary>
    /// The font entries.
    /// </summary>
    private readonly Dictionary<CacheKey, DrawEntry> entries = new Dictionary<CacheKey, DrawEntry>();

    /// <summary>
    /// The fill tasks.
    /// </summary>
    private readonly ItemMap<TransformOperation> tiles = new ItemMap<TransformOperation>();

    /// <summary>
    /// Paint tasks.
    /// </summary>
    private readonly List<IGeometry> paths = new List<IGeometry>();

    /// <summary>
    /// The bitmaps.
    /// </summary>
    private readonly ItemMap<ImageDecoder2> bitmaps = new ItemMap<ImageDecoder2>();

    /// <summary>
    ///     The bitmaps by contents.
    /// </summary>
    private readonly HashKeyedCache<ImageDecoder2> bitmapCache = new HashKeyedCache<ImageDecoder2>();

    /// <summary>
    /// The writers by font source.
    /// </summary>
    private readonly Dictionary<SourceKey, EncodedStreamWriter> writers = new Dictionary<SourceKey, EncodedStreamWriter>();

    /// <summary>
    /// The regions.
    /// </summary>
    private readonly List<RegionLayout> regions = new List<RegionLayout>();

    /// <summary>
    /// The id allocator.
    /// </summary>
    private readonly IdAllocator idAllocator;

    internal DrawingCache(ElementContext d)
    {
        context = d;
        idAllocator = new IdAllocator();
        // The text resolver is created once per cache and shares this element context, so all text
        // tasks end up in one resolver that RenderAll writes once.
        textResolver = new ResourceResolver2(StringTable2.Lookup(-2076955229), d);
    }

    /// <summary>
    /// The font names that the automatic policy treats specially.
    /// </summary>
    private static readonly string[] ListedFontNames = new string[] { StringTable2.Lookup(-2076910145), StringTable2.Lookup(-2076888577) };

    /// <summary>
    /// Builds a task name from a prefix and a number.
    /// </summary>
    private static string FormatName(string d, int e)
    {
        return string.Format(StringTable2.Lookup(-2076897589), d, e);
    }

    /// <summary>
    /// Chooses how text in the given font is drawn.
    /// </summary>
    /// <param name="d">The font.</param>
    /// <param name="e">The text.</param>
    /// <returns>The policy.</returns>
    private DrawPolicy GetPolicy(FontMatch d, string e)
    {
        // Symbolic fonts are checked first and always use the encoded, shared mode, whatever the
        // text or the host settings say.
        if (d.IsSymbolic())
        {
            return new DrawPolicy(DrawMode3.Encoded, true);
        }

        if (d.IsComplex())
        {
            // Complex fonts use the name map only when the host enables it, the font is a known
            // key, and the text is valid and supported; otherwise they fall back to encoded.
            if (context.GetHost().UsesNameMap() && PropertyNameMap.IsKnownKey(d) && StringHelper.IsValid(e) && FileExtensions.IsSupported(e))
            {
                return new DrawPolicy(DrawMode3.Mapped, false);
            }

            return new DrawPolicy(DrawMode3.Encoded, true);
        }

        // Text that fits the 1252 character set can be drawn scaled; any other text drops to the
        // encoded mode at the end.
        if (StringHelper.IsValid(e) && Windows1252Codec.IsMappableText(e))
        {
            if (context.GetHost().UsesNameMap() && PropertyNameMap.IsKnownKey(d))
            {
                return new DrawPolicy(DrawMode3.Mapped, false);
            }

            switch (context.GetHost().GetPolicyMode())
            {
                case PolicyMode.Always:
                    return new DrawPolicy(DrawMode3.Scaled, true);
                case PolicyMode.Auto:
                    // In the automatic mode the two listed font names are not shared and every
                    // other font is.
                    return new DrawPolicy(DrawMode3.Scaled, !IsListed(d));
                case PolicyMode.Never:
                    return new DrawPolicy(DrawMode3.Scaled, false);
                // An unknown policy mode is treated like Always, so the text is scaled and shared.
                default:
                    return new DrawPolicy(DrawMode3.Scaled, true);
            }
        }

        return new DrawPolicy(DrawMode3.Encoded, true);
    }

    /// <summary>
    /// Checks whether the font name is one of the listed names.
    /// </summary>
    private static bool IsListed(FontMatch d)
    {
        // The match is exact and case-sensitive, because it uses string equality.
        foreach (string name in ListedFontNames)
        {
            if (d.GetName() == name)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Creates the entry that draws text in the given font.
    /// </summary>
    /// <param name="d">The font.</param>
    /// <param name="e">The policy.</param>
    /// <returns>The entry.</returns>
    private DrawEntry CreateEntry(FontBase d, DrawPolicy e)
    {
        // A shared policy reuses one writer per font source, and an unshared one gets its own run
        // collection.
        IImageProvider provider = e.IsShared() ? GetOrAddWriter(d.GetMatch()) : (IImageProvider)new NullRunCollection(d.GetMatch());

        switch (e.GetMode())
        {
            case DrawMode3.Encoded:
                // The encoded mode casts the provider to a writer, so it expects the shared path;
                // an unshared encoded policy would fail this cast.
                return new ExportStreamWriter(context, d.IsBold(), d.IsItalic(), (EncodedStreamWriter)provider);
            case DrawMode3.Scaled:
                return new ScaledEntry(context, d.IsBold(), d.IsItalic(), provider);
            case DrawMode3.Mapped:
                return new PropertyNameMap(context, d.IsBold(), d.IsItalic(), provider, PropertyNameMap.GetKey(d.GetMatch()));
            default:
                throw new InvalidOperationException(StringTable2.Lookup(-2076955175));
        }
    }

    /// <summary>
    /// Gets a task to fill with the given source.
    /// </summary>
    /// <param name="d">The fill source.</param>
    /// <param name="e">The box to fill, in logical units.</param>
    /// <param name="x">The transform of the drawing operation.</param>
    /// <returns>The task.</returns>
    internal TransformOperation GetTile(FillSource2 d, RectangleF e, Transform2 x)
    {
        // An existing tile is reused when TryApply accepts the source and transform, so each
        // request first scans all tiles, which takes linear time.
        foreach (var tile in tiles.Values)
        {
            if (tile.TryApply(d, x))
            {
                return tile;
            }
        }

        var created = this.CreateTile(d, this.context, e, x);

        // A null tile, from an empty box or an unknown kind, is returned but never stored.
        if (created != null)
        {
            // The name counter is Count + 1 of the stored tiles, so names stay unique only while
            // tiles are never removed; for example, with 2 tiles stored the next name uses 3.
            tiles[created.GetName()] = created;
        }

        return created;
    }

    internal TransformOperation CreateTile(FillSource2 d, ElementContext owner, RectangleF e, Transform2 x)
    {
        // An empty box yields no tile, so the caller must accept null.
        if (e.IsEmpty)
        {
            return null;
        }

        string text = FormatName(StringTable2.Lookup(-2076965729), tiles.Count + 1);

        switch (d.GetKind())
        {
            case ShapeKind2.Image:
                {
                    BrushTarget target = (BrushTarget)d;
                    return new ImageTile(owner, text, idAllocator.Allocate(target), e, x);
                }
            case ShapeKind2.Solid:
                return new SolidBrush(owner, text, (HatchBrushData)d, x);
            case ShapeKind2.Gradient:
                {
                    GradientSource gradient = (GradientSource)d;
                    return new PathBrush(owner, text, gradient, e, x);
                }
            case ShapeKind2.Texture:
                {
                    TextureBrush2 texture = (TextureBrush2)d;

                    // A texture that is not clamped is turned into a bitmap tile, and a clamped
                    // one is drawn as geometry.
                    if (texture.GetWrapMode() != WrapMode.Clamp)
                    {
                        BrushTarget target = BitmapFactory.CreateTexture(texture, e, GetGlyphCache());
                        return new ImageTile(owner, text, idAllocator.Allocate(target), e, texture, x);
                    }

                    return new GeometryLayer(owner, text, texture, e, x);
                }
            case ShapeKind2.Bitmap:
                {
                    BitmapImage image = (BitmapImage)d;
                    // The bitmap is sized from the box after the transform, so its resolution
                    // follows the device scale and not the logical size.
                    var rectangleF = x.GetMatrix().TransformRect(e);
                    BrushTarget target = BitmapFactory.CreateTileWithBounds(image, rectangleF, GetGlyphCache());
                    return new ImageTile(owner, text, idAllocator.Allocate(target), e, image, x);
                }

            default:
                return null;
        }
    }

    /// <summary>
    /// Gets a task to draw geometric curves.
    /// </summary>
    /// <returns>The task.</returns>
    internal PathGeometry GetOrAddPath(float d, float e)
    {
        foreach (var path in paths)
        {
            var geometry = path as PathGeometry;

            if (geometry != null && geometry.Matches(d, e))
            {
                return geometry;
            }
        }

        // Paths and clip writers share one list and one counter, so their names never collide.
        var text = FormatName(StringTable2.Lookup(-2076955195), paths.Count + 1);

        var result = new PathGeometry(context, text, d, e);

        paths.Add(result);

        return result;
    }

    internal DrawingWriter AddPathFrom(ClipRegion d)
    {
        // A clip writer is always added, never reused, so each call produces a new path entry.
        var text = FormatName(StringTable2.Lookup(-2076955195), paths.Count + 1);

        var writer = new DrawingWriter(context, text, d);

        paths.Add(writer);

        return writer;
    }

    /// <summary>
    /// Gets a task to draw bitmaps.
    /// </summary>
    /// <param name="d">The bitmap contents.</param>
    /// <param name="e">The crop rectangle.</param>
    /// <returns>The task.</returns>
    internal ImageDecoder2 GetOrAddBitmap(byte[] d, CropRectangle e)
    {
        // Bitmaps are looked up by content and crop, so equal bytes with the same crop share a
        // single decoder.
        var decoder = bitmapCache.Get(d, e);

        if (decoder == null)
        {
            var text = FormatName(StringTable2.Lookup(-2076955149), bitmaps.Count + 1);

            decoder = new ImageDecoder2(context, text, d, e);

            bitmapCache.Set(d, e, decoder);

            bitmaps[decoder.GetName()] = decoder;
        }

        return decoder;
    }

    /// <summary>
    /// Gets a task to draw glyphs.
    /// </summary>
    /// <param name="d">The text.</param>
    /// <param name="e">The bounds in logical coordinates.</param>
    /// <param name="x">The transform of the drawing operation.</param>
    /// <returns>The task.</returns>
    internal RenderContext3 ResolveText(string d, RectangleF e, Transform2 x)
    {
        return textResolver.GetText(d, e, x);
    }

    /// <summary>
    /// Gets a task to draw glyphs using the given matrix.
    /// </summary>
    /// <param name="d">The text.</param>
    /// <param name="e">The matrix.</param>
    /// <returns>The task.</returns>
    internal RenderContext3 ResolveTextSimple(string d, TransformMatrix e)
    {
        return textResolver.GetText(d, e);
    }

    /// <summary>
    /// Gets a task to draw a region.
    /// </summary>
    /// <param name="d">The lines.</param>
    /// <returns>The task.</returns>
    public RegionLayout AddTextBlock(LineCollection d)
    {
        var result = new RegionLayout(context, FormatName(StringTable2.Lookup(-2076965632), regions.Count + 1), d);

        regions.Add(result);

        return result;
    }

    /// <summary>
    /// Writes all tasks defined here.
    /// </summary>
    /// <param name="d">The session.</param>
    internal void RenderAll(IClipboardLoader d)
    {
        // The write order is fixed: entries, tiles, paths, bitmaps, text, writers and regions; a
        // reader of the output may depend on it.
        foreach (DrawEntry entry in this.GetEntries())
        {
            entry.WriteTo(d);
        }

        foreach (var tile in tiles.Values)
        {
            tile.Apply(d);
        }

        foreach (var path in paths)
        {
            path.WriteTo(d);
        }

        foreach (ImageDecoder2 decoder in bitmaps.Values)
        {
            decoder.WriteTo(d);
        }

        // The text resolver writes before the font writers, so glyph use gathered during text
        // output is complete before the writers run.
        textResolver.WriteTo(d);

        foreach (EncodedStreamWriter writer in GetWriters())
        {
            writer.GetOutput().WriteTo(d);
        }

        foreach (var region in regions)
        {
            region.WriteTo(d);
        }
    }

    /// <summary>
    /// Gets the font entries in key order.
    /// </summary>
    private IEnumerable<DrawEntry> GetEntries()
    {
        var list = new List<CacheKey>(entries.Keys);

        // The keys are sorted by ordinal text so that the output order does not depend on
        // dictionary order, and repeated runs give the same result.
        list.Sort();

        var list2 = new List<DrawEntry>(entries.Count);

        using (var enumerator = list.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                var key = enumerator.Current;

                list2.Add(entries[key]);
            }
        }

        return list2;
    }

    /// <summary>
    /// Gets the writers in key order.
    /// </summary>
    private IEnumerable<EncodedStreamWriter> GetWriters()
    {
        var list = new List<SourceKey>(writers.Keys);

        list.Sort();

        var list2 = new List<EncodedStreamWriter>(writers.Count);

        foreach (var key in list)
        {
            list2.Add(writers[key]);
        }

        return list2;
    }

    /// <summary>
    /// Gets the glyph cache, creating it when needed.
    /// </summary>
    private GlyphCache GetGlyphCache()
    {
        if (glyphCache == null)
        {
            glyphCache = new GlyphCache();
        }

        return glyphCache;
    }

    /// <summary>
    /// The font entries key.
    /// </summary>
    private sealed partial class CacheKey : IComparable<CacheKey>
    {
        /// <summary>
        /// The font source key.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly SourceKey source;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly bool bold;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly bool italic;

        /// <summary>
        /// The drawing mode.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly DrawMode3 mode;

        /// <summary>
        /// Initializes a new instance of the DrawingCache.CacheKey class.
        /// </summary>
        /// <param name="d">The font.</param>
        /// <param name="e">The policy.</param>
        public CacheKey(FontBase d, DrawPolicy e)
        {
            source = new DrawingCache.SourceKey(d.GetMatch());

            bold = d.IsBold();
            italic = d.IsItalic();
            mode = e.GetMode();
        }

        /// <summary>
        /// Compares the current object with another object of the same type.
        /// </summary>
        /// <param name="d">An object to compare with this object.</param>
        /// <returns>A value that indicates the relative order of the objects being compared.</returns>
        public int CompareTo(CacheKey d)
        {
            return string.Compare(GetText(), d.GetText(), StringComparison.Ordinal);
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <returns>True if the current object is equal to the other parameter; otherwise, false.</returns>
        /// <param name="d">An object to compare with this object.</param>
        public override bool Equals(object d)
        {
            if (d == null)
            {
                return false;
            }

            if (this == d)
            {
                return true;
            }

            if (d.GetType() != GetType())
            {
                return false;
            }

            return EqualsKey((DrawingCache.CacheKey)d);
        }

        /// <summary>
        /// Serves as the default hash function.
        /// </summary>
        /// <returns>A hash code for the current object.</returns>
        public override int GetHashCode()
        {
            // Each field is multiplied by 397 before the next is XORed in, which spreads the bits;
            // a null source adds 0.
            return ((((((source != null ? source.GetHashCode() : 0) * 397) ^ bold.GetHashCode()) * 397) ^ italic.GetHashCode()) * 397) ^ (int)mode;
        }
    }

    /// <summary>
    /// The font source key.
    /// </summary>
    private sealed partial class SourceKey : IComparable<SourceKey>
    {
        /// <summary>
        /// The font.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly FontMatch font;

        /// <summary>
        /// Initializes a new instance of the DrawingCache.SourceKey class.
        /// </summary>
        /// <param name="d">The font, if any.</param>
        public SourceKey(FontMatch d)
        {
            font = d;
        }

        /// <summary>
        /// Compares the current object with another object of the same type.
        /// </summary>
        /// <param name="d">An object to compare with this object.</param>
        /// <returns>A value that indicates the relative order of the objects being compared.</returns>
        public int CompareTo(SourceKey d)
        {
            return string.Compare(GetText(), d.GetText(), StringComparison.Ordinal);
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <returns>True if the current object is equal to the other parameter; otherwise, false.</returns>
        /// <param name="d">An object to compare with this object.</param>
        public override bool Equals(object d)
        {
            if (d == null)
            {
                return false;
            }

            if (this == d)
            {
                return true;
            }

            if (d.GetType() != GetType())
            {
                return false;
            }

            var key = (DrawingCache.SourceKey)d;

            return EqualsKey(key);
        }

        /// <summary>
        /// Serves as the default hash function.
        /// </summary>
        /// <returns>A hash code for the current object.</returns>
        public override int GetHashCode()
        {
            // A null font is allowed and hashes to 0.
            return (font != null ? font.GetHashCode() : 0);
        }
    }
}
