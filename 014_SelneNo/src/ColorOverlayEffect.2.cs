/*
 * Holds a color overlay layer effect backed by a descriptor record: the constructor reads the
 * enabled, inverted, align, blend mode, color and opacity children into fields, Flush writes the
 * fields back into the same children, and CreateDefaultLayerGroup builds a descriptor with default
 * values. RenderTile gets a solid overlay tile from RenderTileAsync that keeps each source pixel's
 * alpha, blends it with the pixels using the blend mode and opacity, and returns the affected
 * region.
 */
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;

/// <summary>   A color overlay layer effect. </summary>
[Label]
internal sealed class ColorOverlayEffect : IBitmapRenderer
{
    /// <summary>
    /// Setter changes reach this descriptor only when Flush runs; Flush edits its existing children
    /// and adds none.
    /// </summary>
    private readonly NamedGroupRecord _descriptor;

    private BlendMode _blendModeKey;
    private Color _color;
    private byte _opacity;
    /// <summary>
    /// Defaults to true, so a descriptor without the enabled child leaves the effect on; the other
    /// flags default to false.
    /// </summary>
    private bool _isEnabled = true;
    private bool _isInverted;
    private bool _useAlignWithLayer;

    public ColorOverlayEffect(WmfObjectBase source)
    {
        _descriptor = (NamedGroupRecord)source;
        Initialize(source, this);
    }

    public bool GetUseAntialias()
    {
        return _isEnabled;
    }

    public void SetUseAntialias(bool value)
    {
        _isEnabled = value;
    }

    // Layer effect blend mode key.
    public BlendMode GetQuality()
    {
        return _blendModeKey;
    }

    // Layer effect blend mode key.
    public void SetQuality(BlendMode value)
    {
        _blendModeKey = value;
    }

    public Color GetOverlayColor()
    {
        return _color;
    }

    internal void SetOverlayColor(Color value)
    {
        _color = value;
    }

    public byte GetOpacity()
    {
        return _opacity;
    }

    public void SetOpacity(byte value)
    {
        _opacity = value;
    }

    public LayerEffect GetTag()
    {
        return LayerEffect.ColorOverlay;
    }

    public bool GetInterpolate()
    {
        return _isInverted;
    }

    public void SetInterpolate(bool value)
    {
        _isInverted = value;
    }

    public bool GetSmooth()
    {
        return _useAlignWithLayer;
    }

    public void SetSmooth(bool value)
    {
        _useAlignWithLayer = value;
    }

    public Pair2<int[], Rectangle> RenderTile(int[] pixels, PsdLayer2 layer, Rectangle bounds, Point sourcePoint, Point targetPoint, PsdLayer targetLayer)
    {
        // The result is the overlay tile and the rectangle it covers, or the original pixels and
        // bounds when the target layer does not overlap bounds.
        Pair2<int[], Rectangle> result = RenderTileAsync(pixels, layer, bounds, sourcePoint, targetPoint, targetLayer);
        PixelBlender2.BlendWithMask(pixels, bounds, result.GetFirst(), result.GetSecond(), GetQuality(), GetOpacity());
        result = new Pair2<int[], Rectangle>(PixelBlender2.CopySubRegion(pixels, bounds, result.GetSecond()), result.GetSecond());

        return result;
    }

