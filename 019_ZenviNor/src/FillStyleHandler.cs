/*
 * Holds one fill source (solid color, gradient or pattern) and keeps it in step with the image's
 * resource blocks. InitializeResources reads the first color, gradient or pattern block into the
 * fill source through LoadColor, LoadGradient or LoadPattern. UpdateBounds goes the other way,
 * writing the fill source back into its block through FillResourceUpdater. CreateFill turns the
 * current source into a drawing operation, and SetColor recolors it in place. UpdateBounds,
 * CreateFill, ApplyPatternCells and SetColor all read the fill source, so one must be set before
 * they are called.
 */
using System;
using ZenviNor;

[MarkedCode]
internal sealed partial class FillStyleHandler : PsdImage
{
    /// <summary>
    /// This constructor does not assign the fill source directly; it only installs the blocks built
    /// by FillResourceFactory for the given kind and the render handler.
    /// </summary>
    internal FillStyleHandler(FillKind kind)
    {
        SetResourceBlocks(FillResourceFactory.CreateResources(kind));
        SetRenderHandler(new FillRenderHandler(this));
    }

    internal FillStyleHandler(ImageSource source, IColorPalette palette) : base(source, palette)
    {
        SetRenderHandler(new FillRenderHandler(this));
    }

    public IFillSource GetFillSource()
    {
        return fillSource;
    }

    private void SetFillSource(IFillSource value)
    {
        fillSource = value;
    }

    /// <summary>
    /// Delegates to the fill source, so it throws NullReferenceException while no source has been
    /// set.
    /// </summary>
    public FillKind GetFillKind()
    {
        FillKind kind = GetFillSource().GetKind();
        return kind;
    }

    public static FillStyleHandler CreateFromKind(FillKind kind)
    {
        FillStyleHandler handler = new FillStyleHandler(kind);
        return handler;
    }

    /// <summary>
    /// Writes the current fill source back into its matching resource block, then gives the handler
    /// a default size taken from its owner layer. For example, layer bounds (10, 20, 300, 200) with
    /// empty own bounds yield (0, 0, 300, 200), so only the size is taken and the position is
    /// dropped. Bounds that are already set, a missing owner layer or an empty layer rectangle
    /// leave the bounds unchanged.
    /// </summary>
    public void UpdateBounds()
    {
        IFillSource source = GetFillSource();
        Rectangle layerBounds;
        switch (source.GetKind())
        {
            case FillKind.Color:
                {
                    ColorFill colorFill = (ColorFill)source;
                    // The block is looked up by a fixed numeric key and cast to the resource type
                    // for this kind; a block of another type makes the cast throw
                    // InvalidCastException.
                    ColorResource colorResource = (ColorResource)GetBlockByKey(1399800687);
                    FillResourceUpdater.Update(colorFill, colorResource);
                    layerBounds = GetOwnerLayer() != null ? GetOwnerLayer().GetBounds() : Rectangle.Empty;
                    if (!layerBounds.IsEmpty && GetBounds().IsEmpty)
                    {
                        SetBounds(new Rectangle(Point.Empty, layerBounds.Size));
                    }

                    break;
                }
            case FillKind.Gradient:
                {
                    GradientFill gradientFill = (GradientFill)source;
                    GradientResource gradientResource = (GradientResource)GetBlockByKey(1197753964);
                    FillResourceUpdater.Update(gradientFill, gradientResource);
                    layerBounds = GetOwnerLayer() != null ? GetOwnerLayer().GetBounds() : Rectangle.Empty;
                    if (!layerBounds.IsEmpty && GetBounds().IsEmpty)
                    {
                        SetBounds(new Rectangle(Point.Empty, layerBounds.Size));
                    }

                    break;
                }
            case FillKind.Pattern:
                {
                    PatternFill patternFill = (PatternFill)source;
                    PatternResource patternResource = (PatternResource)GetBlockByKey(1349797484);
                    // Pattern updates also pass the history entry found for this image to
                    // FillResourceUpdater.
                    HistoryEntry historyEntry = FindHistoryEntry();
                    FillResourceUpdater.Update(patternFill, patternResource, historyEntry);
                    layerBounds = GetOwnerLayer() != null ? GetOwnerLayer().GetBounds() : Rectangle.Empty;
                    if (!layerBounds.IsEmpty && GetBounds().IsEmpty)
                    {
                        SetBounds(new Rectangle(Point.Empty, layerBounds.Size));
                    }

                    break;
                }
            default:
                throw new ArgumentOutOfRangeException(StringTable.GetString(-933794541));
        }
    }

