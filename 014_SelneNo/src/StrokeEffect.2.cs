/*
 * Holds a stroke layer effect whose settings are read from a descriptor group of named child
 * records, used to draw the stroke into tiles, and written back into the same group. The
 * constructor keeps the group and parses it. The fill-kind child chooses the fill processor, which
 * then reads its own state from the group, and the other children set blend mode, opacity,
 * thickness, alignment and four flags. RenderTile builds a stroke mask for the alignment through
 * ClipPixelLoader and passes it to a blender with the pixels, while RenderTileAsync returns the
 * mask alone. Flush copies the current values back into the children and resets the fill
 * processor; CreateDefinition builds a new group with default values.
 */
using System;
using SelneNo;

[Label]
internal sealed class StrokeEffect : IBitmapRenderer
{
    private BlendMode blendMode;

    private byte opacity;

    private bool interpolate;

    private bool smooth;

    /// <summary>
    /// The descriptor group this effect was loaded from; Flush writes back into these same child
    /// records.
    /// </summary>
    private NamedGroupRecord source;

    private ClipMode alignment;

    private bool smooth2;

    private int thickness;

    /// <summary>
    /// Fill processor chosen by the fill-kind child; it backs GetFillData, SetFillData and
    /// GetFillCount and is reset by Flush.
    /// </summary>
    private RasterImageProcessor fillStyle;

    /// <summary>
    /// Starts true, but LoadFrom overwrites it when the group holds the matching child.
    /// </summary>
    private bool useAntialias = true;

    /// <summary>
    /// A descriptor that is not a NamedGroupRecord fails the cast with InvalidCastException; source
    /// is set before parsing so Flush later updates the same records.
    /// </summary>
    public StrokeEffect(WmfObjectBase descriptor)
        : base()
    {
        this.source = (NamedGroupRecord)descriptor;
        StrokeEffect.LoadFrom(descriptor, this);
    }

    public ObservableItem GetFillData()
    {
        return this.fillStyle.GetLayer();
    }

    public void SetFillData(ObservableItem value)
    {
        this.fillStyle.SetLayer(value);
    }

    public bool GetUseAntialias()
    {
        return this.useAntialias;
    }

    public void SetUseAntialias(bool value)
    {
        this.useAntialias = value;
    }

    /// <summary>
    /// Returns the blend mode; RenderTile passes it to the blender and Flush writes its name back.
    /// </summary>
    public BlendMode GetQuality()
    {
        return this.blendMode;
    }

    public void SetQuality(BlendMode value)
    {
        this.blendMode = value;
    }

    /// <summary>
    /// Opacity on a 0 to 255 scale, converted from and to a percentage by LoadFrom and Flush.
    /// </summary>
    public byte GetOpacity()
    {
        return this.opacity;
    }

    public void SetOpacity(byte value)
    {
        this.opacity = value;
    }

    public bool GetSmooth2()
    {
        return this.smooth2;
    }

    internal void SetSmooth2(bool value)
    {
        this.smooth2 = value;
    }

    public int GetThickness()
    {
        return this.thickness;
    }

    internal void SetThickness(int value)
    {
        this.thickness = value;
    }

    public LayerEffect GetTag()
    {
        return LayerEffect.Stroke;
    }

    public bool GetInterpolate()
    {
        return this.interpolate;
    }

    public void SetInterpolate(bool value)
    {
        this.interpolate = value;
    }

    public ClipMode GetAlignment()
    {
        return this.alignment;
    }

    internal void SetAlignment(ClipMode value)
    {
        this.alignment = value;
    }

    /// <summary>
    /// Delegates to the fill processor, so it throws NullReferenceException when none was created.
    /// </summary>
    public int GetFillCount()
    {
        return this.fillStyle.GetCount();
    }

    public bool GetSmooth()
    {
        return this.smooth;
    }

    public void SetSmooth(bool value)
    {
        this.smooth = value;
    }

    internal RasterImageProcessor GetFillStyle()
    {
        return this.fillStyle;
    }

