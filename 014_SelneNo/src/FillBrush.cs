/*
 * Turns a layer into a fill of one of three kinds, color, gradient or pattern, held in Fill and
 * mirrored by resource blocks. Resource changes flow into Fill through the UpdateColor overloads,
 * chosen by the first matching resource type. ResizeToContainer copies Fill back to the resource
 * with the matching fixed id and, when the layer has no bounds, sizes it to its container.
 * CreateRenderBrush turns the current fill into the pixel source that draws it, and
 * ReplaceNonTransparentColors recolors it in place. Each switch throws for an unknown fill kind,
 * and all of them need a non-null Fill.
 */
using global::System;

[Configuration(FormatKind.Fields)]
[Label]
internal sealed class FillBrush : PsdLayer
{
    /// <summary>
    /// Written only through the private Fill setter, which the UpdateColor overloads use.
    /// </summary>
    private IPolicyProvider _fillStyle;

    [DefaultConstructor]
    private protected FillBrush()
    {
    }

    /// <summary>
    /// Seeds the resources for the kind from FillFactory; Fill itself is not assigned here.
    /// </summary>
    internal FillBrush(FillKind fillKind)
    {
        SetResources(FillFactory.CreateFills(fillKind));
        DataLoader = new CompositeRasterLoader(this);
    }
    internal FillBrush(PsdHeader header, SelneNo.IColorPalette palette) : base(header, palette)
    {
        DataLoader = new CompositeRasterLoader(this);
    }

    [Serialized]
    public IPolicyProvider Fill
    {
        get
        {
            return this._fillStyle;
        }
        private set
        {
            this._fillStyle = value;
        }
    }

    /// <summary>
    /// The kind is read from Fill, so it changes whenever an UpdateColor overload replaces Fill.
    /// </summary>
    public FillKind GetFillType()
    {
        return this.Fill.GetPolicy();
    }

    public static FillBrush Create(FillKind fillKind)
    {
        return new FillBrush(fillKind);
    }

    public void ResizeToContainer()
    {
        IPolicyProvider fillStyle = this.Fill;
        SelneNo.Rectangle bounds;
        switch (fillStyle.GetPolicy())
        {
            case FillKind.Color:
                // The cast requires the fill to implement IColorStyled; a fill whose reported kind
                // does not match its type throws InvalidCastException.
                IColorStyled colorFillStyle = (IColorStyled)fillStyle;
                ColorResourceBlock colorResource = (ColorResourceBlock)this.FindResourceById(1399800687);
                OptionsCopier.CopyOptions(colorFillStyle, colorResource);
                // Bounds are set only when the container has non-empty bounds and the layer's own
                // bounds are empty, e.g. an 800x600 container gives (0, 0, 800, 600); existing
                // bounds are never overwritten.
                bounds = this.Container != null ? this.Container.Bounds : SelneNo.Rectangle.Empty;
                if (!bounds.IsEmpty)
                {
                    SelneNo.Rectangle rect = this.GetBounds();
                    if (rect.IsEmpty)
                    {
                        this.SetBounds(new SelneNo.Rectangle(SelneNo.Point.Empty, bounds.Size));
                    }
                }
                break;
            // Same steps as the color case, but the copy goes to the gradient resource.
            case FillKind.Gradient:
                IStyledObject blendFillStyle = (IStyledObject)fillStyle;
                GradientOverlayOptions gradientOptions = (GradientOverlayOptions)this.FindResourceById(1197753964);
                OptionsCopier.CopyOptions(blendFillStyle, gradientOptions);
                bounds = this.Container != null ? this.Container.Bounds : SelneNo.Rectangle.Empty;
                if (!bounds.IsEmpty)
                {
                    SelneNo.Rectangle rect = this.GetBounds();
                    if (rect.IsEmpty)
                    {
                        this.SetBounds(new SelneNo.Rectangle(SelneNo.Point.Empty, bounds.Size));
                    }
                }
                break;
            case FillKind.Pattern:
                IPictureSettings patternFillStyle = (IPictureSettings)fillStyle;
                LabelRecord labelRecord = (LabelRecord)this.FindResourceById(1349797484);
                // Pattern options also need the palette table, which is passed to the copy
                // alongside the record.
                RecordTable paletteTable = this.GetPaletteResource();
                OptionsCopier.CopyOptions(patternFillStyle, labelRecord, paletteTable);
                bounds = this.Container != null ? this.Container.Bounds : SelneNo.Rectangle.Empty;
                if (!bounds.IsEmpty)
                {
                    SelneNo.Rectangle rect = this.GetBounds();
                    if (rect.IsEmpty)
                    {
                        this.SetBounds(new SelneNo.Rectangle(SelneNo.Point.Empty, bounds.Size));
                    }
                }
                break;
            default:
                throw new ArgumentOutOfRangeException(StringTable.GetString(1522727234));
        }
    }

