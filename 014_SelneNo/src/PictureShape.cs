/*
 * Scene node for a picture placed by origin and size, whose image bytes sit in a stream the shape
 * owns. Factories build shapes from a file, a memory stream or a pixel array, and ApplyAlphaMask
 * derives a PNG whose transparency follows a mask. ConvertForFormat routes by detected image type.
 * Shallow clones share the stream reference, and both the Stream setter and OnLoad dispose the
 * current stream.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

internal sealed class PictureShape : SceneNode
{
    /// <summary>
    /// Passes a null crop on, then rewinds a non-null stream to 0, which throws for a non-seekable
    /// stream, and selects SrcCopy; the other constructors leave the raster operation at its
    /// default.
    /// </summary>
    public PictureShape(PointF origin, SizeF size, Stream imageStream): this(origin, size, imageStream, null)
    {
        if (imageStream != null)
        {
            _stream.Position = 0;
            TernaryRasterOperation = RasterOperation.SrcCopy;
        }
    }

    public PictureShape(PointF origin, SizeF size) { _origin = origin;_size = size;_crop = null; }
    public PictureShape(PointF origin, SizeF size, Stream imageStream, CropSettings crop, ColorRange chromaKey): this(origin, size, imageStream, crop)
    {
        _chromaKey = chromaKey;
    }

    public PictureShape(PointF origin, SizeF size, Stream imageStream, CropSettings crop)
    {_origin = origin;
    _size = size;
    _crop = crop;_stream = imageStream;
    }

    public PointF Origin { get{ return _origin;} set{_origin = value;}}

    public SizeF Size { get{ return _size;} set{_size = value;}}

    public RectangleF Bounds { get{ return new RectangleF(_origin, _size);}}

    public Stream Stream { get{ return _stream;} set{SetStream(value);}}

    public ImageFormat6 ImageType { get{ return ImageDataReader.ttl(_stream);}}

    public CropSettings Crop { get{ return _crop;} set{_crop = value;}}

    public Hyperlink2 Hyperlink { get{ return _hyperlink;} set{_hyperlink = value;}}

    public ColorRange ChromaKey { get{ return _chromaKey;} set{_chromaKey = value;}}

    public PdfCompression Compression { get{ return _compression;} set{_compression = value;}}

    public RasterOperation TernaryRasterOperation { get{ return _rasterOperation;} set{_rasterOperation = value;}}

    public string AspectRatio { get{ return _aspectRatio;} set{_aspectRatio = value;}}

    public bool NotDisposeStream { get{ return _notDisposeStream;} set{_notDisposeStream = value;}}

    /// <summary>
    /// The clone shares every field except the stream, which comes from DataHelper.buwn, and the
    /// crop, which is cleared; the source is left unchanged.
    /// </summary>
    public static PictureShape CloneBlank(PictureShape source)
    {
        PictureShape clone = source.ShallowClone();
        clone._stream = DataHelper.buwn();
        clone.Crop = null;
        return clone;
    }

    public static PictureShape ApplyAlphaMask(PictureShape source, BrushDescriptor colorAutomata, bool invertMask)
    {
        Stream stream = source._stream;
        BitmapWrapper rasterImage = new BitmapWrapper(stream);
        rasterImage.ApplyColorMatrix();
        using (Bitmap bitmap = new Bitmap(rasterImage.GetWidth(),rasterImage.GetHeight(),PixelFormat.Format32bppArgb))
        {
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                CompositeShape imageRectangle = CompositeShape.FromRectangle(new RectangleF(PointF.Empty, new SizeF(rasterImage.GetWidth(), rasterImage.GetHeight())));
                imageRectangle.SetBrush(colorAutomata);

                (new PageRenderer2()).RenderPage(imageRectangle, graphics);

                // Format32bppArgb stores four bytes per pixel in blue, green, red, alpha order,
                // with stride equal to width times four.
                var bitmapData = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
                var size = bitmapData.Stride * bitmapData.Height;
                var rgb = new byte[size];
                System.Runtime.InteropServices.Marshal.Copy(bitmapData.Scan0, rgb, 0, size);

                // The mask is read as packed three-byte pixels, and only the first byte of each is
                // tested. k starts at 3, the first alpha byte, and moves four per mask pixel: mask
                // bytes 6 to 8 belong to pixel 2, whose alpha is rgb[11].
                var mask = rasterImage.ToEncodedImage(false, false).avpw();
                int k = 3;
                // Inverted, a non-zero mask pixel makes the output pixel transparent; otherwise a
                // zero mask pixel does.
                if (invertMask)
                {
                    for (int i = 0; i < mask.Length; i += 3)
                    {
                        if (mask[i] != 0)
                        {
                            rgb[k] = 0;
                        }

                        k += 4;
                    }
                }
                else
                {
                    for (int i = 0; i < mask.Length; i += 3)
                    {
                        if (mask[i] == 0)
                        {
                            rgb[k] = 0;
                        }

                        k += 4;
                    }
                }

                System.Runtime.InteropServices.Marshal.Copy(rgb, 0, bitmapData.Scan0, size);
                bitmap.UnlockBits(bitmapData);

                // The PNG stream goes to a new shape that keeps the source's origin, size, crop
                // and chroma key; the source is not modified.
                var ms = new TempFileStream();
                {
                    bitmap.Save(ms, ImageFormat.Png);
                    return new PictureShape(source.Origin, source.Size, ms, source.Crop, source.ChromaKey);
                }
            }
        }
    }

    public static PictureShape FromFile(PointF origin, SizeF size, string filePath)
    {
        // Opened read-only; the new shape owns the file stream from here on.
        var fileStream = new System.IO.FileStream(filePath,FileMode.Open,FileAccess.Read);
        return new PictureShape(origin, size, fileStream);
    }

    public void SaveImage(int[] imageData, Rectangle tileRect)
    {
        Compression = PdfCompression.Jpeg;
        SaveImage(imageData, tileRect, ImageFormat.Jpeg);
    }

    public void SaveImage(int[] imageData, Rectangle tileRect, ImageFormat imageFormat)
    {
        int width = tileRect.Width;
        int height = tileRect.Height;
        // Bitmap(width, height) is Format32bppArgb, which matches the four bytes per pixel in
        // CopyPixels. imageData must hold width times height values, row by row.
        using (Bitmap bitmap = new Bitmap(width, height))
        {
            CopyPixels(bitmap, imageData, new Rectangle(0, 0, width, height));
            var ms = new TempFileStream();
            {
                bitmap.Save(ms, imageFormat);
                // The setter disposes any previous stream; if RepairBitmapStream returns a
                // different stream, the TempFileStream is disposed the same way.
                Stream = ms;
                if (imageFormat.Equals(ImageFormat.Bmp))
                {
                    Stream = BitmapWrapper.RepairBitmapStream(this._stream);
                }
            }
        }
    }

    public override void __nd0648ff5de115ffec6462e08(ElementVisitor graphicsPath)
    {
        if (IsDisplayed())
        {
            graphicsPath.ApplyStyle(this);
        }
    }

    public override void __ne456776b0aceee722e944f52(ref PointF startPoint, ref PointF endPoint, TransformMatrix transformationMatrix)
    {
        // Whatever the base call writes into both points is replaced below.
        base.__ne456776b0aceee722e944f52(ref startPoint, ref endPoint, transformationMatrix);
        var transformStartPoint = transformationMatrix.bonn(_origin);
        var transformEndPoint = transformationMatrix.bonn(new PointF(_origin.X + _size.Width, _origin.Y + _size.Height));
        // Min and max of the two transformed corners keep startPoint top-left under mirroring:
        // origin (10, 20), size (30, 40), X negated gives (-10, 20) and (-40, 60), so the result
        // is (-40, 20) to (-10, 60).
        var maxX = Math.Max(transformStartPoint.X, transformEndPoint.X);
        var maxY = Math.Max(transformStartPoint.Y, transformEndPoint.Y);
        var minX = Math.Min(transformStartPoint.X, transformEndPoint.X);
        var minY = Math.Min(transformStartPoint.Y, transformEndPoint.Y);
        startPoint = new PointF(minX, minY);
        endPoint = new PointF(maxX, maxY);
    }

    internal static unsafe void CopyPixels(Bitmap bitmap, int[] imageData, Rectangle tileRect)
    {
        var bounds = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
        var ilm = ImageLockMode.WriteOnly;
        // Because && binds tighter than ||, ReadWrite is chosen for 24-bit bitmaps and for indexed
        // bitmaps whose tile edge is off a 32-bit boundary (32 pixels at 1 bit, 8 at 4 bits).
        // ReadWrite loads the existing bits into the locked buffer.
        if (bitmap.PixelFormat == PixelFormat.Format24bppRgb
            ||
            bitmap.PixelFormat == PixelFormat.Format1bppIndexed
            && (tileRect.Left % 32 != 0
            || (tileRect.Right % 32 != 0 && tileRect.Right < bitmap.Width))
            || bitmap.PixelFormat == PixelFormat.Format4bppIndexed
            && (tileRect.Left % 8 != 0
                || (tileRect.Right % 8 != 0 && tileRect.Right < bitmap.Width))
        )
        {
            ilm = ImageLockMode.ReadWrite;
        }

        var bitmapData = bitmap.LockBits(bounds, ilm,  bitmap.PixelFormat);

        try
        {
            var start = (byte*) (bitmapData.Scan0).ToPointer();
            for (var j = tileRect.Top; j < tileRect.Bottom; j++)
            {
                // imageData holds only the tile while the bitmap is addressed absolutely: for a
                // tile at (5, 2) of width 3, row 3 reads imageData[3..5] into bytes 20 to 31.
                var localOffset = (j - tileRect.Top) * tileRect.Width;
                var start1 = (j * bitmapData.Stride);
                var offset = localOffset;
                for (var i = tileRect.Left; i < tileRect.Right; i++)
                {
                    // Each value is stored as one four-byte int; tileRect must lie inside the
                    // bitmap and imageData must hold Width times Height values.
                    var value = imageData[offset++];
                    *(int*) (start + i * 4 + start1) = value;
                }
            }
        }
        finally
        {
                // Runs even when a write throws, so the bitmap is not left locked.
                bitmap.UnlockBits(bitmapData);
        }
    }

    /// <summary>
    /// memoryStream is closed when the constructor throws; otherwise it belongs to the shape.
    /// </summary>
    public static PictureShape FromMemory(PointF origin, SizeF size, MemoryStream memoryStream)
    {
        try
        {
            return new PictureShape(origin, size, memoryStream);
        }
        catch
        {
            memoryStream.Close();
            throw;
        }
    }

    internal PictureShape ConvertForFormat(ElementVisitor graphics, ShapeImageFactory imageHandler, bool forceRaster, bool useAntialiasing)
    {
        // useAntialiasing fills ConvertVectorImage's first parameter, so true sends WMF and EMF
        // straight to rasterization. Bitmap types return this same instance, not a copy.
        switch (ImageType)
        {
            case ImageFormat6.Wmf:
            case ImageFormat6.Emf:
                return ConvertVectorImage(useAntialiasing, imageHandler, forceRaster, graphics);
            case ImageFormat6.Bmp:
            case ImageFormat6.Png:
            case ImageFormat6.Jpeg:
            case ImageFormat6.Gif:
            case ImageFormat6.Tiff:
            case ImageFormat6.Icon:
                return this;
            case ImageFormat6.Unknown:
            default:
                return CloneBlank(this);
        }
    }

    private static void ScaleDown(ShapeGroup2 image)
    {
        // Only a factor below 1 scales: a largest coordinate of 65532 gives 0.5, so the geometry
        // is halved and the prepended 2x transform keeps the drawn size.
        var scale = GetScaleFactor(image);
        if (scale >= 1.0f)
            return;
        var scaleCalcher = new ScalingVisitor();
        scaleCalcher.SetScalePointSizes(true);
        scaleCalcher.ApplyScale(image, scale);
        if (image.RenderTransform == null)
            image.SetRenderTransform(new TransformMatrix());
        image.RenderTransform.bonp(1/scale, 1/scale, MatrixOrder.Prepend);
    }

    private static float GetScaleFactor(ShapeGroup2 image)
    {
        var boundChecker = new ClipBoundsCollector();
        boundChecker.Restart(image);
        if (!boundChecker.HasValue())
            return 1.0f;
        // Large negative coordinates count too; below 32767 (Int16.MaxValue) no scaling is needed,
        // otherwise the factor brings the largest value to 32766.
        var maxVal = Math.Max(Math.Abs(boundChecker.MaxValue()), Math.Abs(boundChecker.MinValue()));
        if (maxVal < 32767)
            return 1;

        return (float) 32766/maxVal;
    }

    private PictureShape ConvertVectorImage(bool disableVectorImageFallback, ShapeImageFactory imageHandler, bool forceRaster,
        ElementVisitor graphics)
    {
        if (disableVectorImageFallback)
        {
            return ConvertToRaster();
        }

        // Checked after CreateShape; when it is flagged, the vector shape is dropped and the
        // picture is rasterized.
        var expandedCacheData = new ProcessingFlag();
        ShapeGroup2 kShape;
        try
        {
            kShape = imageHandler.CreateShape(this, expandedCacheData);
            if (forceRaster)
            {
                ScaleDown(kShape);
            }
        }
        catch (Exception)
        {
            return null;
        }

        if (expandedCacheData.IsFlagged())
        {
            return ConvertToRaster();
        }

        // The vector shape is drawn straight into the visitor, and null is returned as on failure.
        kShape.__nd0648ff5de115ffec6462e08(graphics);
        return null;
    }

    private PictureShape ConvertToRaster()
    {
        try
        {
            // The copy shares every field except the stream, which is replaced by the converted
            // one; this shape keeps its own stream.
            var imageData = ShallowClone();
            imageData._stream = ImageDataReader.tuv(Stream);
            return imageData;
        }
        catch
        {
            return null;
        }
    }

    private void SetStream(Stream stream)
    {
        // The same stream is not disposed while in use; a different one replaces the old, which is
        // disposed even if a shallow clone still refers to it.
        if (stream == _stream)
            return;

        if (_stream != null) _stream.Dispose();
        _stream = stream;
    }

    private PictureShape ShallowClone()
    {
        return (PictureShape) MemberwiseClone ( );
    }

    protected override void OnLoad(){
        // NotDisposeStream leaves the stream to the caller; otherwise it is disposed and nulled so
        // later reads see no stream.
        if (_stream != null && !NotDisposeStream)
        {
            _stream.Dispose();
            _stream = null;
        }

        base.OnLoad();
    }

    private Stream _stream;
    private CropSettings _crop;
    private Hyperlink2 _hyperlink;
    private ColorRange _chromaKey;
    private PdfCompression _compression;
    private RasterOperation _rasterOperation;
    private string _aspectRatio;
    private bool _notDisposeStream;
    private PointF _origin = PointF.Empty;
    private SizeF _size = SizeF.Empty;
}
