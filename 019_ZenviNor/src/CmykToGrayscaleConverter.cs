/*
 * Turns rows of four-byte CMYK pixels into one-byte gray values by deriving red, green and blue
 * from each pixel, then applying the same luma weights used for BGR input.
 */
using System;

/// <inheritdoc />
internal sealed class CmykToGrayscaleConverter : PixelConverterBase
{
    /// <inheritdoc />
    protected override void ConvertPixelsInternal(byte[] pSrc, int offset, int srcMax, int width, int height, byte[] 
    pDst, int
    destOffset, int destStride)
    {
        for (
            int i =
                    0;
            i <
            height;
            i++)
            {
            // The source row start uses stride, and each pixel here takes four bytes.
            int j =
                    offset + (stride * i);
        int
            loop
                = destOffset + (destStride * i);
            int n = j;
            for (
                int
                k = 0;
                k <
                width;
                k++) {
                // Each channel becomes one minus its byte fraction, so byte 255 gives 0 and byte 0
                // gives 1.
                var cyan = 1 - (pSrc[n++] / 255.0);
                double
                    magenta = 1 - (pSrc[n++] / 255.0);
                var yellow = 1 - (pSrc[n++] / 255.0);
                var
                    black = 1 - (pSrc[n++] / 255.0);
                // Because 1 - cyan equals the byte over 255, red is 255 times the cyan byte
                // fraction times the black byte fraction; for example, both bytes at 255 give 255,
                // and either at 0 gives 0.
                var red =
                        Math.Max(0,Math.Min(255, 255 * (1 - cyan) * (1 - black)));
                var green =
                        Math.Max(0,
                            Math.Min(255, 255 * (1 -
                                                 magenta) * (1 -
                                                        black)));
                var blue =
                        Math.Max(0, Math.Min(255,255 * (1 - yellow) * (1 - black)));
                // The byte cast truncates the weighted sum toward zero.
                pDst[loop++] =
                    (byte)
                    ((0.2126 * red) + (0.7152 * green) +(0.0722 * blue));
            }
        }
    }
}
