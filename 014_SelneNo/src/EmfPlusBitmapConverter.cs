/*
 * Supplies pixels from an EMF+ bitmap to a cached raster image sized to the texture rectangle.
 * DecodePixels turns a requested rectangle of the bitmap's raw bytes into 32-bit ARGB values and
 * saves them to that image. Stored pixels are read in blue, green, red order, with a fourth byte
 * taken as alpha in 32bppARGB and skipped in 32bppRGB. Any other pixel format leaves the image
 * unchanged. Dispose releases the raster image.
 */
using SelneNo;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;
using System;
using Rectangle = SelneNo.Rectangle;
using RectangleF = System.Drawing.RectangleF;

internal sealed class EmfPlusBitmapConverter : IPixelSource, IDisposable
{
    private readonly RasterImage image;
    private readonly EmfPlusBitmap bitmap;
    private readonly RectangleF textureBounds;

    public EmfPlusBitmapConverter(EmfPlusBitmap bitmapObject, System.Drawing.RectangleF textureRectangle)
    {
        // The texture size is truncated to whole pixels and also fixes the row stride used when
        // decoding.
        image = new CachedRasterImage(null, (int)textureRectangle.Width, (int)textureRectangle.Height);
        textureBounds = textureRectangle;
        bitmap = bitmapObject;
    }

    public RasterImage GetRasterImage()
    {
        return image;
    }

    public void DecodePixels(Rectangle bounds)
    {
        // Pixels are collected row by row from the top left of bounds, the layout SaveArgb32Pixels
        // receives.
        int[] pixels = new int[bounds.Width * bounds.Height];
        int tempPixelNumber = 0;
        // The cast throws if BitmapData holds another kind of data.
        byte[] pixelData = ((EmfPlusBitmapData)bitmap.BitmapData).PixelData;
        int bytesPerPixel = bitmap.PixelFormat == EmfPlusPixelFormat.PixelFormat24bppRGB ? 3 : 4;
        // Rows are taken as packed, with no padding beyond width times bytes per pixel.
        int stride = (int)textureBounds.Width * bytesPerPixel;
        // k starts at the first byte of row bounds.Y.
        int k = bounds.Y * stride;
        // After reading a row's span, this offset carries k to the start of the next row: with
        // width 10 and 3 bytes per pixel the stride is 30; for X = 2 and Width = 4, k goes from 30
        // to 36, reads to 48, and 30 - 18 = 12 brings it to 60.
        int offset = stride - (bounds.Width + bounds.X) * bytesPerPixel;
        switch (bitmap.PixelFormat)
        {
            case EmfPlusPixelFormat.PixelFormat24bppRGB:
                for (int i = 0; i < bounds.Height; i++)
                {
                    k = k + bounds.X * bytesPerPixel;
                    for (int j = 0; j < bounds.Width; j++)
                    {
                        int b = (int)pixelData[k++];
                        int g = (int)pixelData[k++];
                        int r = (int)pixelData[k++];
                        // Formats without alpha get a fully opaque alpha of 255.
                        int color = (255 << 24) | (r << 16) | (g << 8) | b;
                        pixels[tempPixelNumber++] = color;
                    }

                    k += offset;
                }

                break;
            case EmfPlusPixelFormat.PixelFormat32bppRGB:
                for (int i = 0; i < bounds.Height; i++)
                {
                    k = k + bounds.X * bytesPerPixel;
                    for (int j = 0; j < bounds.Width; j++)
                    {
                        int b = (int)pixelData[k++];
                        int g = (int)pixelData[k++];
                        int r = (int)pixelData[k++];
                        // The fourth byte of a 32bppRGB pixel is skipped and does not supply
                        // alpha.
                        k++;
                        int color = (255 << 24) | (r << 16) | (g << 8) | b;
                        pixels[tempPixelNumber++] = color;
                    }

                    k += offset;
                }

                break;
            case EmfPlusPixelFormat.PixelFormat32bppARGB:
            {
                for (int i = 0; i < bounds.Height; i++)
                {
                    k = k + bounds.X * bytesPerPixel;
                    for (int j = 0; j < bounds.Width; j++)
                    {
                        int b = (int)pixelData[k++];
                        int g = (int)pixelData[k++];
                        int r = (int)pixelData[k++];
                        int a = (int)pixelData[k++];
                        int color = (a << 24) | (r << 16) | (g << 8) | b;
                        pixels[tempPixelNumber++] = color;
                    }

                    k = k + offset;
                }

                break;
            }
            default:
                // Returning here skips SaveArgb32Pixels, so formats other than the three above
                // write nothing.
                return;
        }

        image.SaveArgb32Pixels(bounds, pixels);
    }

    public void Dispose()
    {
        if (image != null)
        {
            image.Dispose();
        }
    }
}