    public Pair2<int[], Rectangle> RenderTileAsync(int[] pixels, PsdLayer2 layer, Rectangle bounds, Point sourcePoint, Point targetPoint, PsdLayer targetLayer)
    {
        IBitmapRenderer effect = layer.FindEffect(LayerEffect.ColorOverlay);
        // The layer must carry a color overlay effect, or PsdImageException is thrown before any
        // pixel work.
        if (effect == null)
        {
            throw new PsdImageException(StringTable.GetString(1522721047));
        }

        // The layer's effect only feeds channel slot 4 below; the overlay color always comes from
        // this instance.
        var overlayEffect = (ColorOverlayEffect)effect;
        // Sized to the whole target layer, which always holds the intersection because the
        // intersection never exceeds the layer's size.
        int length = targetLayer.Width * targetLayer.Height;

        CalculateBlockBit(overlayEffect, layer, targetLayer.Width, targetLayer.Height);

        int argb = GetOverlayColor().ToArgb();
        var overlay = new int[length];

        // The layer rectangle sits at the layer's left and top offsets; for bounds (0,0,100,100)
        // and a 50x50 layer at (80,90), the intersection is (80,90,20,10).
        var layerBounds = new Rectangle(targetLayer.GetLeft(), targetLayer.GetTop(), targetLayer.Width, targetLayer.Height);
        Rectangle intersection = Rectangle.Intersect(bounds, layerBounds);
        if (intersection.IsEmpty)
        {
            return new Pair2<int[], Rectangle>(pixels, bounds);
        }

        for (int x = intersection.Left; x < intersection.Right; x++)
        {
            for (int y = intersection.Top; y < intersection.Bottom; y++)
            {
                // Both indices are row-major, sourceIndex within bounds and targetIndex within the
                // intersection, so in the example pixel (81,91) reads source 81+91*100 = 9181 and
                // writes target 1+1*20 = 21.
                int sourceIndex = x - bounds.Left + ((y - bounds.Top) * bounds.Width);
                int targetIndex = x - intersection.Left + ((y - intersection.Top) * intersection.Width);
                // Keeps the source pixel's alpha byte and takes red, green and blue from the
                // overlay color, dropping the color's own alpha.
                overlay[targetIndex] = (((pixels[sourceIndex] >> 24) & 0xff) << 24) | (((argb >> 16) & 0xff) << 16) | (((argb >> 8) & 0xff) << 8) | (argb & 0xff);
            }
        }

        return new Pair2<int[], Rectangle>(overlay, intersection);
    }

    public void Flush()
    {
        // Matches children by handler text and writes the matching field back; unknown keys are
        // left alone, and each cast mirrors the record type Initialize expects for that key.
        foreach (WmfObjectBase item in _descriptor.GetChildren())
        {
            string key = item.GetHandler().GetText();
            if (key == StringTable.GetString(1522722028))
            {
                ((FillStyleRecord)item).SetFlag(_isEnabled);
                continue;
            }

            if (key == StringTable.GetString(1522722001))
            {
                ((FillStyleRecord)item).SetFlag(_isInverted);
                continue;
            }

            if (key == StringTable.GetString(1522721991))
            {
                ((FillStyleRecord)item).SetFlag(_useAlignWithLayer);
                continue;
            }

            if (key == StringTable.GetString(1522721968))
            {
                ((DualChildRecord)item).SetRightChild(new PrefixedValue(PsdDescriptorWriter.GetBlendModeName(GetQuality())));
                continue;
            }

            if (key == StringTable.GetString(1522727203))
            {
                // The color record's first three children are treated as red, green and blue, each
                // set from the 0–255 channel value.
                NamedGroupRecord colorRecord = (NamedGroupRecord)item;
                ((EmfPlusDoubleRecord)colorRecord.GetChildren()[0]).SetWeight(_color.R);
                ((EmfPlusDoubleRecord)colorRecord.GetChildren()[1]).SetWeight(_color.G);
                ((EmfPlusDoubleRecord)colorRecord.GetChildren()[2]).SetWeight(_color.B);
                continue;
            }

            // Opacity is written back as a percentage, so a byte of 128 becomes about 50.2.
            if (key == StringTable.GetString(1522722190))
            {
                ((NumberProperty)item).SetValue(_opacity / 255d * 100d);
            }
        }
    }

