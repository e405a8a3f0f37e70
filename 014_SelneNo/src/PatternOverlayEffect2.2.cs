/*
 * Holds the settings of a pattern overlay layer effect read from a descriptor record and renders
 * the effect onto pixel tiles. Construction and Load read the blend mode, opacity and three flags
 * from the descriptor's children by key, and pass the pattern part to
 * PsdDescriptorWriter.ReadShapeRecords. Flush writes the current values back into the same
 * children. RenderTileAsync produces overlay pixels for the part of a tile the layer covers, and
 * RenderTile blends them in with the blend mode and opacity.
 */
using System;
using System.Collections.Generic;
using SelneNo;

[Label]
internal sealed class PatternOverlayEffect2 : IBitmapRenderer
{
    private BlendMode quality;
    private byte opacity;
    private bool interpolate;
    private bool smooth;
    private NamedGroupRecord descriptor;
    private PatternFill settings;
    /// <summary>
    /// Antialiasing is on until Load reads it from the descriptor; the other flags start false.
    /// </summary>
    private bool useAntialias = true;

    public PatternOverlayEffect2(WmfObjectBase source)
    {
        // The descriptor is kept so Flush can write changes back into the same child records.
        descriptor = (NamedGroupRecord)source;
        // The settings object must exist before Load runs, because Load fills it through
        // ReadShapeRecords.
        settings = new PatternFill();
        Load(source);
    }

    public PatternFill GetSettings()
    {
        return settings;
    }

    public void SetSettings(PatternFill value)
    {
        settings = value;
    }

    public bool GetUseAntialias()
    {
        return useAntialias;
    }

    public void SetUseAntialias(bool value)
    {
        useAntialias = value;
    }

    public BlendMode GetQuality()
    {
        return quality;
    }

    public void SetQuality(BlendMode value)
    {
        quality = value;
    }

    public byte GetOpacity()
    {
        return opacity;
    }

    public void SetOpacity(byte value)
    {
        opacity = value;
    }

    public LayerEffect GetTag()
    {
        return LayerEffect.PatternOverlay;
    }

    public bool GetInterpolate()
    {
        return interpolate;
    }

    public void SetInterpolate(bool value)
    {
        interpolate = value;
    }

    public bool GetSmooth()
    {
        return smooth;
    }

    public void SetSmooth(bool value)
    {
        smooth = value;
    }

    public Pair2<int[], Rectangle> RenderTile(int[] pixels, PsdLayer2 layerData, Rectangle bounds, Point origin, Point offset, PsdLayer layer)
    {
        Pair2<int[], Rectangle> result = RenderTileAsync(pixels, layerData, bounds, origin, offset, layer);
        // Blending writes straight into the caller's pixels array, and the returned pair holds
        // what CopySubRegion extracts for the covered rectangle.
        PixelBlender2.BlendWithMask(pixels, bounds, result.GetFirst(), result.GetSecond(), GetQuality(), GetOpacity());
        result = new Pair2<int[], Rectangle>(PixelBlender2.CopySubRegion(pixels, bounds, result.GetSecond()), result.GetSecond());
        return result;
    }

    public Pair2<int[], Rectangle> RenderTileAsync(int[] pixels, PsdLayer2 layerData, Rectangle bounds, Point origin, Point offset, PsdLayer layer)
    {
        // The buffer is sized for the whole layer but filled at the covered area's width, so only
        // its first area.Width * area.Height entries are written.
        int[] overlay = new int[layer.Width * layer.Height];
        Rectangle layerBounds = new Rectangle(layer.GetLeft(), layer.GetTop(), layer.Width, layer.Height);
        Rectangle area = Rectangle.Intersect(bounds, layerBounds);
        // When the tile and the layer don't overlap, the original pixels and bounds are returned
        // unchanged.
        if (area.IsEmpty)
        {
            return new Pair2<int[], Rectangle>(pixels, bounds);
        }

        using (CachedRasterImage image = new CachedRasterImage(layer, bounds.Width, bounds.Height))
        {
            ResizedPixelBuffer buffer = new ResizedPixelBuffer(image, bounds, GetSettings());
            buffer.RenderTile(bounds);
            for (int x = area.Left; x < area.Right; x++)
            {
                for (int y = area.Top; y < area.Bottom; y++)
                {
                    int color = image.GetPixel(x, y).ToArgb();
                    // sourceIndex addresses the full tile and targetIndex the covered area. With
                    // bounds at (10,10) and width 100, and area at (20,20) and width 50, pixel
                    // (21,22) maps to source 11 + 12*100 = 1211 and target 1 + 2*50 = 101.
                    int sourceIndex = x - bounds.Left + (y - bounds.Top) * bounds.Width;
                    int targetIndex = x - area.Left + (y - area.Top) * area.Width;
                    // Each overlay pixel keeps the alpha of the original tile pixel and takes red,
                    // green and blue from the rendered pattern.
                    overlay[targetIndex] = (pixels[sourceIndex] >> 24 & 255) << 24 | (color >> 16 & 255) << 16 | (color >> 8 & 255) << 8 | color & 255;
                }
            }
        }

        return new Pair2<int[], Rectangle>(overlay, area);
    }

