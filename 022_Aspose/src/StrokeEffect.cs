/*
 * Models a stroke layer effect that is read from a descriptor and written back to it. The
 * constructor runs Load, which picks a fill provider from the fillType entry, lets it read the
 * descriptor, then copies the known keys into fields. Descriptor later writes those fields back
 * into the same structures by key and lets the provider write its own entries. RenderPixels gives
 * a gradient fill the document bounds and draws the stroke with one or two StrokeFillLoader passes
 * at the inside, center or outside position. ComputeBounds grows the bounds to match.
 */
using System;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Core.Blending;
using Aspose.PSD.FileFormats.Psd.Layers.FillSettings;
using Aspose.PSD.FileFormats.Psd.Layers.LayerEffects;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures;

internal sealed class StrokeEffect : LayerEffect
{
    /// <summary>
    /// Set once in Load and never null after it, since every path there yields a provider.
    /// </summary>
    private LayerFillVisitor fillProvider;
    /// <summary>
    /// Starts true; Load changes it only when the descriptor has a strokeEnabled entry.
    /// </summary>
    private bool enabled = true;
    private BlendMode blendMode;
    /// <summary>
    /// Kept on a 0 to 255 scale; the descriptor holds a percentage, converted in Load and
    /// Descriptor.
    /// </summary>
    private byte opacity;
    private StrokePosition strokePosition;
    private bool useGlobalAngle;
    /// <summary>
    /// Whole number; Load truncates the descriptor's unit value toward zero.
    /// </summary>
    private int size;
    /// <summary>
    /// Round-trips the phasePoint entry.
    /// </summary>
    private bool visible;
    /// <summary>
    /// Round-trips the layerConceals entry.
    /// </summary>
    private bool clipped;

    public StrokeEffect(DescriptorStructure descriptorStructure) : base(descriptorStructure, LayerEffectsTypes.Stroke)
    {
        // Reads every setting from the inherited abot structure; Load casts it to
        // DescriptorStructure.
        Load((OSTypeStructure) this.abot, this);
    }

    public BaseFillSettings GetFillSettings()
    {
        // When the descriptor held no fillType entry, the provider is a colour fill.
        return this.fillProvider.FillSettings();
    }

    /// <summary>
    /// Sets fill settings.
    /// </summary>
    /// 
    /// <param name="fillSettings">The fill settings.</param>
    public void SetFillSettings(BaseFillSettings fillSettings)
    {
        this.fillProvider.Apply(fillSettings);
    }

    #region Overrides of LayerEffect

    public override bool IsEnabled()
    {
        return enabled;
    }

    public override void SetEnabled(bool value)
    {
        enabled = value;
        // Enabling also makes the effect visible, while disabling leaves visibility alone. In
        // Load, a true strokeEnabled entry that follows a false phasePoint entry therefore leaves
        // the effect visible.
        if (value)
        {
            SetVisible(true);
        }
    }

    public override BlendMode GetBlendMode()
    {
        return blendMode;
    }

    public override void SetBlendMode(BlendMode value)
    {
        blendMode = value;
    }

    public override byte GetOpacity()
    {
        return opacity;
    }

    public override void SetOpacity(byte value)
    {
        opacity = value;
    }

    /// <summary>
    /// Round-trips the useTexture descriptor entry.
    /// </summary>
    public bool UseGlobalAngle()
    {
        return this.useGlobalAngle;
    }

    internal void SetUseGlobalAngle(bool value)
    {
        this.useGlobalAngle = value;
    }

    /// <summary>
    /// Gets border size.
    /// </summary>
    /// <returns>Border size.</returns>
    public int GetSize()
    {
        return this.size;
    }

    /// <summary>
    /// Sets border size.
    /// </summary>
    /// <param name="size">Border size.</param>
    internal void SetSize(int size)
    {
        this.size = size;
    }

    public override bool IsVisible()
    {
        return visible;
    }

    public override void SetVisible(bool value)
    {
        visible = value;
    }

