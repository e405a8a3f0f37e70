/*
 * Turns EMF/WMF playback records into a tree of vector shapes: bitmaps, text runs, filled regions,
 * paths and clip changes. Each public method reads the current GraphicsState6 (world transform,
 * text alignment, colors, current position) and the EmfObjectTable (selected font, pen, brush),
 * builds shapes from the record data and adds them to the current canvas group. SaveState and
 * RestoreState move three stacks together (states, object table snapshots and canvas groups), so a
 * restore sends drawing back to the group that was current at the save. Text goes through
 * DrawText, or DrawGlyphText for glyph-index records, and both can advance the current position.
 * Bitmap records pass through FixBounds for negative extents and CropToSource for partial sources
 * before AddPicture wraps them with the world transform.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Objects;
using SelneNo.FileFormats.Emf.Emf.Records;
using SelneNo.FileFormats.Wmf.Consts;
using SelneNo.FileFormats.Wmf.Objects;

/// <summary>
/// Playback target for metafile records. It keeps the graphics state in the inherited state field
/// as a GraphicsState6, and it appends output to the inherited canvas group that SaveState and
/// RestoreState swap in and out.
/// </summary>
internal sealed class BitmapRenderer : VectorCanvasBase
{
    /// <summary>
    /// These are GDI text-alignment bits. UpdateCp (1) means text starts at the current position
    /// and moves it, instead of using the record's reference point.
    /// </summary>
    private const int TextAlignUpdateCp = 1;
    private const int TextAlignRight = 2;
    /// <summary>
    /// This value is also the mask for the horizontal bits: a masked result of 6 means centre, 2
    /// means right and 0 means left.
    /// </summary>
    private const int TextAlignCenter = 6;
    private const int TextAlignTop = 0;
    private const int TextAlignBottom = 8;
    /// <summary>
    /// This value is also the mask for the vertical bits: a masked result of 0 means top, 8 means
    /// bottom and 24 means baseline. For example, an alignment of 26 gives 26 &amp; 6 = 2 (right)
    /// and 26 &amp; 24 = 24 (baseline).
    /// </summary>
    private const int TextAlignBaseline = 24;
    private const int TextAlignRtlReading = 256;

    /// <summary>
    /// This holds the selected font, pen and brush, plus indexed objects. SaveState and
    /// RestoreState snapshot and restore it in step with the state stack.
    /// </summary>
    private readonly EmfObjectTable objectTable;
    /// <summary>
    /// This is extra spacing added after every character when measuring and laying out text.
    /// SetTextCharacterExtra sets it, and any nonzero value forces the per-character layout path in
    /// DrawText.
    /// </summary>
    private int textCharacterExtra;
    private bool isPlatformRestricted;
    /// <summary>
    /// This stack and savedCanvases are always pushed and popped together, so entry n of one
    /// matches entry n of the other.
    /// </summary>
    private readonly Stack<GraphicsState6> savedStates = new Stack<GraphicsState6>();
    private readonly Stack<ShapeGroup2> savedCanvases = new Stack<ShapeGroup2>();

    #region Constructors
    #region Public
    /// <summary>
    /// A null record is replaced by an empty EmfHeaderObject, so Metafile is never null. The
    /// world-transform-changed handler is wired to FlushFigure, which lets the base class deal with
    /// a pending figure whenever the transform changes.
    /// </summary>
    public BitmapRenderer(SelneNo.FileFormats.Emf.MetaObject record, SelneNo.ImageOptions.VectorRasterizationOptions vectorRasterizationOptions) : base(
        (IResolver)new NoOpScope(), vectorRasterizationOptions)
    {
        if (record == null)
            record = new EmfHeaderObject();

        Metafile = record;

        objectTable = new EmfObjectTable();
        // The background color is stored as a 32-bit ARGB value taken from the rasterization
        // options.
        state = new GraphicsState6(record, new GraphicsState.WorldTransformChangedHandler(FlushFigure), vectorRasterizationOptions.BackgroundColor.ToArgb());
        isPlatformRestricted = RuntimePlatform.IsNeverEnabled();
    }

    public EmfObjectTable GetObjectTable()
    {
        return objectTable;
    }

    public GraphicsState6 CurrentState()
    {
        return (GraphicsState6)state;
    }
    #endregion
    #endregion

    #region Methods
    #region Public
    /// <summary>
    /// The source DIB is loaded with the current stretch mode. An empty raster the size of the
    /// source rectangle is made as the blend target, and the two are blended only if both exist.
    /// Both rasters are disposed in the finally block even if loading or blending throws. The
    /// loader may change destination through the ref argument.
    /// </summary>
    public void PlayAlphaBlend(WmfDeviceIndependentBitmap image, Rectangle source, Rectangle destination, Matrix worldTransform, EmfBlendFunction blendFunction, int backgroundArgb)
    {
        RasterImage srcBitmap = null, dstBitmap = null;

        try
        {
            // This is the same loader that PlayBitBlt and CreatePatternBitmap use. It receives the
            // world transform and background color and may adjust destination.
            RasterImage bitmap = ImageLoader6.LoadWmfBitmap(image, source, ref destination, worldTransform, backgroundArgb, CurrentState().StretchBltMode);

            srcBitmap = bitmap;
            dstBitmap = CreateEmptyRaster(source);

            if (srcBitmap != null && dstBitmap != null)
                BlendImages(srcBitmap, destination, dstBitmap, source, blendFunction);
        }
        finally
        {
            srcBitmap?.Dispose();
            dstBitmap?.Dispose();
        }
    }

    /// <summary>
    /// The source and destination rectangles share width and height, so no stretching is requested
    /// here. The raster operation chooses the outcome: pattern operations draw a bitmap built from
    /// the current brush, source operations draw the loaded image, PATCOPY and a SRCCOPY with no
    /// image add a rectangle outline, and D, PSDPXAX and any operation not listed draw nothing.
    /// </summary>
    public void PlayBitBlt(WmfDeviceIndependentBitmap image, int xSource, int ySource, int width, int height, WmfTernaryRasterOperation dwRop, int xDest, int yDest, Matrix worldTransform, int backgroundArgb, EmfDibColors colorUsage)
    {
        RasterImage patBitmap = null;

        Rectangle source = new Rectangle(xSource, ySource, width, height);
        Rectangle destination = new Rectangle(xDest, yDest, width, height);

        // The bitmap is loaded before the try block but is still disposed in its finally block.
        // That covers the paths that never draw it, such as PATINVERT or DPA.
        RasterImage bitmap = ImageLoader6.LoadWmfBitmap(image, source, ref destination, worldTransform, backgroundArgb, CurrentState().StretchBltMode);

        try
        {
            switch (dwRop)
            {
                case WmfTernaryRasterOperation.PATINVERT:
                    // PATINVERT is drawn as an XOR of a bitmap made from the selected brush (see
                    // CreatePatternBitmap). If the brush is neither solid nor a usable texture,
                    // nothing is drawn.
                    patBitmap = CreatePatternBitmap(source, ref destination, worldTransform, backgroundArgb);

                    if (patBitmap != null)
                        DrawImage((RectangleF)source, patBitmap, RasterOperation.SRCINVERT);
                    break;

                case WmfTernaryRasterOperation.SRCINVERT:
                case WmfTernaryRasterOperation.SRCPAINT:
                case WmfTernaryRasterOperation.SRCAND:
                    // The ternary operation is cast to RasterOperation by number, so these three
                    // members need matching numeric values in both enums.
                    DrawImage((RectangleF)source, bitmap, (RasterOperation)dwRop);
                    break;

                case WmfTernaryRasterOperation.DPA:
                    // DPA (destination AND pattern) reuses the pattern bitmap with an AND
                    // operation.
                    patBitmap = CreatePatternBitmap(source, ref destination, worldTransform, backgroundArgb);

                    if (patBitmap != null)
                        DrawImage((RectangleF)source, patBitmap, RasterOperation.SRCAND);
                    break;

                case WmfTernaryRasterOperation.D:
                    break;

                case WmfTernaryRasterOperation.PSDPXAX:
                    break;

                case WmfTernaryRasterOperation.PATCOPY:
                    AddRectangleOutline((RectangleF)source);
                    break;

                case WmfTernaryRasterOperation.SRCCOPY:
                    if (bitmap != null)
                        DrawImage((RectangleF)source, bitmap, RasterOperation.SRCCOPY);
                    else
                        AddRectangleOutline((RectangleF)source);
                    break;
            }
        }
        finally
        {
            bitmap?.Dispose();
            patBitmap?.Dispose();
        }
    }

    /// <summary>
    /// Before the base class finishes the temporary path, the path's group level is set to the
    /// numeric value of the current binary raster mode.
    /// </summary>
    public override void FinishOutlinePath()
    {
        if (tempPath != null)
            tempPath.SetGroupLevel((int)CurrentState().Rop2Mode);

        base.FinishOutlinePath();
    }

    /// <summary>
    /// The DIB becomes a PictureShape at destBounds with size srcBounds. If the DIB has a header,
    /// FixBounds may first mirror the image and make negative sizes positive.
    /// </summary>
    public void PlayDibBitBlt(WmfDeviceIndependentBitmap image, System.Drawing.PointF destBounds, System.Drawing.SizeF srcBounds, WmfTernaryRasterOperation ternaryRasterOperation)
    {
        Stream imageStream;

        imageStream = BitmapCache.GetStream(image, true);

        if (image.Header != null)
            imageStream = FixBounds(imageStream, ref srcBounds, ref destBounds);

        var bitmap = new PictureShape(destBounds, srcBounds, imageStream)
        {
            TernaryRasterOperation = (RasterOperation)ternaryRasterOperation
        };

        AddPicture(bitmap);
    }

    /// <summary>
    /// Unlike PlayDibBitBlt, this method skips FixBounds when the destination, after the world
    /// transform, already equals sourceRect. Either way the size is forced positive afterwards.
    /// Cropping to sourceRect happens only when RuntimePlatform.IsNeverEnabled() is false.
    /// </summary>
    public void PlayStretchDibBits(WmfDeviceIndependentBitmap image, System.Drawing.Rectangle sourceRect, System.Drawing.PointF destBounds, System.Drawing.SizeF srcBounds, WmfTernaryRasterOperation ternaryRasterOperation)
    {
        var imageStream = BitmapCache.GetStream(image, true);
        // The stream is rewound because it may have been read before, and FixBounds or
        // CropToSource decode it from its current position.
        imageStream.Position = 0;

        imageStream = CurrentState().GetWorldTransform().TransformRect(new System.Drawing.RectangleF(destBounds, srcBounds)) == sourceRect
                          ? imageStream
                          : FixBounds(imageStream, ref srcBounds, ref destBounds);

        // FixBounds already makes negative sizes positive, but when it is skipped the size can
        // still be negative. Taking the absolute value here keeps the PictureShape size positive
        // on both paths.
        srcBounds.Width = (float)System.Math.Abs(srcBounds.Width);
        srcBounds.Height = (float)System.Math.Abs(srcBounds.Height);

        var bitmap = new PictureShape(destBounds, srcBounds, imageStream)
        {
            TernaryRasterOperation = (RasterOperation)ternaryRasterOperation
        };

        if (!RuntimePlatform.IsNeverEnabled())
            CropToSource(image, sourceRect, bitmap);

        AddPicture(bitmap);
    }
    #endregion

    #region Private
    /// <summary>
    /// The picture is wrapped in its own group so that the current world transform applies only to
    /// this picture inside the canvas.
    /// </summary>
    private void AddPicture(PictureShape bitmap)
    {
        var bitmapObject = new ShapeGroup2();
        bitmapObject.AddChild(bitmap);
        bitmapObject.SetRenderTransform(CurrentState().GetWorldTransform());
        canvas.AddChild(bitmapObject);
    }

    /// <summary>
    /// Crop image according source rectangle 
    /// </summary>
    private static void CropToSource(WmfDeviceIndependentBitmap image, System.Drawing.Rectangle sourceRect, PictureShape bitmap)
    {
        if (image.Header == null)
            return;

        if (image.Header is WmfBitmapInfoHeader header)
        {
            if (sourceRect.X == 0 && sourceRect.Y == 0 && sourceRect.Width == header.Width && sourceRect.Height == header.Height)
                return;
        }
        else if (image.Header is WmfBitmapCoreHeader coreHeader)
        {
            if (sourceRect.X == 0)
            {
                if (sourceRect.Y == 0 && sourceRect.Width == coreHeader.Width && sourceRect.Height == coreHeader.Height)
                    return;
            }
        }

        var bitmapStream = bitmap.Stream;
        bitmapStream.Position = 0;

        System.Drawing.Bitmap result = null;
        try
        {
            // Decode failures are swallowed so that the custom loader below can try the same
            // stream.
            result = (System.Drawing.Bitmap)System.Drawing.Image.FromStream(bitmapStream);
        }
        catch
        {
            // maybe Pixelformat not supported by GDI
        }

        if (result != null)
        {
            // .NET Managed bitmap
            var preSize = result.Size;

            // With the System.Drawing decode, the crop happens when the origin is not 0,0 or the
            // source rectangle is smaller than the decoded image. A larger source rectangle keeps
            // the full image. The cropped result is saved as BMP into a new stream, rewound for
            // later readers.
            if (sourceRect.X != 0 || sourceRect.Y != 0 || sourceRect.Width < preSize.Width || sourceRect.Height < preSize.Height)
            {
                using (var @base = SelneNo.Extensions.ImageExtensions.Crop(result, sourceRect))
                {
                    bitmap.Stream = new MemoryStream();
                    @base.Save(bitmap.Stream, System.Drawing.Imaging.ImageFormat.Bmp);
                    bitmap.Stream.Position = 0;
                }
            }

            // The decoded bitmap is disposed on both paths, whether or not a crop was made,
            // because only the saved stream is kept.
            result.Dispose();
        }
        else
        {
            // Custom loading

            RasterImage bitmapObject;
            try
            {
                bitmapObject = (RasterImage)Image.Load(bitmapStream);
            }
            catch
            {
                return;
            }

            try
            {
                // This path uses a stricter test than the System.Drawing branch: any size
                // mismatch, larger or smaller, triggers a render of sourceRect into a new stream.
                if (sourceRect.X != 0 || sourceRect.Y != 0 || sourceRect.Width != bitmapObject.Width || sourceRect.Height != bitmapObject.Height)
                {
                    var croppedBitmapStream = ImageConverter.RenderToMemoryStream(bitmapObject, RectangleConversions.FromDrawingRectangle(sourceRect), null);

                    croppedBitmapStream.Position = 0;
                    bitmap.Stream = croppedBitmapStream;
                }
            }
            finally
            {
                bitmapObject.Dispose();
            }
        }
    }

    /// <summary>
    /// Fix srcBounds to positive values (Width and Height of image)
    /// and rotate image as required
    /// </summary>
    /// <param name="imageStream">Image data stream</param>
    /// <param name="srcBounds">Source bounds</param>
    /// <param name="destBounds">Destination bounds</param>
    /// <returns>New modified image stream</returns>
    private static Stream FixBounds(Stream imageStream, ref System.Drawing.SizeF srcBounds, ref System.Drawing.PointF destBounds)
    {
        // The width and height can be negative when the record mirrors the image. Each negative
        // axis is made positive, and the destination point moves by the negative amount so that
        // the image still covers the same span. Example: w = -100, h = 50, destBounds.X = 300
        // gives a horizontal flip, X = 200 and width 100.
        var w = srcBounds.Width;
        var h = srcBounds.Height;

        // if both numbers are positive
        if (w >= 0 && h >= 0)
            return imageStream;

        // flip on each axis whose number is negative

        System.Drawing.RotateFlipType rotateFlipType;
        if (w < 0 && h < 0)
        {
            // Both sizes are negative, so the image is flipped on both axes and both destination
            // coordinates are shifted.
            rotateFlipType = System.Drawing.RotateFlipType.RotateNoneFlipXY;

            // required destination point to save right result image
            srcBounds.Width = System.Math.Abs(w);
            srcBounds.Height = System.Math.Abs(h);
            destBounds.Y += h;
            destBounds.X += w;
        }
        else
        {
            if (h < 0)
            {
                // Rotate180FlipX is the same as a vertical flip (RotateNoneFlipY), which mirrors
                // only the negative height.
                rotateFlipType = System.Drawing.RotateFlipType.Rotate180FlipX;

                // required destination point to save right result image
                destBounds.Y += h;

                // and new height, negative -> positive
                srcBounds.Height = System.Math.Abs(h);
            }
            else
            {
                // Rotate180FlipY is the same as a horizontal flip (RotateNoneFlipX), which mirrors
                // only the negative width.
                rotateFlipType = System.Drawing.RotateFlipType.Rotate180FlipY;

                // required destination point to save right result image
                destBounds.X += w;

                // and new width, negative -> positive
                srcBounds.Width = System.Math.Abs(w);
            }
        }
        try
        {
            // rotate required
            var result = new MemoryStream();

            using (System.Drawing.Image image = System.Drawing.Image.FromStream(imageStream))
            {
                image.RotateFlip(rotateFlipType);
                // The flipped image is written out as BMP into a new stream, which replaces the
                // caller's stream.
                image.Save(result, System.Drawing.Imaging.ImageFormat.Bmp);

                return result;
            }
        }
        catch (Exception ex)
        {
            // If decoding or flipping fails, the error is logged and the original stream is
            // returned, rewound. The size and point changes made above are kept.
            TraceHub.TraceInfo("Exception occurs when try to call FixBounds:" + ex.Message, LogLevel.Error);
        }

        imageStream.Position = 0;
        return imageStream;
    }

    /// <summary>
    /// The starting point is either the current position (update-CP mode) or the record's reference
    /// point. Next come the world-transform flip handling, alignment and baseline offsets, an
    /// optional opaque background, and then one TextRun call for the whole string or one per
    /// character when spacing values or character extra are present. When getBounds is true, the
    /// runs only measure, and the array holds one rectangle per character (spacing path) or a
    /// single rectangle. Glyph-index records are handed to DrawGlyphText.
    /// </summary>
    public Rectangle[] DrawText(EmfText text, EmfGraphicsMode graphicsMode, float xScale, float yScale, bool getBounds)
    {
        var sign = 1;
        var currentState = CurrentState();
        var alignMode = currentState.TextAlignMode;
        var updateCp = (alignMode & TextAlignUpdateCp) == TextAlignUpdateCp;

        PointF location;
        if (updateCp)
        {
            location = currentState.GetOrigin();
        }
        else
        {
            location = (PointF)text.Reference;
            if (graphicsMode == EmfGraphicsMode.GM_COMPATIBLE)
            {
                // In compatible mode the sign of yScale is kept (0 counts as 1). It is later
                // passed as the escapement direction factor or to DrawGlyphText.
                sign = System.Math.Sign(yScale);
                sign = sign == 0 ? 1 : sign;
            }
        }

        // A background is painted when the DC background mode is OPAQUE or when the record itself
        // asks for ETO_OPAQUE.
        var isOpaque = currentState.BackgroundMode == EmfBackgroundMode.OPAQUE ||
                       (text.Options & EmfExtTextOutOptions.ETO_OPAQUE) == EmfExtTextOutOptions.ETO_OPAQUE;

        if ((text.Options & EmfExtTextOutOptions.ETO_GLYPH_INDEX) == EmfExtTextOutOptions.ETO_GLYPH_INDEX &&
            text.GlyphIndexBuffer != null)
            return DrawGlyphText(text, location, sign, updateCp, isOpaque);

        var matrix = currentState.GetWorldTransform().Clone();
        // In compatible mode, each axis whose world scale is negative has its anchor coordinate
        // negated, and the matching -1 is folded into the cloned matrix. Example: M22 = -1 and
        // location.Y = 50 give Y = -50 and a matrix scaled by (1, -1). The state's own transform
        // is left alone because a clone is used.
        if (graphicsMode == EmfGraphicsMode.GM_COMPATIBLE)
        {
            var flip = false;
            var xSign = SignOrOne(matrix.M11);
            var ySign = SignOrOne(matrix.M22);

            if (xSign < 0)
            {
                location.X *= xSign;
                flip = true;
            }

            if (ySign < 0)
            {
                location.Y *= ySign;
                flip = true;
            }

            if (flip)
                matrix.Scale(xSign, ySign);
        }

        var logFont = objectTable.GetCurrentFont();
        var underline = 0;
        // Only the low byte of the underline field counts. Any nonzero value gives an underline
        // drawn in the text color, and zero gives a transparent underline pen.
        if (logFont != null)
            underline = logFont.Underline & 0xff;

        var font = GetFont();
        var origin = location;
        var isRtl = (alignMode & TextAlignRtlReading) != 0 ||
                    (text.Options & EmfExtTextOutOptions.ETO_RTLREADING) == EmfExtTextOutOptions.ETO_RTLREADING;
        var dxBuffer = text.DxBuffer;
        // Per-character layout is used as soon as the record has spacing values or a nonzero
        // character extra is set. Otherwise the string is drawn as one run.
        var useDx = dxBuffer.Length != 0 || textCharacterExtra != 0;
        var str = ApplyTextReplacements(text.StringBuffer);
        // The character count may differ from str.Length, since characters come from StringUtils
        // rather than from UTF-16 units. It sizes the bounds array so that it matches the
        // per-character loop below.
        var actualStringLength = StringUtils.CountCharacters(str);
        var clipRectangle = text.Rectangle;

        // The baseline test uses the whole 24 mask, so it matches only when both vertical bits are
        // set.
        if ((alignMode & TextAlignBaseline) == TextAlignBaseline)
            AdjustBaseline(logFont, font, ref origin);

        var isPdy = (text.Options & EmfExtTextOutOptions.ETO_PDY) == EmfExtTextOutOptions.ETO_PDY;
        var itemsSize = MeasureText(str, font, useDx, isPdy, dxBuffer);
        // When the logical font has an explicit width, the text is stretched horizontally by that
        // width divided by the font's scale. For example, a ratio of 1.5 makes DrawRun widen each
        // run by 1.5. Empty strings and zero widths keep 1.
        var scale = logFont.Width > 0 && str.Length > 0 ? logFont.Width / TextLayoutHelper.GetFontScale(font) : 1f;
        var rectangles = getBounds ? new Rectangle[useDx ? actualStringLength : 1] : null;
        var newLocation = GetTextOrigin(origin, font, itemsSize, isRtl);

        // Escapement is in tenths of a degree, and 0 and 3600 both mean no rotation. For example,
        // an escapement of 900 with a positive location.Y * sign rotates by -90 degrees about the
        // anchor, prepended so that it happens in text space.
        if (logFont.Escapement != 0 && logFont.Escapement != 3600)
            matrix.RotateAt(
                -logFont.Escapement * System.Math.Sign(location.Y * sign) / 10f,
                new System.Drawing.PointF(location.X, location.Y),
                System.Drawing.Drawing2D.MatrixOrder.Prepend);

        if (isOpaque)
        {
            CompositeShape background;
            // With no usable clip rectangle, the background is built from the measured text: 1
            // unit of padding left and right, starting an ascent above the origin and one
            // line-spacing tall. Otherwise the record's rectangle is filled as given.
            if (clipRectangle.IsEmpty || clipRectangle.Width < 0 || clipRectangle.Height < 0)
                background = CompositeShape.FromRectangle(new System.Drawing.RectangleF(newLocation.X - 1f, newLocation.Y - font.AscentPoints, itemsSize.Width + 2f, font.LineSpacingPoints));
            else
                background = CompositeShape.FromRectangle(new System.Drawing.RectangleF(clipRectangle.X, clipRectangle.Y, clipRectangle.Width, clipRectangle.Height));

            background.SetBrush(new SolidFill(new ArgbColor(currentState.RatedBackgroundArgb32Color)));
            background.SetRenderTransform(matrix);
            canvas.AddChild(background);
        }

        var textBrush = GetStrokePen();
        var underlineColor = underline > 0 ? ((SolidFill)textBrush).GetColor() : ArgbColor.Transparent;
        var run = new TextRun(font, textBrush, new StrokeStyle(underlineColor), GeometryConverter2.ToDrawing(newLocation), isRtl, matrix, canvas, getBounds);

        if (!useDx)
        {
            var rect = run.DrawRun(str, itemsSize, 0, scale);
            if (getBounds)
                rectangles[0] = rect;
        }
        else
        {
            var end = 0;
            var subStringSize = default(System.Drawing.SizeF);
            var i = 0;
            // Each character gets its own run. ComputeSpacing turns its spacing entries into a
            // width and an extra gap, and it advances end through dxBuffer, which links the calls
            // together. The run's Position moves after each draw, so the characters follow one
            // another.
            foreach (var mySubString in StringUtils.SplitCharacters(str))
            {
                var spacing = run.ComputeSpacing(mySubString, textCharacterExtra, dxBuffer, isPdy, ref end, ref subStringSize);
                var workingRect = run.DrawRun(mySubString, subStringSize, spacing, scale);

                if (getBounds)
                    rectangles[i++] = workingRect;
            }
        }

        // In update-CP mode the pen position after the last run becomes the new current position,
        // so the next text record continues from there.
        if (updateCp)
            currentState.SetOrigin(GeometryConverter2.FromDrawing(run.Position));

        return rectangles;
    }

    /// <summary>
    /// The cloned world transform is shifted by the alignment offsets. The sign of the vertical
    /// shift follows M22. Any negative axis scale, and the translation on that axis, is then turned
    /// positive, and the anchor point is negated to match. Example: M11 = -2 and dx = -30 become 2
    /// and 30. Finally the matrix is rotated by the escapement about the anchor with the alignment
    /// shift removed. The parameter named backgroundColor is the sign value that DrawGlyphText
    /// passes in, and it sets the rotation direction.
    /// </summary>
    protected TransformMatrix CreateTextTransform(PointF[] destinationPoints, System.Drawing.SizeF sourceSize, FontSpec asFont, int backgroundColor)
    {
        var outputMatrix = CurrentState().GetWorldTransform().Clone();
        outputMatrix.Translate(
            -GetHorizontalAlignmentOffset(sourceSize),
            System.Math.Sign(outputMatrix.M22) * GetVerticalAlignmentOffset(asFont),
            System.Drawing.Drawing2D.MatrixOrder.Prepend);
        var m = outputMatrix.GetElements();

        var s = new[] {
            System.Math.Sign(m[0]), System.Math.Sign(m[3]), System.Math.Sign(m[4]), System.Math.Sign(m[5]),
        };
        var signs = s;

        // The sign of a translation is kept only when the scale on its axis is negative. Otherwise
        // it is treated as 1, so the translation is left unchanged.
        signs[2] = signs[0] < 0 ? signs[2] : 1;

        signs[3] = signs[1] < 0 ? signs[3] : 1;

        // Конвертация координат базовой точки
        destinationPoints[0] = new PointF(
            signs[0] * destinationPoints[0].X,
            signs[1] * destinationPoints[0].Y);

        outputMatrix = new TransformMatrix(
            signs[0] * m[0],
            m[1],
            m[2],
            signs[1] * m[3],
            signs[2] * m[4],
            signs[3] * m[5]);
        outputMatrix.RotateAt(
            -objectTable.GetCurrentFont().Escapement * System.Math.Sign(destinationPoints[0].Y * backgroundColor) / 10f,
            new System.Drawing.PointF(destinationPoints[0].X + GetHorizontalAlignmentOffset(sourceSize), destinationPoints[0].Y - GetVerticalAlignmentOffset(asFont)),
            System.Drawing.Drawing2D.MatrixOrder.Prepend);
        return outputMatrix;
    }

    /// <summary>
    /// This returns how far the text reaches from the anchor according to the horizontal alignment
    /// bits: the full width for right, half the width for centre, and 0 for left.
    /// </summary>
    private float GetHorizontalAlignmentOffset(System.Drawing.SizeF size)
    {
        var horizontalAlignment = CurrentState().TextAlignMode & TextAlignCenter;

        switch (horizontalAlignment)
        {
            case TextAlignCenter:
                return size.Width / 2;

            case TextAlignRight:
                return size.Width;

            default:
                return 0;

        }
    }

    public void SetTextCharacterExtra(int extra)
    {
        textCharacterExtra = extra;
    }

    /// <summary>
    /// The glyph indices are laid out as one text block at location and measured. The block gets
    /// the transform from CreateTextTransform, with an optional background sharing that transform.
    /// Unlike DrawText, it always returns exactly one rounded bounds rectangle, whether or not
    /// bounds were requested. The current position moves to the measurer's end point in update-CP
    /// mode.
    /// </summary>
    private Rectangle[] DrawGlyphText(EmfText emfText, PointF location, int sign, bool updateCp, bool isOpaque)
    {
        var logFont = objectTable.GetCurrentFont();
        var asUnderline = 0;
        if (logFont != null)
            asUnderline = logFont.Underline & 0xff;

        var asFont = GetFont();
        var asBrush = GetStrokePen();
        var underlineColor = asUnderline > 0 ? ((SolidFill)asBrush).GetColor() : ArgbColor.Transparent;
        var currentState = CurrentState();

        var textBlock = TextLayoutHelper.BuildTextBlock(emfText.GlyphIndexBuffer, asFont, asFont.SizePoints, new StrokeStyle(underlineColor), asBrush, GeometryConverter2.ToDrawing(location));
        var boundsCalculator = new BoundsCalculator();
        var bounds = boundsCalculator.MeasureBounds(textBlock);
        var transform = CreateTextTransform(new[] { location }, bounds.Size, asFont, sign);
        // Appending puts the world and alignment transform after the block's own layout transform.
        textBlock.RenderTransform.Multiply(transform, System.Drawing.Drawing2D.MatrixOrder.Append);

        if (isOpaque)
        {
            var background = CompositeShape.FromRectangle(bounds);
            background.SetBrush(new SolidFill(new ArgbColor(currentState.RatedBackgroundArgb32Color)));
            // A clone is used so that the background keeps its own copy of the block's final
            // transform.
            background.SetRenderTransform(textBlock.RenderTransform.Clone());
            canvas.AddChild(background);
        }

        canvas.AddChild(textBlock);

        if (updateCp)
            currentState.SetOrigin(GeometryConverter2.FromDrawing(boundsCalculator.GetCurrentPoint()));

        return new[] { Rectangle.Round(GeometryConverter2.FromDrawing(bounds)) };
    }

    /// <summary>
    /// Only rotated text is adjusted. When the escapement is past 90 degrees in either direction,
    /// the origin moves up by the font's line gap (line spacing minus em size, never negative).
    /// Example: spacing 14, size 12 and escapement 1800 give Y - 2.
    /// </summary>
    private static void AdjustBaseline(EmfLogFont logFont, FontSpec font, ref PointF location)
    {
        if (logFont == null)
            return;

        var escapement = logFont.Escapement;
        var absEscapement = System.Math.Abs(escapement);
        var lineGap = System.Math.Max(0f, font.LineSpacingPoints - font.SizePoints);

        if (absEscapement == 0 || absEscapement == 3600)
            return;

        if (escapement > 900 || escapement < -900)
            location.Y -= lineGap;
    }

    /// <summary>
    /// Returns the sign of a as -1 or 1, with zero mapped to 1, so it can be used as a scale factor
    /// that never collapses an axis.
    /// </summary>
    private static float SignOrOne(float a)
    {
        a = System.Math.Sign(a);

        if (a != 0.0f)
            return a;

        return 1.0f;
    }

    /// <summary>
    /// The alignment offset is subtracted for left-to-right text and added for right-to-left text,
    /// because RTL runs advance leftwards from the origin. Example: right-aligned LTR text 100 wide
    /// anchored at X = 300 starts at X = 200. The vertical offset is always added.
    /// </summary>
    private PointF GetTextOrigin(PointF location, FontSpec asFont, System.Drawing.SizeF itemsSize, bool isRtl)
    {
        var baselineOffset = GetHorizontalAlignmentOffset(itemsSize) * (isRtl ? 1 : -1);

        var width = baselineOffset;
        var height = GetVerticalAlignmentOffset(asFont);

        return new PointF(location.X + width, location.Y + height);
    }

    /// <summary>
    /// Without spacing values this is the font's own measurement. With them, the width is the sum
    /// of the spacing entries plus character extra when the buffer has at least as many entries as
    /// the string has UTF-16 units; otherwise each character is measured and the extra is added
    /// after each. Example: "ab", dx = [10, 12] and extra 1 give width 23. With ETO_PDY the entries
    /// come in width/height pairs, the loop steps over the height entry, and the largest height
    /// replaces the measured height when it is positive.
    /// </summary>
    private System.Drawing.SizeF MeasureText(string text, FontSpec asFont, bool useDx, bool isPdy, int[] dxBuffer)
    {
        int i, maxHeights = 0, w = 0;
        float w2;

        System.Drawing.SizeF buffer = asFont.MeasureString(text);

        if (!useDx)
            return buffer;

        maxHeights = 0;

        int len2 = text.Length;
        var dxBuffer2 = dxBuffer;
        if (len2 <= dxBuffer2.Length)
        {
            for (i = 0; i < len2 && i < dxBuffer2.Length; i++)
            {
                w += dxBuffer2[i] + textCharacterExtra;

                if (!isPdy)
                    continue;

                if (i + 1 < dxBuffer2.Length)
                    maxHeights = System.Math.Max(maxHeights, dxBuffer2[i + 1]);
                i++;
            }
            buffer.Width = w;
        }
        else
        {
            w2 = 0.0f;

            foreach (var mySubString in StringUtils.SplitCharacters(text))
            {
                var mySize = asFont.MeasureWidth(mySubString);
                w2 = (w2 + mySize) + textCharacterExtra;
            }
            buffer.Width = w2;
        }

        if (!isPdy || maxHeights <= 0)
            return buffer;

        buffer.Height = maxHeights;

        return buffer;
    }

    public void DrawText(EmfText emfText, EmfGraphicsMode graphicsMode, float xScale, float yScale)
    {
        DrawText(emfText, graphicsMode, xScale, yScale, false);
    }

    /// <summary>
    /// This returns the vertical shift added to the anchor Y: the ascent for top alignment, minus
    /// the descent for bottom alignment, and 0 for baseline.
    /// </summary>
    private float GetVerticalAlignmentOffset(FontSpec font)
    {
        var verticalAlignment = CurrentState().TextAlignMode & TextAlignBaseline;

        switch (verticalAlignment)
        {
            case TextAlignTop:
                return font.AscentPoints;

            case TextAlignBottom:
                return -font.DescentPoints;

            default:
                return 0;
        }
    }

    /// <summary>
    /// Points are read by their type flags, starting from the current position. Lines and Bézier
    /// curves are added to the current figure. A close flag on any point but the last ends the
    /// figure and starts a new one. Inside an open path bracket the temporary figure and path are
    /// extended in place, and outside one only the figure in progress at the end is passed to
    /// AddFigure. The last point becomes the new current position.
    /// </summary>
    public void PolyDraw(PointF[] values, EmfPointEnum[] types, bool appendPath)
    {
        // Path specified by the canvas operator "m" must be started before call.
        ClosedShape figure;
        CompositeShape outputPath;
        if (isTempPath)
        {
            EnsureTempFigure();
            figure = tempFigure;
            outputPath = tempPath;
        }
        else
        {
            figure = new ClosedShape();
            outputPath = new CompositeShape();
        }
        var lastPoint = CurrentState().GetOrigin();
        for (var j = 0; j < types.Length; j++)
        {
            var dblPath = types[j];
            // In the EMF point types, PT_MOVETO (6) includes the bits of PT_LINETO (2) and
            // PT_BEZIERTO (4), so the move test has to come first. A move only sets the pen point
            // and does not start a new figure.
            if ((dblPath & EmfPointEnum.PT_MOVETO) == EmfPointEnum.PT_MOVETO)
            {
                lastPoint = values[j];
            }
            else if ((dblPath & EmfPointEnum.PT_LINETO) == EmfPointEnum.PT_LINETO)
            {
                figure.AddLine(GeometryConverter2.ToDrawing(lastPoint), GeometryConverter2.ToDrawing(values[j]));

                lastPoint = values[j];
                if ((dblPath & EmfPointEnum.PT_CLOSEFIGURE) == EmfPointEnum.PT_CLOSEFIGURE && (j + 1 < types.Length))
                {
                    figure.SetIsClosed(true);

                    outputPath.AddChild(figure);

                    figure = new ClosedShape();
                    // Inside a path bracket, tempFigure has to follow the new figure, so that
                    // later path records keep adding to the figure that is still open.
                    if (isTempPath)
                        tempFigure = figure;
                }
            }
            else if ((dblPath & EmfPointEnum.PT_BEZIERTO) == EmfPointEnum.PT_BEZIERTO)
            {
                // A Bézier needs three BEZIERTO entries in a row (two control points and an end
                // point), starting from the pen point. Here j skips the two extra entries, and the
                // close flag is read from the third one.
                if (j + 2 < types.Length && (types[j + 1] & EmfPointEnum.PT_BEZIERTO) == EmfPointEnum.PT_BEZIERTO && (types[j + 2] & EmfPointEnum.PT_BEZIERTO) == EmfPointEnum.PT_BEZIERTO)
                {
                    figure.AddBezierSegments(GeometryConverter2.ToDrawing(new[] { lastPoint, values[j], values[j + 1], values[j + 2] }));
                    lastPoint = values[j + 2];
                    var dblPath1 = types[j + 2];
                    j += 2;

                    if ((dblPath1 & EmfPointEnum.PT_CLOSEFIGURE) == EmfPointEnum.PT_CLOSEFIGURE && (j + 1 < types.Length))
                    {
                        figure.SetIsClosed(true);
                        outputPath.AddChild(figure);

                        figure = new ClosedShape();
                        if (isTempPath)
                            tempFigure = figure;
                    }
                }
                else if (appendPath)
                {
                    // If fewer than three Bézier points remain, the record is rejected only when
                    // appendPath is set. Otherwise the stray point is skipped.
                    throw new EmfException("Invalid point buffer");
                }
            }
        }
        CurrentState().SetOrigin(lastPoint);
        if (!isTempPath) AddFigure(figure);
    }

    /// <summary>
    /// The region is converted through the world transform and painted with the object-table brush
    /// at brushId. If the conversion gives no region, nothing is drawn.
    /// </summary>
    public void SelectClipRegion(EmfRegionData rgnData, int brushId)
    {
        var r = EmfRegionConverter.ToSystemRegion(rgnData, CurrentState().GetWorldTransform());

        if (r == null)
            return;

        var rp = RegionReader2.ToRegionBuilder(r);
        var brush = GetBrush(brushId);
        rp.SetBrush(brush);
        canvas.AddChild(rp);
    }

    /// <summary>
    /// For each region rectangle, its four corners and the four corners of a rectangle grown by
    /// horizExt and vertExt are added as one eight-point polyline. Example: rectangle
    /// (10,10)-(20,20) with extents 2 and 3 gives an outer rectangle (8,7)-(22,23). All the
    /// polylines share one closed shape filled with the brush at brushID.
    /// </summary>
    public void AddRegionOutline(int horizExt, int vertExt, EmfRegionData rgnData, int brushID)
    {
        var brush = GetBrush(brushID);
        var paintPath = new CompositeShape();
        paintPath.SetBrush(brush);

        var r = new ClosedShape();

        foreach (var dbl in rgnData.Data)
        {
            var p = new PointF[8];

            p[0].X = dbl.Left;
            p[0].Y = dbl.Top;
            p[1].X = dbl.Right;
            p[1].Y = dbl.Top;
            p[2].X = dbl.Right;
            p[2].Y = dbl.Bottom;
            p[3].X = dbl.Left;
            p[3].Y = dbl.Bottom;
            p[4].X = dbl.Left - horizExt;
            p[4].Y = dbl.Top - vertExt;
            p[5].X = dbl.Right + horizExt;
            p[5].Y = dbl.Top - vertExt;
            p[6].X = dbl.Right + horizExt;
            p[6].Y = dbl.Bottom + vertExt;
            p[7].X = dbl.Left - horizExt;
            p[7].Y = dbl.Bottom + vertExt;
            r.AddPolyline(GeometryConverter2.ToDrawing(p));
        }

        paintPath.AddChild(r);
        EmitPath(paintPath);
    }

    /// <summary>
    /// The rectangle is given in logical units, so it is mapped through the world transform before
    /// being removed from the clip. FinalizeCanvas always runs before the clip changes. Errors here
    /// are not caught, unlike in IntersectClipRect.
    /// </summary>
    public void ExcludeClipRect(Rectangle rect)
    {
        FinalizeCanvas();
        ClipRegionOps.CombineRectangle(
            CurrentState(), 
            System.Drawing.Drawing2D.CombineMode.Exclude, 
            GeometryConverter2.TransformRectangle(GeometryConverter2.ToDrawing(rect), CurrentState().GetWorldTransform()));
    }

    public void IntersectClipRect(Rectangle rect)
    {
        // Failures while intersecting are logged and swallowed, which leaves the clip as it was.
        FinalizeCanvas();

        try
        {
            ClipRegionOps.CombineRectangle(
                CurrentState(),
                System.Drawing.Drawing2D.CombineMode.Intersect,
                GeometryConverter2.TransformRectangle(GeometryConverter2.ToDrawing(rect), CurrentState().GetWorldTransform()));
        }
        catch (Exception ex)
        {
            TraceHub.TraceInfo(ex.Message, LogLevel.Error);
        }
    }

    /// <summary>
    /// The region data is converted with a null transform, so its coordinates are used as stored,
    /// not mapped through the world transform. Errors are caught and logged only when
    /// RuntimePlatform.IsNeverEnabled() is true, and they propagate otherwise.
    /// </summary>
    public void SetClipRegion(EmfRegionMode rgnMode, EmfRegionData rgnData)
    {
        FinalizeCanvas();

        if (RuntimePlatform.IsNeverEnabled())
        {
            try
            {
                ClipRegionOps.CombineRegion(CurrentState(), EmfEnumMapper.ToCombineMode(rgnMode), EmfRegionConverter.ToSystemRegion(rgnData, null));
            }
            catch (Exception ex)
            {
                TraceHub.TraceInfo(ex.Message, LogLevel.Error);
            }
            return;
        }

        ClipRegionOps.CombineRegion(CurrentState(), EmfEnumMapper.ToCombineMode(rgnMode), EmfRegionConverter.ToSystemRegion(rgnData, null));
    }

    /// <summary>
    /// This method does nothing unless a path has been recorded. The path's last figure is closed
    /// and the path is detached from tempPath, so it serves only as the clip and is not emitted as
    /// a drawn shape.
    /// </summary>
    public void SelectClipPath(EmfRegionMode rgnMode)
    {
        if (tempPath == null)
            return;

        CloseTempFigure(true);

        var path = tempPath;
        tempPath = null;

        FinalizeCanvas();

        if (RuntimePlatform.IsNeverEnabled())
        {
            try
            {
                ClipRegionOps.CombineClip(state, EmfEnumMapper.ToCombineMode(rgnMode), path);
            }
            catch (Exception ex)
            {
                TraceHub.TraceInfo(ex.Message, LogLevel.Error);
            }
        }
        else
        {
            ClipRegionOps.CombineClip(state, EmfEnumMapper.ToCombineMode(rgnMode), path);
        }
    }

    public void ResetClip()
    {
        CurrentState().SetClip(null);
    }

    /// <summary>
    /// The offset is scaled by only the diagonal of the world transform, so rotation and shear are
    /// ignored. Example: horizExt 10 with M11 = 2 moves the clip by 20. With no clip set, nothing
    /// changes and the canvas is not finalized.
    /// </summary>
    public void OffsetClip(int horizExt, int vertExt)
    {
        var asRegion = state.GetClip();

        if (asRegion != null)
        {
            FinalizeCanvas();

            var asMatrix = state.GetWorldTransform();

            var horizOffset = horizExt * asMatrix.M11;
            var vertOffset = vertExt * asMatrix.M22;

            asRegion.Translate(horizOffset, vertOffset);

            state.SetClip(asRegion);
        }
    }

    /// <summary>
    /// Each region rectangle becomes a rectangle sub-path of one closed shape, filled with the
    /// currently selected brush that GetPen returns.
    /// </summary>
    public void AddRectsToPath(EmfRegionData rgnData)
    {
        var rp = new CompositeShape();

        var brush = GetPen();
        rp.SetBrush(brush);

        var r = new ClosedShape();

        foreach (var r3 in rgnData.Data)
            r.AddRectangle((System.Drawing.RectangleF)GeometryConverter2.ToDrawing(r3));

        rp.AddChild(r);

        EmitPath(rp);
    }

    /// <summary>
    /// The renderer, both images, both rectangles and the blend function are packed into one
    /// argument array and handed to the invoker from Resources, together with the stream that
    /// Resources.OpenResource returns.
    /// </summary>
    private void BlendImages(RasterImage sourceImage, Rectangle destinationRect, RasterImage targetImage, Rectangle sourceRect, EmfBlendFunction blendFunction)
    {
        var arguments = new object[] { this, sourceImage, destinationRect, targetImage, sourceRect, blendFunction };
        BridgeInvoker invoker = Resources.GetInvoker();
        Stream resource = Resources.OpenResource();
        invoker.Invoke(resource, "^,@f*1,CUQ", arguments);
    }

    /// <summary>
    /// The current state is pushed and replaced by its clone, so later changes do not alter the
    /// saved copy. A new child group is nested in the current canvas and becomes the drawing target
    /// until the matching restore.
    /// </summary>
    public void SaveState()
    {
        savedStates.Push(CurrentState());
        state = CurrentState().Clone();

        objectTable.SaveState();

        savedCanvases.Push(canvas);
        var newCanvas = new ShapeGroup2();
        canvas.AddChild(newCanvas);
        canvas = newCanvas;
    }

    /// <summary>
    /// Zero is rejected. A negative id restores relatively, popping one saved level per step: -1
    /// goes back one save and -2 goes back two, stopping early if the stacks run out. A positive id
    /// pops until only that many saves remain and then restores the last of them. Example: three
    /// saves and id 2 leave one save on the stack and restore the second one. An empty stack
    /// returns without changing anything.
    /// </summary>
    public void RestoreState(int saveDCId)
    {
        if (saveDCId == 0x00)
            throw new ArgumentOutOfRangeException(nameof(saveDCId), "Invalid save DC");

        // The clip state is dealt with before any state object is swapped out, so this runs before
        // either branch pops.
        EnsureClipState();

        if (saveDCId < 0)
        {
            // Restore pervious DC
            do
            {
                if (savedCanvases.Count == 0)
                    return;

                // Canvas
                canvas = savedCanvases.Pop();

                // Font list
                objectTable.RestoreState();

                // State
                state = savedStates.Pop();

                saveDCId++;
            }
            while (saveDCId < 0);

            return;
        }

        // rolls DC back to the saveDCId
        if (savedCanvases.Count == 0)
            return;

        // The discarded levels are popped from all three stacks so that they stay aligned. After
        // the loop at least one entry remains, because saveDCId is at least 1.
        while (savedCanvases.Count > saveDCId)
        {
            savedCanvases.Pop();
            objectTable.RestoreState();
            savedStates.Pop();
        }

        // Restore canvas
        canvas = savedCanvases.Pop();

        // Restore font list
        objectTable.RestoreState();

        // Restore state list
        state = savedStates.Pop();
    }
    #endregion

    #region Internals
    /// <summary>
    /// This is the metafile header record given to the constructor, or an empty EmfHeaderObject
    /// when none was given.
    /// </summary>
    internal readonly SelneNo.FileFormats.Emf.MetaObject Metafile;
    #endregion

    #region Publics
    /// <summary>
    /// Makes a blank raster with the rectangle's width and height. The rectangle's position is
    /// ignored.
    /// </summary>
    public static RasterImage CreateEmptyRaster(Rectangle rectangle)
    {
        return new CachedRasterImage2(null, rectangle.Width, rectangle.Height);
    }

    /// <summary>
    /// With the binary raster mode set to Nop, a white pen of width -1 is returned instead of the
    /// selected pen. Otherwise the selected pen is converted using the current background color.
    /// </summary>
    public override StrokeStyle GetFillBrush()
    {
        if (CurrentState().Rop2Mode == WmfBinaryRasterOperation.Nop)
            return new StrokeStyle(ArgbColor.WhiteNoAlpha, -1.0f);
        return PenConverter.ToPen(objectTable.GetCurrentPen(), CurrentState().RatedBackgroundArgb32Color);
    }

    public override StrokeStyle GetBackgroundBrush()
    {
        return GetFillBrush();
    }

    /// <summary>
    /// In spite of its name, this returns the currently selected brush. An EmfLogBrushEx becomes a
    /// brush built with the background and text colors, and a DIB object becomes a texture brush
    /// scaled by the inverse of the world transform. Any other object, or no selected brush, gives
    /// null.
    /// </summary>
    public override BrushDescriptor GetPen()
    {
        var record = objectTable.GetCurrentBrush();

        if (record == null)
            return null;

        var record1 = record as EmfLogBrushEx;
        if (record1 != null)
            return BrushConverter2.CreateBrush(record1, CurrentState().RatedBackgroundArgb32Color, CurrentState().TextArgb32Color);

        var record2 = record as EmfDibObject;

        if (record2 != null)
            return BrushConverter2.CreateTextureBrush(record2, MatrixHelpers.ComputeInverseScale(CurrentState().GetWorldTransform()));

        return null;
    }

    /// <summary>
    /// The same conversion as GetPen, but for an object-table index. Any entry that is not a DIB is
    /// cast to EmfLogBrushEx, so any other object type at that index throws InvalidCastException.
    /// </summary>
    protected BrushDescriptor GetBrush(int brushIndex)
    {
        var record = objectTable.GetObject(brushIndex);
        var dibRecord = record as EmfDibObject;
        if (dibRecord != null)
            return BrushConverter2.CreateTextureBrush(dibRecord, MatrixHelpers.ComputeInverseScale(CurrentState().GetWorldTransform()));

        return BrushConverter2.CreateBrush((EmfLogBrushEx)record, CurrentState().RatedBackgroundArgb32Color, CurrentState().TextArgb32Color);
    }

    public override FontSpec GetFont()
    {
        return EmfFontConverter.ToFont(objectTable.GetCurrentFont());
    }

    /// <summary>
    /// Text is filled with the DC text color. DrawText and DrawGlyphText also take the underline
    /// color from this brush.
    /// </summary>
    public override BrushDescriptor GetStrokePen()
    {
        return new SolidFill(new ArgbColor(CurrentState().TextArgb32Color));
    }
    #endregion

    /// <summary>
    /// A solid brush becomes a one-pixel DIB whose color bytes are stored in blue, green, red
    /// order, loaded through the same path as normal blit sources. A texture brush with image bytes
    /// is tiled across a new BMP the size of the source rectangle. Any other brush gives null, and
    /// callers then skip drawing.
    /// </summary>
    private RasterImage CreatePatternBitmap(Rectangle source, ref Rectangle destination, Matrix worldTransform, int backgroundArgb)
    {
        var brush = GetPen();

        if (brush is SolidFill solidFill)
        {
            var patternImage = new WmfDeviceIndependentBitmap();
            var header = new WmfBitmapInfoHeader();
            header.BitCount = SelneNo.GarmenixBuilder.Dib.DibBitCount.Bitcount5;
            header.ColorUsed = 0;
            header.Height = 1;
            header.Width = 1;
            header.Planes = 1;
            // 40 is the size in bytes of a BITMAPINFOHEADER.
            header.HeaderSize = 40;
            patternImage.Header = header;

            var color = solidFill.GetColor();
            patternImage.AData = new[] { (byte)color.GetBlue(), (byte)color.GetGreen(), (byte)color.GetRed() };

            return ImageLoader6.LoadWmfBitmap(patternImage, source, ref destination, worldTransform, backgroundArgb, CurrentState().StretchBltMode);
        }

        if (brush is TextureBrushModel textureBrush && textureBrush.GetImageBytes() != null)
        {
            using (var imageStream = new MemoryStream(textureBrush.GetImageBytes()))
            using (var patternImage = Image.Load(imageStream))
            {
                var result = new SelneNo.FileFormats.Bmp.BmpImage(source.Width, source.Height);
                var fillBrush = new SelneNo.Brushes.TextureBrush(patternImage, patternImage.Bounds);
                var graphics = new Graphics(result);
                graphics.FillRectangle(fillBrush, new Rectangle(0, 0, source.Width, source.Height));
                return result;
            }
        }

        return null;
    }
    #endregion

    /// <summary>
    /// Holds one text call's font, brushes, transform and target canvas, and draws or measures
    /// successive pieces of text. Position is the only changing state: each DrawRun moves it by the
    /// piece's width, so pieces are laid out one after another.
    /// </summary>
    private sealed class TextRun
    {
        private readonly FontSpec font;
        private readonly BrushDescriptor brush;
        private readonly StrokeStyle underlinePen;
        internal System.Drawing.PointF Position;
        private readonly bool isRightToLeft;
        private readonly TransformMatrix transform;
        private readonly ShapeGroup2 canvas;
        /// <summary>
        /// When true, DrawRun returns transformed bounds and adds nothing to the canvas.
        /// </summary>
        private readonly bool measureOnly;

        public TextRun(FontSpec font, BrushDescriptor brush, StrokeStyle underlinePen, System.Drawing.PointF position, bool isRightToLeft, TransformMatrix transform, ShapeGroup2 canvas, bool measureOnly)
        {
            this.font = font;
            this.brush = brush;
            this.underlinePen = underlinePen;
            Position = position;
            this.isRightToLeft = isRightToLeft;
            this.transform = transform;
            this.canvas = canvas;
            this.measureOnly = measureOnly;
        }

        /// <summary>
        /// The text is measured with the extra spacing added. If spacing entries remain at index,
        /// the width becomes their sum (every second entry with ETO_PDY) plus the extra per
        /// character, and the gap returned is that width minus the measured width, rounded.
        /// Example: measured width 7.4, entry 10 and extra 0 give width 10 and spacing 3. Index
        /// moves past the consumed entries, by twice the text length with ETO_PDY.
        /// </summary>
        internal int ComputeSpacing(string text, int extra, int[] dxBuffer, bool isPdy, ref int index, ref System.Drawing.SizeF size)
        {
            size = font.MeasureString(text);
            size.Width = size.Width + extra;

            var spacing = extra;
            var position = index;

            if (dxBuffer.Length > position)
            {
                var width = 0;
                var step = isPdy ? 2 : 1;
                var length = text.Length;

                for (var i = 0; i < length && position + i < dxBuffer.Length; i += step)
                    width += dxBuffer[position + i] + extra;

                spacing = (int)System.Math.Round((double)(width - size.Width));
                size.Width = width;

                if (isPdy)
                {
                    var height = 0;
                    var heightIndex = position + 1;
                    // With ETO_PDY the odd entries are vertical advances. Negative ones count as
                    // 0, and their sum replaces the measured height.
                    for (var i = 0; i < length && heightIndex + i < dxBuffer.Length; i += 2)
                        height += System.Math.Max(0, dxBuffer[heightIndex + i]);

                    size.Height = height;
                    position += length;
                }

                position += length;
            }

            index = position;
            return spacing;
        }

        /// <summary>
        /// A text shape is built at the current Position with its own copy of the run transform. It
        /// is either added to the canvas or only measured into integer bounds. In both cases
        /// Position then moves by size.Width, to the left for right-to-left text.
        /// </summary>
        internal Rectangle DrawRun(string text, System.Drawing.SizeF size, int spacing, float scale)
        {
            var bounds = Rectangle.Empty;
            var shape = new TextShape2(font, brush, underlinePen, Position, text, size, spacing);
            shape.IsRightToLeftText = isRightToLeft;
            shape.RenderTransform = transform.Clone();

            if (!measureOnly)
            {
                // Horizontal font stretch is prepended to the shape's transform. The origin X is
                // divided by the same factor so that the anchor still lands in the same place.
                // Example: scale 2 and X = 100 give a stored X of 50.
                if (scale != 1f)
                {
                    if (shape.RenderTransform == null)
                        shape.RenderTransform = new TransformMatrix();

                    shape.RenderTransform.Scale(scale, 1f, System.Drawing.Drawing2D.MatrixOrder.Prepend);
                    var origin = shape.Origin;
                    shape.Origin = new System.Drawing.PointF(origin.X / scale, shape.Origin.Y);
                }

                canvas.AddChild(shape);
            }
            else
            {
                // The bounds are mapped through any transform other than the identity, and a
                // flipping transform can give negative extents, so they are normalized before
                // rounding.
                var rect = shape.Bounds;
                if (shape.RenderTransform != null && !shape.RenderTransform.IsIdentity())
                {
                    rect = shape.RenderTransform.TransformRect(rect);
                    rect = Normalize(rect);
                }

                bounds = new Rectangle(
                    (int)System.Math.Round((double)rect.X),
                    (int)System.Math.Round((double)rect.Y),
                    (int)System.Math.Round((double)rect.Width),
                    (int)System.Math.Round((double)rect.Height));
            }

            Position.X += (isRightToLeft ? -1 : 1) * size.Width;
            return bounds;
        }

        /// <summary>
        /// Rebuilds the rectangle from the smaller and larger of its two corner coordinates, so
        /// width and height are never negative.
        /// </summary>
        private static System.Drawing.RectangleF Normalize(System.Drawing.RectangleF rect)
        {
            var topLeft = rect.Location;
            var bottomRight = new System.Drawing.PointF(rect.Right, rect.Bottom);
            return System.Drawing.RectangleF.FromLTRB(
                System.Math.Min(topLeft.X, bottomRight.X),
                System.Math.Min(topLeft.Y, bottomRight.Y),
                System.Math.Max(topLeft.X, bottomRight.X),
                System.Math.Max(topLeft.Y, bottomRight.Y));
        }
    }
}
