/// <summary>
/// Holds an image's width, height, channel count and bit depth in fields marked for serialization.
/// The protected parameterless constructor, marked as the default constructor, leaves all four at
/// zero for the serializer to fill, and the public constructor sets them once. Every setter is
/// private, so outside code can't change the values after construction.
/// </summary>
[ConfigurationAttribute(FormatKind.Fields)]
internal sealed class ImageInfo2 {
    [SerializedAttribute]
    private int width;
    [SerializedAttribute]
    private int height;
    [SerializedAttribute]
    private short bitDepth;
    [SerializedAttribute]
    private short channels;
    [DefaultConstructorAttribute]
    private protected ImageInfo2() {
    }
    /// <summary>
    /// The parameter order puts channels before bitDepth, unlike the field order.
    /// </summary>
    public ImageInfo2(int width, int height, short channels, short bitDepth) {
        SetWidth(width);
        SetHeight(height);
        SetChannels(channels);
        SetBitDepth(bitDepth);
    }
    public int GetWidth() {
        return width;
    }
    /// <summary>
    /// The equality test only skips a redundant store, and the result is the same either way.
    /// </summary>
    private void SetWidth(int value) {
        if (GetWidth() != value) {
            width = value;
        }
    }
    public int GetHeight() {
        return height;
    }
    private void SetHeight(int value) {
        if (GetHeight() != value) {
            height = value;
        }
    }
    public short GetBitDepth() {
        return bitDepth;
    }
    private void SetBitDepth(short value) {
        if (GetBitDepth() != value) {
            bitDepth = value;
        }
    }
    public short GetChannels() {
        return channels;
    }
    private void SetChannels(short value) {
        if (GetChannels() != value) {
            channels = value;
        }
    }
}
