/*
 * Writes a rectangle of pixels into the image rotated 180 degrees, running rows in parallel. When
 * GetPixelIndexes returns an array, values go straight into it. Otherwise each pixel is written as
 * four bytes at its mirrored offset in the pixel stream.
 */
using System;
using System.Threading.Tasks;

internal sealed class RotatedRegionWriter : PixelProcessorBase
{
    public override unsafe void Process(SelneNo.Rectangle rectangle, int[] data, SelneNo.Point startPoint, SelneNo.Point endPoint)
  {
    var imgSize = GetImageSize();
    var height = imgSize.Height;
    var width = imgSize.Width;
    var pixelsWidth = rectangle.Width;
    var pixelsHeight = rectangle.Height;
    var top = rectangle.Top;
    var left = rectangle.Left;
    var indexes = GetPixelIndexes();

    // Pin pixel data while we are processing pixels
    using (var pinnedPixels = new PinnedArray<int>(data))
    {
      var pPixels = pinnedPixels.GetPointer();

      if (indexes != null)
      {
        Parallel.For(0, pixelsHeight, y =>
        {
          // Get row start positions
          var rowPosition = y * pixelsWidth;
          // Loop through all pixels of Row
          for (var i = 0; i < pixelsWidth; i++)
          {
            // Column and row are both mirrored. With width 4, height 3 and left and top 0, pixel
            // (0,0) goes to index 3 + 2*4 = 11, the last pixel.
            var indexX = width - (i + left) - 1;
            var indexY = (height - (y + top) - 1) * width;
            indexes[indexX + indexY] = pPixels[rowPosition + i];
          }
        });
      }
      else
      {
        Parallel.For(0, pixelsHeight, y =>
        {
          // Get row start positions
          var rowPosition = y * pixelsWidth;
          // Loop through all pixels of Row
          for (var i = 0; i < pixelsWidth; i++)
          {
            var indexX = width - (i + left) - 1;
            var indexY = (height - (y + top) - 1) * width;
            // Stream offsets are in bytes, four per pixel.
            var index = (indexX + indexY) * 4;

            // Seek and Write are separate steps on a shared stream; the lock stops another row's
            // thread from moving the position between them.
            lock (GetPixelStream().SyncRoot)
            {
              GetPixelStream().Seek(index, SelneNo.SeekOrigin.Begin);
              GetPixelStream().Write(BitConverter.GetBytes(pPixels[rowPosition + i]), 0, 4);
            }
          }
        });
      }
    }
  }
}
