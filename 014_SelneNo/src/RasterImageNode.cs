/// <summary>
/// Represents a positioned image in a render tree whose encoded bytes live in a stream the node
/// normally owns. SetSource disposes the stream it replaces, and ReleaseResources disposes the
/// current one unless it is flagged as shared. Rasterize checks the format detected from the stream
/// and passes bitmap formats through unchanged. It sends EMF and WMF to RenderVector, which either
/// draws a canvas through the visitor or falls back to a resized raster copy. Any other format is
/// replaced by a copy holding a resource stream. Static helpers build nodes from files, memory
/// streams or raw pixels, and ApplyEffect produces a brush fill masked by the image as a new
/// PNG-backed node.
/// </summary>
internal sealed class RasterImageNode : Aspose.Rendering.GarmenixNode
{
    private System.IO.Stream source;
    private System.Drawing.PointF origin = System.Drawing.PointF.Empty;
    private System.Drawing.SizeF extent = System.Drawing.SizeF.Empty;
    private CropRegion options;
    private PageLink profile;
    private ColorRange filter;
    private ImageKind2 kind;
    private RasterOperation flags;
    private string tag;
    private bool isSharedSource;

    /// <summary>
    /// Takes ownership of the stream. When a stream is given, it is rewound to the start and the
    /// raster operation is set to SourceCopy; a null stream keeps the default flags.
    /// </summary>
    public RasterImageNode(System.Drawing.PointF origin, System.Drawing.SizeF extent, System.IO.Stream stream)
        : this(origin, extent, stream, (CropRegion)null)
    {
        if (stream == null)
        {
            return;
        }

        source.Position = 0L;
        SetFlags(RasterOperation.SourceCopy);
    }

    /// <summary>
    /// Creates a node with no source stream and no crop options.
    /// </summary>
    public RasterImageNode(System.Drawing.PointF origin, System.Drawing.SizeF extent)
    {
        this.origin = origin;
        this.extent = extent;
        options = null;
    }

    public RasterImageNode(System.Drawing.PointF origin, System.Drawing.SizeF extent, System.IO.Stream stream, CropRegion options, ColorRange filter)
        : this(origin, extent, stream, options)
    {
        this.filter = filter;
    }

    public RasterImageNode(System.Drawing.PointF origin, System.Drawing.SizeF extent, System.IO.Stream stream, CropRegion options)
    {
        this.origin = origin;
        this.extent = extent;
        this.options = options;
        source = stream;
    }

    public System.Drawing.PointF GetOrigin()
    {
        return origin;
    }

    public void SetOrigin(System.Drawing.PointF value)
    {
        origin = value;
    }

    public System.Drawing.SizeF GetExtent()
    {
        return extent;
    }

    public void SetExtent(System.Drawing.SizeF value)
    {
        extent = value;
    }

    public System.Drawing.RectangleF GetBounds()
    {
        return new System.Drawing.RectangleF(origin, extent);
    }

    public System.IO.Stream GetSource()
    {
        return source;
    }

    public void SetSource(System.IO.Stream value)
    {
        // Disposes the current stream when a different one is given, so the node owns whatever
        // stream is passed in.
        ReplaceSource(value);
    }

    public ContentKind GetContentKind()
    {
        // The format is detected from the stream contents on every call, so the result follows the
        // current source.
        return ImageFormatDetector.DetectFormat(source);
    }

    public CropRegion GetOptions()
    {
        return options;
    }

    public void SetOptions(CropRegion value)
    {
        options = value;
    }

    public PageLink GetProfile()
    {
        return profile;
    }

    public void SetProfile(PageLink value)
    {
        profile = value;
    }

    public ColorRange GetFilter()
    {
        return filter;
    }

    public void SetFilter(ColorRange value)
    {
        filter = value;
    }

    public ImageKind2 GetKind()
    {
        return kind;
    }

    public void SetKind(ImageKind2 value)
    {
        kind = value;
    }

    public RasterOperation GetFlags()
    {
        return flags;
    }

    public void SetFlags(RasterOperation value)
    {
        flags = value;
    }

    public string GetTag()
    {
        return tag;
    }

    public void SetTag(string value)
    {
        tag = value;
    }

    public bool IsSharedSourceValue()
    {
        return isSharedSource;
    }

    public void SetSharedSource(bool value)
    {
        isSharedSource = value;
    }

    public static RasterImageNode CloneWithEmptySource(RasterImageNode node)
    {
        // MemberwiseClone shares the stream; clearing it on the copy first stops SetSource from
        // disposing the stream the original node still uses.
        RasterImageNode copy = node.ShallowCopy();
        copy.source = null;
        copy.SetSource(GeneralUtils.OpenResourceStream());
        // Crop options are dropped along with the original content.
        copy.SetOptions(null);
        return copy;
    }