    internal static NamedGroupRecord CreateDefaultLayerGroup()
    {
        // Defaults are all three flags true, Normal blending, a zero RGB color and 100 percent
        // opacity; child order does not matter to Initialize or Flush, which both match by key.
        var enabled = new FillStyleRecord(new PrefixedValue(StringTable.GetString(1522722028)));
        enabled.SetFlag(true);
        var inverted = new FillStyleRecord(new PrefixedValue(StringTable.GetString(1522722001)));
        inverted.SetFlag(true);
        var alignWithLayer = new FillStyleRecord(new PrefixedValue(StringTable.GetString(1522721991)));
        alignWithLayer.SetFlag(true);
        var blendMode = new DualChildRecord(
            new PrefixedValue(StringTable.GetString(1522721968)),
            new PrefixedValue(StringTable.GetString(1522721957)),
            new PrefixedValue(PsdDescriptorWriter.GetBlendModeName(BlendMode.Normal)));

        NamedGroupRecord color = PsdDescriptorWriter.CreateRgbRecord(0, 0, 0);

        var opacity = new NumberProperty(new PrefixedValue(StringTable.GetString(1522722190)));
        opacity.SetValue(100d);

        WmfObjectBase[] children = new WmfObjectBase[] { enabled, inverted, alignWithLayer, blendMode, color, opacity };

        return new NamedGroupRecord(new PrefixedValue(StringTable.GetString(1522721237)), PrefixedValue.CreateEmpty(), string.Empty, children);
    }

    private static void Initialize(WmfObjectBase source, ColorOverlayEffect effect)
    {
        NamedGroupRecord descriptor = (NamedGroupRecord)source;
        for (int i = 0; i < descriptor.GetChildren().Length; i++)
        {
            WmfObjectBase child = descriptor.GetChildren()[i];
            if (child.GetHandler().GetText().Equals(StringTable.GetString(1522722001)))
            {
                FillStyleRecord invertedRecord = (FillStyleRecord)child;
                effect.SetInterpolate(invertedRecord.GetFlag());
            }

            if (child.GetHandler().GetText().Equals(StringTable.GetString(1522721991)))
            {
                FillStyleRecord alignRecord = (FillStyleRecord)child;
                effect.SetSmooth(alignRecord.GetFlag());
            }

            if (child.GetHandler().GetText().Equals(StringTable.GetString(1522721968)))
            {
                DualChildRecord blendModeRecord = (DualChildRecord)child;
                effect.SetQuality(PsdDescriptorWriter.GetBlendModeKey(blendModeRecord));
            }
            else if (child.GetHandler().GetText().Equals(StringTable.GetString(1522727203)))
            {
                NamedGroupRecord colorRecord = (NamedGroupRecord)child;
                effect.SetOverlayColor(PsdDescriptorWriter.ParseColor(colorRecord));
            }
            else if (child.GetHandler().GetText().Equals(StringTable.GetString(1522722190)))
            {
                NumberProperty opacityRecord = (NumberProperty)child;
                // Scales the percentage to 0–255 with rounding: 50 gives 127.5+0.5 = 128, and 100
                // gives 255.5, which truncates to 255.
                effect.SetOpacity((byte)(opacityRecord.GetValue() * 2.55 + 0.5));
            }
            else if (child.GetHandler().GetText().Equals(StringTable.GetString(1522722028)))
            {
                FillStyleRecord enabledRecord = (FillStyleRecord)child;
                effect.SetUseAntialias(enabledRecord.GetFlag());
            }
        }
    }

    private void CalculateBlockBit(ColorOverlayEffect effect, PsdLayer2 layer, int width, int height)
    {
        // Each channel array needs at least five elements; for a 50x40 layer slot 4 gets X offset
        // 50, width 40, Y offset 100 and height 80, then the effect's blend mode and opacity.
        int index = 4;
        layer.GetChannelOffsetsX()[index] = width;
        layer.GetChannelWidths()[index] = height;
        layer.GetChannelOffsetsY()[index] = layer.GetChannelOffsetsX()[index] + width;
        layer.GetChannelHeights()[index] = layer.GetChannelWidths()[index] + height;
        layer.GetChannelBounds()[index] = effect.GetQuality();
        layer.GetChannelAlphas()[index] = effect.GetOpacity();
    }
}
