/*
 * Replaces every pixel in the buffer with hyn's result for that pixel and a Random.
 */
using System;
using Aspose.PSD;

internal sealed partial class RandomPixelLoader : IPartialArgb32PixelLoader
{
    #region Fields

    private int state;

    #endregion

    #region IPartialArgb32PixelLoader Members

    public void Process(Rectangle pixelsRectangle, int[] pixels, Point start, Point end)
    {
        // A new Random is created on every call, and the whole array is processed no matter which
        // rectangle is given.
        Random random = new Random();
        for (int i = 0; i < pixels.Length; i++)
        {
            pixels[i] = hyn(pixels[i], random);
        }
    }

    #endregion
}
