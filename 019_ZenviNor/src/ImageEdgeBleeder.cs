/*
 * Spreads colors from non-transparent pixels into neighboring fully transparent ones and gives
 * them the neighbor's alpha, growing the opaque area by one pixel per pass. The image is locked as
 * 32-bit ARGB, copied into a managed array, processed there, then copied back and unlocked.
 */
using System;
using System.Runtime.InteropServices;

internal static class ImageEdgeBleeder
{
    /// <summary>
    /// imageCount is the number of passes; zero leaves the pixels unchanged but still copies them
    /// out and back.
    /// </summary>
    public static void FixTransparentEdges(RasterImage3 sdsImage, int imageCount)
    {
        byte[] rgbValues;
        int k;
        int nextPosition;
        int nextRow;
        int direction;
        byte[] alphaData;
        int j, i;

        int w = sdsImage.GetWidth();
        int h = sdsImage.GetHeight();
        var inRect = new IntRectangle(0, 0, w, h);
        IndexRecord2 bmpData = sdsImage.LockBits(inRect, LockMode.ReadWrite, PixelFormat3.Format32bppArgb);
        IntPtr scan0 = bmpData.Handle();
        // wt is the absolute row stride in bytes; with a negative stride scan0 is moved to the
        // lowest-addressed row so one contiguous copy covers all rows.
        int wt = Math.Abs(bmpData.ThirdIndex());
        int length = wt * h;
        if (bmpData.ThirdIndex() < 0)
        {
            scan0 = IntPtr.Add(scan0, bmpData.ThirdIndex() * (h - 1));
        }
        rgbValues = new byte[length];
        Marshal.Copy(scan0, rgbValues, 0, length);

        // One byte per 4-byte slot holds the alpha to assign; it is indexed by byte offset shifted
        // right by 2 and is never cleared between passes.
        alphaData = new byte[length >> 2];

        for (i = 0; i < imageCount; i++)
        {
            for (j = 0; j < h; j++)
            {
                nextRow = j * wt;
                // Horizontal pass: each pixel is compared with its right neighbor, treating bytes
                // 0 to 2 as color and byte 3 as alpha.
                for (k = 0; k < w - 1; k++)
                {
                    nextPosition = nextRow + 4;
                    var curAlpha = rgbValues[nextRow + 3];
                    var nextAlpha = rgbValues[nextPosition + 3];

                    // Alpha is only written back after both passes, so a pixel filled here still
                    // reads as transparent and cannot spread further in this pass.
                    if (curAlpha == 0 && nextAlpha != 0)
                    {
                        rgbValues[nextRow] = rgbValues[nextPosition];
                        rgbValues[nextRow + 1] = rgbValues[nextPosition + 1];
                        rgbValues[nextRow + 2] = rgbValues[nextPosition + 2];
                        alphaData[nextRow >> 2] = nextAlpha;
                    }

                    if (nextAlpha == 0 && curAlpha != 0)
                    {
                        rgbValues[nextPosition] = rgbValues[nextRow];
                        rgbValues[nextPosition + 1] = rgbValues[nextRow + 1];
                        rgbValues[nextPosition + 2] = rgbValues[nextRow + 2];
                        alphaData[nextPosition >> 2] = curAlpha;
                    }

                    nextRow += 4;
                }
            }

            // Vertical pass compares each pixel with the one below it, using colors already
            // changed by the horizontal pass.
            for (j = 0; j < h - 1; j++)
            {
                nextRow = j * wt;
                direction = nextRow + wt;
                for (k = 0; k < w; k++)
                {
                    var curAlpha = rgbValues[nextRow + 3];
                    var nextAlpha = rgbValues[direction + 3];

                    if (curAlpha == 0 && nextAlpha != 0)
                    {
                        rgbValues[nextRow] = rgbValues[direction];
                        rgbValues[nextRow + 1] = rgbValues[direction + 1];
                        rgbValues[nextRow + 2] = rgbValues[direction + 2];
                        alphaData[nextRow >> 2] = nextAlpha;
                    }

                    if (nextAlpha == 0 && curAlpha != 0)
                    {
                        rgbValues[direction] = rgbValues[nextRow];
                        rgbValues[direction + 1] = rgbValues[nextRow + 1];
                        rgbValues[direction + 2] = rgbValues[nextRow + 2];
                        alphaData[direction >> 2] = curAlpha;
                    }

                    nextRow += 4;
                    direction += 4;
                }
            }

            // Commits the recorded alphas; slots without a recorded value keep their alpha.
            for (j = 0; j < h; j++)
            {
                direction = j * wt;
                for (k = 0; k < w; k++)
                {
                    if (alphaData[direction >> 2] != 0)
                    {
                        rgbValues[direction + 3] = alphaData[direction >> 2];
                    }

                    direction += 4;
                }
            }
        }

        Marshal.Copy(rgbValues, 0, scan0, length);
        sdsImage.UnlockBits(bmpData);
    }
}