    /// <summary>
    /// Gets position.
    /// </summary>
    /// <returns>Position.</returns>
    public StrokePosition GetStrokePosition()
    {
        return strokePosition;
    }

    /// <summary>
    /// Sets position.
    /// </summary>
    /// <param name="position">Position.</param>
    internal void SetStrokePosition(StrokePosition position)
    {
        strokePosition = position;
    }

    public override bool IsClipped()
    {
        return this.clipped;
    }

    public override void SetClipped(bool value)
    {
        this.clipped = value;
    }

    internal LayerFillVisitor GetFillProvider()
    {
        return this.fillProvider;
    }

    #endregion

    #region Rendering
    /// <summary>
    /// Only gradient fills get the document bounds; other fills are used as they are. A position
    /// outside the three handled values returns a PixelsData built from the bounds alone.
    /// </summary>
    public override PixelsData RenderPixels(PixelsData bitmapData, Point point, Point point2, LayerSnapshot snapshot)
    {
        GradientFillSettings gradientFillSettings = this.GetFillSettings() as GradientFillSettings;
        if (gradientFillSettings != null)
        {
            gradientFillSettings.amka(snapshot.DocumentBounds);
        }

        switch (this.strokePosition)
        {
            case StrokePosition.Inside:
                return this.RenderInside(bitmapData, point, point2);
            case StrokePosition.Center:
                return this.RenderCenter(bitmapData, point, point2);
            case StrokePosition.Outside:
                return this.RenderOutside(bitmapData, point, point2);
            default:
                return new PixelsData(bitmapData.Bounds);
        }
    }

    /// <summary>
    /// Writes the stroke into a new array of the same length as the source pixels, keeping the
    /// source bounds.
    /// </summary>
    private PixelsData RenderInside(PixelsData bitmapData, Point point, Point point2)
    {
        int[] pixels = new int[bitmapData.Pixels.Length];
        StrokeFillLoader generator = new StrokeFillLoader(this.GetFillSettings(), StrokePosition.Inside, this.size);
        generator.ProcessInto(bitmapData.Bounds, bitmapData.Pixels, point, point2, pixels);

        return new PixelsData(pixels, bitmapData.Bounds);
    }

    private PixelsData RenderCenter(PixelsData bitmapData, Point point, Point point2)
    {
        // Splits the width evenly and keeps it as double, so size 5 gives 2.5 on each side rather
        // than rounding.
        double insideSize = this.size / 2.0;
        double outsideSize = this.size / 2.0;

        int[] pixels = new int[bitmapData.Pixels.Length];
        // The outside half is drawn first; the inside pass then writes into the same array, so
        // both halves end up in one result.
        StrokeFillLoader generator = new StrokeFillLoader(this.GetFillSettings(), StrokePosition.Outside, outsideSize);
        generator.ProcessInto(bitmapData.Bounds, bitmapData.Pixels, point, point2, pixels);

        generator = new StrokeFillLoader(this.GetFillSettings(), StrokePosition.Inside, insideSize);
        // Only the second, inside pass has HasOpacity(false) set before it runs.
        generator.HasOpacity(false);
        generator.ProcessInto(bitmapData.Bounds, bitmapData.Pixels, point, point2, pixels);

        return new PixelsData(pixels, bitmapData.Bounds);
    }

    private PixelsData RenderOutside(PixelsData bitmapData, Point point, Point point2)
    {
        int[] pixels = new int[bitmapData.Pixels.Length];
        StrokeFillLoader generator = new StrokeFillLoader(this.GetFillSettings(), StrokePosition.Outside, this.size);
        generator.ProcessInto(bitmapData.Bounds, bitmapData.Pixels, point, point2, pixels);

        return new PixelsData(pixels, bitmapData.Bounds);
    }
    #endregion

