/// <summary>
/// Gives a per-pixel value from a byte mask laid over an image segment. Inside the segment, the
/// mask byte is ANDed with a per-channel byte and moved into the top byte. Outside it, or past the
/// mask data, the segment's default colour is used, shifted the same way.
/// </summary>
internal class MaskPixelLoader : BigEndianReader6 {
    protected int offsetX;
    protected int offsetY;
    protected int maskWidth;
    protected int maskHeight;
    protected int defaultColor;
    protected byte[] maskData;
    public MaskPixelLoader(byte[] mask, byte[] data, ImageSegment segment) {
        channelTable = mask;
        maskData = data;
        offsetX = segment.GetLeft();
        maskWidth = segment.GetRight() - offsetX;
        offsetY = segment.GetTop();
        maskHeight = segment.GetBottom() - offsetY;
        defaultColor = segment.GetDefaultColor() << 24;
    }
    public override int GetBackgroundColor(int x, int y, int channel) {
        int column = x - offsetX;
        int row = y - offsetY;
        if (column < 0 || row < 0 || column >= maskWidth || row >= maskHeight) {
            return defaultColor;
        }
        // The mask is row-major. For example, with offset (10,5) and width 4, the point (12,6)
        // gives row 1, column 2 and index 6.
        int index = row * maskWidth + column;
        if (index >= maskData.Length) {
            return defaultColor;
        }
        return (channelTable[channel] & (maskData[index] & 255)) << 24;
    }
}