    /// <summary>
    /// Builds the mask for the current alignment and passes it, with pixels, blend mode and
    /// opacity, to PixelBlender2.BlendWithMask; an alignment outside the three cases gives no mask
    /// and skips the blend. The same array and bounds come back, never a new buffer.
    /// </summary>
    public Pair2<int[], Rectangle> RenderTile(int[] pixels, PsdLayer2 layer, Rectangle bounds, Point start, Point end, PsdLayer psdLayer)
    {
        Pair2<int[], Rectangle> stroke = null;
        switch (this.alignment)
        {
            case ClipMode.Inside:
                {
                    stroke = this.RenderInside(pixels, bounds, start, end);
                    break;
                }

            case ClipMode.Center:
                {
                    stroke = this.RenderCenter(pixels, bounds, start, end);
                    break;
                }

            case ClipMode.Outside:
                {
                    stroke = this.RenderOutside(pixels, bounds, start, end);
                    break;
                }
        }
        if (stroke != null)
        {
            PixelBlender2.BlendWithMask(pixels, bounds, stroke.GetFirst(), stroke.GetSecond(), this.GetQuality(), this.GetOpacity());
        }
        return new Pair2<int[], Rectangle>(pixels, bounds);
    }

    /// <summary>
    /// Returns the raw stroke mask without blending, or a zero-filled buffer the size of pixels
    /// when the alignment is none of the three cases.
    /// </summary>
    public Pair2<int[], Rectangle> RenderTileAsync(int[] pixels, PsdLayer2 layer, Rectangle bounds, Point start, Point end, PsdLayer psdLayer)
    {
        switch (this.alignment)
        {
            case ClipMode.Inside:
                {
                    return this.RenderInside(pixels, bounds, start, end);
                }

            case ClipMode.Center:
                {
                    return this.RenderCenter(pixels, bounds, start, end);
                }

            case ClipMode.Outside:
                {
                    return this.RenderOutside(pixels, bounds, start, end);
                }
        }
        return new Pair2<int[], Rectangle>(new int[pixels.Length], bounds);
    }

    /// <summary>
    /// Runs ClipPixelLoader in Inside mode with the full thickness, writing into a new buffer as
    /// large as pixels, so the caller's array is not the output.
    /// </summary>
    private Pair2<int[], Rectangle> RenderInside(int[] pixels, Rectangle bounds, Point start, Point end)
    {
        int[] numArray = new int[pixels.Length];
        ClipPixelLoader loader = new ClipPixelLoader(this.GetFillData(), ClipMode.Inside, (double)this.thickness);
        loader.ProcessInto(bounds, pixels, start, end, numArray);
        return new Pair2<int[], Rectangle>(numArray, bounds);
    }

    private Pair2<int[], Rectangle> RenderCenter(int[] pixels, Rectangle bounds, Point start, Point end)
    {
        // Each side gets half the thickness as a double, so a size of 5 gives 2.5 inside and 2.5
        // outside rather than rounding.
        double insideWidth = (double)this.thickness / (double)2;
        double outsideWidth = (double)this.thickness / (double)2;
        int[] numArray = new int[pixels.Length];
        ClipPixelLoader outsideLoader = new ClipPixelLoader(this.GetFillData(), ClipMode.Outside, outsideWidth);
        // Both halves write into the same buffer, outside first, then inside.
        outsideLoader.ProcessInto(bounds, pixels, start, end, numArray);
        ClipPixelLoader insideLoader = new ClipPixelLoader(this.GetFillData(), ClipMode.Inside, insideWidth);
        // The inside half writes the full fill on edge pixels, so the stroke has no seam there.
        insideLoader.SetShowTransparency(false);
        insideLoader.ProcessInto(bounds, pixels, start, end, numArray);
        return new Pair2<int[], Rectangle>(numArray, bounds);
    }

    /// <summary>
    /// Same as RenderInside but in Outside mode.
    /// </summary>
    private Pair2<int[], Rectangle> RenderOutside(int[] pixels, Rectangle bounds, Point start, Point end)
    {
        int[] numArray = new int[pixels.Length];
        ClipPixelLoader loader = new ClipPixelLoader(this.GetFillData(), ClipMode.Outside, (double)this.thickness);
        loader.ProcessInto(bounds, pixels, start, end, numArray);
        return new Pair2<int[], Rectangle>(numArray, bounds);
    }

