/// <summary>
/// A mutable set of rendering settings with get and set pairs. The constructor sets margins of 8 at
/// the top and 0 at left and right, a resolution of 96 in Dpi units, and a disabled state. Format,
/// size, view size, mode and background stay at their defaults until set. Create then picks Png and
/// 1024 by 768, copies that size into the view size, and chooses Landscape because 1024 is at least
/// 768; a square size would also give Landscape. Size must be set before view size and mode there,
/// since both are derived from it, and a later SetSize updates neither. The options expose no
/// setter for margins, and the nested Margins2 can only be built through its Create, so callers
/// adjust margins by changing the instance that GetMargins returns.
/// </summary>
internal sealed class RenderOptions4
{
    private AlgorithmKind format;
    private PixelPoint size;
    private PixelPoint viewSize;
    private RenderMode4 mode;
    private Margins2 margins;
    private WeightedOwner resolution;
    private ColorPalette2 background;
    private bool enabled;

    public RenderOptions4()
    {
        margins = Margins2.Create();
        resolution = new WeightedOwner(96f, CssUnit.Dpi);
        enabled = false;
    }

    internal static RenderOptions4 Create()
    {
        RenderOptions4 options = new RenderOptions4();
        options.SetFormat(AlgorithmKind.Png);
        options.SetSize(new PixelPoint(1024, 768));
        options.SetViewSize(options.GetSize());
        PixelPoint currentSize = options.GetSize();
        options.SetMode(currentSize.GetX() >= currentSize.GetY() ? RenderMode4.Landscape : RenderMode4.Portrait);
        return options;
    }

    public AlgorithmKind GetFormat()
    {
        return format;
    }

    public void SetFormat(AlgorithmKind value)
    {
        format = value;
    }

    public PixelPoint GetSize()
    {
        return size;
    }

    public void SetSize(PixelPoint value)
    {
        size = value;
    }

    public RenderMode4 GetMode()
    {
        return mode;
    }

    public void SetMode(RenderMode4 value)
    {
        mode = value;
    }

    public PixelPoint GetViewSize()
    {
        return viewSize;
    }

    public void SetViewSize(PixelPoint value)
    {
        viewSize = value;
    }

    public Margins2 GetMargins()
    {
        return margins;
    }

    public WeightedOwner GetResolution()
    {
        return resolution;
    }

    public void SetResolution(WeightedOwner value)
    {
        resolution = value;
    }

    public ColorPalette2 GetBackground()
    {
        return background;
    }

    public void SetBackground(ColorPalette2 value)
    {
        background = value;
    }

    public bool GetEnabled()
    {
        return enabled;
    }

    public void SetEnabled(bool value)
    {
        enabled = value;
    }

    public sealed class Margins2
    {
        private int top;
        private int left;
        private int right;

        private Margins2()
        {
            SetTop(8);
            SetRight(0);
            SetLeft(0);
        }

        internal static Margins2 Create()
        {
            return new Margins2();
        }

        public int GetTop()
        {
            return top;
        }

        public void SetTop(int value)
        {
            top = value;
        }

        public int GetRight()
        {
            return right;
        }

        public void SetRight(int value)
        {
            right = value;
        }

        public int GetLeft()
        {
            return left;
        }

        public void SetLeft(int value)
        {
            left = value;
        }
    }
}
