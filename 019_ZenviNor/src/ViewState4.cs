/*
 * Holds drawing-view state as plain fields: a frame, content origin and size, clip position and
 * size, a canvas, a transform cache, a style, a stream bundle and raw flags.
 * GetClipBounds/SetClipBounds and GetContentBounds/SetContentBounds are rectangle views over the
 * separate clip and content fields. The single-value setters and the rectangle setters therefore
 * change the same state.
 */
using ZenviNor;

internal sealed class ViewState4 : GraphicsStateBase
{
    public ViewState4()
        : base(HandlerKey.ViewState)
    {
        // Starts with a fresh AffineMatrix7, so GetCache returns an object until SetCache replaces
        // it, possibly with null.
        cache = new AffineMatrix7();
    }

    /// <summary>
    /// The frame is stored apart from the clip and content fields; setting one never updates the
    /// others.
    /// </summary>
    private Rectangle frame;
    public Rectangle GetFrame()
    {
        return frame;
    }
    public void SetFrame(Rectangle value)
    {
        frame = value;
    }

    private int originX;
    public int GetOriginX()
    {
        return originX;
    }
    public void SetOriginX(int value)
    {
        originX = value;
    }

    private int originY;
    public int GetOriginY()
    {
        return originY;
    }
    public void SetOriginY(int value)
    {
        originY = value;
    }

    private int contentWidth;
    public int GetContentWidth()
    {
        return contentWidth;
    }
    public void SetContentWidth(int value)
    {
        contentWidth = value;
    }

    private int contentHeight;
    public int GetContentHeight()
    {
        return contentHeight;
    }
    public void SetContentHeight(int value)
    {
        contentHeight = value;
    }

    private ColorIndex canvas;
    public ColorIndex GetCanvas()
    {
        return canvas;
    }
    public void SetCanvas(ColorIndex value)
    {
        canvas = value;
    }

    private int clipX;
    public int GetClipX()
    {
        return clipX;
    }
    public void SetClipX(int value)
    {
        clipX = value;
    }

    private int clipY;
    public int GetClipY()
    {
        return clipY;
    }
    public void SetClipY(int value)
    {
        clipY = value;
    }

    private AffineMatrix7 cache;
    public AffineMatrix7 GetCache()
    {
        return cache;
    }
    public void SetCache(AffineMatrix7 value)
    {
        cache = value;
    }

    /// <summary>
    /// Stored as a raw int; this class gives its bits no meaning.
    /// </summary>
    private int flags;
    public int GetFlags()
    {
        return flags;
    }
    public void SetFlags(int value)
    {
        flags = value;
    }

    private Brush2 style;
    public Brush2 GetStyle()
    {
        return style;
    }
    public void SetStyle(Brush2 value)
    {
        style = value;
    }

    private int clipWidth;
    public int GetClipWidth()
    {
        return clipWidth;
    }
    public void SetClipWidth(int value)
    {
        clipWidth = value;
    }

    private int clipHeight;
    public int GetClipHeight()
    {
        return clipHeight;
    }
    public void SetClipHeight(int value)
    {
        clipHeight = value;
    }

    private StreamBundle brush;
    public StreamBundle GetBrush()
    {
        return brush;
    }
    public void SetBrush(StreamBundle value)
    {
        brush = value;
    }

    public Rectangle GetClipBounds()
    {
        // Builds a new Rectangle on each call, so altering the result leaves the fields untouched.
        return new Rectangle(clipX, clipY, clipWidth, clipHeight);
    }
    public void SetClipBounds(Rectangle value)
    {
        // Copies all four parts, and nothing rejects a negative width or height. For example, (5,
        // 7, 100, 40) sets clipX 5, clipY 7, clipWidth 100 and clipHeight 40.
        clipX = value.X;
        clipY = value.Y;
        clipWidth = value.Width;
        clipHeight = value.Height;
    }

    public Rectangle GetContentBounds()
    {
        return new Rectangle(originX, originY, contentWidth, contentHeight);
    }
    public void SetContentBounds(Rectangle value)
    {
        // X and Y become the origin fields, and Width and Height become the content size.
        originX = value.X;
        originY = value.Y;
        contentWidth = value.Width;
        contentHeight = value.Height;
    }
}
