/*
 * Collects the resources a page refers to (shadings, opacity patterns, images, fonts) and reuses
 * any that match. New entries get names from a per-kind counter, such as P1, GS2 or X3. RenderAll
 * then writes every collected resource to one FontStream, kind by kind. Everything shares one
 * FormFieldContext, which is passed to each resource and read for compatibility and font embedding
 * settings.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

internal sealed partial class ResourceCache
{
    private readonly FormFieldContext context;
    private readonly FieldDictionary<FontDescriptorSource> fonts = new FieldDictionary<FontDescriptorSource>();
    private readonly FieldDictionary<PdfShading> shadings = new FieldDictionary<PdfShading>();
    private readonly List<PdfPattern> patterns = new List<PdfPattern>();
    private readonly FieldDictionary<ImageXObject> images = new FieldDictionary<ImageXObject>();
    /// <summary>
    /// Finds images by their bytes and bounds. The images dictionary alongside it keeps them by
    /// resource name for output.
    /// </summary>
    private readonly HashedCache<ImageXObject> imageCache = new HashedCache<ImageXObject>();
    private readonly FieldDictionary<PdfCidFontResource> cidFonts = new FieldDictionary<PdfCidFontResource>();
    /// <summary>
    /// Turns brush elements into the element passed to textured and rasterized shadings.
    /// </summary>
    private readonly SerializedElementCache elementCache = new SerializedElementCache();
    internal ResourceCache(FormFieldContext context)
    {
        this.context = context;
    }
    private static readonly string[] standardFontNames = new[] { "Arial", "Times New Roman" };
    private static string FormatName(string prefix, int number)
    {
        // Joins prefix and number with no separator, so "P" and 3 give "P3".
        return string.Format("{0}{1}", prefix, number);
    }
    /// <summary>
    /// Picks the font kind and whether to embed it. OpenType fonts are always CID and embedded.
    /// Subsetted fonts, and fonts whose path is a TrueType file, become simple unembedded fonts
    /// when compatibility mode is on and SimpleFont can represent them. Otherwise subsetted fonts
    /// are embedded CID, TrueType files follow the embedding mode, and every other font is embedded
    /// CID.
    /// </summary>
    private FontTypeChoice SelectFontType(FontDescriptor2 font, string fontPath)
    {
        if (font.IsOpenType())
        {
            return new FontTypeChoice(FontType.Cid, true);
        }

        if (font.IsSubsetted())
        {
            if (context.Parent().IsCompatibilityMode() && SimpleFont.CanRepresent(font))
            {
                return new FontTypeChoice(FontType.Simple, false);
            }

            return new FontTypeChoice(FontType.Cid, true);
        }

        if (TextUtilities.HasText(fontPath) && FontFileInfo.IsTrueTypeFile(fontPath))
        {
            if (context.Parent().IsCompatibilityMode() && SimpleFont.CanRepresent(font))
            {
                return new FontTypeChoice(FontType.Simple, false);
            }

            switch (context.Parent().GetFontEmbeddingMode())
            {
                case FontEmbeddingMode.EmbedAll:
                    return new FontTypeChoice(FontType.TrueType, true);

                case FontEmbeddingMode.EmbedNonStandard:
                    // With EmbedNonStandard, only Arial and Times New Roman are left unembedded.
                    return new FontTypeChoice(FontType.TrueType, !IsStandardFont(font));

                case FontEmbeddingMode.EmbedNone:
                    return new FontTypeChoice(FontType.TrueType, false);

                default:
                    // An unknown embedding mode falls back to embedding.
                    return new FontTypeChoice(FontType.TrueType, true);
            }
        }

        return new FontTypeChoice(FontType.Cid, true);
    }
    private static bool IsStandardFont(FontDescriptor2 font)
    {
        foreach (string name in standardFontNames)
        {
            // The family name must match exactly, so "arial" does not count as standard.
            if (font.GetFamilyName() == name)
            {
                return true;
            }
        }

        return false;
    }
    /// <summary>
    /// The key joins the font file's cache key, the synthetic bold and italic flags, and the
    /// numeric font type. The same file with different flags or a different type gives different
    /// keys.
    /// </summary>
    private static string GetFontKey(SizedFont font, FontTypeChoice choice)
    {
        return FontDescriptor2.JoinParts(new[]
        {
            font.GetFontFile().GetCacheKey(),
            NumberFormatter.FormatBoolean(font.IsSyntheticBold()),
            NumberFormatter.FormatBoolean(font.IsSyntheticItalic()),
            NumberFormatter.FormatInt32((int)choice.GetFontType())
        });
    }
    private FontDescriptorSource CreateFont(SizedFont font, FontTypeChoice choice)
    {
        // Embedded fonts get a glyph mapper; unembedded ones only write widths. The CID case below
        // expects the base to be a PdfCidFontResource.
        GlyphMapperBase baseFont = choice.IsEmbedded() ? CreateGlyphMapper(font.GetFontFile()) : new FontWidthsWriter(font.GetFontFile());

        switch (choice.GetFontType())
        {
            case FontType.Cid:
                return new CidFont(context, font.IsSyntheticBold(), font.IsSyntheticItalic(), (PdfCidFontResource)baseFont);
            case FontType.TrueType:
                return new TrueTypeFont(context, font.IsSyntheticBold(), font.IsSyntheticItalic(), baseFont);
            case FontType.Simple:
                return new SimpleFont(context, font.IsSyntheticBold(), font.IsSyntheticItalic(), baseFont, SimpleFont.GetEncoding(font.GetFontFile()));
        }

        throw new InvalidOperationException("Unexpected font type.");
    }

    /// <summary>
    /// Matching walks all stored shadings linearly. A null result, from empty bounds or an
    /// unhandled brush kind, is returned but not stored.
    /// </summary>
    internal PdfShading GetOrAddGlyph(Brush2 brush, RectangleF bounds, RectangleF clip)
    {
        foreach (PdfShading shading in shadings.Values)
            if (shading.Matches(brush, context))
            {
                return shading;
            }

        PdfShading child = CreateGlyph(brush, context, bounds, clip);
        if (child != null)
            shadings[child.ResourceName()] = child;
        return child;
    }

    internal PdfShading CreateGlyph(Brush2 brush, FormFieldContext owner, RectangleF bounds, RectangleF clip)
    {
        if (bounds.IsEmpty)
            return null;

        // The name is based on the current count, and nothing is added here. Two calls without a
        // store in between give the same name.
        string name = FormatName("P", shadings.Count + 1);
        switch (brush.GetKind())
        {
            case BrushKind.Texture:
                return PdfShading.Create(
                    owner,
                    name,
                    elementCache.Resolve((ElementNode5)brush),
                    bounds);

            case BrushKind.Hatch:
                return PdfShading.Create(
                    owner,
                    name,
                    (HatchBrushSettings)brush);

            case BrushKind.LinearGradient:
                BoundedElement2 tx = (BoundedElement2)brush;
                // An opaque linear gradient becomes a vector shading. One with any transparency is
                // rasterized into a pattern image.
                if (!HasTransparency(tx))
                    return PdfShading.Create(
                        owner,
                        name,
                        tx);
                ElementNode5 bpat = BrushConverter.RasterizeLinearGradientDefault(tx);
                return PdfShading.Create(
                    owner,
                    name,
                    elementCache.Resolve(bpat),
                    bounds);

            case BrushKind.PathGradient:
                // A path gradient is always rasterized, clipped to the given clip rectangle.
                ElementNode5 pattern = BrushConverter.RasterizePathGradient((PatternBrush)brush, clip);
                return PdfShading.Create(
                    owner,
                    name,
                    elementCache.Resolve(pattern),
                    bounds);
        }

        return null;
    }

    /// <summary>
    /// Any alpha below 255 counts as transparent. With no child stops, the two end colours are
    /// checked. With children, each stop colour is checked. An empty child array gives false.
    /// </summary>
    private static bool HasTransparency(BoundedElement2 gradient)
    {
        if (gradient.GetChildren() == null)
            return
                gradient.GetAnchor().GetAlpha() != byte.MaxValue ||
                gradient.GetAlignment().GetAlpha() != byte.MaxValue;

        for (int i = 0; i < gradient.GetChildren().Length; i++)
            if (gradient.GetChildren()[i].GetColor().GetAlpha() != byte.MaxValue)
                return true;

        return false;
    }

    /// <summary>
    /// Opacity states are matched on the stroke and fill pair. A new pair gets the next GS name, so
    /// the first one is GS1.
    /// </summary>
    internal PdfPattern GetOrAddGeometry(float strokeOpacity, float fillOpacity)
    {
        foreach (PdfPattern existing in patterns)
            if (existing.Matches(strokeOpacity, fillOpacity))
            {
                return existing;
            }

        string name = FormatName("GS", patterns.Count + 1);
        var pattern = new PdfPattern(context, name, strokeOpacity, fillOpacity);
        patterns.Add(pattern);
        return pattern;
    }

    internal ImageXObject GetOrAddImage(byte[] data, RelativeBounds bounds)
    {
        // The lookup uses both the bytes and the bounds, so the same bytes with other bounds make
        // a new X entry.
        var map = imageCache.Get(data, bounds);
        if (map == null)
        {
            string name = FormatName("X", images.Count + 1);
            map = new ImageXObject(context, name, data, bounds);
            imageCache.Set(data, bounds, map);
            images[map.ResourceName()] = map;
        }

        return map;
    }

    /// <summary>
    /// Output order is fonts, shadings, patterns, images, and then the descriptors of CID font
    /// resources.
    /// </summary>
    internal void RenderAll(FontStream writer)
    {
        foreach (FontDescriptorSource res in fonts.Values)
            res.WriteTo(writer);

        foreach (PdfShading res in shadings.Values)
            res.WriteTo(writer);

        foreach (PdfPattern res in patterns)
            res.WriteTo(writer);

        foreach (ImageXObject res in images.Values)
            res.WriteTo(writer);

        foreach (PdfCidFontResource res in cidFonts.Values)
            res.GetDescriptor().WriteTo(writer);
    }
}
