/// <summary>
/// Holds one layer record's fields with no checks. Every setter stores the value as given, so it is
/// up to the caller to keep edges, clip values and opacity in range.
/// </summary>
internal sealed class PsdLayerRecord : GraphicsStateBase
{
    /// <summary>
    /// Defines the bounds
    /// </summary>
    private ZenviNor.Rectangle bounds;

    /// <summary>
    /// Defines the top
    /// </summary>
    private int top;

    /// <summary>
    /// Defines the left
    /// </summary>
    private int left;

    /// <summary>
    /// Defines the bottom
    /// </summary>
    private int bottom;

    /// <summary>
    /// Defines the right
    /// </summary>
    private int right;

    /// <summary>
    /// Defines the mask
    /// </summary>
    private PackedBytes mask;

    /// <summary>
    /// Defines the opacity
    /// </summary>
    private int opacity;

    /// <summary>
    /// Defines the flags
    /// </summary>
    private int flags;

    /// <summary>
    /// Defines the blendInfo
    /// </summary>
    private AffineMatrix7 blendInfo;

    /// <summary>
    /// Defines the clipBase
    /// </summary>
    private int clipBase;

    /// <summary>
    /// Defines the clipTop
    /// </summary>
    private int clipTop;

    /// <summary>
    /// Defines the clipBottom
    /// </summary>
    private int clipBottom;

    /// <summary>
    /// Defines the clipRight
    /// </summary>
    private int clipRight;

    /// <summary>
    /// Defines the channelInfo
    /// </summary>
    private Brush2 channelInfo;

    /// <summary>
    /// Defines the headerInfo
    /// </summary>
    private StreamBundle headerInfo;

    /// <summary>
    /// Defines the extraInfo
    /// </summary>
    private StreamBundle extraInfo;

    /// <summary>
    /// The GetBounds
    /// </summary>
    /// <returns>The <see cref="ZenviNor.Rectangle"/></returns>
    public ZenviNor.Rectangle GetBounds()
    {
        // The bounds rectangle is stored apart from the four edge fields. Setting one never
        // updates the others, so they can disagree.
        return this.bounds;
    }

    /// <summary>
    /// The SetBounds
    /// </summary>
    /// <param name="value">The <see cref="ZenviNor.Rectangle"/></param>
    public void SetBounds(ZenviNor.Rectangle value)
    {
        // Does not update top, left, bottom or right.
        bounds = value;
    }

    /// <summary>
    /// Gets or sets the Top
    /// </summary>
    public int GetTop()
    {
        return this.top;
    }

    /// <summary>
    /// Changing one edge leaves the bounds rectangle as it was.
    /// </summary>
    public void SetTop(int value)
    {
        top = value;
    }

    /// <summary>
    /// Gets or sets the Left
    /// </summary>
    public int GetLeft()
    {
        return this.left;
    }

    public void SetLeft(int value)
    {
        left = value;
    }

    /// <summary>
    /// Gets or sets the Bottom
    /// </summary>
    public int GetBottom()
    {
        return this.bottom;
    }

    public void SetBottom(int value)
    {
        bottom = value;
    }

    /// <summary>
    /// Gets or sets the Right
    /// </summary>
    public int GetRight()
    {
        return this.right;
    }

    public void SetRight(int value)
    {
        right = value;
    }

    /// <summary>
    /// Gets or sets the Mask
    /// </summary>
    public PackedBytes GetMask()
    {
        return this.mask;
    }

    /// <summary>
    /// Stores the reference as given; null is accepted.
    /// </summary>
    public void SetMask(PackedBytes value)
    {
        mask = value;
    }

    /// <summary>
    /// Gets or sets the Opacity
    /// </summary>
    public int GetOpacity()
    {
        return this.opacity;
    }

    /// <summary>
    /// Not clamped, so any int, including a negative one, is kept.
    /// </summary>
    public void SetOpacity(int value)
    {
        opacity = value;
    }

    /// <summary>
    /// Gets or sets the Flags
    /// </summary>
    public int GetFlags()
    {
        return this.flags;
    }

    /// <summary>
    /// Stored as a plain int, so no bit within it is checked or masked.
    /// </summary>
    public void SetFlags(int value)
    {
        flags = value;
    }

    /// <summary>
    /// Gets or sets the BlendInfo
    /// </summary>
    public AffineMatrix7 GetBlendInfo()
    {
        return this.blendInfo;
    }

    public void SetBlendInfo(AffineMatrix7 value)
    {
        blendInfo = value;
    }

    /// <summary>
    /// Gets or sets the ClipBase
    /// </summary>
    public int GetClipBase()
    {
        return this.clipBase;
    }

    /// <summary>
    /// The clip fields are separate from the layer edges, and setting one leaves the others
    /// unchanged.
    /// </summary>
    public void SetClipBase(int value)
    {
        clipBase = value;
    }

    /// <summary>
    /// Gets or sets the ClipTop
    /// </summary>
    public int GetClipTop()
    {
        return this.clipTop;
    }

    public void SetClipTop(int value)
    {
        clipTop = value;
    }

    /// <summary>
    /// Gets or sets the ClipBottom
    /// </summary>
    public int GetClipBottom()
    {
        return this.clipBottom;
    }

    public void SetClipBottom(int value)
    {
        clipBottom = value;
    }

    /// <summary>
    /// Gets or sets the ClipRight
    /// </summary>
    public int GetClipRight()
    {
        return this.clipRight;
    }

    public void SetClipRight(int value)
    {
        clipRight = value;
    }

    /// <summary>
    /// Gets or sets the ChannelInfo
    /// </summary>
    public Brush2 GetChannelInfo()
    {
        return this.channelInfo;
    }

    public void SetChannelInfo(Brush2 value)
    {
        channelInfo = value;
    }

    /// <summary>
    /// Gets or sets the HeaderInfo
    /// </summary>
    public StreamBundle GetHeaderInfo()
    {
        return this.headerInfo;
    }

    /// <summary>
    /// Header and extra info use the same type but are kept in two separate fields. Setting one
    /// leaves the other unchanged.
    /// </summary>
    public void SetHeaderInfo(StreamBundle value)
    {
        headerInfo = value;
    }

    /// <summary>
    /// Gets or sets the ExtraInfo
    /// </summary>
    public StreamBundle GetExtraInfo()
    {
        return this.extraInfo;
    }

    public void SetExtraInfo(StreamBundle value)
    {
        extraInfo = value;
    }
}
