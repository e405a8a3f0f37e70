/// <summary>
/// Decodes blue-green-red byte triples into ARGB ints with alpha forced to 255. Each row starts at
/// stride times the row index, but values are filled densely, so values needs width times height
/// entries.
/// </summary>
internal sealed class BgrToArgbConverter : BitmapCodecBase
{
    public BgrToArgbConverter(BitmapInfoHeader header, ByteSource source, DecodeOptions options)
        : base(header, source, null, options) { }

    public override void ReadPixelRows(int[] values, byte[] buffer, ImageRegion area, int stride)
    {
        int index = 0;
        int width = area.GetWidth();
        int height = area.GetHeight();
        for (int y = 0; y < height; y++)
        {
            int offset = stride * y;
            for (int x = 0; x < width; x++)
            {
                byte b = buffer[offset++];
                byte g = buffer[offset++];
                byte r = buffer[offset++];
                values[index++] = -16777216 | r << 16 | g << 8 | b;
            }
        }
    }

}
