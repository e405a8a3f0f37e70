/*
 * Converts a canvas into an 8-bit indexed raster image. RenderToIndexed blits the canvas onto a
 * temporary 32-bit ARGB image and locks it read-only. Unless told to skip, it passes every pixel
 * to OnPixelVisited through ConvertPixels. It then lets the subclass replace the indexed image's
 * palette via TransformPalette and fills the indices through RemapPixels, which asks MapPixel for
 * an index whenever the colour changes. The temporary image is unlocked and disposed before the
 * indexed image is returned.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

[SecurityCritical]
internal abstract class IndexedBitmapConverter
{
    /// <summary>
    /// When true, the OnPixelVisited pass over the source is skipped.
    /// </summary>
    private bool skipPixelVisit;
    /// <summary>
    /// Byte step between source pixels; 4 matches the 32-bit ARGB format the source is locked in.
    /// </summary>
    private int sourcePixelSize;

    protected abstract byte MapPixel(Color2 color);

    protected abstract BufferedItems TransformPalette(BufferedItems palette);

    internal IndexedBitmapConverter(bool skipPixelVisit)
    {
        this.skipPixelVisit = skipPixelVisit;
        this.sourcePixelSize = 4;
    }

    internal RasterImage3 RenderToIndexed(Canvas2 canvas)
    {
        int height = canvas.GetHeight();
        int width = canvas.GetWidth();

        RasterImage3 indexedImage;
        RenderBridge bridge;
        IndexRecord2 sourceData;

        var referenceRectangle = new IntRectangle(0, 0, width, height);
        var referenceImage = new RasterImage3(width, height, PixelFormat3.Format32bppArgb);
        indexedImage = new RasterImage3(width, height, PixelFormat3.Format8bppIndexed);

        bridge = RenderBridge.FromHandle(referenceImage);
        try
        {
            bridge.SetColor(UnitKind.Pixel);
            // The bridge is disposed before the reference image is locked, so the blit is complete
            // before any pixel is read.
            bridge.Blit(canvas, referenceRectangle);
        }
        finally
        {
            if (bridge != null)
            {
                ((IDisposable)bridge).Dispose();
            }
        }

        sourceData = null;
        try
        {
            sourceData = referenceImage.LockBits(referenceRectangle, LockMode.ReadOnly, PixelFormat3.Format32bppArgb);
            if (!this.skipPixelVisit)
            {
                this.ConvertPixels(sourceData, width, height);
            }

            // The palette is transformed after the visiting pass, so whatever OnPixelVisited
            // gathered is available to TransformPalette and then to MapPixel.
            indexedImage.SetTransform(this.TransformPalette(indexedImage.GetTransform()));
            this.RemapPixels(sourceData, indexedImage, width, height, referenceRectangle);
        }
        finally
        {
            // The reference image is released whether or not remapping succeeds; only the indexed
            // image leaves this method.
            referenceImage.UnlockBits(sourceData);
            ((IDisposable)referenceImage).Dispose();
        }

        return indexedImage;
    }

    protected virtual void ConvertPixels(IndexRecord2 data, int width, int height)
    {
        // Rows advance by data.ThirdIndex() rather than width × 4, so any bytes past the last
        // pixel of a row are skipped.
        IntPtr row = data.Handle();
        for (int y = 0; y < height; y++)
        {
            IntPtr pixel = row;
            for (int x = 0; x < width; x++)
            {
                this.OnPixelVisited(Color2.fgne(Marshal.ReadInt32(pixel)));
                pixel = (IntPtr)((long)pixel + this.sourcePixelSize);
            }

            row = (IntPtr)((long)row + data.ThirdIndex());
        }
    }

    protected virtual void RemapPixels(IndexRecord2 sourceData, RasterImage3 target, int width, int height, IntRectangle rectangle)
    {
        IndexRecord2 targetData = null;
        try
        {
            targetData = target.LockBits(rectangle, LockMode.WriteOnly, PixelFormat3.Format8bppIndexed);
            IntPtr sourceRow = sourceData.Handle();
            IntPtr targetRow = targetData.Handle();
            IntPtr previousPixel = sourceRow;
            // The first pixel is mapped before the loop so that index and previousPixel start
            // valid. Inside the loop MapPixel runs only when a pixel's 32-bit value differs from
            // the last mapped one; e.g. a row A A B B calls MapPixel once for A and once for B.
            byte index = this.MapPixel(Color2.fgne(Marshal.ReadInt32(sourceRow)));
            Marshal.WriteByte(targetRow, index);
            for (int y = 0; y < height; y++)
            {
                IntPtr sourcePixel = sourceRow;
                IntPtr targetPixel = targetRow;
                for (int x = 0; x < width; x++)
                {
                    if (Marshal.ReadInt32(previousPixel) != Marshal.ReadInt32(sourcePixel))
                    {
                        index = this.MapPixel(Color2.fgne(Marshal.ReadInt32(sourcePixel)));
                        previousPixel = sourcePixel;
                    }

                    Marshal.WriteByte(targetPixel, index);
                    sourcePixel = (IntPtr)((long)sourcePixel + this.sourcePixelSize);
                    targetPixel = (IntPtr)((long)targetPixel + 1L);
                }

                sourceRow = (IntPtr)((long)sourceRow + sourceData.ThirdIndex());
                targetRow = (IntPtr)((long)targetRow + targetData.ThirdIndex());
            }
        }
        finally
        {
            target.UnlockBits(targetData);
        }
    }

    /// <summary>
    /// Does nothing by default; the base ConvertPixels calls it once per source pixel unless
    /// skipPixelVisit is set.
    /// </summary>
    protected virtual void OnPixelVisited(Color2 color)
    {
    }
}