    #region Descriptor
    /// <summary>
    /// Updates only the structures already present, matched by key, and skips entries whose class
    /// name is null. Keys the descriptor lacks are not added. The fill provider writes its own
    /// entries last.
    /// </summary>
    public override void Descriptor()
    {
        foreach (OSTypeStructure osType in this.abot.Structures)
        {
            var key = osType.KeyName.ClassName;
            if (key == null)
            {
                continue;
            }

            switch (key)
            {
                case "strokeEnabled":
                    ((BooleanStructure) osType).Value = enabled;
                    break;
                case "phasePoint":
                    ((BooleanStructure) osType).Value = this.IsVisible();
                    break;
                case "layerConceals":
                    ((BooleanStructure) osType).Value = this.clipped;
                    break;
                case "strokeStyleBlendMode":
                    ((EnumeratedDescriptorStructure) osType).EnumName =
                        new ClassID(BlendModeConverter.BlendModeName(this.GetBlendMode()));
                    break;
                case "strokeStyleOpacity":
                    ((UnitStructure) osType).Value = (this.opacity/255.0) * 100.0;
                    break;
                case "strokeStyleLineWidth":
                    ((UnitStructure) osType).Value = this.size;
                    break;
                case "strokeStyleLineAlignment":
                    ((EnumeratedDescriptorStructure) osType).EnumName = ToClassId(this.strokePosition);
                    break;
                case "useTexture":
                    ((BooleanStructure) osType).Value = this.useGlobalAngle;
                    break;
            }
        }

        this.fillProvider.ApplyDescriptor();
    }

    /// <summary>
    /// Outside grows the rectangle by the full size and Center by half, e.g. size 5 gives 2.5;
    /// Inside and any other position use the base computation.
    /// </summary>
    public override Rectangle ComputeBounds(Rectangle rect, int width)
    {
        if (this.GetStrokePosition() == StrokePosition.Outside)
        {
            return LayerEffect.InflateBounds(rect, (double) this.GetSize());
        }
        if (this.GetStrokePosition() == StrokePosition.Center)
        {
            return LayerEffect.InflateBounds(rect, this.GetSize()/2.0);
        }
        return base.ComputeBounds(rect, width);
    }
    #endregion



    #region Private Methods

    /// <summary>
    /// Chooses the fill provider before reading the other keys and gives it the whole descriptor
    /// first. Keys not listed below are ignored, and a repeated key keeps its last value.
    /// </summary>
    private static void Load(OSTypeStructure osType, StrokeEffect strokeEffect)
    {
        var descriptor = (DescriptorStructure) osType;
        // With no fillType entry, FetchFillType returns null and a colour fill is used instead.
        strokeEffect.fillProvider = FetchFillType(descriptor) ?? CreateFillProvider(FillType.Color);
        strokeEffect.fillProvider.Apply((OSTypeStructure) descriptor);

        for (int i = 0; i < descriptor.Structures.Length; i++)
        {
            var structure = descriptor.Structures[i];
            if (structure.KeyName.ClassName.Equals("phasePoint"))
            {
                var visibleStructure = (BooleanStructure) structure;
                strokeEffect.SetVisible(visibleStructure.Value);
            }
            else if (structure.KeyName.ClassName.Equals("layerConceals"))
            {
                var clippedStructure = (BooleanStructure) structure;
                strokeEffect.SetClipped(clippedStructure.Value);
            }
            else if (structure.KeyName.ClassName.Equals("strokeStyleBlendMode"))
            {
                var blendMode = (EnumeratedDescriptorStructure) structure;
                // Translates the enumerated blend-mode entry into a BlendMode through
                // BlendModeDecoder.
                strokeEffect.SetBlendMode(BlendModeDecoder.kgy(blendMode));
            }
            else if (structure.KeyName.ClassName.Equals("strokeStyleOpacity"))
            {
                var opacity = (UnitStructure) structure;
                // Percent to byte with rounding: 50 gives 127.5+0.5 = 128, and 100 gives about
                // 255.5, truncated to 255.
                strokeEffect.SetOpacity((byte) (opacity.Value * 2.55 + 0.5));
            }
            else if (structure.KeyName.ClassName.Equals("strokeEnabled"))
            {
                var strokeEnabled = (BooleanStructure) structure;
                strokeEffect.SetEnabled(strokeEnabled.Value);
            }
            else if (structure.KeyName.ClassName.Equals("strokeStyleLineWidth"))
            {
                var lineWidth = (UnitStructure) structure;
                // Truncates toward zero, so 2.9 becomes 2.
                strokeEffect.SetSize((int) lineWidth.Value);
            }
            else if (structure.KeyName.ClassName.Equals("strokeStyleLineAlignment"))
            {
                var lineAlignment = (EnumeratedDescriptorStructure) structure;
                // Unknown alignment codes fall back to Inside.
                strokeEffect.SetStrokePosition(ToStrokePosition(lineAlignment.EnumName));
            }
            else if (structure.KeyName.ClassName.Equals("useTexture"))
            {
                var useTexture = (BooleanStructure) structure;
                strokeEffect.SetUseGlobalAngle(useTexture.Value);
            }
        }
    }

