/*
 * Keeps one current fill, which is a solid color, a gradient or a pattern, in step with its
 * descriptor list. InitializeSource reads the first color, gradient or pattern descriptor and
 * updates or replaces the current fill from it. UpdateBounds goes the other way: it copies the
 * current fill into the matching descriptor and fills empty bounds from the owner. CreateRenderer
 * turns the current fill into a renderer, and SetFillColor recolors its non-transparent parts.
 * Both constructors attach a ThumbnailRenderer over this instance.
 */
using System;
using ZenviNor;

[StringValue]
internal sealed partial class FillStyle3 : ImageSource
{
    internal FillStyle3(PaintType barcodeShapes)
    {
        // Passes the descriptor list that FillFactory builds for the given kind to elsv before the
        // renderer is attached.
        elsv(FillFactory.CreateFillList(barcodeShapes));
        SetDataSource(new ThumbnailRenderer(this));
    }

    internal FillStyle3(PsdHeader rawRevitImage, IColorPalette colorPallete)
        : base(rawRevitImage, colorPallete)
    {
        SetDataSource(new ThumbnailRenderer(this));
    }

    public IDataProvider2 CurrentFill()
    {
        return currentFill;
    }

    private void SetCurrentFill(IDataProvider2 value)
    {
        currentFill = value;
    }

    public PaintType GetFillKind()
    {
        return CurrentFill().GetSource();
    }

    public static FillStyle3 Create(PaintType graphicType)
    {
        return new FillStyle3(graphicType);
    }

