/*
 * Turns packed source pixels of three colour bytes into four destination bytes each by splitting
 * them into CMYK and multiplying back out. Rows are walked by stride on both sides, and any bytes
 * of a source pixel past the first three are skipped. Pure black and pure white take shortcuts,
 * and every other pixel goes through the floating-point path.
 */
using System;

/// <summary>
/// Converts three-byte pixels through CMYK into four output bytes.
/// </summary>
internal sealed class CmykFloatConverter : RowConverterBase
{
    protected override void EncodeRow(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int row = 0; row < height; row++)
        {
            int target = row * destinationStride + destinationOffset;
            int position = sourceOffset + sourceStride * row;
            for (int x = 0; x < width; x++)
            {
                byte first = source[position++];
                byte second = source[position++];
                byte third = source[position++];
                // Extra bytes per source pixel: 24 bits per pixel gives 0 and 32 gives 1.
                int padding = (sourceBitsPerPixel - 24) / 8;
                position += padding;
                // All-zero input would make black 1 and every division below 0/0, so four zero
                // bytes are written directly instead.
                if (first == 0 && second == 0 && third == 0)
                {
                    destination[target++] = 0;
                    destination[target++] = 0;
                    destination[target++] = 0;
                    destination[target++] = 0;
                    continue;
                }

                if (first == 255 && second == 255 && third == 255)
                {
                    destination[target++] = 255;
                    destination[target++] = 255;
                    destination[target++] = 255;
                    destination[target++] = 255;
                }
                else
                {
                    double firstInverse = 1d - first / 255d;
                    double secondInverse = 1d - second / 255d;
                    double thirdInverse = 1d - third / 255d;
                    // Working the algebra through, the first three outputs equal third, second and
                    // first, and the last equals the largest of the three, apart from truncation;
                    // e.g. (10, 20, 30) gives black 1 - 30/255 and outputs 30, 20, 10, 30.
                    double black = Math.Min(Math.Min(Math.Min(1d, thirdInverse), secondInverse), firstInverse);
                    thirdInverse = (thirdInverse - black) / (1d - black);
                    secondInverse = (secondInverse - black) / (1d - black);
                    firstInverse = (firstInverse - black) / (1d - black);
                    byte out0 = (byte)Math.Max(0d, Math.Min(255d, 255d * (1d - thirdInverse) * (1d - black)));
                    byte out1 = (byte)Math.Max(0d, Math.Min(255d, 255d * (1d - secondInverse) * (1d - black)));
                    byte out2 = (byte)Math.Max(0d, Math.Min(255d, 255d * (1d - firstInverse) * (1d - black)));
                    byte out3 = (byte)Math.Max(0d, Math.Min(255d, 255d * (1d - black)));
                    destination[target++] = out0;
                    destination[target++] = out1;
                    destination[target++] = out2;
                    destination[target++] = out3;
                }
            }
        }
    }
}
