/*
 * A layer whose content is a color, gradient or pattern fill kept in FillSettings.
 * OnResourcesChanged builds or updates FillSettings from the first fill resource found,
 * ApplyFillBounds hands the settings and their matching resource to FillPropertyMapper, and
 * CreateRenderer turns them into a pixel renderer. Each of these switches on the fill type and
 * casts the settings to that type's interface or class. Pattern pixels are loaded from a
 * PatternSet delivered through LinkPatternById.
 */
using System;
using SelneNo;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
[TagAttribute]
internal sealed class FillLayer : PsdLayer
{
    private IFillable fillSettings;

    /// <summary>
    /// The fill type only chooses which resources FillFactory builds; FillSettings is not assigned
    /// here.
    /// </summary>
    internal FillLayer(FillKind fillType)
    {
        SetResources(FillFactory.BuildFills(fillType));
        DataLoader = new VectorFillLoader(this);
    }

    internal FillLayer(PsdHeader header, IColorPalette palette) : base(header, palette)
    {
        DataLoader = new VectorFillLoader(this);
    }

    [JsonProperty]
    public IFillable FillSettings
    {
        get { return fillSettings; }
        private set { fillSettings = value; }
    }

    /// <summary>
    /// Dereferences FillSettings without a null check, so settings must exist before this is
    /// called.
    /// </summary>
    public FillKind GetFillType()
    {
        return FillSettings.FillType;
    }

    public static FillLayer CreateFromFillType(FillKind fillType)
    {
        return new FillLayer(fillType);
    }

