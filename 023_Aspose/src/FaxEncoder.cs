/*
 * Reduces an image toward a requested color count and rewrites its pixels against the resulting
 * palette. The tiled path walks one tile list twice. First RowCounter feeds every tile into a
 * single GlyphSubstitution, so statistics cover the whole image. Then RowWriter takes the palette
 * built from them and writes each tile's remapped pixels back. EncodeFrameSafe first tries the
 * whole image in one pass when memory conditions allow, and falls back to tiles on
 * OutOfMemoryException. EncodeMasked merges a freshly built palette into an existing one.
 */
using System;
using System.Collections.Generic;

internal sealed class FaxEncoder
{
    /// <summary>
    /// Second-pass mapper. It keeps one fixed palette and, for each tile, remaps the pixels with
    /// the shared substitution and writes them into the target, which is cast to PixelEditor.
    /// </summary>
    private sealed class RowWriter : IRegionMapper
    {
        private GlyphSubstitution substitution;

        private ColorPalette3 palette;

        private BindingSource target;

        private ColorSpaceKind kind;

        public RowWriter(GlyphSubstitution substitution, BindingSource target, ColorPalette3 palette, ColorSpaceKind kind)
        {
            this.substitution = substitution;
            this.palette = palette;
            this.target = target;
            this.kind = kind;
        }

        public ColorPalette3 GetResult()
        {
            return palette;
        }

        /// <summary>
        /// ReassignNearest runs before every tile's remap. The palette field is never reassigned,
        /// so GetResult returns the same object the constructor received.
        /// </summary>
        public void MapRegion(ImageRegion region, int[] pixels, Extent from, Extent to)
        {
            substitution.ReassignNearest(palette);
            pixels = substitution.ApplyMode(pixels, palette, kind);
            (target as PixelEditor).AFiFd(region, pixels);
        }
    }

    /// <summary>
    /// First-pass mapper. It only feeds pixels into the substitution and writes nothing back.
    /// GetResult then asks the substitution for a palette sized by colorCount, built from
    /// everything fed so far.
    /// </summary>
    private sealed class RowCounter : IRegionMapper
    {
        private GlyphSubstitution substitution;

        private int colorCount;

        public RowCounter(GlyphSubstitution substitution, int colorCount)
        {
            this.substitution = substitution;
            this.colorCount = colorCount;
        }

        public ColorPalette3 GetResult()
        {
            return substitution.SubstituteGlyph(colorCount);
        }

        public void MapRegion(ImageRegion region, int[] pixels, Extent from, Extent to)
        {
            substitution.SubstituteAll(pixels);
        }
    }

    public FaxEncoder()
    {
    }

    /// <summary>
    /// Two-pass tiled quantization with no whole-image attempt and no palette stored back through
    /// SetOutput. Both passes reuse the same tile list, so they visit the same regions in the same
    /// order, and the budget's CollectIfUsed runs after every tile.
    /// </summary>
    public static ColorPalette3 EncodeRows(ImageSource2 source, int colorCount, ScaleMode mode, ColorSpaceKind kind)
    {
        MemoryBudget budget = source.nbd();
        List<ImageRegion> tiles = RectangleTiler.Tile(((BindingSource)source).jFiFd(), source.jFiFv());
        GlyphSubstitution substitution = GlyphSubstitution.Create(mode);
        FaxEncoder.RowCounter counter = new FaxEncoder.RowCounter(substitution, colorCount);
        foreach (ImageRegion tile in tiles)
        {
            source.WEiFd(tile, counter);
            budget.CollectIfUsed();
        }
        // counter.GetResult() is called only after the first loop ends, because the palette must
        // reflect every tile fed to the substitution.
        FaxEncoder.RowWriter writer = new FaxEncoder.RowWriter(substitution, source, counter.GetResult(), kind);
        foreach (ImageRegion tile in tiles)
        {
            source.WEiFd(tile, writer);
            budget.CollectIfUsed();
        }
        source.nbk(ErrorHelper.d((string)null));
        return writer.GetResult();
    }

    internal static ColorPalette3 EncodeFrame(ImageSource2 source, int colorCount)
    {
        return FaxEncoder.EncodeFrameSafe(source, colorCount, ScaleMode.Default, ColorSpaceKind.None);
    }

