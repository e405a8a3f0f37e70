/*
 * Computes where a signature area sits on a page of a given size. The constructors copy position,
 * size, stretch and measure types from options implementing IRectangle, and alignment and margin
 * from options implementing IAlignment. They then take a scale factor from
 * options.PointsPerMillimeter(). ComputeBounds converts margin, location and size from pixels,
 * percents or millimetres into pixels, applies stretching, and places the area by alignment,
 * measuring Y from the bottom edge when the layout is flipped. ComputeRectangle truncates that
 * result to an integer Rectangle.
 */
using System;
using System.Drawing;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;

internal sealed class PlacementLayout : IRectangle, IAlignment
{
    /// <summary>
    /// Position and size stay in the units named by their measure types; they are converted only
    /// inside ComputeBounds, which never writes them back.
    /// </summary>
    private int left;
    private int top;
    private int width;
    private int height;
    private MeasureType locationMeasureType;
    private MeasureType sizeMeasureType;
    private HorizontalAlignment horizontalAlignment;
    private VerticalAlignment verticalAlignment;
    private Padding margin;
    private MeasureType marginMeasureType;
    private StretchMode stretch;
    private bool flipped;
    private double dpi;

    /// <summary>
    /// Fallback values used where the options lack an interface: position 1,1, zero size, pixels
    /// everywhere, no stretch, default alignments, an empty margin and not flipped.
    /// </summary>
    private PlacementLayout()
    {
        this.Left = 1;
        this.Top = 1;
        this.Width = 0;
        this.Height = 0;
        this.LocationMeasureType = MeasureType.Pixels;
        this.SizeMeasureType = MeasureType.Pixels;
        this.Stretch = StretchMode.None;
        this.HorizontalAlignment = HorizontalAlignment.Default;
        this.VerticalAlignment = VerticalAlignment.Default;
        this.MarginMeasureType = MeasureType.Pixels;
        this.Margin = new Padding();
        this.SetFlipped(false);
        this.SetDpi(2.8346457481384277);
    }

    internal PlacementLayout(SignOptions options)
      : this()
    {
        if (options is IRectangle)
        {
            IRectangle rectangle = options as IRectangle;
            this.Left = rectangle.Left;
            this.Top = rectangle.Top;
            this.Width = rectangle.Width;
            this.Height = rectangle.Height;
            this.LocationMeasureType = rectangle.LocationMeasureType;
            this.SizeMeasureType = rectangle.SizeMeasureType;
            this.Stretch = rectangle.Stretch;
        }
        if (options is IAlignment)
        {
            IAlignment alignment = options as IAlignment;
            this.HorizontalAlignment = alignment.HorizontalAlignment;
            this.VerticalAlignment = alignment.VerticalAlignment;
            this.MarginMeasureType = alignment.MarginMeasureType;
            // A clone is stored rather than the options' own Padding instance.
            this.Margin = (Padding) alignment.Margin.Clone();
        }
        // This always overwrites the constructor default, whether or not the options implement
        // either interface; Flipped stays false.
        this.SetDpi(options.PointsPerMillimeter());
    }

    /// <summary>
    /// Fills in a default for each dimension still at zero. If both dimensions are set, nothing
    /// changes. Otherwise SizeMeasureType is forced to Pixels, so a kept non-zero dimension is then
    /// read as pixels too: Width 50 in percents with Height 0 becomes Width 50 px and Height
    /// defaultHeight px.
    /// </summary>
    internal PlacementLayout(SignOptions options, int defaultWidth, int defaultHeight)
      : this(options)
    {
        if (this.Width != 0 && this.Height != 0)
            return;
        this.Width = this.Width == 0 ? defaultWidth : this.Width;
        this.Height = this.Height == 0 ? defaultHeight : this.Height;
        this.SizeMeasureType = MeasureType.Pixels;
    }

    public int Left
    {
        get
        {
            return this.left;
        }
        set
        {
            this.left = value;
        }
    }

    public int Top
    {
        get
        {
            return this.top;
        }
        set
        {
            this.top = value;
        }
    }

    public int Width
    {
        get
        {
            return this.width;
        }
        set
        {
            this.width = value;
        }
    }

    public int Height
    {
        get
        {
            return this.height;
        }
        set
        {
            this.height = value;
        }
    }