    public void ApplyFillBounds()
    {
        IFillable settings = FillSettings;
        // The resource found under each fill's id is cast to the type that fill needs, so a
        // resource of another type throws InvalidCastException.
        switch (settings.FillType)
        {
            case FillKind.Color:
                FillPropertyMapper.ApplyFillColor((IColoredElement)settings, (ColorDescriptor)FindResourceById(1399800687));
                break;
            case FillKind.Gradient:
                FillPropertyMapper.ApplyGradientFill((IGradientFill)settings, (GradientOverlayEffect)FindResourceById(1197753964));
                break;
            case FillKind.Pattern:
                FillPropertyMapper.ApplyPatternFill((IPatternFill)settings, (PatternFillRecord)FindResourceById(1349797484), GetEffectsSource());
                break;
            default:
                throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312975343));
        }

        // An empty layer rectangle inside a non-empty container takes the container's size at the
        // origin, e.g. an 800×600 container gives (0, 0, 800, 600); a layer that already has
        // bounds keeps them.
        Rectangle containerBounds = Container != null ? Container.Bounds : Rectangle.Empty;
        if (!containerBounds.IsEmpty && GetRectangle().IsEmpty)
        {
            SetRectangle(new Rectangle(Point.Empty, containerBounds.Size));
        }
    }

    internal IRegionInvalidator CreateRenderer(IPixelWriter writer, Rectangle bounds)
    {
        IFillable settings = FillSettings;
        switch (settings.FillType)
        {
            case FillKind.Color:
                // A color fill needs only its ARGB value; gradient and pattern renderers also take
                // the bounds, and any other type leaves the switch and reaches the throw below.
                return new ColorFillRenderer(writer, ((IColoredElement)settings).Color.ToArgb());
            case FillKind.Gradient:
                return new PixelBufferRowSaver(writer, bounds, (IGradientFill)settings);
            case FillKind.Pattern:
                return new PatternBrushTile(writer, bounds, (IPatternFill)settings);
        }

        throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312975343));
    }

    internal override void OnResourcesChanged()
    {
        // Only the first color, gradient or pattern resource in enumeration order is applied,
        // since each branch returns; with none present, FillSettings keeps its current value.
        base.OnResourcesChanged();
        foreach (ResourceBase resource in GetResources())
        {
            if (resource is ColorDescriptor colorDescriptor)
            {
                ApplyColorResource(colorDescriptor);
                return;
            }

            if (resource is GradientOverlayEffect gradientEffect)
            {
                ApplyGradientResource(gradientEffect);
                return;
            }

            if (resource is PatternFillRecord patternRecord)
            {
                ApplyPatternResource(patternRecord);
                return;
            }
        }
    }

    /// <summary>
    /// Acts only for pattern fills and searches only the first PatternSet among the nodes; ids
    /// match ignoring case, and each matching pattern is loaded in turn.
    /// </summary>
    internal void LinkPatternById(object sender, NodesEventArgs e)
    {
        if (GetFillType() == FillKind.Pattern)
        {
            PatternFill patternFill = (PatternFill)FillSettings;
            foreach (ResourceBase resource in e.GetNodes())
            {
                if (resource is PatternSet patternSet)
                {
                    foreach (PatternResource pattern in patternSet.Patterns)
                    {
                        if (string.Compare(pattern.GetPatternId(), patternFill.PatternId, true) == 0)
                        {
                            patternFill.LoadFromBitmap(pattern);
                        }
                    }

                    return;
                }
            }
        }
    }

    /// <summary>
    /// Transparent values are left as they are. Gradient stops are all recolored whatever their own
    /// color; pattern pixels in PatternData are replaced in place when not transparent.
    /// </summary>
    public override void ReplaceNonTransparentColors(int newColorArgb)
    {
        SelneNo.Color newColor = SelneNo.Color.FromArgb(newColorArgb);
        switch (GetFillType())
        {
            case FillKind.Color:
                SolidColorFill colorFill = (SolidColorFill)FillSettings;
                if (colorFill.Color != SelneNo.Color.Transparent)
                {
                    colorFill.Color = newColor;
                }

                break;
            case FillKind.Gradient:
                GradientFill gradientFill = (GradientFill)FillSettings;
                if (gradientFill.Color != SelneNo.Color.Transparent)
                {
                    gradientFill.Color = newColor;
                }

                if (gradientFill.ColorPoints != null)
                {
                    foreach (IGradientStop stop in gradientFill.ColorPoints)
                    {
                        stop.Color = newColor;
                    }
                }

                break;
            case FillKind.Pattern:
                PatternFill patternFill = (PatternFill)FillSettings;
                if (patternFill.Color != SelneNo.Color.Transparent)
                {
                    patternFill.Color = newColor;
                }

                if (patternFill.PatternData != null)
                {
                    for (int i = 0; i < patternFill.PatternData.Length; i++)
                    {
                        if (SelneNo.Color.FromArgb(patternFill.PatternData[i]) != SelneNo.Color.Transparent)
                        {
                            patternFill.PatternData[i] = newColorArgb;
                        }
                    }
                }

                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// When the current settings are not a pattern fill, they are replaced by a new pattern fill
    /// built from the record; existing pattern settings are updated in place.
    /// </summary>
    private void ApplyPatternResource(PatternFillRecord record)
    {
        PatternFill patternFill = FillSettings as PatternFill;
        bool isNew = patternFill == null;
        if (isNew)
        {
            patternFill = new PatternFill();
        }

        patternFill.AlignWithLayer = record.GetAlignWithLayer();
        patternFill.HorizontalOffset = record.GetOffset().X;
        patternFill.VerticalOffset = record.GetOffset().Y;
        patternFill.Scale = record.GetScale();
        patternFill.PatternName = record.GetPatternName();
        patternFill.PatternId = record.GetPatternId();
        // Defaults are applied only to a newly created fill, after the record's values are set,
        // and only then does it become FillSettings.
        if (isNew)
        {
            PatternFill.ApplyDefaults(patternFill);
            FillSettings = patternFill;
        }
    }

    /// <summary>
    /// Non-gradient settings are replaced by a GradientFill built from the effect; either way every
    /// field is then copied from the effect, except that the offsets keep their previous values
    /// when the effect has none.
    /// </summary>
    private void ApplyGradientResource(GradientOverlayEffect effect)
    {
        GradientFill gradientFill;
        if (!(FillSettings is IGradientFill))
        {
            gradientFill = new GradientFill(effect);
            FillSettings = gradientFill;
        }
        else
        {
            gradientFill = (GradientFill)FillSettings;
        }

        gradientFill.Color = effect.Color;
        gradientFill.Angle = effect.GetAngle();
        gradientFill.ColorPoints = effect.GetColorPoints();
        gradientFill.TransparencyPoints = effect.GetTransparencyPoints();
        gradientFill.Dither = effect.Dither;
        gradientFill.GradientType = effect.GradientType;
        if (effect.GetOffset() != null)
        {
            gradientFill.HorizontalOffset = effect.GetOffset().Horizontal;
            gradientFill.VerticalOffset = effect.GetOffset().Vertical;
        }

        gradientFill.Reverse = effect.Reverse;
        gradientFill.AlignWithLayer = effect.AlignWithLayer;
        gradientFill.Scale = effect.GetScale();
    }

    /// <summary>
    /// Non-color settings are replaced by a new SolidColorFill; only the color is copied from the
    /// descriptor.
    /// </summary>
    private void ApplyColorResource(ColorDescriptor descriptor)
    {
        if (!(FillSettings is IColoredElement))
        {
            FillSettings = new SolidColorFill();
        }

        ((IColoredElement)FillSettings).Color = descriptor.Color;
    }
}