    /// <summary>
    /// Copies the current settings into the source group's children, matched by name, so the group
    /// again matches this effect. Names are narrowed by length and, for four-character names, by
    /// their second character, then compared in full; children whose text is null or matches no key
    /// are left alone.
    /// </summary>
    public void Flush()
    {
        string str;
        foreach (WmfObjectBase child in this.source.GetChildren())
        {
            str = child.GetHandler().GetText();
            if (str != null)
            {
                // Each matched child is cast to the record type its key expects; a child with a
                // matching name but another type throws InvalidCastException.
                switch (str.Length)
                {
                    case 4:
                        {
                            switch (str[1])
                            {
                                case 'n':
                                    {
                                        if (!(str == StringTable.GetString(1522722028)))
                                        {
                                            break;
                                        }
                                        ((FillStyleRecord)child).SetFlag(this.useAntialias);
                                        break;
                                    }

                                case 'd':
                                    {
                                        if (str == StringTable.GetString(1522721968))
                                        {
                                            ((DualChildRecord)child).SetRightChild(new PrefixedValue(PsdDescriptorWriter.GetBlendModeName(this.GetQuality())));
                                            break;
                                        }
                                        break;
                                    }

                                case 'p':
                                    {
                                        // Opacity goes back as a percentage: 255 gives 100, and a
                                        // percentage of 50 read by LoadFrom becomes 128 and
                                        // returns as about 50.2.
                                        if (str == StringTable.GetString(1522722190))
                                        {
                                            ((NumberProperty)child).SetValue((double)this.opacity / 255 * 100);
                                            break;
                                        }
                                        break;
                                    }

                                case 'z':
                                    {
                                        // Thickness is written as its whole number, so a
                                        // fractional size read in comes back truncated.
                                        if (str == StringTable.GetString(1522721097))
                                        {
                                            ((NumberProperty)child).SetValue(this.thickness);
                                            break;
                                        }
                                        break;
                                    }

                                case 't':
                                    {
                                        // Alignment is written as its name through
                                        // FormatAlignment, which gives an empty value for an
                                        // unknown mode.
                                        if (str == StringTable.GetString(1522721125))
                                        {
                                            ((DualChildRecord)child).SetRightChild(StrokeEffect.FormatAlignment(this.alignment));
                                            break;
                                        }
                                        break;
                                    }
                            }
                            break;
                        }

                    case 7:
                        {
                            if (str == StringTable.GetString(1522722001))
                            {
                                ((FillStyleRecord)child).SetFlag(this.interpolate);
                                break;
                            }
                            break;
                        }

                    case 9:
                        {
                            if (str == StringTable.GetString(1522721074))
                            {
                                ((FillStyleRecord)child).SetFlag(this.smooth2);
                                break;
                            }
                            break;
                        }

                    case 12:
                        {
                            if (str == StringTable.GetString(1522721991))
                            {
                                ((FillStyleRecord)child).SetFlag(this.smooth);
                                break;
                            }
                            break;
                        }
                }
            }
        }
        // Reset on the fill processor runs only after the loop over the children.
        this.fillStyle.Reset();
    }

