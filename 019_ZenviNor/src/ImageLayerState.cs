using ZenviNor;

/// <summary>
/// Holds layer geometry and blend state; all setters store the value as given, except SetOpacity.
/// </summary>
internal class ImageLayerState : ContextBase
{
    private Rectangle clipBounds;
    private Rectangle viewBounds;
    private ImageFormatKind blendMode;
    private int opacity;
    private int flags;
    private int depth;
    private short channel;
    private short compression;
    private int left;
    private int top;
    private int right;
    private Size tileSize;
    private Size gridSize;

    public ImageLayerState()
    {
        // Opacity starts at 65536 and cannot be changed afterwards, because SetOpacity rejects any
        // other value.
        opacity = 65536;
    }

    public Rectangle ClipBounds()
    {
        return clipBounds;
    }

    public void SetClipBounds(Rectangle value)
    {
        clipBounds = value;
    }

    public Rectangle ViewBounds2()
    {
        return viewBounds;
    }

    public void SetViewBounds(Rectangle value)
    {
        viewBounds = value;
    }

    public ImageFormatKind BlendMode2()
    {
        return blendMode;
    }

    public void SetBlendMode(ImageFormatKind value)
    {
        blendMode = value;
    }

    public int Opacity()
    {
        return opacity;
    }

    /// <summary>
    /// Only the current opacity is accepted.
    /// </summary>
    public void SetOpacity(int value)
    {
        // Passing the current value is a no-op, so callers may set opacity unconditionally as long
        // as it matches; any different value throws.
        if (opacity != value)
        {
            throw new BlockFormatException(ResourceStrings2.GetString(-923352641));
        }
    }

    public int Flags2()
    {
        return flags;
    }

    public void SetFlags(int value)
    {
        flags = value;
    }

    public int Depth2()
    {
        return depth;
    }

    public void SetDepth(int value)
    {
        depth = value;
    }

    public short Channel2()
    {
        return channel;
    }

    public void SetChannel(short value)
    {
        channel = value;
    }

    public short Compression2()
    {
        return compression;
    }

    public void SetCompression(short value)
    {
        compression = value;
    }

    public int Left()
    {
        return left;
    }

    public void SetLeft(int value)
    {
        left = value;
    }

    public int Top2()
    {
        return top;
    }

    public void SetTop(int value)
    {
        top = value;
    }

    public int Right()
    {
        return right;
    }

    public void SetRight(int value)
    {
        right = value;
    }

    public Size TileSize2()
    {
        return tileSize;
    }

    public void SetTileSize(Size value)
    {
        tileSize = value;
    }

    public Size GridSize2()
    {
        return gridSize;
    }

    public void SetGridSize(Size value)
    {
        gridSize = value;
    }

    /// <summary>
    /// True only for ImageFormatKind.Normal; any other blend mode, including the field's default,
    /// returns false.
    /// </summary>
    public bool IsBlendModeNormal()
    {
        return blendMode == ImageFormatKind.Normal;
    }
}
