internal sealed partial class ImageHeader {
    private bool enabled = true;
    private ImageHeader.ImageKind kind;
    internal PixelBuffer Source;
    internal int Stride;
    internal uint Width;
    internal uint Height;
    internal int XResolution;
    internal int Channels;
    internal ColorPalette Palette;
    public ImageHeader() {
    }
    /// <summary>
    /// Sets enabled explicitly; the parameterless constructor leaves it true from its initializer,
    /// and kind keeps its default in both constructors.
    /// </summary>
    public ImageHeader(bool enabled) {
        this.enabled = enabled;
    }
    private static readonly byte[] markerBytes = new byte[]{0, 0, 255, 255};
}
