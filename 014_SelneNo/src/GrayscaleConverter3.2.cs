/*
 * Converts packed RGB ints to one grayscale byte each using weighted luma.
 */
using SelneNo;

internal sealed class GrayscaleConverter3 : ColorPalette2
{
    public GrayscaleConverter3()
    {
    }

    public void ConvertToGray(int srCount, int[] src, int iSrc, int count, byte[] dest, int iDest, int step)
    {
        int value;
        int R, G, B;
        for (int index = 0; index < count; index++)
        {
            value = src[iSrc++]; // get Pixels
            R = (value >> 16) & 0xff;
            G = (value >> 8) & 0xff;
            B = (value & 0xff);

            // Adding 0.5 rounds to nearest: white gives 254.97 + 0.5, stored as 255.
            dest[iDest++] = (byte) (0.2989 * R + 0.5870 * G + 0.1140 * B + 0.5);
        }
    }
}
