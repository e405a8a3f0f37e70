/*
 * Turns rows of four-byte pixels into luminance floats with the BT.709 weights, reading each pixel
 * as B, G, R and skipping the fourth byte. Each float's four bytes are copied to dest in the
 * platform's byte order, so dest grows four bytes per pixel.
 */
using System;

internal sealed class ArgbLuminanceConverter : PixelRowConverter3
{
    protected override void ConvertArgbToGray(byte[] data, int offset, int width, int count, int height, byte[] dest, int destIndex, int rowStride)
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
                byte B = data[cntr++];
                byte G = data[cntr++];
                byte R = data[cntr++];
                cntr++;

                // Convert an RGB color to grayscale
                byte[] rndChars = BitConverter.GetBytes(0.2126f * R + 0.7152f * G + 0.0722f * B);
                Buffer.BlockCopy(rndChars, 0, dest, destPos, rndChars.Length);
                destPos += rndChars.Length;
            }
        }
    }
}
