/// <summary>
/// Reads three bytes per pixel, skips (TargetBitsPerPixel - 24) / 8 further bytes (one for 32 bits,
/// none for 24), and writes four bytes per pixel. All-zero and all-255 pixels are written directly.
/// The all-zero case also avoids dividing by 1 - K, which is zero only when every input byte is 0.
/// Otherwise the bytes become T, M and Y as 1 - byte/255, K becomes the smallest of them, and each
/// of the three is rescaled by (T - K) / (1 - K). Multiplying back by (1 - K) cancels that step, so
/// the first three outputs equal the input bytes up to float truncation. The fourth output, 255 *
/// (1 - K), equals the largest input byte, so input (200, 100, 50) gives about (200, 100, 50, 200).
/// </summary>
internal sealed class CmykToArgbConverter : PixelRowConverter3
{
    protected override void ConvertCmykToArgb(byte[] data, int offset, int width, int count, int height, byte[] dest, int destIndex, int rowStride)
    {
        int destPos;
        for (int i = 0; i < height; i++)
        {
            int start = offset + TargetStride * i;
            int destOffset = i * rowStride + destIndex;

            destPos = destOffset;
            int cntr = start;
            for (int j = 0; j < width; j++)
            {
                double T, M, Y, K;

                byte ptr1 = data[cntr++];
                byte ptr2 = data[cntr++];
                byte ptr3 = data[cntr++];

                int increment = (TargetBitsPerPixel - 24) / 8;
                cntr += increment;
                if ((ptr1 | ptr2 | ptr3) == 0)
                {
                    // R = G = B = 0, it's black
                    dest[destPos++] = 0;
                    dest[destPos++] = 0;
                    dest[destPos++] = 0;
                    dest[destPos++] = 0;
                }
                else if ((ptr1 & ptr2 & ptr3) == 255)
                {
                    // R = G = B = 255 - white
                    dest[destPos++] = 255;
                    dest[destPos++] = 255;
                    dest[destPos++] = 255;
                    dest[destPos++] = 255;
                }
                else
                {
                    // Convert RGb to CMYK
                    T = 1.0 - (ptr1 / 255.0);
                    M = 1.0 - (ptr2 / 255.0);
                    Y = 1.0 - (ptr3 / 255.0);

                    // Detect K
                    K = 1.0;
                    if (K > Y)
                    {
                        K = Y;
                    }

                    if (K > M)
                    {
                        K = M;
                    }

                    if (K > T)
                    {
                        K = T;
                    }

                    // Correct T. M and Y
                    Y = (Y - K) / (1 - K);
                    M = (M - K) / (1 - K);
                    T = (T - K) / (1 - K);

                    byte C1 = (byte)System.Math.Max(0, System.Math.Min(255, 255.0 * (1 - T) * (1 - K)));
                    byte C2 = (byte)System.Math.Max(0, System.Math.Min(255, 255.0 * (1 - M) * (1 - K)));
                    byte C3 = (byte)System.Math.Max(0, System.Math.Min(255, 255.0 * (1 - Y) * (1 - K)));
                    byte C4 = (byte)System.Math.Max(0, System.Math.Min(255, 255.0 * (1 - K)));
                    dest[destPos++] = C1;
                    dest[destPos++] = C2;
                    dest[destPos++] = C3;
                    dest[destPos++] = C4;
                }
            }
        }
    }
}
