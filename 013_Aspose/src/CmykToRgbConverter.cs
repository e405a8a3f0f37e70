/// <summary>
/// Turns rows of four-byte pixels into two-byte pixels, each a gray level followed by a constant
/// 255. Through the 1 - x steps, each of the first three bytes becomes byte * fourth / 255; 255 and
/// 255 give 255, 255 and 0 give 0. These are mixed with weights 0.2126, 0.7152 and 0.0722. Input
/// rows are u bytes apart and output rows destStride apart.
/// </summary>
internal sealed class CmykToRgbConverter : Codec
{
    public CmykToRgbConverter()
    {
    }

    protected override void ConvertRows(byte[] buffer, int offset, int width, int linesNum, int height, byte[] destBuffer, int destOffset, int destStride)
    {
        for (int row = 0; row < height; row++)
        {
            int inputOffset = offset + base.u * row;
            int outputOffset = row * destStride + destOffset;

            int column = inputOffset;
            for (int x = 0; x < linesNum; x++)
            {
                double fC = 1.0 - ((double)buffer[column++] / 255.0);
                double fM = 1.0 - ((double)buffer[column++] / 255.0);
                double fY = 1.0 - ((double)buffer[column++] / 255.0);
                double fK = 1.0 - ((double)buffer[column++] / 255.0);

                double r = System.Math.Max(0, System.Math.Min(255, (255.0 * (1.0 - fC) * (1.0 - fK))));
                double g = System.Math.Max(0, System.Math.Min(255, (255.0 * (1.0 - fM) * (1.0 - fK))));
                double b = System.Math.Max(0, System.Math.Min(255, (255.0 * (1.0 - fY) * (1.0 - fK))));

                destBuffer[outputOffset++] = (byte)(0.2126 * r + 0.7152 * g + 0.0722 * b);
                destBuffer[outputOffset++] = 255;
            }
        }
    }
}