    public static RasterImageNode ApplyEffect(RasterImageNode node, BrushBase brush, bool invert)
    {
        // The grayscale image supplies both the mask and the size of the output bitmap.
        ImageWrapper wrapper = new ImageWrapper(node.source);
        wrapper.ApplyGrayscale();
        System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(wrapper.GetWidth(), wrapper.GetHeight(), System.Drawing.Imaging.PixelFormat.Format32bppArgb);
        try
        {
            System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmap);
            try
            {
                // Fills a rectangle the size of the image with the brush, so every pixel starts
                // out in the brush colour.
                Aspose.Rendering.GarmenixPath garmenixPath = Aspose.Rendering.GarmenixPath.FromRectangle(new System.Drawing.RectangleF(System.Drawing.PointF.Empty, new System.Drawing.SizeF(wrapper.GetWidth(), wrapper.GetHeight())));
                garmenixPath.SetBrush(brush);

                new GdiRenderer().RenderNode(garmenixPath, graphics);

                System.Drawing.Imaging.BitmapData bitmapData = bitmap.LockBits(new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height), System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                int byteCount = bitmapData.Stride * bitmapData.Height;
                byte[] pixels = new byte[byteCount];
                System.Runtime.InteropServices.Marshal.Copy(bitmapData.Scan0, pixels, 0, byteCount);
                // Alpha is the fourth byte of each 32-bit ARGB pixel, hence the start at index 3
                // and steps of 4. The mask holds three bytes per pixel, and only the first byte of
                // each is tested.
                int alphaIndex = 3;
                byte[] mask = wrapper.ExtractPixelData(false, false).ToArray();
                int i;
                // With invert set, pixels whose mask byte is nonzero become transparent; without
                // it, pixels whose mask byte is zero do. For example, a first mask byte of 0
                // without invert sets pixels[3] to 0.
                if (invert)
                {
                    for (i = 0; i < mask.Length; i += 3)
                    {
                        if (mask[i] != 0)
                        {
                            pixels[alphaIndex] = 0;
                        }

                        alphaIndex += 4;
                    }
                }
                else
                {
                    for (i = 0; i < mask.Length; i += 3)
                    {
                        if (mask[i] == 0)
                        {
                            pixels[alphaIndex] = 0;
                        }

                        alphaIndex += 4;
                    }
                }

                // Copies the edited bytes back before unlocking so that the alpha changes reach
                // the bitmap.
                System.Runtime.InteropServices.Marshal.Copy(pixels, 0, bitmapData.Scan0, byteCount);
                bitmap.UnlockBits(bitmapData);

                TempFileStream output = new TempFileStream();
                try
                {
                    bitmap.Save(output, System.Drawing.Imaging.ImageFormat.Png);
                    // On success, the new node owns the PNG stream; the catch disposes it only
                    // when saving or construction throws.
                    return new RasterImageNode(node.GetOrigin(), node.GetExtent(), output, node.GetOptions(), node.GetFilter());
                }
                catch
                {
                    ((System.IDisposable)output).Dispose();
                    throw;
                }
            }
            finally
            {
                if (graphics != null)
                {
                    ((System.IDisposable)graphics).Dispose();
                }
            }
        }
        finally
        {
            ((System.IDisposable)bitmap).Dispose();
        }
    }

    /// <summary>
    /// Opens the file read-only and hands the stream to the node, which then owns it.
    /// </summary>
    public static RasterImageNode FromFile(System.Drawing.PointF origin, System.Drawing.SizeF extent, string path)
    {
        System.IO.FileStream stream = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read);
        return new RasterImageNode(origin, extent, stream);
    }

    public void SetPixels(int[] pixels, System.Drawing.Rectangle area)
    {
        // Records the kind as JPEG to match the encoding used below.
        SetKind(ImageKind2.Jpeg);
        SetPixels(pixels, area, System.Drawing.Imaging.ImageFormat.Jpeg);
    }

    public void SetPixels(int[] pixels, System.Drawing.Rectangle area, System.Drawing.Imaging.ImageFormat format)
    {
        int width = area.Width;
        int height = area.Height;
        // The bitmap is sized to the area and the pixels are copied to its top-left corner, so the
        // array must hold area.Width times area.Height values in row order.
        System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(width, height);
        try
        {
            CopyPixels(bitmap, pixels, new System.Drawing.Rectangle(0, 0, width, height));
            TempFileStream output = new TempFileStream();
            try
            {
                bitmap.Save(output, format);
                SetSource(output);
                // The node now owns the stream, so clearing the local variable keeps the finally
                // block from disposing it.
                output = null;
                if (format.Equals(System.Drawing.Imaging.ImageFormat.Bmp))
                {
                    // BMP output is replaced by the repaired stream; ReplaceSource disposes the
                    // stream it supersedes unless the same instance comes back.
                    SetSource(ImageWrapper.RepairLegacyBmp(source));
                }
            }
            finally
            {
                if (output != null)
                {
                    ((System.IDisposable)output).Dispose();
                }
            }
        }
        finally
        {
            ((System.IDisposable)bitmap).Dispose();
        }
    }

    public override void Accept(RenderVisitor visitor)
    {
        // Invisible nodes are skipped entirely.
        if (IsVisible())
        {
            visitor.DrawShape(this);
        }
    }

    public override void ComputeBounds(ref System.Drawing.PointF min, ref System.Drawing.PointF max, Transform2D transform)
    {
        // The base call runs first, but min and max are then overwritten from this node's own
        // corners.
        base.ComputeBounds(ref min, ref max, transform);
        System.Drawing.PointF start = transform.TransformPoint(origin);
        Transform2D pointTransform = transform;
        System.Drawing.SizeF size = GetExtent();
        // Only the origin and the opposite corner are transformed, and taking min and max keeps
        // the box ordered under flips. For example, origin (10,10), extent (5,5) and a mirror in X
        // give (-10,10) and (-15,15), so min is (-15,10) and max is (-10,15).
        System.Drawing.PointF end = pointTransform.TransformPoint(new System.Drawing.PointF(origin.X + size.Width, origin.Y + extent.Height));
        float maxX = System.Math.Max(start.X, end.X);
        float maxY = System.Math.Max(start.Y, end.Y);
        float minX = System.Math.Min(start.X, end.X);
        float minY = System.Math.Min(start.Y, end.Y);
        min = new System.Drawing.PointF(minX, minY);
        max = new System.Drawing.PointF(maxX, maxY);
    }

    internal unsafe static void CopyPixels(System.Drawing.Bitmap bitmap, int[] pixels, System.Drawing.Rectangle area)
    {
        System.Drawing.Rectangle rect = new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height);
        System.Drawing.Imaging.ImageLockMode imageLockMode = System.Drawing.Imaging.ImageLockMode.WriteOnly;
        // Read-write locking is used for 24bpp bitmaps, and for indexed bitmaps when an area edge
        // inside the bitmap is not a multiple of 32 pixels (1bpp) or 8 pixels (4bpp). This keeps
        // the bits outside the area in any shared bytes; otherwise write-only locking is used.
        if (bitmap.PixelFormat == System.Drawing.Imaging.PixelFormat.Format24bppRgb || (bitmap.PixelFormat == System.Drawing.Imaging.PixelFormat.Format1bppIndexed && ((area.Left % 32 != 0) || ((area.Right % 32 != 0) && area.Right < bitmap.Width))) || (bitmap.PixelFormat == System.Drawing.Imaging.PixelFormat.Format4bppIndexed && ((area.Left % 8 != 0) || ((area.Right % 8 != 0) && area.Right < bitmap.Width))))
        {
            imageLockMode = System.Drawing.Imaging.ImageLockMode.ReadWrite;
        }

        System.Drawing.Imaging.BitmapData bitmapData = bitmap.LockBits(rect, imageLockMode, bitmap.PixelFormat);
        try
        {
            byte* ptr = (byte*)bitmapData.Scan0.ToPointer();
            for (int y = area.Top; y < area.Bottom; y++)
            {
                // Pixels are read row by row from a packed array starting at the area's top-left
                // corner. For an area with Left 2, Top 3 and Width 4, the pixel at x 3, y 4 is
                // pixels[5].
                int sourceRow = (y - area.Top) * area.Width;
                int rowOffset = y * bitmapData.Stride;
                int index = sourceRow;
                for (int x = area.Left; x < area.Right; x++)
                {
                    int pixel = pixels[index++];
                    *(int*)(ptr + x * 4 + rowOffset) = pixel;
                }
            }
        }
        finally
        {
            // Unlocking in finally releases the bitmap even if an array index runs out of range.
            bitmap.UnlockBits(bitmapData);
        }
    }

    public static RasterImageNode FromMemoryStream(System.Drawing.PointF origin, System.Drawing.SizeF extent, System.IO.MemoryStream stream)
    {
        try
        {
            return new RasterImageNode(origin, extent, stream);
        }
        catch
        {
            // Closes the caller's stream if construction fails, since no node took ownership of
            // it.
            stream.Close();
            throw;
        }
    }

    internal RasterImageNode Rasterize(RenderVisitor visitor, ShapeCanvasFactory factory, bool normalizeScale, bool preferRaster)
    {
        // Bitmap formats are returned unchanged, metafiles go through RenderVector, and any other
        // format yields a copy with a resource stream and no crop options.
        switch (GetContentKind())
        {
            case ContentKind.Emf:
            case ContentKind.Wmf:
                return RenderVector(preferRaster, factory, normalizeScale, visitor);
            case ContentKind.Bmp:
            case ContentKind.Jpeg:
            case ContentKind.Png:
            case ContentKind.Gif:
            case ContentKind.Tiff:
            case ContentKind.Icon:
                return this;
            default:
                return CloneWithEmptySource(this);
        }
    }

    private static void NormalizeScale(Aspose.Rendering.GarmenixCanvas canvas)
    {
        // A factor of 1 means the coordinates already fit, and the canvas is left unchanged.
        float factor = ComputeScaleFactor(canvas);
        if (factor >= 1f)
        {
            return;
        }

        ScalingVisitor scaler = new ScalingVisitor();
        scaler.SetScalesStrokes(true);
        // Content is shrunk by the factor, stroke widths included, and the inverse scale is
        // prepended to the transform so the drawn size stays the same. For example, a bound of
        // 65532 gives a factor of 0.5: coordinates are halved and the transform doubles them back.
        scaler.SetScale(canvas, factor);
        if (canvas.GetTransform() == null)
        {
            canvas.SetTransform(new Transform2D());
        }

        canvas.GetTransform().Scale(1f / factor, 1f / factor, System.Drawing.Drawing2D.MatrixOrder.Prepend);
    }

    private static float ComputeScaleFactor(Aspose.Rendering.GarmenixCanvas canvas)
    {
        // Gathers the extreme coordinate values of the canvas contents.
        BoundsCollector collector = new BoundsCollector();
        collector.Reset(canvas);
        if (!collector.HasBounds())
        {
            return 1f;
        }

        // The largest absolute coordinate decides. Values under 32767 need no scaling; a larger
        // one is mapped so the extreme lands at 32766.
        float bound = System.Math.Max(System.Math.Abs(collector.GetMaxBound()), System.Math.Abs(collector.GetMinBound()));
        if (bound < 32767f)
        {
            return 1f;
        }

        return 32766f / bound;
    }

    /// <summary>
    /// A null return means either that the canvas was drawn through the visitor or that building it
    /// failed; a node is returned only for the raster fallback.
    /// </summary>
    private RasterImageNode RenderVector(bool preferRaster, ShapeCanvasFactory factory, bool normalizeScale, RenderVisitor visitor)
    {
        if (preferRaster)
        {
            return ResizeCopy();
        }

        FlagHolder flag = new FlagHolder();
        Aspose.Rendering.GarmenixCanvas garmenixCanvas;
        try
        {
            garmenixCanvas = factory.GetOrCreateCanvas(this, flag);
            if (normalizeScale)
            {
                NormalizeScale(garmenixCanvas);
            }
        }
        catch (System.Exception)
        {
            // Any failure while building or scaling the canvas yields null instead of an
            // exception.
            return null;
        }

        // When the factory leaves the flag active, the resized raster copy is used instead of
        // drawing the canvas.
        if (flag.GetActive())
        {
            return ResizeCopy();
        }

        garmenixCanvas.Accept(visitor);
        return null;
    }

    private RasterImageNode ResizeCopy()
    {
        try
        {
            RasterImageNode copy = ShallowCopy();
            // Clearing the shared stream on the copy stops SetSource from disposing the original
            // node's stream.
            copy.source = null;
            copy.SetSource(ImageFormatDetector.ResizeToPreferredSize(GetSource()));
            return copy;
        }
        catch
        {
            // Any failure during resizing yields null.
            return null;
        }
    }

    private void ReplaceSource(System.IO.Stream stream)
    {
        // Setting the same stream again must not dispose it.
        if (stream == source)
        {
            return;
        }

        if (source != null)
        {
            source.Dispose();
        }

        source = stream;
    }

    private RasterImageNode ShallowCopy()
    {
        return (RasterImageNode)MemberwiseClone();
    }

    protected override void ReleaseResources()
    {
        // Streams marked as shared are left undisposed here.
        if (source != null && !IsSharedSourceValue())
        {
            source.Dispose();
            source = null;
        }

        base.ReleaseResources();
    }
}
