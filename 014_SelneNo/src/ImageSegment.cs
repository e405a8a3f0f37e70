/*
 * Abstract image segment header: a data size limited to 0, 20 or 36, bounds kept as four edges, a
 * default color, flags and image data. Write emits the fixed header, and subclasses add their data
 * through WriteData. Clone gives each copy its own imageData reference.
 */
using SelneNo;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
[Tag]
internal abstract class ImageSegment
{
    [JsonProperty]
    private readonly int dataSize;
    [JsonProperty]
    private int top;
    [JsonProperty]
    private int left;
    [JsonProperty]
    private int bottom;
    [JsonProperty]
    private int right;
    [JsonProperty]
    private byte defaultColor;
    [JsonProperty]
    private PixelFormat2 flags;
    [JsonProperty]
    private byte[] imageData;
    internal abstract void WriteData(StreamContainer container);
    [JsonConstructor]
    protected ImageSegment(int dataSize)
    {
        // Only the sizes 0, 20 and 36 are accepted; any other size throws.
        switch (dataSize)
        {
            case 0:
            case 20:
            case 36:
                this.dataSize = dataSize;
                break;
            default:
                throw new System.ArgumentOutOfRangeException(nameof(dataSize));
        }
    }
    public int GetDataSize()
    {
        return dataSize;
    }
    public int GetTop()
    {
        return top;
    }
    public void SetTop(int value)
    {
        top = value;
    }
    public int GetLeft()
    {
        return left;
    }
    public void SetLeft(int value)
    {
        left = value;
    }
    public int GetBottom()
    {
        return bottom;
    }
    public void SetBottom(int value)
    {
        bottom = value;
    }
    public int GetRight()
    {
        return right;
    }
    public void SetRight(int value)
    {
        right = value;
    }
    public byte GetDefaultColor()
    {
        return defaultColor;
    }
    public void SetDefaultColor(byte value)
    {
        defaultColor = value;
    }
    public PixelFormat2 GetFlags()
    {
        return flags;
    }
    public void SetFlags(PixelFormat2 value)
    {
        flags = value;
    }
    public byte[] GetImageData()
    {
        return imageData;
    }
    public void SetImageData(byte[] value)
    {
        imageData = value;
    }
    public Rectangle GetBounds()
    {
        // Width and height come from raw differences, so left 10 and right 4 give width -6, while
        // GetWidth gives 6.
        var rectangle = new Rectangle(left, top, right - left, bottom - top);
        return rectangle;
    }
    public void SetBounds(Rectangle rect)
    {
        // Keeps the edges, not the size: Right is X + Width.
        left = rect.Left;
        top = rect.Top;
        right = rect.Right;
        bottom = rect.Bottom;
    }
    internal int GetWidth()
    {
        var val = System.Math.Abs(GetRight() - GetLeft());
        return val;
    }
    internal int GetHeight()
    {
        var val = System.Math.Abs(GetBottom() - GetTop());
        return val;
    }
    internal static ImageSegment CloneOrNull(ImageSegment icon)
    {
        if (icon != null)
        {
            var copyIcon = icon.Clone();
            return copyIcon;
        }

        return null;
    }
    internal virtual ImageSegment Clone()
    {
        // MemberwiseClone alone would share the imageData array, so that field is replaced by
        // ArrayUtils2.CloneBytes of it.
        var result = (ImageSegment)MemberwiseClone();
        result.imageData = ArrayUtils2.CloneBytes(imageData);
        return result;
    }
    protected internal void Write(StreamContainer container)
    {
        // The header is written as big-endian 32-bit ints in the order size, top, left, bottom,
        // right, then two bytes, 22 bytes in all; the image data is left to WriteData.
        container.Write(ByteOrderConverter.Int32ToBigEndianBytes(dataSize));
        container.Write(ByteOrderConverter.Int32ToBigEndianBytes(top));
        container.Write(ByteOrderConverter.Int32ToBigEndianBytes(left));
        container.Write(ByteOrderConverter.Int32ToBigEndianBytes(bottom));
        container.Write(ByteOrderConverter.Int32ToBigEndianBytes(right));
        container.WriteByte(defaultColor);
        // Only the low 8 bits of the flags are written.
        container.WriteByte((byte)flags);
    }
}