    public void UpdateBounds()
    {
        PsdColorBlock solidColor;
        // Each case casts the current fill to its kind's interface and fetches the matching
        // descriptor through elve with a fixed key. A descriptor of another type makes the cast
        // throw InvalidCastException.
        IDataProvider2 revitItem = CurrentFill();
        switch (revitItem.GetSource())
        {
            case PaintType.Color:
                IStrokeColored colorItem = (IStrokeColored)revitItem;
                solidColor = (PsdColorBlock)elve(1399800687);
                PropertyCopier.CopyProperties(colorItem, solidColor);
                // Without an owner the bounds are empty, so the existing elum() value is kept.
                // With owner bounds at (10, 20) sized 100 × 50 and an empty elum(), elun receives
                // (0, 0, 100, 50).
                var boundsFromColorItem = GetOwner() == null
                    ? Rectangle.Empty
                    : GetOwner().__n18bb25ccec122b23cebc0db1();
                if (!boundsFromColorItem.IsEmpty && elum().IsEmpty)
                {
                    elun(new Rectangle(Point.Empty, boundsFromColorItem.Size));
                }

                return;
            case PaintType.Gradient:
                IGraphicStyle gradientItem = (IGraphicStyle)revitItem;
                ViewSettings gradient = (ViewSettings)elve(1197753964);
                PropertyCopier.CopyProperties(gradientItem, gradient);
                var boundsFromShapeDescriptor = GetOwner() == null
                    ? Rectangle.Empty
                    : GetOwner().__n18bb25ccec122b23cebc0db1();
                if (!boundsFromShapeDescriptor.IsEmpty && elum().IsEmpty)
                {
                    elun(new Rectangle(Point.Empty, boundsFromShapeDescriptor.Size));
                }

                return;
            case PaintType.Pattern:
                IPageOptions patternItem = (IPageOptions)revitItem;
                TextLabel3 pattern = (TextLabel3)elve(1349797484);
                PsdImageBlock patternbitmap = elvl();
                PropertyCopier.CopyProperties(patternItem, pattern, patternbitmap);
                var boundsFromShapeDescr = GetOwner() == null
                    ? Rectangle.Empty
                    : GetOwner().__n18bb25ccec122b23cebc0db1();
                if (!boundsFromShapeDescr.IsEmpty && elum().IsEmpty)
                {
                    elun(new Rectangle(Point.Empty, boundsFromShapeDescr.Size));
                }

                return;
        }

        // Reached only for a kind other than color, gradient or pattern, since every handled case
        // returns.
        throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923671052));
    }

    internal IBoundsAware CreateRenderer(ILayoutWriter originator, Rectangle elemBounds)
    {
        IDataProvider2 revitItem = CurrentFill();
        switch (revitItem.GetSource())
        {
            case PaintType.Color:
                IStrokeColored colorItem = (IStrokeColored)revitItem;
                // A solid color needs only its ARGB value; the gradient and pattern renderers also
                // take the element bounds.
                return new FillOperation(originator, colorItem.__n7df54840a9523ef7eda7deca().ToArgb());
            case PaintType.Gradient:
                return new PixelRenderer(originator, elemBounds, (IGraphicStyle)revitItem);
            case PaintType.Pattern:
                return new TiledPatternFill(originator, elemBounds, (IPageOptions)revitItem);
        }

        throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923671052));
    }

    internal override void InitializeSource()
    {
        // The base runs first. Descriptors are then checked in list order and only the first
        // color, gradient or pattern one is applied, so later ones are ignored. If none is found,
        // the current fill stays unchanged.
        base.InitializeSource();
        foreach (ChunkDescriptor item in elsu())
        {
            if (item is PsdColorBlock)
            {
                ApplySolidColor((PsdColorBlock)item);
                return;
            }

            if (item is ViewSettings)
            {
                ApplyGradient((ViewSettings)item);
                return;
            }

            if (item is TextLabel3)
            {
                ApplyPattern((TextLabel3)item);
                return;
            }
        }
    }

    internal void ApplyPatternProperties(object descObjType, ItemsEventArgs descProperty)
    {
        // Does nothing unless the current fill is a pattern. Only the first PsdImageBlock is used;
        // its width goes to SetRows and its height to SetColumns.
        if (GetFillKind() == PaintType.Pattern)
        {
            PatternFill patternItem = (PatternFill)CurrentFill();
            foreach (ChunkDescriptor item in descProperty.GetItems())
            {
                if (item is PsdImageBlock)
                {
                    PsdImageBlock bitmapItem = (PsdImageBlock)item;
                    patternItem.SetBreakpoints(bitmapItem.GetPixels());
                    patternItem.SetRows(bitmapItem.GetWidth());
                    patternItem.SetColumns(bitmapItem.GetHeight());
                    patternItem.SetAuthor(bitmapItem.GetName());
                    patternItem.SetDescription(bitmapItem.GetCaption());
                    break;
                }
            }
        }
    }

    public override void SetFillColor(int argb)
    {
        var color = Color.FromArgb(argb);
        // Only parts not equal to Color.Transparent are recolored, so transparent parts stay
        // transparent. Gradient stops, however, are all recolored.
        switch (GetFillKind())
        {
            case PaintType.Color:
                TintedStyle colorItem = (TintedStyle)CurrentFill();
                if (colorItem.__n7df54840a9523ef7eda7deca() != Color.Transparent)
                {
                    colorItem.SetColor(color);
                }

                break;
            case PaintType.Gradient:
                var gradientItem = (GradientFillWrapper)CurrentFill();
                if (gradientItem.__n7df54840a9523ef7eda7deca() != Color.Transparent)
                {
                    gradientItem.SetColor(color);
                }

                if (gradientItem.GetStops() != null)
                {
                    foreach (IPenSettings gradient in gradientItem.GetStops())
                    {
                        gradient.SetColor(color);
                    }
                }

                break;
            case PaintType.Pattern:
                PatternFill patternItem = (PatternFill)CurrentFill();
                if (patternItem.GetColor() != Color.Transparent)
                {
                    patternItem.SetColor(color);
                }

                if (patternItem.GetBreakpoints() != null)
                {
                    // Each entry is compared as a color and, when it is not Color.Transparent,
                    // overwritten in place with the raw ARGB value.
                    for (int i = 0; i < patternItem.GetBreakpoints().Length; i++)
                    {
                        if (Color.FromArgb(patternItem.GetBreakpoints()[i]) != Color.Transparent)
                        {
                            patternItem.GetBreakpoints()[i] = argb;
                        }
                    }
                }

                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Updates the current pattern fill from the descriptor, or replaces any other fill with a new
    /// pattern built from it.
    /// </summary>
    private void ApplyPattern(TextLabel3 patternDescriptor)
    {
        var pattern = CurrentFill() as PatternFill ?? new PatternFill();
        pattern.SetShowOutline(patternDescriptor.GetShowFrame());
        // The location's X goes to SetWidth and its Y to __n04f536c9fc30ffda99f6a9df; the scale
        // goes to SetOpacity.
        pattern.SetWidth(patternDescriptor.GetLocation().X);
        pattern.__n04f536c9fc30ffda99f6a9df(patternDescriptor.GetLocation().Y);
        pattern.SetOpacity(patternDescriptor.GetScale());
        pattern.SetAuthor(patternDescriptor.GetText());
        pattern.SetDescription(patternDescriptor.GetLabel());
        // Checked after the copies, so an empty descriptor label triggers the defaults, and the
        // descriptor's label is then overwritten with a resource string.
        if (string.IsNullOrEmpty(pattern.GetDescription()))
        {
            PatternFill.ApplyDefaults(pattern);
            patternDescriptor.SetLabel(ResourceStrings2.GetString(-923671083));
        }

        SetCurrentFill(pattern);
    }

    private void ApplyGradient(ViewSettings gradient)
    {
        GradientFillWrapper gradientItem;
        // A new wrapper is built from the descriptor only when the current fill is not an
        // IGraphicStyle. Otherwise the current fill is reused, which requires it to be a
        // GradientFillWrapper or the cast throws.
        if (!(CurrentFill() is IGraphicStyle))
        {
            gradientItem = new GradientFillWrapper(gradient);
            SetCurrentFill(gradientItem);
        }
        else
        {
            gradientItem = (GradientFillWrapper)CurrentFill();
        }

        gradientItem.SetColor(gradient.GetColor());
        gradientItem.__n0ea19c56a975fae94febee7d(gradient.GetRotation());
        gradientItem.SetStops(gradient.GetLineStyles());
        gradientItem.SetSegments(gradient.GetTextStyles());
        gradientItem.SetLocked(gradient.IsFrozen());
        gradientItem.SetDash(gradient.GetLayer());
        // The origin is optional; without it SetRotation and __n04f536c9fc30ffda99f6a9df are not
        // called, and those values stay as they were.
        if (gradient.GetOrigin() != null)
        {
            gradientItem.SetRotation(gradient.GetOrigin().atpr());
            gradientItem.__n04f536c9fc30ffda99f6a9df(gradient.GetOrigin().atpt());
        }

        gradientItem.SetSelected(gradient.IsVisible());
        gradientItem.__n17b51715fdc6762c9feeadf2(gradient.IsPlotted());
        gradientItem.SetLayer(gradient.GetCopies());
    }

    private void ApplySolidColor(PsdColorBlock descriptor)
    {
        // Replaces the current fill with a new TintedStyle only when it is not already an
        // IStrokeColored, then sets the color in both cases.
        if (!(CurrentFill() is IStrokeColored))
        {
            var solidFillItem = new TintedStyle();
            SetCurrentFill(solidFillItem);
        }

        ((IStrokeColored)CurrentFill()).SetColor(descriptor.GetColor());
    }
}
