/// <summary>
/// Converts rows of four-byte pixels into three- or four-byte target pixels in RGB or BGR order.
/// Each source byte is inverted and scaled to 0..1, the four values go through the inherited method
/// b, and its three outputs are scaled back to bytes.
/// </summary>
internal sealed class CmykToRgbConverter : ComponentBase
{
    public CmykToRgbConverter()
    {
    }

    protected override void ConvertCmykRows(byte[] source, int sourceOffset, int sourceLength, int width, int rows, byte[] target, int targetOffset, int targetStride)
    {
        float[] cmyk = new float[4];
        float[] rgb = new float[3];
        int sourceRow = sourceOffset;
        int targetRow = targetOffset;
        int sourcePixelSize = this.e.ilb();
        int targetPixelSize = this.t.ilb();
        bool isBgr = this.t.ikx() == ColorSpace3.Bgr;
        bool hasAlpha = targetPixelSize == 4;
        for (int row = 0; row < rows; row++)
        {
            int sourceIndex = sourceRow;
            int targetIndex = targetRow;
            for (int column = 0; column < width; column++)
            {
                // Each byte is inverted before scaling, so 0 becomes 1.0, 51 becomes 0.8 and 255
                // becomes 0.0.
                cmyk[0] = (255 - source[sourceIndex]) / 255f;
                cmyk[1] = (255 - source[sourceIndex + 1]) / 255f;
                cmyk[2] = (255 - source[sourceIndex + 2]) / 255f;
                cmyk[3] = (255 - source[sourceIndex + 3]) / 255f;
                this.b(cmyk, rgb);
                if (isBgr)
                {
                    // Results are scaled by 255 and truncated, so 0.5 gives 127; a BGR target
                    // takes the third result first.
                    target[targetIndex] = (byte)(rgb[2] * 255f);
                    target[targetIndex + 1] = (byte)(rgb[1] * 255f);
                    target[targetIndex + 2] = (byte)(rgb[0] * 255f);
                }
                else
                {
                    target[targetIndex] = (byte)(rgb[0] * 255f);
                    target[targetIndex + 1] = (byte)(rgb[1] * 255f);
                    target[targetIndex + 2] = (byte)(rgb[2] * 255f);
                }

                // A four-byte target pixel gets an opaque 255 in its fourth byte; other sizes get
                // only the three colour bytes.
                if (hasAlpha)
                {
                    target[targetIndex + 3] = 255;
                }

                sourceIndex += sourcePixelSize;
                targetIndex += targetPixelSize;
            }

            // Source rows step by the inherited field u and target rows by targetStride, so either
            // buffer may carry padding beyond width pixels.
            sourceRow += this.u;
            targetRow += targetStride;
        }
    }
}