    /// <summary>
    /// Maps the fill kind to a pixel source writing through writer: a solid color packed as ARGB, a
    /// gradient over rectangle, or a pattern resized to rectangle.
    /// </summary>
    internal IPixelSource CreateRenderBrush(IArgbPixelWriter writer, SelneNo.Rectangle rectangle)
    {
        IPolicyProvider fillStyle = this.Fill;
        switch (fillStyle.GetPolicy())
        {
            case FillKind.Color:
                IColorStyled colorFillStyle = (IColorStyled)fillStyle;
                return new SolidColorFill(writer, colorFillStyle.GetColor().ToArgb());
            case FillKind.Gradient:
                IStyledObject blendFillStyle = (IStyledObject)fillStyle;
                return new PixelSurfaceWriter(writer, rectangle, blendFillStyle);
            case FillKind.Pattern:
                IPictureSettings patternFillStyle = (IPictureSettings)fillStyle;
                return new ResizedPixelBuffer(writer, rectangle, patternFillStyle);
            default:
                throw new ArgumentOutOfRangeException(StringTable.GetString(1522727234));
        }
    }

    internal override void OnResourcesChanged()
    {
        base.OnResourcesChanged();
        // Only the first color, gradient or pattern block updates Fill and the method returns at
        // once; later fill blocks are ignored, and if none is found Fill keeps its value.
        foreach (ImageHeaderBase obj in this.GetResources())
        {
            if (obj is ColorResourceBlock) { this.UpdateColor((ColorResourceBlock)obj); return; }
            if (obj is GradientOverlayOptions) { this.UpdateColor((GradientOverlayOptions)obj); return; }
            if (obj is LabelRecord) { this.UpdateColor((LabelRecord)obj); return; }
        }
    }

    internal void ResolvePatternReference(object sender, ItemsEventArgs e)
    {
        // Does nothing unless the fill is a pattern fill; the cast then requires the concrete
        // PatternFill type.
        if (this.GetFillType() == FillKind.Pattern)
        {
            PatternFill patternFillStyle = (PatternFill)this.Fill;
            foreach (ImageHeaderBase so in e.GetItems())
            {
                if (so is RecordTable)
                {
                    foreach (PsdPattern pattern in ((RecordTable)so).Records)
                    {
                        // Ids are compared ignoring case, so 'AB' matches 'ab'; every matching
                        // pattern is applied, so the last match wins for any option they share.
                        if (String.Compare(pattern.GetId(), patternFillStyle.GetCaption(), true) == 0)
                        {
                            patternFillStyle.ApplyOptions(pattern);
                        }
                    }
                    // Only the first RecordTable among the items is searched.
                    return;
                }
            }
        }
    }