    /// <summary>
    /// Builds a new stroke group of nine children with default values: antialias, interpolate and
    /// smooth on, normal blend mode, the given fill kind, opacity 100, size 2, smooth2 off and the
    /// alignment value that ParseAlignment reads as Inside.
    /// </summary>
    internal static NamedGroupRecord CreateDefinition(FillKind kind)
    {
        FillStyleRecord antialiasRecord = new FillStyleRecord(new PrefixedValue(StringTable.GetString(1522722028)));
        antialiasRecord.SetFlag(true);
        FillStyleRecord interpolateRecord = new FillStyleRecord(new PrefixedValue(StringTable.GetString(1522722001)));
        interpolateRecord.SetFlag(true);
        FillStyleRecord smoothRecord = new FillStyleRecord(new PrefixedValue(StringTable.GetString(1522721991)));
        smoothRecord.SetFlag(true);
        DualChildRecord blendModeRecord = new DualChildRecord(new PrefixedValue(StringTable.GetString(1522721968)), new PrefixedValue(StringTable.GetString(1522721957)), new PrefixedValue(PsdDescriptorWriter.GetBlendModeName(BlendMode.Normal)));
        // The fill-kind record's right child holds FormatFillKind's name for kind, which
        // ParseFillKind reads back.
        DualChildRecord fillKindRecord = new DualChildRecord(new PrefixedValue(StringTable.GetString(1522727320)), new PrefixedValue(StringTable.GetString(1522726017)), StrokeEffect.FormatFillKind(kind));
        NumberProperty opacityRecord = new NumberProperty(new PrefixedValue(StringTable.GetString(1522722190)));
        opacityRecord.SetValue(100d);
        NumberProperty sizeRecord = new NumberProperty(new PrefixedValue(StringTable.GetString(1522721097)));
        sizeRecord.SetValue(2d);
        DualChildRecord alignmentRecord = new DualChildRecord(new PrefixedValue(StringTable.GetString(1522721125)), new PrefixedValue(StringTable.GetString(1522721134)), new PrefixedValue(StringTable.GetString(1522721107)));
        FillStyleRecord smooth2Record = new FillStyleRecord(new PrefixedValue(StringTable.GetString(1522721074)));
        smooth2Record.SetFlag(false);
        // The group keeps this child order, but LoadFrom and Flush match by name, so they do not
        // depend on it.
        WmfObjectBase[] children = new WmfObjectBase[]
        {
            antialiasRecord,
            interpolateRecord,
            smoothRecord,
            blendModeRecord,
            fillKindRecord,
            opacityRecord,
            sizeRecord,
            smooth2Record,
            alignmentRecord
        };
        NamedGroupRecord definition = new NamedGroupRecord(new PrefixedValue(StringTable.GetString(1522721058)), PrefixedValue.CreateEmpty(), string.Empty, children);
        // A new processor for the kind receives the finished group through SetSource before it is
        // returned.
        StrokeEffect.CreateProcessor(kind).SetSource(definition);
        return definition;
    }

    /// <summary>
    /// The fill processor is created and given the group first, then each child is matched by name
    /// to one setting; unmatched children are ignored and, when a name repeats, the later child
    /// wins. Unlike Flush, the text is not null-checked, so a child with null text throws
    /// NullReferenceException.
    /// </summary>
    private static void LoadFrom(WmfObjectBase descriptor, StrokeEffect effect)
    {
        NamedGroupRecord group = (NamedGroupRecord)descriptor;
        // If the group has no fill-kind child, fillStyle is null and the ApplyState call below
        // throws NullReferenceException.
        effect.fillStyle = StrokeEffect.CreateFillStyle(group);
        effect.fillStyle.ApplyState(group);
        for (int i = 0; i < group.GetChildren().Length; i++)
        {
            WmfObjectBase child = group.GetChildren()[i];
            if (child.GetHandler().GetText().Equals(StringTable.GetString(1522722001)))
            {
                effect.SetInterpolate(((FillStyleRecord)child).GetFlag());
            }
            else if (child.GetHandler().GetText().Equals(StringTable.GetString(1522721991)))
            {
                effect.SetSmooth(((FillStyleRecord)child).GetFlag());
            }
            else if (child.GetHandler().GetText().Equals(StringTable.GetString(1522721968)))
            {
                // The blend mode is read through PsdDescriptorWriter.GetBlendModeKey; Flush writes
                // it back into the right child with GetBlendModeName.
                effect.SetQuality(PsdDescriptorWriter.GetBlendModeKey(((DualChildRecord)child)));
            }
            else if (child.GetHandler().GetText().Equals(StringTable.GetString(1522722190)))
            {
                // Percent to byte with rounding: 100 gives 255.5, stored as 255, and 50 gives 128.
                effect.SetOpacity((byte)(((NumberProperty)child).GetValue() * 2.55 + 0.5));
            }
            else if (child.GetHandler().GetText().Equals(StringTable.GetString(1522722028)))
            {
                effect.SetUseAntialias(((FillStyleRecord)child).GetFlag());
            }
            else if (child.GetHandler().GetText().Equals(StringTable.GetString(1522721097)))
            {
                // The size is truncated, so 2.7 becomes 2.
                effect.SetThickness((int)((NumberProperty)child).GetValue());
            }
            else if (child.GetHandler().GetText().Equals(StringTable.GetString(1522721125)))
            {
                // Alignment is read from the record's right child, the same child Flush replaces.
                effect.SetAlignment(StrokeEffect.ParseAlignment(((DualChildRecord)child).GetRightChild()));
            }
            else if (child.GetHandler().GetText().Equals(StringTable.GetString(1522721074)))
            {
                effect.SetSmooth2(((FillStyleRecord)child).GetFlag());
            }
        }
    }

