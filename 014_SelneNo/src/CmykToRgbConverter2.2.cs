/// <summary>
/// Turns rows of four input bytes per pixel into three-byte pixels stored blue, green, red, with
/// input rows bytesPerRow apart. Because C is one minus the byte over 255, each color works out to
/// its own input byte times the fourth byte over 255. For example, bytes 255,128,0,255 give R=255,
/// G=128 and B=0, which are written as 0,128,255.
/// </summary>
internal sealed class CmykToRgbConverter2 : RowConverterBase
{
    protected override void ConvertRows(byte[] bytes, int byteOffset, int columnCountToRead, int width, int height, byte[] pixels, int graphicsOffset, int byteCountToCopy)
    {
        int pos = byteOffset;
        int row;
        for (row = 0; row < height; row++)
        {
            int pixel = (row * byteCountToCopy) + graphicsOffset;
            int col;
            int posB = pos;

            for (col = 0; col < width; col++)
            {
                double C = 1 - (bytes[posB++] / (double)255);
                double M = 1 - (bytes[posB++] / (double)255);
                double Y = 1 - (bytes[posB++] / (double)255);
                double K = 1 - (bytes[posB++] / (double)255);

                double R = System.Math.Max(0, System.Math.Min(255, 255 * (1 - C) * (1 - K)));
                double G = System.Math.Max(0, System.Math.Min(255, 255 * (1 - M) * (1 - K)));
                double B = System.Math.Max(0, System.Math.Min(255, 255 * (1 - Y) * (1 - K)));
                pixels[pixel++] = (byte)B;
                pixels[pixel++] = (byte)G;
                pixels[pixel++] = (byte)R;
            }

            pos += bytesPerRow;
        }
    }
}
