/*
 * Decodes image data into a bitmap canvas. If direct loading fails, it re-encodes the data as BMP
 * and tries again. It can then redraw the bitmap under an affine transform on a background color,
 * and it rescales it so its size matches the requested source size. Any exception inside is caught
 * and yields null, so callers must handle a null result.
 */
using System;
using System.IO;

using ZenviNor;
using ZenviNor.CadExceptions;
using ZenviNor.Sources;

internal static class ImageLoaderHelper
{
    /// <summary>
    /// Null imageData returns null at once. imageSize is passed by ref and is set to sourceSize
    /// whenever a resize happens, so the caller sees the final size.
    /// </summary>
    public static RasterCanvas LoadScaledImage(StreamBundle imageData, Rectangle sourceSize, ref Rectangle imageSize, AffineMatrix7 transform, int backgroundColor, CancellationToken2 cancellationToken)
    {
        if (imageData == null) return null;
        RasterCanvas result = null;
        try
        {
            var memStream = new MemoryStream(BitmapWriter.BuildBitmapBytes(imageData));
            try
            {
                result = (BmpImage)CadRasterImage2.Load(memStream);
            } catch (ImageLoadException)
            {
                var decodedStream = new MemoryStream();
                Canvas2 image = new RasterImage3(memStream);
                try
                {
                    image.Write6(decodedStream, ImageFormatId.GetBmp());
                    decodedStream.Seek(0L, System.IO.SeekOrigin.Begin);
                    result = (BmpImage)CadRasterImage2.Load(decodedStream);
                }
                finally
                {
                    ((IDisposable)image).Dispose();
                }
            }

            // The transform branch runs only when a transform is given and the curw check on it
            // returns false. Otherwise the bitmap is only resized if needed.
            if (transform != null && !DefaultSettings.curw(transform))
            {
                BmpImage tempImage2 = null;
                try
                {
                    var saveOptions = new BitmapSaveOptions();
                    saveOptions.SetSource(new StreamSource(new MemoryStream()));
                    tempImage2 = (BmpImage)CadRasterImage2.CreateFromSource(saveOptions, result.GetDpiX(), result.GetDpiY());
                    var gtemp2 = new CommandRecorder(tempImage2);
                    gtemp2.Clear2(Color.FromArgb(backgroundColor));
                    gtemp2.SetWorldTransform(transform);
                    gtemp2.DrawImage((CadRasterImage2)result, 0, 0, result.GetDpiX(), result.GetDpiY());
                    if (sourceSize.Width != imageSize.Width || sourceSize.Height != imageSize.Height)
                    {
                        // The values from GetDpiX and GetDpiY serve as width and height here. With
                        // sourceSize 200×100 and imageSize 100×100, scaleX is 2 and scaleY is 1,
                        // so a 300×150 bitmap becomes 600×150.
                        float scaleX = (float)sourceSize.Width / (float)imageSize.Width;
                        float scaleY = (float)sourceSize.Height / (float)imageSize.Height;
                        tempImage2.Resize((int)(tempImage2.GetDpiX() * scaleX), (int)(tempImage2.GetDpiY() * scaleY));
                        imageSize.Width = sourceSize.Width;
                        imageSize.Height = sourceSize.Height;
                    }
                    // The original bitmap is disposed only after the transformed copy is fully
                    // built, and then the copy replaces it.
                    result.Dispose();
                    result = tempImage2;
                }
                catch
                {
                    if (tempImage2 != null)
                    {
                        tempImage2.Dispose();
                    }
                    if (result != null)
                    {
                        result.Dispose();
                        result = null;
                    }
                }
            }
            else
            {
                if (sourceSize.Width != imageSize.Width || sourceSize.Height != imageSize.Height)
                {
                    // Same scaling as in the transform branch, applied to the loaded bitmap
                    // directly.
                    float scaleX = (float)sourceSize.Width / (float)imageSize.Width;
                    float scaleY = (float)sourceSize.Height / (float)imageSize.Height;
                    result.Resize((int)(result.GetDpiX() * scaleX), (int)(result.GetDpiY() * scaleY));
                    imageSize.Width = sourceSize.Width;
                    imageSize.Height = sourceSize.Height;
                }
            }
        }
        catch {
            if (result != null)
            {
                result.Dispose();
                result = null;
            }
        }
        return result;
    }
}