    /// <summary>
    /// Opacity is written back as a percentage, so a stored byte of 128 becomes 128 / 255 * 100,
    /// about 50.2.
    /// </summary>
    public void Flush()
    {
        foreach (WmfObjectBase child in descriptor.GetChildren())
        {
            string key = child.GetHandler().GetText();
            if (key == StringTable.GetString(1522722028))
            {
                ((FillStyleRecord)child).SetFlag(useAntialias);
            }
            else if (key == StringTable.GetString(1522722001))
            {
                ((FillStyleRecord)child).SetFlag(interpolate);
            }
            else if (key == StringTable.GetString(1522721991))
            {
                ((FillStyleRecord)child).SetFlag(smooth);
            }
            else if (key == StringTable.GetString(1522721968))
            {
                ((DualChildRecord)child).SetRightChild(new PrefixedValue(PsdDescriptorWriter.GetBlendModeName(GetQuality())));
            }
            else if (key == StringTable.GetString(1522722190))
            {
                ((NumberProperty)child).SetValue(opacity / 255d * 100d);
            }
        }

        PsdDescriptorWriter.WriteShapeRecords(settings, descriptor);
    }

    /// <summary>
    /// Uses the same keys that Load and Flush match, so an effect loaded from it has all three
    /// flags true, normal blending and opacity 255 (100 * 2.55 + 0.5 truncated). The pattern part
    /// gets a new GUID on each call.
    /// </summary>
    internal static NamedGroupRecord CreateDefault()
    {
        FillStyleRecord antialias = new FillStyleRecord(new PrefixedValue(StringTable.GetString(1522722028)));
        antialias.SetFlag(true);
        FillStyleRecord interpolation = new FillStyleRecord(new PrefixedValue(StringTable.GetString(1522722001)));
        interpolation.SetFlag(true);
        FillStyleRecord smoothing = new FillStyleRecord(new PrefixedValue(StringTable.GetString(1522721991)));
        smoothing.SetFlag(true);
        DualChildRecord blendMode = new DualChildRecord(
            new PrefixedValue(StringTable.GetString(1522721968)),
            new PrefixedValue(StringTable.GetString(1522721957)),
            new PrefixedValue(PsdDescriptorWriter.GetBlendModeName(BlendMode.Normal)));
        NumberProperty opacityProperty = new NumberProperty(new PrefixedValue(StringTable.GetString(1522722190)));
        opacityProperty.SetValue(100d);
        List<WmfObjectBase> children = new List<WmfObjectBase> { antialias, interpolation, smoothing, blendMode, opacityProperty };
        children.AddRange(PatternFill.BuildProperties(
            StringTable.GetString(1522727309),
            Color.Black,
            StringTable.GetString(1522721465),
            Guid.NewGuid().ToString(),
            100d,
            false,
            new PointF(0, 0)));
        return new NamedGroupRecord(
            new PrefixedValue(StringTable.GetString(1522721160)),
            new PrefixedValue(StringTable.GetString(1522721160)),
            StringTable.GetString(1523033245),
            children.ToArray());
    }

    public void Load(WmfObjectBase source)
    {
        descriptor = (NamedGroupRecord)source;
        foreach (WmfObjectBase child in descriptor.GetChildren())
        {
            string key = child.GetHandler().GetText();
            if (key == StringTable.GetString(1522722001))
            {
                SetInterpolate(((FillStyleRecord)child).GetFlag());
            }
            else if (key == StringTable.GetString(1522721991))
            {
                SetSmooth(((FillStyleRecord)child).GetFlag());
            }
            else if (key == StringTable.GetString(1522721968))
            {
                SetQuality(PsdDescriptorWriter.GetBlendModeKey((DualChildRecord)child));
            }
            else if (key == StringTable.GetString(1522722190))
            {
                // The percentage is scaled to 0-255 and rounded by adding 0.5 before truncation;
                // for example, 50 gives 127.5 + 0.5 = 128.
                SetOpacity((byte)(((NumberProperty)child).GetValue() * 2.55 + 0.5));
            }
            else if (key == StringTable.GetString(1522722028))
            {
                SetUseAntialias(((FillStyleRecord)child).GetFlag());
            }
        }

        // Pattern properties are read from the whole source record after the loop, into whichever
        // settings object is current.
        PsdDescriptorWriter.ReadShapeRecords(settings, source);
    }
}