    public MeasureType LocationMeasureType
    {
        get
        {
            return this.locationMeasureType;
        }
        set
        {
            this.locationMeasureType = value;
        }
    }

    public MeasureType SizeMeasureType
    {
        get
        {
            return this.sizeMeasureType;
        }
        set
        {
            this.sizeMeasureType = value;
        }
    }

    public HorizontalAlignment HorizontalAlignment
    {
        get
        {
            return this.horizontalAlignment;
        }
        set
        {
            this.horizontalAlignment = value;
        }
    }

    public VerticalAlignment VerticalAlignment
    {
        get
        {
            return this.verticalAlignment;
        }
        set
        {
            this.verticalAlignment = value;
        }
    }

    public Padding Margin
    {
        get
        {
            return this.margin;
        }
        set
        {
            this.margin = value;
        }
    }

    public MeasureType MarginMeasureType
    {
        get
        {
            return this.marginMeasureType;
        }
        set
        {
            this.marginMeasureType = value;
        }
    }

    public StretchMode Stretch
    {
        get
        {
            return this.stretch;
        }
        set
        {
            this.stretch = value;
        }
    }

    public bool HasValidLayout()
    {
        return AlignmentMapper.HasHorizontalAlignment(this);
    }

    public bool HasValidAlignment()
    {
        return AlignmentMapper.HasVerticalAlignment((IAlignment)this);
    }

    public bool GetFlipped()
    {
        return this.flipped;
    }

    public void SetFlipped(bool value)
    {
        this.flipped = value;
    }

    public double GetDpi()
    {
        return this.dpi;
    }

    public void SetDpi(double value)
    {
        this.dpi = value;
    }

    /// <summary>
    /// Returns the factor that turns a horizontal value into pixels: one percent of the page width
    /// in Percents (width 800 gives 8 per unit), the stored dpi factor in Millimeters, and 1
    /// otherwise.
    /// </summary>
    internal double GetHorizontalScale(SizeF size, MeasureType measureType)
    {
        double scale = 1.0;
        if (measureType == MeasureType.Percents)
            scale = size.Width / 100f;
        if (measureType == MeasureType.Millimeters)
            scale = this.GetDpi();
        return scale;
    }

    /// <summary>
    /// Works like GetHorizontalScale, but Percents are taken of the page height.
    /// </summary>
    internal double GetVerticalScale(SizeF size, MeasureType measureType)
    {
        double scale = 1.0;
        if (measureType == MeasureType.Percents)
            scale = size.Height / 100f;
        if (measureType == MeasureType.Millimeters)
            scale = this.GetDpi();
        return scale;
    }

    /// <summary>
    /// Math.Round without a mode rounds midpoints to even, so 2.5 becomes 2 and 3.5 becomes 4.
    /// </summary>
    internal int RoundToInt(double value)
    {
        return (int) Math.Round(value);
    }

