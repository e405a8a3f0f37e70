/*
 * Turns drawing calls (bitmap copies and raster operations, text runs, paths, regions and clip
 * changes) into texture, text and shape nodes added under mainItems, the current container node.
 * Each call reads the selected font, fill and stroke from handleTable. It reads the transform, the
 * flag bits returned by GetDpiX and the pen position from the CadRasterizeOptions held in
 * settings, so these must be set before drawing. SaveState nests a new child container and clones
 * the options; RestoreState pops containers, options and handleTable's saved state together. Path
 * calls, and text calls in one flag mode, store the end point as the new offset, so the next call
 * continues from there.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ZenviNor;
using ZenviNor.FileFormats.Png;

/// <summary>
/// Bitmap and text output is added straight to mainItems, while rectangle sets are passed to the
/// inherited Commit and built paths to CommitGroup or the shape being grouped.
/// </summary>
internal sealed class DrawingCanvas : CanvasBase
{
    /// <summary>
    /// Never null: the constructor substitutes a new ImageLayerState when none is passed, and the
    /// same object is given to the render options.
    /// </summary>
    internal readonly ShallowCopyable Source;
    /// <summary>
    /// Holds the selected text descriptor, fill and stroke, plus objects looked up by index;
    /// SaveState and RestoreState keep its saved state in step with the two stacks below.
    /// </summary>
    private HandleTable handleTable;
    /// <summary>
    /// Set by SetTextMargin and added to every per-character width in LayoutTextRuns; a nonzero
    /// value can switch text layout to per-character mode even when the glyph width cache is empty.
    /// </summary>
    private int textOffsetInPixels;
    /// <summary>
    /// savedStates and savedItems are always pushed and popped together, so they keep the same
    /// depth.
    /// </summary>
    private readonly Stack<CadRasterizeOptions> savedStates = new Stack<CadRasterizeOptions>();
    private readonly Stack<VisitableNode2> savedItems = new Stack<VisitableNode2>();

    public DrawingCanvas(ShallowCopyable dp) : base(new NullOwner())
    {
        if (dp == null)
        {
            dp = new ImageLayerState();
        }

        Source = dp;
        handleTable = new HandleTable();
        // EndShape is handed to the options as their change callback.
        settings = new CadRasterizeOptions(dp, new Appearance.ChangeCallback(EndShape));
    }

    public HandleTable GetDrawState()
    {
        return handleTable;
    }

    public CadRasterizeOptions GetRenderContext()
    {
        // The cast relies on settings always holding a CadRasterizeOptions, which the constructor
        // and SaveState ensure.
        return (CadRasterizeOptions)settings;
    }

    /// <summary>
    /// Loads the image scaled into destRect, blends it through a new transparent PNG bitmap of the
    /// same size, and draws that bitmap. Nothing is drawn if either bitmap is missing, and both are
    /// disposed even if loading or blending throws.
    /// </summary>
    public void RenderBitmapRegion(StreamBundle bundle, Rectangle destRect, Rectangle sourceRect, AffineMatrix7 matrix, PackedColor4 color, int flags)
    {
        RasterCanvas bitmap = null;
        RasterCanvas maskBitmap = null;
        try
        {
            // sourceRect is passed by reference, so the loader may adjust it; BlendMasked then
            // uses the adjusted width and height.
            bitmap = ImageLoaderHelper.LoadScaledImage(bundle, destRect, ref sourceRect, matrix, flags, GetRenderContext().GetFontSettings());
            maskBitmap = CreatePngBitmap(destRect);
            if (bitmap != null && maskBitmap != null)
            {
                BlendMasked(bitmap, sourceRect, maskBitmap, GeometryConverter3.ToInternal(destRect), color);
            }
        }
        finally
        {
            if (bitmap != null)
            {
                bitmap.Dispose();
            }
            if (maskBitmap != null)
            {
                maskBitmap.Dispose();
            }
        }
    }

    /// <summary>
    /// Carries out a raster operation on destRect. The source rectangle takes its size from the
    /// destination, and the image is loaded before the switch even for pattern operations, then
    /// disposed in the finally block. Operations not listed in the switch draw nothing.
    /// </summary>
    public void ExecuteDrawCommand(StreamBundle bundle, int destX, int destY, int destWidth, int destHeight, ColorIndex operation, int srcX, int srcY, AffineMatrix7 matrix, int flags, Brush2 brush)
    {
        Rectangle destRect = new Rectangle(destX, destY, destWidth, destHeight);
        Rectangle sourceRect = new Rectangle(srcX, srcY, destWidth, destHeight);
        IntRectangle bounds = GeometryConverter3.ToInternal(destRect);
        RasterCanvas image = ImageLoaderHelper.LoadScaledImage(bundle, destRect, ref sourceRect, matrix, flags, GetRenderContext().GetFontSettings());
        try
        {
            switch (operation)
            {
                case ColorIndex.PatInvert:
                    // The pattern is built from the current stroke brush returned by GetPen, not
                    // from the loaded image.
                    RasterCanvas invertPattern = CreatePatternBitmap(destRect, ref sourceRect, matrix, flags);
                    if (invertPattern != null)
                    {
                        DrawImage((FloatRect)bounds, invertPattern, ImageFormat2.SrcInvert);
                        invertPattern.Dispose();
                    }
                    break;
                case ColorIndex.DestAndPattern:
                    RasterCanvas andPattern = CreatePatternBitmap(destRect, ref sourceRect, matrix, flags);
                    if (andPattern != null)
                    {
                        DrawImage((FloatRect)bounds, andPattern, ImageFormat2.SrcAnd);
                        andPattern.Dispose();
                    }
                    break;
                case ColorIndex.SrcInvert:
                case ColorIndex.SrcAnd:
                case ColorIndex.SrcPaint:
                    // The enum is converted by number, so these ColorIndex members must have the
                    // same values as the ImageFormat2 members of the same names.
                    DrawImage((FloatRect)bounds, image, (ImageFormat2)operation);
                    break;
                case ColorIndex.PatCopy:
                    // PatCopy ignores the image and fills the rectangle with the current brush.
                    AddRectangleFill((RectangleF)destRect);
                    break;
                case ColorIndex.SrcCopy:
                    // With no loaded image, SrcCopy falls back to a plain brush fill of the
                    // rectangle.
                    if (image == null)
                    {
                        AddRectangleFill((RectangleF)destRect);
                    }
                    else
                    {
                        DrawImage((FloatRect)bounds, image, ImageFormat2.SrcCopy);
                    }
                    break;
            }
        }
        finally
        {
            if (image != null)
            {
                image.Dispose();
            }
        }
    }

    /// <summary>
    /// Wraps the bundle's bitmap bytes in a texture at offset, tags it with the raster operation,
    /// and adds it under a node that carries a copy of the current resolved transform.
    /// </summary>
    public void DrawImage(StreamBundle bundle, Offset2D offset, FloatPoint size, ColorIndex operation)
    {
        byte[] imageData = BitmapWriter.BuildBitmapBytes(bundle);
        if (bundle.GetSourceInfo() != null)
        {
            // Negative sizes mean a mirrored image; FlipImageBytes mirrors the pixels and makes
            // size positive.
            imageData = FlipImageBytes(imageData, ref size);
        }
        BitmapTexture texture = new BitmapTexture(new Vector3D2(offset.GetX(), offset.GetY()), size, imageData);
        texture.SetFlags((ImageFormat2)operation);
        VisitableNode2 node = new VisitableNode2();
        node.AddChild(texture);
        node.SetCurrent(GetRenderContext().GetResolved());
        mainItems.AddChild(node);
    }

    /// <summary>
    /// Same as DrawImage, but first trims the texture to sourceRect on every platform except .NET
    /// Core.
    /// </summary>
    public void DrawImageInteractive(StreamBundle bundle, IntRectangle sourceRect, Offset2D offset, FloatPoint size, ColorIndex operation)
    {
        byte[] imageData = BitmapWriter.BuildBitmapBytes(bundle);
        if (bundle.GetSourceInfo() != null)
        {
            imageData = FlipImageBytes(imageData, ref size);
        }
        BitmapTexture texture = new BitmapTexture(new Vector3D2(offset.GetX(), offset.GetY()), size, imageData);
        texture.SetFlags((ImageFormat2)operation);
        if (RuntimeHelper.GetPlatform() != PlatformKind.NetCore)
        {
            CropTexture(bundle, sourceRect, texture);
        }
        VisitableNode2 node = new VisitableNode2();
        node.AddChild(texture);
        node.SetCurrent(GetRenderContext().GetResolved());
        mainItems.AddChild(node);
    }

    /// <summary>
    /// Leaves the texture untouched when there is no source header or when sourceRect covers the
    /// whole image at the origin. Otherwise it decodes the pixel bytes, crops them to sourceRect
    /// and stores the result back into the texture.
    /// </summary>
    private static void CropTexture(StreamBundle bundle, IntRectangle sourceRect, BitmapTexture texture)
    {
        if (bundle.GetSourceInfo() == null)
        {
            return;
        }

        // For a TableRecord4 header, width is compared with GetSizeValue and height with
        // GetFlagBits: a 100x50 header and a sourceRect of (0,0,100,50) return at once.
        TableRecord4 header = bundle.GetSourceInfo() as TableRecord4;
        if (header != null)
        {
            if (sourceRect.GetLeft() == 0 && sourceRect.GetTop() == 0 && sourceRect.GetWidth() == header.GetSizeValue() && sourceRect.GetHeight() == header.GetFlagBits())
            {
                return;
            }
        }
        else
        {
            PairRecord pair = bundle.GetSourceInfo() as PairRecord;
            if (pair != null && sourceRect.GetLeft() == 0 && sourceRect.GetTop() == 0 && sourceRect.GetWidth() == pair.GetSecondValue() && sourceRect.GetHeight() == pair.GetFirstValue())
            {
                return;
            }
        }

        byte[] imageData = texture.GetPixelData();
        RasterImage3 raster = null;
        try
        {
            // A decoding failure is swallowed so that the CadRasterImage2 loader below gets a
            // chance.
            raster = Canvas2.OpenStream(new MemoryStream(imageData)) as RasterImage3;
        }
        catch
        {
        }

        if (raster != null)
        {
            PixelPoint rasterSize = raster.GetSize();
            // Crops only when the rectangle is offset or smaller than the decoded raster; the
            // cropped image is stored as BMP bytes.
            if (sourceRect.GetLeft() != 0 || sourceRect.GetTop() != 0 || sourceRect.GetWidth() < rasterSize.GetX() || sourceRect.GetHeight() < rasterSize.GetY())
            {
                using (RasterImage3 cropped = RasterHelpers.ResizeRaster(raster, sourceRect))
                using (MemoryStream stream = new MemoryStream(imageData.Length))
                {
                    cropped.Write6(stream, ImageFormatId.GetBmp());
                    texture.SetPixelData(stream.ToArray());
                }
            }
            raster.Dispose();
        }
        else
        {
            RasterCanvas canvas;
            try
            {
                canvas = (RasterCanvas)CadRasterImage2.Load(new MemoryStream(imageData));
            }
            catch
            {
                // If neither loader can read the bytes, the texture keeps its uncropped data.
                return;
            }

            try
            {
                if (sourceRect.GetLeft() != 0 || sourceRect.GetTop() != 0 || sourceRect.GetWidth() != canvas.GetWidth() || sourceRect.GetHeight() != canvas.GetHeight())
                {
                    using (MemoryStream stream = ImageStreamHelper.RenderToStream(canvas, RectangleConversion.FromBounds(sourceRect), null))
                    {
                        texture.SetPixelData(stream.ToArray());
                    }
                }
            }
            finally
            {
                canvas.Dispose();
            }
        }
    }

    /// <summary>
    /// Mirrors the image on each axis whose size is negative, makes that size positive through the
    /// ref parameter, and returns the BMP bytes. When both sizes are non-negative, the input array
    /// is returned unchanged.
    /// </summary>
    private static byte[] FlipImageBytes(byte[] imageData, ref FloatPoint size)
    {
        float width = size.GetX();
        float height = size.GetY();
        if (width < 0f || height < 0f)
        {
            CompressionKind3 flip;
            if (width < 0f && height < 0f)
            {
                // Example: a size of (-40, -30) becomes (40, 30) and the image is turned 180
                // degrees with both axes flipped; (-40, 30) only flips X.
                flip = CompressionKind3.Rotate180FlipXY;
                size.SetX(-width);
                size.SetY(-height);
            }
            else if (height < 0f)
            {
                flip = CompressionKind3.RotateNoneFlipY;
                size.SetY(-height);
            }
            else
            {
                flip = CompressionKind3.RotateNoneFlipX;
                size.SetX(-width);
            }

            Canvas2 image = Canvas2.OpenStream(new MemoryStream(imageData));
            try
            {
                image.AddObserver(flip);
                MemoryStream stream = new MemoryStream(imageData.Length);
                image.Write6(stream, ImageFormatId.GetBmp());
                return stream.ToArray();
            }
            catch
            {
            }
            finally
            {
                image.Dispose();
            }
        }
        return imageData;
    }

    /// <summary>
    /// Lays out lwPoly's text either as one shape or one shape per character, and adds the shapes
    /// and lwPoly's clip bounds unless needMeasureOnly is set. In measure mode it returns one
    /// rounded box per laid-out character and adds no text shapes. Bits of GetDpiX act as flags:
    /// bit 1 selects fixed mode, bit 256 sets visibility, and its alignment bits are read by the
    /// offset helpers.
    /// </summary>
    public Rectangle[] LayoutTextRuns(ShapeState3 lwPoly, Pen2 mode, float scaleX, float scaleY, bool needMeasureOnly)
    {
        int direction = 1;
        // In fixed mode, text starts at the stored pen offset and the end position is written
        // back, so consecutive calls continue the line.
        bool fixedMode = (GetRenderContext().GetDpiX() & 1) == 1;
        Vector3D2 location;
        if (fixedMode)
        {
            location = GetRenderContext().GetOffset();
        }
        else
        {
            location = (Vector3D2)lwPoly.GetLocation();
            if (mode == Pen2.Compatible)
            {
                // In Compatible mode the sign of scaleY sets the rotation direction; a zero scale
                // counts as positive.
                direction = Math.Sign(scaleY);
                direction = direction == 0 ? 1 : direction;
            }
        }

        ImageDescriptor textInfo = handleTable.GetText();
        int bitDepth = 0;
        int channelCount = 0;
        if (textInfo != null)
        {
            bitDepth = textInfo.GetBitDepth();
            channelCount = textInfo.GetChannelCount();
        }

        bool visible = (GetRenderContext().GetDpiX() & 256) != 0;
        TextFont2 font = GetFont();
        ArgbColor3 color = GetDefaultFormat();
        // A nonzero bit depth in the text descriptor paints the background in the text colour;
        // otherwise the background is transparent.
        ArgbColor3 background = bitDepth > 0 ? color : ArgbColor3.Transparent;
        Vector3D2 position = location;

        bool perCharacter = false;
        if ((lwPoly.GetCache() != null && lwPoly.GetCache().Length != 0 || textOffsetInPixels != 0) && channelCount == 0)
        {
            // Per-character layout needs cached widths or a margin, a zero channel count, and
            // GetDpiX equal to exactly 0 or 25.
            perCharacter = GetRenderContext().GetDpiX() == 0 || GetRenderContext().GetDpiX() == 25;
        }

        int index = 0;
        int sign = 1;
        int width = 0;
        int count = 0;
        string text = GetText(lwPoly, font);
        // Only measure mode allocates the result array, so drawing calls return null; empty text
        // skips the loop and yields an empty array.
        Rectangle[] boundings = needMeasureOnly ? new Rectangle[text.Length] : null;
        for (int k = 0; k < text.Length; k++)
        {
            // The last character is laid out with the previous width. When the cache is empty,
            // width is only the margin.
            if (perCharacter && index < text.Length - 1)
            {
                width = 0;
                if (lwPoly.GetCache() != null && lwPoly.GetCache().Length != 0)
                {
                    width = lwPoly.GetCache()[index];
                }
                width += textOffsetInPixels;
            }

            string part = perCharacter ? text[k].ToString() : text;
            FloatPoint textSize = font.MeasureSize(part);
            // A character shape is never narrower than its cached width plus margin.
            textSize.SetX(textSize.GetX() < width ? width : textSize.GetX());
            TextShape shape = new TextShape(font, color, background, position, part, textSize, (float)width);
            shape.SetVisible(visible);
            PointF[] points = new PointF[1];
            // After the first character, sign is -1 when BuildTextTransform flipped the X
            // coordinate, so later positions are flipped the same way before transforming.
            position.SetX(position.GetX() * sign);
            points[0] = new PointF((float)position.GetX(), (float)position.GetY());
            shape.SetCurrent(BuildTextTransform(points, textSize, shape.GetFont(), direction));
            shape.SetPosition((Vector3D2)points[0]);

            // In Opaque colour mode, a background group with the same transform is added before
            // the text, in measure mode as well.
            if (GetRenderContext().GetColorMode() == ComponentFlags.Opaque)
            {
                ShapeGroup group = CreateGroup(shape, new ArgbColor3(GetRenderContext().GetColorRgb()));
                group.SetCurrent(shape.GetCurrent().Clone());
                mainItems.AddChild(group);
            }

            if (!needMeasureOnly)
            {
                mainItems.AddChild(shape);
                if (index == 0)
                {
                    // The clip bounds start at the first shape and widen by each later shape's
                    // width; their height stays zero.
                    lwPoly.SetClipBounds(new RectangleF((float)shape.GetPosition().GetX(), (float)shape.GetPosition().GetY(), shape.GetSize().GetX(), 0f));
                }
                else
                {
                    RectangleF clipBounds = lwPoly.GetClipBounds();
                    lwPoly.SetClipBounds(new RectangleF(clipBounds.X, clipBounds.Y, clipBounds.Width + shape.GetSize().GetX(), 0f));
                }
            }
            else
            {
                FloatRect box = shape.GetBoundingBox();
                if (shape.GetCurrent() != null)
                {
                    box = shape.GetCurrent().TransformBounds(box);
                }
                boundings[count++] = new Rectangle(
                    (int)Math.Round((double)box.GetX()),
                    (int)Math.Round((double)box.GetY()),
                    (int)Math.Round((double)box.GetWidth()),
                    (int)Math.Round((double)box.GetHeight()));
            }

            if (index == 0)
            {
                sign = Math.Sign(position.GetX()) * Math.Sign(shape.GetPosition().GetX());
                sign = sign == 0 ? 1 : sign;
            }

            // The next character starts half a pixel before the end of this one: a shape at x = 10
            // that is 8 wide puts the next one at 17.5.
            position.SetX(shape.GetPosition().GetX() + textSize.GetX() - 0.5);
            if (!perCharacter)
            {
                // In whole-string mode a single shape holds all the text, so the loop stops after
                // one pass.
                break;
            }
            index++;
        }

        if (fixedMode)
        {
            GetRenderContext().SetOffset(position);
        }
        return boundings;
    }

    /// <summary>
    /// Draws the text without measuring; the result of the layout is discarded.
    /// </summary>
    public void DrawTextRunsAt(ShapeState3 lwPoly, Pen2 mode, float scaleX, float scaleY)
    {
        LayoutTextRuns(lwPoly, mode, scaleX, scaleY, false);
    }

    /// <summary>
    /// Builds the transform for one text shape and may rewrite points[0] in place. Alignment
    /// offsets are prepended to the resolved transform. On each axis with a negative scale, the
    /// point and the translation are negated so that the scale becomes positive.
    /// </summary>
    protected Transform2 BuildTextTransform(PointF[] points, FloatPoint textSize, TextFont2 font, int direction)
    {
        Transform2 transform = GetRenderContext().GetResolved();
        transform.Translate((double)(-GetHorizontalAlignOffset(textSize)), (double)(Math.Sign(transform.GetScaleY()) * GetVerticalAlignOffset(font)), MatrixOrder.Prepend);
        double[] elements = transform.GetElements();
        float[] signs = new float[] { Math.Sign(elements[0]), Math.Sign(elements[3]), Math.Sign(elements[4]), Math.Sign(elements[5]) };
        // Example: elements [-2,0,0,1,5,3] and point (4,7) become [2,0,0,1,5,3] and (-4,7); both
        // map x to -3, but the new scale is positive.
        signs[2] = signs[0] < 0f ? signs[2] : 1f;
        signs[3] = signs[1] < 0f ? signs[3] : 1f;
        points[0] = new PointF(signs[0] * points[0].X, signs[1] * points[0].Y);
        transform = new Transform2(signs[0] * elements[0], elements[1], elements[2], signs[1] * elements[3], signs[2] * elements[4], signs[3] * elements[5]);
        // The text descriptor must be non-null here. The rotation is minus its height value
        // divided by ten, signed by the point's Y times direction, so a point with Y of zero is
        // not rotated.
        transform.RotateAt(
            (double)(-handleTable.GetText().GetHeight() * Math.Sign(points[0].Y * direction) / 10f),
            new Vector3D2((double)points[0].X, (double)(points[0].Y - GetVerticalAlignOffset(font))),
            MatrixOrder.Prepend);
        return transform;
    }

    /// <summary>
    /// Masks bits 2 and 4 of GetDpiX: a value of 2 shifts the text left by its full width, 6 by
    /// half its width, and any other value not at all.
    /// </summary>
    private float GetHorizontalAlignOffset(FloatPoint textSize)
    {
        int alignment = 6 & GetRenderContext().GetDpiX();
        if (alignment == 2)
        {
            return textSize.GetX();
        }
        if (alignment == 6)
        {
            return textSize.GetX() / 2f;
        }
        return 0f;
    }

    public void SetTextMargin(int value)
    {
        textOffsetInPixels = value;
    }

    /// <summary>
    /// Masks bits 8 and 16: 0 shifts by the font ascent, 8 by minus the descent, and other values
    /// not at all.
    /// </summary>
    private float GetVerticalAlignOffset(TextFont2 font)
    {
        int alignment = 24 & GetRenderContext().GetDpiX();
        if (alignment == 0)
        {
            return font.GetAscent();
        }
        if (alignment == 8)
        {
            return -font.GetDescent();
        }
        return 0f;
    }

    /// <summary>
    /// Walks the point types from the stored pen offset, adding lines and cubic Béziers, then
    /// stores the last point as the new offset. While grouping, segments go into the current shape;
    /// otherwise they form a new path committed at the end. points needs at least as many entries
    /// as types.
    /// </summary>
    public void DrawPathPoints(PointF[] points, OleValue[] types, bool strict)
    {
        PathGeometry3 path;
        if (isGrouping)
        {
            EnsureShape();
            path = currentShape;
        }
        else
        {
            path = new PathGeometry3();
        }

        Vector3D2 current = GetRenderContext().GetOffset();
        for (int k = 0; k < types.Length; k++)
        {
            OleValue type = types[k];
            if ((type & OleValue.MoveTo) == OleValue.MoveTo)
            {
                // A MoveTo only moves the pen position and adds no segment.
                current = (Vector3D2)points[k];
            }
            else if ((type & OleValue.LineTo) == OleValue.LineTo)
            {
                path.AddLine(current, (Vector3D2)points[k]);
                current = (Vector3D2)points[k];
                // A close flag does not end processing; any later points are still drawn.
            }
            else if ((type & OleValue.BezierTo) == OleValue.BezierTo)
            {
                // A Bézier segment needs this entry plus the next two BezierTo entries as its
                // control and end points; the last may carry the close flag. An incomplete run is
                // skipped, or throws when strict is set.
                if (k + 2 < types.Length && types[k + 1] == OleValue.BezierTo && (types[k + 2] & ~OleValue.CloseFigure) == OleValue.BezierTo)
                {
                    path.AddBezierSegments(new Vector3D2[] { current, (Vector3D2)points[k], (Vector3D2)points[k + 1], (Vector3D2)points[k + 2] });
                    current = (Vector3D2)points[k + 2];
                    k += 2;
                }
                else if (strict)
                {
                    throw new BlockFormatException(ResourceStrings2.GetString(-923685282));
                }
            }
        }

        GetRenderContext().SetOffset(current);
        if (!isGrouping)
        {
            CommitGroup(path);
        }
    }

    /// <summary>
    /// Converts the region through the resolved transform and fills the resulting shapes with the
    /// brush built from the handle table object at brushIndex.
    /// </summary>
    public void DrawRegionOutline(LayoutWriter region, int brushIndex)
    {
        ShapeGroup group = BinaryRecordReader5.ToResultList(RegionFactory.CreateRegionSet(region, GetRenderContext().GetResolved()));
        Brush3 brush = GetBrushAt(brushIndex);
        group.SetFill(brush);
        mainItems.AddChild(group);
    }

    /// <summary>
    /// For each rectangle, adds one 8-point polyline: the rectangle's corners followed by those of
    /// the rectangle grown by offsetX and offsetY on every side. Example: rectangle (10,10,20,20)
    /// with offsets 2 and 3 adds an outer ring from (8,7) to (32,33).
    /// </summary>
    public void DrawRectanglesWithShadow(int offsetX, int offsetY, LayoutWriter region, int brushIndex)
    {
        Brush3 brush = GetBrushAt(brushIndex);
        ShapeGroup group = new ShapeGroup();
        group.SetFill(brush);
        PathGeometry3 path = new PathGeometry3();
        foreach (Rectangle rectangle in region.GetBounds())
        {
            Vector3D2[] corners = new Vector3D2[8];
            corners[0].SetX(rectangle.Left);
            corners[0].SetY(rectangle.Top);
            corners[1].SetX(rectangle.Right);
            corners[1].SetY(rectangle.Top);
            corners[2].SetX(rectangle.Right);
            corners[2].SetY(rectangle.Bottom);
            corners[3].SetX(rectangle.Left);
            corners[3].SetY(rectangle.Bottom);
            corners[4].SetX(rectangle.Left - offsetX);
            corners[4].SetY(rectangle.Top - offsetY);
            corners[5].SetX(rectangle.Right + offsetX);
            corners[5].SetY(rectangle.Top - offsetY);
            corners[6].SetX(rectangle.Right + offsetX);
            corners[6].SetY(rectangle.Bottom + offsetY);
            corners[7].SetX(rectangle.Left - offsetX);
            corners[7].SetY(rectangle.Bottom + offsetY);
            path.AddPolyline(corners);
        }
        group.AddChild(path);
        Commit(group);
    }

    public void DrawRectangleFrame(Rectangle rectangle)
    {
        PrepareContainer();
        // The rectangle is mapped through the resolved transform and applied to the render context
        // with the Exclude mode.
        PropertyApplier.ApplyColorValue(GetRenderContext(), Brushes.Exclude, GeometryConverter3.ApplyScale(GeometryConverter3.ToInternal(rectangle), GetRenderContext().GetResolved()));
    }

    /// <summary>
    /// Like DrawRectangleFrame but with the Intersect mode, and errors are published to MessageBus
    /// instead of thrown.
    /// </summary>
    public void DrawRectangleSafe(Rectangle rectangle)
    {
        PrepareContainer();
        try
        {
            PropertyApplier.ApplyColorValue(GetRenderContext(), Brushes.Intersect, GeometryConverter3.ApplyScale(GeometryConverter3.ToInternal(rectangle), GetRenderContext().GetResolved()));
        }
        catch (Exception ex)
        {
            MessageBus.Publish(ex.Message, LogLevel.Error);
        }
    }

    /// <summary>
    /// The region is converted with the default transform rather than the resolved one. On .NET
    /// Core errors are logged; on other platforms they propagate.
    /// </summary>
    public void DrawWithFallback(ClipHandle mode, LayoutWriter region)
    {
        PrepareContainer();
        if (RuntimeHelper.GetPlatform() == PlatformKind.NetCore)
        {
            try
            {
                PropertyApplier.ApplyStrokeValue(GetRenderContext(), NativeEnumMapper.ToCapStyle(mode), RegionFactory.CreateRegionSet(region, GetRenderContext().GetDefault()));
            }
            catch (Exception ex)
            {
                MessageBus.Publish(ex.Message, LogLevel.Error);
            }
            return;
        }
        PropertyApplier.ApplyStrokeValue(GetRenderContext(), NativeEnumMapper.ToCapStyle(mode), RegionFactory.CreateRegionSet(region, GetRenderContext().GetDefault()));
    }

    /// <summary>
    /// Closes the shape being built, detaches the current group so that later drawing starts a new
    /// one, and applies the group to settings in the given mode. Does nothing when no group is
    /// open.
    /// </summary>
    public void FlushPendingPath(ClipHandle mode)
    {
        if (currentGroup == null)
        {
            return;
        }
        CloseShape(true);
        ShapeGroup group = currentGroup;
        currentGroup = null;
        PrepareContainer();
        if (RuntimeHelper.GetPlatform() == PlatformKind.NetCore)
        {
            try
            {
                PropertyApplier.ApplyPaintValue(settings, NativeEnumMapper.ToCapStyle(mode), group);
            }
            catch (Exception ex)
            {
                MessageBus.Publish(ex.Message, LogLevel.Error);
            }
        }
        else
        {
            PropertyApplier.ApplyPaintValue(settings, NativeEnumMapper.ToCapStyle(mode), group);
        }
    }

    /// <summary>
    /// Removes the clip by clearing the pen stored in the render context.
    /// </summary>
    public void ClearClip()
    {
        GetRenderContext().SetPen(null);
    }

    /// <summary>
    /// Moves an existing clip by the device offset scaled by the resolved transform: dx = 10 with
    /// scale X 0.5 shifts it by 5. Without a clip nothing happens.
    /// </summary>
    public void OffsetCurrentTransform(int dx, int dy)
    {
        StoreHandle clip = settings.GetPen();
        if (clip != null)
        {
            PrepareContainer();
            Transform2 transform = settings.GetResolved();
            float offsetX = (float)(dx * transform.GetScaleX());
            float offsetY = (float)(dy * transform.GetScaleY());
            clip.Translate(offsetX, offsetY);
            settings.SetPen(clip);
        }
    }

    /// <summary>
    /// Fills every rectangle of the region as one path with the current stroke brush, which may be
    /// null.
    /// </summary>
    public void FillRegion(LayoutWriter region)
    {
        ShapeGroup group = new ShapeGroup();
        Brush3 brush = GetPen();
        group.SetFill(brush);
        PathGeometry3 path = new PathGeometry3();
        foreach (Rectangle rectangle in region.GetBounds())
        {
            path.AddRectangle((FloatRect)GeometryConverter3.ToInternal(rectangle));
        }
        group.AddChild(path);
        Commit(group);
    }

    /// <summary>
    /// Registers the bitmap in the shared render cache under the cache and bitmap hash codes
    /// combined, renders its source-sized area through an alpha-blend filler built from the mask
    /// bitmap and color, then copies the mask bitmap to bounds.
    /// </summary>
    private void BlendMasked(RasterCanvas bitmap, Rectangle sourceRect, RasterCanvas maskBitmap, IntRectangle bounds, PackedColor4 color)
    {
        IRegionFiller filler = new AlphaBlendFilter2(maskBitmap, color);
        RenderCache cache = RenderCache.GetInstance();
        cache.Register(bitmap, cache.GetHashCode() ^ bitmap.GetHashCode());
        cache.Render(bitmap, new Rectangle(0, 0, sourceRect.Width, sourceRect.Height), filler);
        DrawImage((FloatRect)bounds, maskBitmap, ImageFormat2.SrcCopy);
    }

    /// <summary>
    /// Saves the current options and continues with a clone, so later changes leave the saved copy
    /// intact. A new child node becomes mainItems, so everything drawn until the matching restore
    /// is nested under it.
    /// </summary>
    public void SaveState()
    {
        savedStates.Push(GetRenderContext());
        settings = GetRenderContext().Clone();
        handleTable.SaveState();
        savedItems.Push(mainItems);
        VisitableNode2 node = new VisitableNode2();
        mainItems.AddChild(node);
        mainItems = node;
    }

    /// <summary>
    /// A negative level pops that many saved states, as far as the stacks allow. A positive level
    /// is absolute: with 5 saved states, level 2 pops three, then restores the second save, leaving
    /// one. A level above the stack depth restores only the newest state, and zero throws.
    /// </summary>
    public void RestoreState(int level)
    {
        if (level == 0)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923684918));
        }
        EnsureContainer();
        if (level < 0)
        {
            while (level < 0 && savedItems.Count != 0)
            {
                mainItems = savedItems.Pop();
                handleTable.RestoreState();
                settings = savedStates.Pop();
                level++;
            }
            return;
        }
        if (savedItems.Count == 0)
        {
            return;
        }
        while (savedItems.Count > level)
        {
            savedItems.Pop();
            handleTable.RestoreState();
            savedStates.Pop();
        }
        mainItems = savedItems.Pop();
        handleTable.RestoreState();
        settings = savedStates.Pop();
    }

    public RasterCanvas CreatePngBitmap(Rectangle destRect)
    {
        PngOptions options = new PngOptions();
        options.SetColorType(PngColorType.TruecolorWithAlpha);
        // A truecolour PNG with alpha channel, sized to the destination, used as the blend target.
        return new PngImage(options, destRect.Width, destRect.Height);
    }

    /// <summary>
    /// A Nop hatch style yields a transparent white pen with width -1; otherwise the pen is built
    /// from the selected fill and the context colour.
    /// </summary>
    public override PenSettings GetBrush()
    {
        if (GetRenderContext().GetHatchStyle() == ColorValue2.Nop)
        {
            return new PenSettings(ArgbColor3.WhiteTransparent, -1f);
        }
        AbstractIndexedEntity fill = handleTable.GetFill();
        return ShapeFactory2.ToShape(fill, GetRenderContext().GetColorRgb());
    }

    /// <summary>
    /// Same pen as GetBrush with a bevel end cap.
    /// </summary>
    public override PenSettings GetOutlineBrush()
    {
        PenSettings pen = GetBrush();
        if (pen != null)
        {
            pen.SetCustomEndCap(LineJoinStyle.Bevel);
        }
        return pen;
    }

    /// <summary>
    /// Builds a fill from the selected stroke object: a RenderContext3 uses the context colours, an
    /// OwnerLinkPair a tile fill under the resolved transform; other objects and null give null.
    /// </summary>
    public override Brush3 GetPen()
    {
        object stroke = handleTable.GetStroke();
        if (stroke == null)
        {
            return null;
        }
        RenderContext3 context = stroke as RenderContext3;
        if (context != null)
        {
            return FillFactory2.CreateFill(context, GetRenderContext().GetColorRgb(), GetRenderContext().GetDpiY());
        }
        OwnerLinkPair pair = stroke as OwnerLinkPair;
        if (pair != null)
        {
            return FillFactory2.CreateTileFill(pair, TransformBuilder.Build(GetRenderContext().GetResolved()));
        }
        return null;
    }

    protected Brush3 GetBrushAt(int index)
    {
        // A direct cast, so any object at index that is not a RenderContext3 throws.
        RenderContext3 context = (RenderContext3)handleTable.GetObject(index);
        return FillFactory2.CreateFill(context, GetRenderContext().GetColorRgb(), GetRenderContext().GetDpiY());
    }

    public override TextFont2 GetFont()
    {
        return FontExtensions.ToFont(handleTable.GetText());
    }

    public override ArgbColor3 GetDefaultFormat()
    {
        return new ArgbColor3(GetRenderContext().GetDpiY());
    }

    /// <summary>
    /// With the glyph-index style and keys present, the text is rebuilt from the font's character
    /// set; otherwise lwPoly's name is used.
    /// </summary>
    private static string GetText(ShapeState3 lwPoly, TextFont2 font)
    {
        if ((lwPoly.GetStyle() & Brush8.GlyphIndex) == Brush8.GlyphIndex && lwPoly.GetKeys() != null)
        {
            return GetGlyphText(lwPoly, font);
        }
        return lwPoly.GetName();
    }

    private static string GetGlyphText(ShapeState3 lwPoly, TextFont2 font)
    {
        CharacterSet characters = font.GetFont().GetCharacterSet();
        StringBuilder builder = new StringBuilder();
        foreach (int glyphIndex in lwPoly.GetKeys())
        {
            CharacterInfo character = characters.GetCharacter(glyphIndex);
            builder.Append(character.GetSymbol());
        }
        return builder.ToString();
    }

    /// <summary>
    /// A solid stroke becomes a one-pixel 24-bit bitmap with blue, green and red bytes, scaled to
    /// the destination. A texture stroke is drawn into a new BMP of destination size. Any other
    /// brush gives null.
    /// </summary>
    private RasterCanvas CreatePatternBitmap(Rectangle destRect, ref Rectangle sourceRect, AffineMatrix7 matrix, int flags)
    {
        Brush3 brush = GetPen();
        SolidFill solidFill = brush as SolidFill;
        if (solidFill != null)
        {
            StreamBundle bundle = new StreamBundle();
            TableRecord4 header = new TableRecord4();
            header.SetOwner(BitDepth.Bits24);
            header.SetRightIndex(0);
            // The flag bits and size value hold the height and width, so the image is 1 by 1.
            header.SetFlagBits(1);
            header.SetSizeValue(1);
            header.SetVersion(1);
            header.SetIndex(40);
            bundle.SetSourceInfo(header);
            ArgbColor3 color = solidFill.GetShape();
            bundle.SetHeaderBytes(new byte[] { (byte)color.Blue2(), (byte)color.Green2(), (byte)color.Red2() });
            return ImageLoaderHelper.LoadScaledImage(bundle, destRect, ref sourceRect, matrix, flags, GetRenderContext().GetFontSettings());
        }

        TextureData texture = brush as TextureData;
        if (texture != null && texture.GetPixelData() != null)
        {
            using (MemoryStream stream = new MemoryStream(texture.GetPixelData()))
            using (CadRasterImage2 pattern = CadRasterImage2.Load(stream))
            {
                BmpImage bitmap = new BmpImage(destRect.Width, destRect.Height);
                ClippedRegion region = new ClippedRegion(pattern, pattern.GetBounds());
                CommandRecorder recorder = new CommandRecorder(bitmap);
                recorder.DrawRectangle((ScalarBase)region, new Rectangle(0, 0, destRect.Width, destRect.Height));
                return bitmap;
            }
        }
        return null;
    }
}
