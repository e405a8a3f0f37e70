/*
 * Turns four-byte source pixels into gray-plus-alpha byte pairs, processing k rows of g pixels
 * each. It reads with the row stride and writes with stride r.
 */
namespace Aspose.PSD
{
    internal sealed class GrayscaleConverter3 : PixelConverterBase
    {
        public GrayscaleConverter3()
        {
        }

        #region Overrides of PixelConverterBase

        protected override void ConvertRow(byte[] a, int b, int c, int g, int k, byte[] l, int m, int r)
        {
            int s;

            for (var i = 0; i < k; i++)
            {
                var posR = b + this.rowStride * i;
                var posW = i * r + m;

                for (s = 0; s < g; s++)
                {
                    var num = a[posR++];
                    var num2 = a[posR++];
                    var red = a[posR++];
                    posR++;

                    // The third byte gets weight 0.2126, the second 0.7152 and the first 0.0722,
                    // and the fourth is skipped. Each output pixel is the truncated weighted sum
                    // followed by 255.
                    l[posW++] = (byte)(0.2126 * (red) + 0.7152 * (num2) + 0.0722 * (num));
                    l[posW++] = 255;
                }
            }
        }

        #endregion
    }
}
