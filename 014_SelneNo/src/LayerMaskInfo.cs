using SelneNo;

using Newtonsoft.Json;

/// <summary>
/// Represents the user mask data of a layer with its rectangle, background color and flags.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
[TagAttribute]
internal sealed class LayerMaskInfo : ImageSegment
{
    /// <summary>
    /// The top
    /// </summary>
    [JsonProperty]
    private int top;

    /// <summary>
    /// The left
    /// </summary>
    [JsonProperty]
    private int left;

    /// <summary>
    /// The bottom
    /// </summary>
    [JsonProperty]
    private int bottom;

    /// <summary>
    /// The right
    /// </summary>
    [JsonProperty]
    private int right;

    /// <summary>
    /// The background color
    /// </summary>
    [JsonProperty]
    private byte backgroundColor;

    /// <summary>
    /// The flags
    /// </summary>
    [JsonProperty]
    private PixelFormat2 flags;

    /// <summary>
    /// The user mask data
    /// </summary>
    [JsonProperty]
    private byte[] userMaskData;

    /// <summary>
    /// Gets the user mask data.
    /// </summary>
    /// <returns>The user mask data.</returns>
    public byte[] GetUserMaskData() => this.userMaskData;
    /// <summary>
    /// Sets the user mask data.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetUserMaskData(byte[] value) => this.userMaskData = value;
    /// <summary>
    /// Gets the color of the background.
    /// </summary>
    /// <returns>The color of the background.</returns>
    public byte GetBackgroundColor() => this.backgroundColor;
    /// <summary>
    /// Sets the color of the background.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetBackgroundColor(byte value) => this.backgroundColor = value;
    /// <summary>
    /// Gets the flags.
    /// </summary>
    /// <returns>The flags.</returns>
    public PixelFormat2 GetFlags2() => this.flags;
    /// <summary>
    /// Sets the flags.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetFlags2(PixelFormat2 value) => this.flags = value;
    /// <summary>
    /// Gets the top.
    /// </summary>
    /// <returns>The top.</returns>
    public int GetTop2() => this.top;
    /// <summary>
    /// Sets the top.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetTop2(int value) => this.top = value;
    /// <summary>
    /// Gets the left.
    /// </summary>
    /// <returns>The left.</returns>
    public int GetLeft2() => this.left;
    /// <summary>
    /// Sets the left.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetLeft2(int value) => this.left = value;
    /// <summary>
    /// Gets the bottom.
    /// </summary>
    /// <returns>The bottom.</returns>
    public int GetBottom2() => this.bottom;
    /// <summary>
    /// Sets the bottom.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetBottom2(int value) => this.bottom = value;
    /// <summary>
    /// Gets the right.
    /// </summary>
    /// <returns>The right.</returns>
    public int GetRight2() => this.right;
    /// <summary>
    /// Sets the right.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetRight2(int value) => this.right = value;
    /// <summary>
    /// Gets the rectangle.
    /// </summary>
    /// <returns>The rectangle.</returns>
    public Rectangle GetRectangle() => new Rectangle(left, top, right - this.left, this.bottom - this.top);

    public void SetRectangle(Rectangle value)
    {
        this.left = value.Left;
        this.top = value.Top;
        this.right = value.Right;
        this.bottom = value.Bottom;
    }
    /// <summary>
    /// Writes this instance to the specified stream.
    /// </summary>
    /// <param name="stream">The stream.</param>
    internal override void WriteData(StreamContainer stream)
    {
        this.Write(stream);
        stream.WriteByte((byte)this.flags);
        stream.WriteByte(this.backgroundColor);
        stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(this.GetTop2()));
        stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(this.GetLeft2()));
        stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(this.GetBottom2()));
        stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(this.GetRight2()));
    }

    /// <summary>
    /// Returns a deep clone of <see cref="ImageSegment"/>
    /// </summary>
    /// <returns>The <see cref="ImageSegment"/> clone.</returns>
    internal override ImageSegment Clone3()
    {
        var resource = (LayerMaskInfo)base.Clone();
        resource.SetUserMaskData(ArrayUtils2.CloneBytes(this.GetUserMaskData()));
        return resource;
    }
}