    public override void ReplaceNonTransparentColors(int newColorValue)
    {
        // The int is read as packed ARGB for the comparisons, while pattern entries below receive
        // the raw int.
        SelneNo.Color newColor = SelneNo.Color.FromArgb(newColorValue);
        switch (this.GetFillType())
        {
            case FillKind.Color:
                // Each cast needs the concrete class ColorFillNode, GradientBrush3 or PatternFill;
                // any other implementation of the same kind throws InvalidCastException.
                ColorFillNode colorFillStyle = (ColorFillNode)this.Fill;
                if (colorFillStyle.GetColor() != SelneNo.Color.Transparent)
                {
                    colorFillStyle.SetColor(newColor);
                }
                break;
            case FillKind.Gradient:
                GradientBrush3 cdrFillStyle = (GradientBrush3)this.Fill;
                if (cdrFillStyle.GetColor() != SelneNo.Color.Transparent)
                {
                    cdrFillStyle.SetColor(newColor);
                }
                if (cdrFillStyle.GetSwatches() != null)
                {
                    // Stop colors are replaced without the transparency check applied to the main
                    // color.
                    foreach (IColorStop cs in cdrFillStyle.GetSwatches())
                    {
                        cs.SetColor(newColor);
                    }
                }
                break;
            case FillKind.Pattern:
                PatternFill cdrPatternFillStyle = (PatternFill)this.Fill;
                if (cdrPatternFillStyle.GetFillColor() != SelneNo.Color.Transparent)
                {
                    cdrPatternFillStyle.SetFillColor(newColor);
                }
                if (cdrPatternFillStyle.GetSizes() != null)
                {
                    // Each entry returned by GetSizes is read as packed ARGB, and those that are
                    // not Transparent are set to newColorValue in the array GetSizes returns.
                    for (int i = 0; i < cdrPatternFillStyle.GetSizes().Length; i++)
                    {
                        if (SelneNo.Color.FromArgb(cdrPatternFillStyle.GetSizes()[i]) != SelneNo.Color.Transparent)
                        {
                            cdrPatternFillStyle.GetSizes()[i] = newColorValue;
                        }
                    }
                }
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Builds a new pattern fill when the current fill is not a pattern fill, otherwise the
    /// existing one is updated in place.
    /// </summary>
    private void UpdateColor(LabelRecord pen)
    {
        PatternFill patternFillStyle = this.Fill as PatternFill;
        bool isNew = patternFillStyle == null;
        if (isNew)
        {
            patternFillStyle = new PatternFill();
        }
        patternFillStyle.SetVisible(pen.GetFlagB());
        // The offset point's X and Y are stored as the minimum and maximum width.
        patternFillStyle.SetMinWidth(pen.GetOffsetPoint().X);
        patternFillStyle.SetMaxWidth(pen.GetOffsetPoint().Y);
        patternFillStyle.SetScale(pen.GetScalePercent());
        patternFillStyle.SetLabel(pen.GetFirstText());
        patternFillStyle.SetCaption(pen.GetSecondText());
        // Defaults are applied only to a new fill, after the copied values are set, and only then
        // does it replace Fill.
        if (isNew)
        {
            PatternFill.ApplyDefaults(patternFillStyle);
            this.Fill = patternFillStyle;
        }
    }

    private void UpdateColor(GradientOverlayOptions uniformFillPen)
    {
        GradientBrush3 blendFillStyle;
        // A fill that is not an IStyledObject is replaced by a new GradientBrush3; otherwise the
        // cast needs that concrete type. In both cases all properties are then copied.
        if (!(this.Fill is IStyledObject))
        {
            blendFillStyle = new GradientBrush3(uniformFillPen);
            this.Fill = blendFillStyle;
        }
        else
        {
            blendFillStyle = (GradientBrush3)this.Fill;
        }
        blendFillStyle.SetColor(uniformFillPen.FillColor);
        blendFillStyle.SetWeight(uniformFillPen.GetAngle());
        blendFillStyle.SetSwatches(uniformFillPen.GetColorStops());
        blendFillStyle.SetLayers(uniformFillPen.GetOpacityStops());
        blendFillStyle.SetFlag2(uniformFillPen.Dithered);
        blendFillStyle.SetPalette(uniformFillPen.FillSettings);
        // Without offset settings the minimum and maximum size keep their previous values.
        if (uniformFillPen.GetOffsetSettings() != null)
        {
            blendFillStyle.SetMinSize(uniformFillPen.GetOffsetSettings().dqgu);
            blendFillStyle.SetMaxSize(uniformFillPen.GetOffsetSettings().dqgv);
        }
        blendFillStyle.SetFlag3(uniformFillPen.Reversed);
        blendFillStyle.SetFlag1(uniformFillPen.Aligned);
        blendFillStyle.SetIndex(uniformFillPen.GetIntensity());
    }

    private void UpdateColor(ColorResourceBlock colorResource)
    {
        // An existing color fill is kept and only recolored; any other fill is replaced by a new
        // ColorFillNode.
        if (!(this.Fill is IColorStyled))
        {
            ColorFillNode colorFillStyle = new ColorFillNode();
            this.Fill = colorFillStyle;
        }
        ((IColorStyled)this.Fill).SetColor(colorResource.FillColor);
    }
}