    /// <summary>
    /// A solid color becomes a SolidFillOperation carrying the color as an ARGB int and ignores
    /// bounds. Gradient and pattern operations receive the bounds together with the whole fill
    /// object.
    /// </summary>
    internal FillOperation CreateFill(FillContext context, Rectangle bounds)
    {
        IFillSource source = GetFillSource();
        FillOperation operation;
        switch (source.GetKind())
        {
            case FillKind.Color:
                ColorFill colorFill = (ColorFill)source;
                operation = new SolidFillOperation(context, colorFill.GetColor().ToArgb());
                break;
            case FillKind.Gradient:
                GradientFill gradientFill = (GradientFill)source;
                operation = new GradientFillOperation(context, bounds, gradientFill);
                break;
            case FillKind.Pattern:
                PatternFill patternFill = (PatternFill)source;
                operation = new PatternFillOperation(context, bounds, patternFill);
                break;
            default:
                throw new ArgumentOutOfRangeException(StringTable.GetString(-933794541));
        }

        return operation;
    }

    /// <summary>
    /// After the base initialization, scans the resource blocks in order and loads only the first
    /// one that is a color, gradient or pattern resource. Each branch breaks out of the loop, so
    /// later fill blocks are ignored, and with none present the fill source stays as it was.
    /// </summary>
    internal override void InitializeResources()
    {
        base.InitializeResources();
        ColorItem[] blocks = GetResourceBlocks();
        foreach (ColorItem block in blocks)
        {
            if (block is ColorResource)
            {
                LoadColor((ColorResource)block);
                break;
            }

            if (block is GradientResource)
            {
                LoadGradient((GradientResource)block);
                break;
            }

            if (block is PatternResource)
            {
                LoadPattern((PatternResource)block);
                break;
            }
        }
    }