    /// <summary>
    /// Fetches the fill provider for the fill type found in the descriptor. An unknown fill type gives a color fill; a missing one gives null.
    /// </summary>
    /// 
    /// <param name="descriptorStructure"><see cref="DescriptorStructure"/> to get fill type from.</param>
    /// <returns>Fill provider for the fill type, or null when the descriptor holds no fill type.</returns>
    private static LayerFillVisitor FetchFillType(DescriptorStructure descriptorStructure)
    {
        LayerFillVisitor fillVisitor = null;
        for (int i = 0; i < descriptorStructure.Structures.Length; i++)
        {
            var structure = descriptorStructure.Structures[i];
            if (structure.KeyName.ClassName.Equals("fillType"))
            {
                var enumStructure = (EnumeratedDescriptorStructure) structure;
                FillType? fillType = FillTypeConverter.ParseFillType(enumStructure.EnumName.ClassName);
                fillVisitor = fillType.HasValue ? CreateFillProvider(fillType.Value) : CreateFillProvider(FillType.Color);
                // Only the first fillType entry counts; later ones are not read.
                break;
            }
        }

        return fillVisitor;
    }

    /// <summary>
    /// Every branch, including unlisted enum values, returns a new provider, so the result is never
    /// null.
    /// </summary>
    private static LayerFillVisitor CreateFillProvider(FillType type)
    {
        switch (type)
        {
            case FillType.Color:
                return new ColorFillHolder();
            case FillType.Gradient:
                return new GradientFillAdapter();
            case FillType.Pattern:
                return new PatternFillLayer();
            default:
                return new ColorFillHolder();
        }
    }

    /// <summary>
    /// Converts <see cref="ClassID"/> to <see cref="StrokePosition"/>.
    /// </summary>
    /// 
    /// <param name="classId"><see cref="ClassID"/> to convert.</param>
    /// <returns><see cref="StrokePosition"/> converted from <see cref="ClassID"/>.</returns>
    private static StrokePosition ToStrokePosition(ClassID classId)
    {
        switch (classId.ClassName)
        {
            case "InFr":
                return StrokePosition.Inside;
            case "CtrF":
                return StrokePosition.Center;
            case "OutF":
                return StrokePosition.Outside;
            default:
                // Because an unknown code reads as Inside, saving it back through ToClassId writes
                // InFr instead of the original code.
                return StrokePosition.Inside;
        }
    }

    /// <summary>
    /// Converts <see cref="StrokePosition"/> to <see cref="ClassID"/>
    /// </summary>
    /// 
    /// <param name="position"><see cref="StrokePosition"/> to convert.</param>
    /// <returns><see cref="ClassID"/> converted from <see cref="StrokePosition"/></returns>
    private static ClassID ToClassId(StrokePosition position)
    {
        switch (position)
        {
            case StrokePosition.Inside:
                return new ClassID("InFr");
            case StrokePosition.Center:
                return new ClassID("CtrF");
            case StrokePosition.Outside:
                return new ClassID("OutF");
            default:
                return ClassID.amqu();
        }
    }
    #endregion
}