    /// <summary>
    /// Returns null without touching pixels when GetOutput yields null, which covers every source
    /// that is not a PixelEditor. Any exception on either path is rethrown wrapped in
    /// DataException3.
    /// </summary>
    internal static ColorPalette3 EncodeFrameSafe(ImageSource2 source, int colorCount, ScaleMode mode, ColorSpaceKind kind)
    {
        try
        {
            ImageRegion bounds = new ImageRegion(0, 0, ((BindingSource)source).jFiFd(), source.jFiFv());
            ColorPalette3 palette = FaxEncoder.GetOutput(source);
            if (palette == null)
            {
                return null;
            }
            MemoryBudget budget = source.nbd();
            GlyphSubstitution substitution = GlyphSubstitution.Create(mode);
            // The single-pass path runs only when MemoryLimits.d() is 0 and the budget reports no
            // usage. An OutOfMemoryException inside it is swallowed, so control falls through to
            // the tiled path.
            if (MemoryLimits.d() == 0 && !budget.HasUsage())
            {
                try
                {
                    int[] pixels = source.v(bounds);
                    palette = substitution.SubstituteSet(pixels, colorCount);
                    if (palette != null)
                    {
                        int[] entries = palette.w0iFd();
                        // Pixels are remapped, and the palette is stored on the source, only when
                        // IsPowerOfTwoSize accepts it. Otherwise the original pixels are written
                        // back and the palette is still returned.
                        if (GlyphSubstitution.IsPowerOfTwoSize(palette))
                        {
                            pixels = substitution.ApplyTo(pixels, palette, kind);
                            FaxEncoder.SetOutput(source, new ArgbPixelBuffer(entries));
                        }
                    }
                    source.AFiFd(new ImageRegion(Extent.Empty(), bounds.iwa()), pixels);
                    return palette;
                }
                catch (OutOfMemoryException)
                {
                }
            }
            List<ImageRegion> tiles = RectangleTiler.Tile(((BindingSource)source).jFiFd(), source.jFiFv());
            FaxEncoder.RowCounter counter = new FaxEncoder.RowCounter(substitution, colorCount);
            foreach (ImageRegion tile in tiles)
            {
                source.WEiFd(tile, counter);
                budget.CollectIfUsed();
            }
            FaxEncoder.RowWriter writer = new FaxEncoder.RowWriter(substitution, source, counter.GetResult(), kind);
            foreach (ImageRegion tile in tiles)
            {
                source.WEiFd(tile, writer);
                budget.CollectIfUsed();
            }
            // This uses the same acceptance rule as the single pass, but it governs only the
            // SetOutput call, since RowWriter has already written every tile.
            if (writer.GetResult() != null)
            {
                int[] entries = writer.GetResult().w0iFd();
                if (GlyphSubstitution.IsPowerOfTwoSize(writer.GetResult()))
                {
                    FaxEncoder.SetOutput(source, new ArgbPixelBuffer(entries));
                }
            }
            return writer.GetResult();
        }
        catch (Exception ex)
        {
            throw new DataException3(ResourceStrings.GetString(-1405841622), ex);
        }
    }

    /// <summary>
    /// The color count is obtained from bitsPerPixel through gd.d, and default mode and color space
    /// are used.
    /// </summary>
    internal static ColorPalette3 Encode(int[] pixels, ImageRegion region, int bitsPerPixel)
    {
        int colorCount = gd.d(bitsPerPixel);
        return FaxEncoder.EncodeBlock(pixels, region, colorCount, ScaleMode.Default, ColorSpaceKind.None);
    }

    /// <summary>
    /// Returns the fresh palette when ignoreExisting is set or existing is null. Returns existing
    /// itself when every fresh color is already in it. Otherwise returns a new buffer with
    /// existing's entries sorted ascending, followed by the missing colors in palette order.
    /// </summary>
    internal static ColorPalette3 EncodeMasked(int[] pixels, ImageRegion region, int bitsPerPixel, bool ignoreExisting, ColorPalette3 existing)
    {
        int[] existingEntries;
        List<int> added;
        ColorPalette3 palette;
        int[] merged;
        int limit, index;
        int colorCount = gd.d(bitsPerPixel);
        palette = FaxEncoder.EncodeBlock(pixels, region, colorCount, ScaleMode.Default, ColorSpaceKind.None);
        if (ignoreExisting || existing == null)
        {
            return palette;
        }
        existingEntries = existing.w0iFd();
        Array.Sort<int>(existingEntries);
        // The list starts empty, so only the entries found missing below are added to it.
        added = new List<int>();
        foreach (int entry in palette.w0iFd())
        {
            // BinarySearch relies on the sort two lines up; a negative result means the entry is
            // absent.
            if (Array.BinarySearch<int>(existingEntries, entry) < 0)
            {
                added.Add(entry);
            }
        }
        if (added.Count == 0)
        {
            return existing;
        }
        // Caps the merged palette at 256 entries. For example, with 250 existing entries and 10
        // missing colors, only the first 6 are kept, giving 256.
        if (added.Count > 256 - existingEntries.Length)
        {
            limit = 256 - existingEntries.Length;
            added.RemoveRange(limit, added.Count - limit);
        }
        merged = new int[existingEntries.Length + added.Count];
        Array.Copy(existingEntries, 0, merged, 0, existingEntries.Length);
        index = existingEntries.Length;
        foreach (int entry in added)
        {
            merged[index++] = entry;
        }
        return new ArgbPixelBuffer(merged);
    }

    /// <summary>
    /// Returns null when SubstituteSet returns null. When IsPowerOfTwoSize accepts the palette,
    /// pixels are remapped and the palette is rewrapped as an ArgbPixelBuffer over the same
    /// entries. Running out of memory becomes DataException3.
    /// </summary>
    internal static ColorPalette3 EncodeBlock(int[] pixels, ImageRegion region, int colorCount, ScaleMode mode, ColorSpaceKind kind)
    {
        ColorPalette3 palette = null;
        GlyphSubstitution substitution = GlyphSubstitution.Create(mode);
        try
        {
            palette = substitution.SubstituteSet(pixels, colorCount);
            if (palette != null)
            {
                int[] entries = palette.w0iFd();
                if (GlyphSubstitution.IsPowerOfTwoSize(palette))
                {
                    substitution.ApplyTo(pixels, palette, kind);
                    palette = new ArgbPixelBuffer(entries);
                }
            }
        }
        catch (OutOfMemoryException innerException)
        {
            throw new DataException3(ResourceStrings.GetString(-1405841421), innerException);
        }
        return palette;
    }

    /// <summary>
    /// Reads the current palette only from PixelEditor sources, and every other source yields null.
    /// </summary>
    internal static ColorPalette3 GetOutput(ImageSource2 source)
    {
        PixelEditor editor = source as PixelEditor;
        if (editor != null)
        {
            return ((ImageSource2)editor).ApplyAutoOrientation();
        }
        return null;
    }

    /// <summary>
    /// Does nothing for sources that are not PixelEditor.
    /// </summary>
    internal static void SetOutput(ImageSource2 source, ColorPalette3 palette)
    {
        PixelEditor editor = source as PixelEditor;
        if (editor != null)
        {
            ((ImageSource2)editor).rFiFd(palette);
        }
    }
}
