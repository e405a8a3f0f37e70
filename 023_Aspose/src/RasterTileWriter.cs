using System;
using System.IO;
using System.Collections.Generic;
using System.Numerics;

/// <summary>
/// Raster writer that stores 32-bit pixels with rows bottom-up, in memory or in a stream.
/// </summary>
internal sealed class RasterTileWriter : ITileSource
{
    /// <summary>
    /// Constructs a new raster writer given the width and height.
    /// </summary>
    /// <param name="width">Width of the image</param>
    /// <param name="height">Height of the image</param>
    public RasterTileWriter(int width, int height)
        : base(new GridPoint(width, height))
    {
    }

    #region I imageWriter Members

    /// <summary>
    /// Copies the region's pixels row by row into the full raster, flipping rows so that region row
    /// 0 lands at the bottom.
    /// </summary>
    public override void PutPixels(ImageRegion iFormatImage, int[] pixelsRGB, Extent pixelsInfo, Extent colormap)
    {
        int j, i, positionY, positionX;
        int virtualHeight = lls().GetY();// Virtual image height
        int virtualWidth = lls().GetX();
        int iFormatImageWidth = iFormatImage.c();
        int iFormatImageHeight = iFormatImage.t();
        int k = 0;
        int posXStart = iFormatImage.n();
        int posYStart = iFormatImage.B();

        IList<int> buffer = this.d();

        if (buffer != null)
        {
            for (j = 0; j < iFormatImageHeight; j++)
            {
                for (i = 0; i < iFormatImageWidth; i++)
                {
                    positionX = i + posXStart;
                    // Row y of the region goes to row height - 1 - y; for a height of 10, row 0
                    // goes to row 9.
                    int positionY3 = ((virtualHeight - (j + posYStart) - 1) * virtualWidth);
                    buffer[positionX + positionY3] = pixelsRGB[k++];
                }
            }
        }
        else
        {
            // With no buffer in memory, each pixel is written as 4 bytes at its offset in the
            // stream.
            for (positionY = 0; positionY < iFormatImageHeight; positionY++)
            {
                for (positionX = 0; positionX < iFormatImageWidth; positionX++)
                {
                    int positionX2 = positionX + posXStart;
                    int positionY2 = ((virtualHeight - (positionY + posYStart) - 1) * virtualWidth);
                    // The byte offset is the pixel index times 4, since every pixel is 32 bits.
                    int end = (positionX2 + positionY2) * 4;
                    llr().KziFd(end, (SeekMode)SeekOrigin.Begin);
                    // Uses BitConverter, so the bytes come out in the machine's byte order.
                    byte[] bytes = BitConverter.GetBytes(pixelsRGB[k++]);
                    llr().KziFd(bytes, 0, 4);
                }
            }
        }

    }
    #endregion
}