    /// <summary>
    /// Only the first fill-kind child counts; returns null when there is none.
    /// </summary>
    private static RasterImageProcessor CreateFillStyle(NamedGroupRecord group)
    {
        RasterImageProcessor processor = null;
        for (int i = 0; i < group.GetChildren().Length; i++)
        {
            WmfObjectBase child = group.GetChildren()[i];
            if (child.GetHandler().GetText().Equals(StringTable.GetString(1522727320)))
            {
                // The fill kind is read from the record's right child.
                processor = StrokeEffect.CreateProcessor(StrokeEffect.ParseFillKind(((DualChildRecord)child).GetRightChild()));
                break;
            }
        }
        return processor;
    }

    /// <summary>
    /// Unknown kinds fall back to the same processor type as Color.
    /// </summary>
    private static RasterImageProcessor CreateProcessor(FillKind kind)
    {
        RasterImageProcessor processor;
        switch (kind)
        {
            case FillKind.Color:
                {
                    processor = new PaletteColorSource();
                    break;
                }

            case FillKind.Gradient:
                {
                    processor = new LayerSynchronizer();
                    break;
                }

            case FillKind.Pattern:
                {
                    processor = new GradientOverlayHandler();
                    break;
                }

            default:
                {
                    processor = new PaletteColorSource();
                    break;
                }
        }
        return processor;
    }

    /// <summary>
    /// Text matching none of the three names is read as Inside, the same result as the first name.
    /// </summary>
    private static ClipMode ParseAlignment(PrefixedValue value)
    {
        string str = value.GetText();
        if (str == StringTable.GetString(1522721107))
        {
            return ClipMode.Inside;
        }
        if (str == StringTable.GetString(1522736474))
        {
            return ClipMode.Center;
        }
        if (str == StringTable.GetString(1522736463))
        {
            return ClipMode.Outside;
        }
        return ClipMode.Inside;
    }

    private static PrefixedValue FormatAlignment(ClipMode mode)
    {
        switch (mode)
        {
            case ClipMode.Inside:
                {
                    return new PrefixedValue(StringTable.GetString(1522721107));
                }

            case ClipMode.Center:
                {
                    return new PrefixedValue(StringTable.GetString(1522736474));
                }

            case ClipMode.Outside:
                {
                    return new PrefixedValue(StringTable.GetString(1522736463));
                }
        }
        return PrefixedValue.CreateEmpty();
    }

    /// <summary>
    /// Unknown text is read as Color.
    /// </summary>
    private static FillKind ParseFillKind(PrefixedValue value)
    {
        string str = value.GetText();
        if (str == StringTable.GetString(1522721092))
        {
            return FillKind.Color;
        }
        if (str == StringTable.GetString(1522722043))
        {
            return FillKind.Gradient;
        }
        if (str == StringTable.GetString(1522727309))
        {
            return FillKind.Pattern;
        }
        return FillKind.Color;
    }

    /// <summary>
    /// An unknown kind is written with the Color name, matching the fallbacks in ParseFillKind and
    /// CreateProcessor.
    /// </summary>
    private static PrefixedValue FormatFillKind(FillKind kind)
    {
        switch (kind)
        {
            case FillKind.Color:
                {
                    return new PrefixedValue(StringTable.GetString(1522721092));
                }

            case FillKind.Gradient:
                {
                    return new PrefixedValue(StringTable.GetString(1522722043));
                }

            case FillKind.Pattern:
                {
                    return new PrefixedValue(StringTable.GetString(1522727309));
                }
        }
        return new PrefixedValue(StringTable.GetString(1522721092));
    }
}
