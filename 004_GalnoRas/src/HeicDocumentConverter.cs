/*
 * Loads a HEIC image through four steps: the HEIC connector from the raster load options decodes
 * it to raw pixels, those pixels are copied into a GDI+ bitmap, the bitmap is re-encoded as PNG in
 * memory, and the PNG is loaded through LoaderFactory2. Initialize must run before
 * GetDocumentInfo, which reads the loaded image, and the document is always reported as a single
 * frame.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using SelneNo.ImageOptions;
using GalnoRas.Conversion.Contracts;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Convert;
using GalnoRas.Conversion.Options.Load;

internal sealed class HeicDocumentConverter : ImageFrameSource
{
    public override void Initialize()
    {
        loadedImage = LoaderFactory2.LoadImage(ConvertToPng(GetSourceStream()));
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override IDocumentInfo GetDocumentInfo()
    {
        var loadedImage = GetLoadedImage();
        return new HeicDocumentInfo(loadedImage, ImageFileType.Heic, GetDocumentSize());
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int FrameCount()
    {
        return 1;
    }
    private Stream ConvertToPng(Stream inputStream)
    {
        var rasterLoadOptions = (GetLoadOptions() as RasterImageLoadOptions);
        // Missing raster options or a missing connector fails with InvalidOperationException
        // before the input stream is read.
        if (rasterLoadOptions == null || rasterLoadOptions.GetHeicConnector() == null)
        {
            throw new InvalidOperationException("HeicConnector is not set in RasterImageLoadOptions");
        }

        BitmapInfo data = rasterLoadOptions.GetHeicConnector().GetBitmapInfo(inputStream);
        
        var stream = new MemoryStream();

        var formatMap = new System.Collections.Generic.Dictionary<BitmapInfo.PixelFormat, System.Drawing.Imaging.PixelFormat>
        {
            { BitmapInfo.PixelFormat.Argb32, System.Drawing.Imaging.PixelFormat.Format32bppArgb },
            { BitmapInfo.PixelFormat.Rgb24, System.Drawing.Imaging.PixelFormat.Format24bppRgb },
            { BitmapInfo.PixelFormat.Bgr24, System.Drawing.Imaging.PixelFormat.Format24bppRgb },
            { BitmapInfo.PixelFormat.Bgra32, System.Drawing.Imaging.PixelFormat.Format32bppArgb },
            { BitmapInfo.PixelFormat.Rgba32, System.Drawing.Imaging.PixelFormat.Format32bppArgb }
        };
        // Pixel formats absent from the map fall back to 32 bits per pixel with alpha.
        var format = formatMap.ContainsKey(data.Format) ? formatMap[data.Format] : System.Drawing.Imaging.PixelFormat.Format32bppArgb;
        Bitmap bitmap = LoaderFactory2.CreateBitmapWithPixelFormat(data.Width, data.Height, format);

        try
        {
            BitmapData bitmapData = bitmap.LockBits(new Rectangle(0, 0, data.Width, data.Height), ImageLockMode.WriteOnly, bitmap.PixelFormat);
            IntPtr point = bitmapData.Scan0;
            // Stride can be negative for bottom-up bitmaps, hence Math.Abs, and the product is
            // taken in long so it cannot overflow int. For example, a 3-pixel-wide 24-bit row
            // holds 9 bytes padded to a stride of 12, so a height of 2 gives a 24-byte buffer, and
            // no more than 24 bytes are copied whatever PixelBytes holds.
            long bufferLength = (long)Math.Abs(bitmapData.Stride) * bitmapData.Height;
            int copyLength = (int)Math.Min((long)data.PixelBytes.Length, bufferLength);
            Marshal.Copy(data.PixelBytes, 0, point, copyLength);
            bitmap.UnlockBits(bitmapData);
            
            var pngOptions = new ImageQuavaLioptions();
            pngOptions.Format = ImageFileType.Png;
            ImageConverter3.SaveImage(stream, bitmap, pngOptions);
        }
        finally
        {
            if (bitmap != null)
            {
                bitmap.Dispose();
            }
        }

        return stream;
    }
}