    /// <summary>
    /// Copies the pixels, column and row counts, width and height from the first HistoryEntry in
    /// sources into the pattern fill. Nothing changes when the fill is not a pattern or when
    /// sources holds no HistoryEntry.
    /// </summary>
    internal void ApplyPatternCells(object target, FillSourceCollection sources)
    {
        bool isPattern = GetFillKind() == FillKind.Pattern;
        if (isPattern)
        {
            PatternStyle pattern = (PatternStyle)GetFillSource();
            foreach (ColorItem item in sources.GetItems())
            {
                if (item is HistoryEntry)
                {
                    HistoryEntry entry = (HistoryEntry)item;
                    pattern.SetPixels(entry.GetPixels());
                    pattern.SetColumns(entry.GetColumns());
                    pattern.SetRows(entry.GetRows());
                    pattern.SetWidth(entry.GetWidth());
                    pattern.SetHeight(entry.GetHeight());
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Recolors the fill with one ARGB value while keeping transparency: in every kind, a top-level
    /// color equal to Color.Transparent is left alone. For gradients, every color stop is
    /// overwritten without that check. For patterns, each pixel cell is overwritten unless its
    /// color equals Color.Transparent, so transparent cells keep the pattern's shape.
    /// </summary>
    public override void SetColor(int argb)
    {
        Color color = Color.FromArgb(argb);
        switch (GetFillKind())
        {
            case FillKind.Color:
                SolidColorFill solidFill = (SolidColorFill)GetFillSource();
                if (solidFill.GetColor() != Color.Transparent)
                {
                    solidFill.SetColor(color);
                }

                break;
            case FillKind.Gradient:
                GradientStyle gradient = (GradientStyle)GetFillSource();
                if (gradient.GetColor() != Color.Transparent)
                {
                    gradient.SetColor(color);
                }

                if (gradient.GetColorStops() != null)
                {
                    foreach (GradientStop stop in gradient.GetColorStops())
                    {
                        stop.SetColor(color);
                    }
                }

                break;
            case FillKind.Pattern:
                PatternStyle pattern = (PatternStyle)GetFillSource();
                if (pattern.GetColor() != Color.Transparent)
                {
                    pattern.SetColor(color);
                }

                if (pattern.GetPixels() != null)
                {
                    for (int index = 0; index < pattern.GetPixels().Length; index++)
                    {
                        Color cellColor = Color.FromArgb(pattern.GetPixels()[index]);
                        if (cellColor != Color.Transparent)
                        {
                            pattern.GetPixels()[index] = argb;
                        }
                    }
                }

                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Builds a fresh PatternStyle from the resource's name, offset, scale and size only when the
    /// current source is not a gradient; with a gradient source, the pattern block is skipped and
    /// the gradient stays.
    /// </summary>
    private void LoadPattern(PatternResource resource)
    {
        bool isNotGradient = !(GetFillSource() is GradientFill);
        if (isNotGradient)
        {
            PatternStyle pattern = new PatternStyle();
            pattern.SetPatternName(resource.GetPatternName());
            pattern.SetOffsetX(resource.GetOffset().X);
            pattern.SetOffsetY(resource.GetOffset().Y);
            pattern.SetScale(resource.GetScale());
            pattern.SetWidth(resource.GetWidth());
            pattern.SetHeight(resource.GetHeight());
            // The new PatternStyle is checked for an id right after it is built; when it has none,
            // one is assigned and the resource's pattern id is replaced with a string from
            // StringTable.
            bool hasNoId = string.IsNullOrEmpty(pattern.GetPatternId());
            if (hasNoId)
            {
                PatternStyle.AssignPatternId(pattern);
                resource.SetPatternId(StringTable.GetString(-933794320));
            }

            SetFillSource(pattern);
        }
    }

    /// <summary>
    /// Reuses an existing gradient source and overwrites its settings, or else creates a
    /// GradientStyle from the resource; an existing GradientFill that is not a GradientStyle makes
    /// the cast throw.
    /// </summary>
    private void LoadGradient(GradientResource resource)
    {
        bool isNotGradient = !(GetFillSource() is GradientFill);
        GradientStyle gradient;
        if (isNotGradient)
        {
            gradient = new GradientStyle(resource);
            SetFillSource(gradient);
        }
        else
        {
            gradient = (GradientStyle)GetFillSource();
        }

        gradient.SetColor(resource.GetColor());
        gradient.SetAngle(resource.GetAngle());
        gradient.SetStyle(resource.GetStyle());
        gradient.SetReverse(resource.GetReverse());
        gradient.SetDither(resource.GetDither());
        gradient.SetAlignWithLayer(resource.GetAlignWithLayer());
        // The offset is copied only when the resource has one, so without it a reused gradient
        // keeps its previous offset.
        if (resource.GetOffset() != null)
        {
            gradient.SetOffsetX(resource.GetOffset().GetX());
            gradient.SetOffsetY(resource.GetOffset().GetY());
        }

        gradient.SetColorStops(resource.GetColorStops());
        gradient.SetTransparencyStops(resource.GetTransparencyStops());
        gradient.SetScale(resource.GetScale());
    }

    /// <summary>
    /// Keeps an existing color fill and only replaces its color; any other source, or none, is
    /// first swapped for a new SolidColorFill.
    /// </summary>
    private void LoadColor(ColorResource resource)
    {
        bool isNotColor = !(GetFillSource() is ColorFill);
        if (isNotColor)
        {
            SolidColorFill solidFill = new SolidColorFill();
            SetFillSource(solidFill);
        }

        ((ColorFill)GetFillSource()).SetColor(resource.GetColor());
    }
}
