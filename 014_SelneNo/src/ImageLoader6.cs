using System.IO;
using SelneNo;
using SelneNo.CoreExceptions;
using SelneNo.FileFormats.Bmp;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Wmf.Objects;
using SelneNo.Sources;
using SeekOrigin = System.IO.SeekOrigin;

/// <summary>
/// Converts a metafile device-independent bitmap into a raster image, optionally transformed and
/// resized to the destination size. It returns null instead of throwing.
/// </summary>
internal static class ImageLoader6
{
    /// <summary>
    /// Creates the raster image.
    /// </summary>
    /// <param name="bitmap">The device independent bitmap.</param>
    /// <param name="destRect">Rectangle that determines the location and size of
    /// the raster image used.</param>
    /// <param name="sourceRect">Existing rectangle that will be revised.</param>
    /// <param name="matrix">The matrix.</param>
    /// <param name="colorUsage">The background color as ARGB, or zero to keep the background.</param>
    /// <param name="mode">The stretch mode.</param>
    public static RasterImage LoadWmfBitmap(WmfDeviceIndependentBitmap bitmap, Rectangle destRect, ref Rectangle sourceRect, Matrix matrix, int colorUsage, EmfStretchMode mode)
    {
        // A null bitmap yields null.
        if (bitmap == null) return null;

        RasterImage result = null;
        try
        {
            // The stream is rewound because loading starts from the current position.
            Stream bmpStream = BitmapCache.ToStream(bitmap, true);
            bmpStream.Position = 0;
            // DisposeStream makes the loaded image own its stream. The same options are reused for
            // the fallback stream.
            LoadOptions ol = new LoadOptions() { DisposeStream = true };
            try { result = (BmpImage)Image.Load(bmpStream, ol); }
            catch (ImageLoadException)
            {
                // Fallback when the library's own BMP loader rejects the data: System.Drawing
                // decodes it and re-encodes it as a BMP the loader accepts.
                bmpStream.Position = 0;
                System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(bmpStream);
                try
                {
                    MemoryStream msBmp = new MemoryStream();
                    bmp.Save(msBmp, System.Drawing.Imaging.ImageFormat.Bmp);
                    msBmp.Seek(0, SeekOrigin.Begin);
                    result = (BmpImage)Image.Load(msBmp, ol);
                }
                finally
                {
                    bmp.Dispose();
                }
            }

            // A null or identity matrix skips the redraw and only resizes.
            if (matrix != null && !MatrixHelper3.IsIdentity(matrix))
            {
                BmpImage im = null;
                try
                {
                    // The canvas has the source size, so the transformed image is drawn into the
                    // same width and height.
                    im = (BmpImage)Image.Create(new SelneNo.ImageOptions.BmpOptions() { Source = new StreamSource(new MemoryStream()) }, result.Width, result.Height);
                    var gr = new Graphics(im);
                    gr.BeginUpdate();
                    // A zero colour leaves the new canvas uncleared.
                    if (colorUsage != 0)
                    {
                        gr.Clear(Color.FromArgb(colorUsage));
                    }

                    gr.Transform = matrix;
                    gr.DrawImage(result, 0, 0, result.Width, result.Height);
                    gr.EndUpdate();

                    // The resize factors are destination over source. With dest 200×50, source
                    // 100×100 and a 64×64 image, the image becomes 128×32.
                    if (destRect.Width != sourceRect.Width || destRect.Height != sourceRect.Height)
                    {
                        var wr = (float)destRect.Width / sourceRect.Width;
                        var hr = (float)destRect.Height / sourceRect.Height;
                        im.Resize((int)(im.Width * wr), (int)(im.Height * hr));
                        // sourceRect is updated so the caller sees that it now matches destRect.
                        sourceRect.Width = destRect.Width;
                        sourceRect.Height = destRect.Height;
                    }

                    // The untransformed image is replaced by the canvas and must be disposed here.
                    result.Dispose();
                    result = im;
                }
                catch
                {
                    // Any failure disposes both images and leaves result null. The exception is
                    // not rethrown.
                    if (im != null) im.Dispose();
                    if (result != null)
                    {
                        result.Dispose();
                        result = null;
                    }
                }
            }
            else
            {
                // Resizes in place with the same ratio rule as the transformed branch.
                if (destRect.Width != sourceRect.Width || destRect.Height != sourceRect.Height)
                {
                    var wr = (float)destRect.Width / sourceRect.Width;
                    var hr = (float)destRect.Height / sourceRect.Height;
                    result.Resize((int)(result.Width * wr), (int)(result.Height * hr));
                    sourceRect.Width = destRect.Width;
                    sourceRect.Height = destRect.Height;
                }
            }
        }
        catch
        {
            // Any failure, including during load, yields null after disposing a partial result.
            if (result != null)
            {
                result.Dispose();
                result = null;
            }
        }

        return result;
    }
}
