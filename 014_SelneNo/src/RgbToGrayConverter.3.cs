/// <summary>
/// Converts three-byte pixels to one gray byte per pixel. The first byte gets weight 0.0722 and the
/// third gets 0.2126, so bytes 255,0,0 give gray 18.
/// </summary>
internal sealed class RgbToGrayConverter : RowConverterBase
{
    protected override void ConvertRows(byte[] bytes, int byteOffset, int columnCountToRead, int width, int height, byte[] pixels, int graphicsOffset, int byteCountToCopy)
    {
        int row;
        for (row = 0; row < height; row++)
        {
            int offset = byteOffset + (row * bytesPerRow);
            int pixel = (row * byteCountToCopy) + graphicsOffset;
            int col;
            int pos = offset;

            for (col = 0; col < width; col++)
            {
                byte R = bytes[pos++];
                byte G = bytes[pos++];
                byte B = bytes[pos++];

                pixels[pixel++] = (byte)((0.2126 * B) + (0.7152 * G) + (0.0722 * R));
            }
        }
    }
}