    /// <summary>
    /// Converts in three passes, each with its own measure type: margin first, then location, then
    /// size. Pixel values are used as they are; other values are scaled and rounded.
    /// </summary>
    internal RectangleF ComputeBounds(SizeF size)
    {
        double scaleX = this.GetHorizontalScale(size, this.MarginMeasureType);
        double scaleY = this.GetVerticalScale(size, this.MarginMeasureType);
        Padding padding = (Padding) this.Margin.Clone();
        if (this.MarginMeasureType != MeasureType.Pixels)
        {
            padding.Top = this.RoundToInt((double) padding.Top * scaleY);
            padding.Bottom = this.RoundToInt((double) padding.Bottom * scaleY);
            padding.Left = this.RoundToInt((double) padding.Left * scaleX);
            padding.Right = this.RoundToInt((double) padding.Right * scaleX);
        }
        // Only Center alignment uses these net offsets, shifting the centred area by left minus
        // right (or top minus bottom) margin.
        int offsetX = padding.Left - padding.Right;
        int offsetY = padding.Top - padding.Bottom;
        scaleX = this.GetHorizontalScale(size, this.LocationMeasureType);
        scaleY = this.GetVerticalScale(size, this.LocationMeasureType);
        int positionY = this.Top;
        if (this.LocationMeasureType != MeasureType.Pixels)
            positionY = this.RoundToInt(scaleY * (double) positionY);
        int positionX = this.Left;
        if (this.LocationMeasureType != MeasureType.Pixels)
            positionX = this.RoundToInt(scaleX * (double) positionX);
        scaleX = this.GetHorizontalScale(size, this.SizeMeasureType);
        scaleY = this.GetVerticalScale(size, this.SizeMeasureType);
        int areaWidth = this.Width;
        if (this.SizeMeasureType != MeasureType.Pixels)
            areaWidth = this.RoundToInt(scaleX * (double) areaWidth);
        // Stretching to the page width ignores Width and fits the area between the left and right
        // margins: a page 800 wide with margins 20 and 30 gives width 750 at X 20 under default
        // alignment.
        if (this.Stretch == StretchMode.PageWidth || this.Stretch == StretchMode.PageArea)
        {
            areaWidth = (int) size.Width;
            areaWidth -= padding.Left + padding.Right;
            positionX = padding.Left;
        }
        int areaHeight = this.Height;
        if (this.SizeMeasureType != MeasureType.Pixels)
            areaHeight = this.RoundToInt(scaleY * (double) areaHeight);
        if (this.Stretch == StretchMode.PageHeight || this.Stretch == StretchMode.PageArea)
        {
            areaHeight = (int) size.Height;
            areaHeight -= padding.Top + padding.Bottom;
            // Kept as a top-down offset; the default branch below converts it when flipped.
            positionY = padding.Top;
        }
        RectangleF rectangleF = new RectangleF(0.0f, 0.0f, (float) areaWidth, (float) areaHeight);
        // Any alignment other than the default overrides positionX. Center halves the width with
        // integer division: page 800, width 201 and offsetX 10 give X = 400 - 100 + 10 = 310.
        switch (this.HorizontalAlignment)
        {
            case HorizontalAlignment.Center:
                rectangleF.X = (float) ((double) size.Width / 2.0 - (double) (areaWidth / 2) + (double) offsetX);
                break;
            case HorizontalAlignment.Right:
                rectangleF.X = (float) ((double) size.Width - (double) areaWidth - (double) padding.Right);
                break;
            case HorizontalAlignment.Left:
                rectangleF.X = (float) padding.Left;
                break;
            default:
                rectangleF.X = (float) positionX;
                break;
        }
        // When flipped, Y counts from the bottom edge, so Top and Bottom swap roles and the Center
        // offset changes sign. With height 600, area 100 and position 50, the default case gives Y
        // 450.
        switch (this.VerticalAlignment)
        {
            case VerticalAlignment.Top:
                if (this.GetFlipped())
                {
                    rectangleF.Y = (float) ((double) size.Height - (double) areaHeight - (double) padding.Top);
                    break;
                }
                rectangleF.Y = (float) padding.Top;
                break;
            case VerticalAlignment.Center:
                if (this.GetFlipped())
                {
                    rectangleF.Y = (float) ((double) size.Height / 2.0 - (double) (areaHeight / 2) - (double) offsetY);
                    break;
                }
                rectangleF.Y = (float) ((double) size.Height / 2.0 - (double) (areaHeight / 2) + (double) offsetY);
                break;
            case VerticalAlignment.Bottom:
                if (this.GetFlipped())
                {
                    rectangleF.Y = (float) padding.Bottom;
                    break;
                }
                rectangleF.Y = (float) ((double) size.Height - (double) areaHeight - (double) padding.Bottom);
                break;
            default:
                if (this.GetFlipped())
                {
                    rectangleF.Y = (float) ((double) size.Height - (double) areaHeight - (double) positionY);
                    break;
                }
                rectangleF.Y = (float) positionY;
                break;
        }
        return rectangleF;
    }

    /// <summary>
    /// Casting to int truncates toward zero, so 310.7 becomes 310 and -0.5 becomes 0.
    /// </summary>
    internal System.Drawing.Rectangle ComputeRectangle(SizeF size)
    {
        RectangleF rectangleF = this.ComputeBounds(size);
        return new System.Drawing.Rectangle((int) rectangleF.X, (int) rectangleF.Y, (int) rectangleF.Width, (int) rectangleF.Height);
    }

    /// <summary>
    /// Builds a band 100 high and full page width at the top edge; its X comes from the page
    /// height, e.g. height 600 gives X 250.
    /// </summary>
    internal RectangleF CreateHeaderBand(SizeF size, int index)
    {
        return new RectangleF()
        {
            Y = 0.0f,
            X = ((float) size.Height - 100f) / 2f,
            Height = 100f,
            Width = size.Width
        };
    }
}
