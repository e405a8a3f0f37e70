/*
 * Turns parsed Cdr fills, outlines, points and bitmaps into drawing objects. CreateFillBrush picks
 * a brush by fill type and hands off to CreateGradientBrush or CreateTextureBrush. The texture
 * path builds a BMP-formatted stream through BuildBitmapStream, BuildPatternStream or
 * RasterizeVectorSize, then copies its bytes into the brush. ReadBmpHeader and ReadBitmapData fill
 * a CdrBmp from a chunk reader and put a generated header in front of the pixel data. Coordinates
 * are scaled by ToPixelUnits, and packed colour ints are split by ToColor.
 */
using System;
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Cdr.Enum;
using SelneNo.FileFormats.Cdr.Objects;
using SelneNo.ImageOptions;
using AspPoint = SelneNo.PointF;

internal static class CdrConversion
{
    /// <summary>
    /// Returns the buffer size hint capped at 64, and falls back to 64 when the hint is zero or
    /// negative; a hint of 200 gives 64, a hint of 10 gives 10.
    /// </summary>
    public static int ClampedCount(BufferPool2 imageDataStream)
    {
        if (imageDataStream.GetBufferSizeHint() <= 0)
        {
            return 64;
        }

        return Math.Min(imageDataStream.GetBufferSizeHint(), 64);
    }

    /// <summary>
    /// Loads the source and casts it to VectorImage, so a non-vector image throws
    /// InvalidCastException. A BMP rendering is written into svgStreamImg, and the size returned is
    /// that of the loaded image, not of the output. Only the loaded image is disposed here.
    /// </summary>
    public static Size RasterizeVectorSize(Stream cdrPatternStream, Stream svgStreamImg)
    {
        using (var image = Image.Load(cdrPatternStream))
        {
            VectorRasterizationOptions rasterOptions = new CmxRasterizationOptions
            {
                Positioning = PositioningTypes.Relative,
                SmoothingMode = SmoothingMode.AntiAlias
            };
            VectorRasterizer.SaveAsBmp((VectorImage)image, rasterOptions, svgStreamImg);
            return image.Size;
        }
    }

    /// <summary>
    /// Multiplies by 96 and narrows to float without rounding; 2.5 becomes 240.
    /// </summary>
    internal static float ToPixelUnits(double valueInMilimeters)
    {
        return (float)(valueInMilimeters * 96);
    }

    /// <summary>
    /// Y is negated after scaling, so the point (1, 2) maps to (96, -192) and the vertical axis is
    /// flipped.
    /// </summary>
    internal static AspPoint ToPointF(SelneNo.FileFormats.Cdr.Types.PointD srcPoint)
    {
        return new AspPoint(ToPixelUnits(srcPoint.X), -ToPixelUnits(srcPoint.Y));
    }

    internal static AspPoint[] ToPointFArray(SelneNo.FileFormats.Cdr.Types.PointD[] curveSegment)
    {
        var pts = new AspPoint[curveSegment.Length];
        int i = 0;
        foreach (var p in curveSegment)
        {
            pts[i++] = ToPointF(p);
        }

        return pts;
    }

    /// <summary>
    /// Returns null for a null fill, for None, and for a solid-like fill with no colour; otherwise
    /// it returns what the gradient or texture builder produces.
    /// </summary>
    internal static BrushDescriptor CreateFillBrush(
        CdrFill baseFill,
        RectangleF baseShapeRect,
        TransformMatrix matrix,
        BufferPool2 imageDataStream)
    {
        if (baseFill == null)
        {
            return null;
        }

        switch (baseFill.FillType)
        {
            case CdrFillType.None:
                return null;

            case CdrFillType.Solid:
            case CdrFillType.FullColor2:
            case CdrFillType.TwoColor2:
            case CdrFillType.TwoColor3:
            case CdrFillType.FullColor3:
            // The default label joins these solid cases, so any fill type not listed elsewhere
            // becomes a solid colour. Gradient and the texture types still reach their own cases,
            // because C# matches case labels regardless of their position.
            default:
                var color = baseFill.Color1 ?? baseFill.Color2;
                if (color == null)
                {
                    return null;
                }

                {
                    return new SolidFill(
                        ToColor(color.RgbColorValue));
                }

            case CdrFillType.Gradient:
                return CreateGradientBrush(baseFill, baseShapeRect);

            // FullColor takes the texture path, while FullColor2 and FullColor3 above are treated
            // as solid.
            case CdrFillType.Pattern:
            case CdrFillType.Pattern1:
            case CdrFillType.Bitmap:
            case CdrFillType.FullColor:
            case CdrFillType.Texture:
                return CreateTextureBrush(
                    baseFill,
                    baseShapeRect,
                    matrix,
                    imageDataStream);
        }
    }

    /// <summary>
    /// Returns null for a missing outline, for LineType 1, or for a width of zero or less. The
    /// width is ToPixelUnits(LineWidth) times resolution, so a LineWidth of 0.01 at resolution 2
    /// gives 1.92.
    /// </summary>
    internal static StrokeStyle CreatePen(
        CdrOutline outline,
        TransformMatrix matrix,
        float resolution)
    {
        if (outline == null)
        {
            return null;
        }

        if (outline.LineType == 1 || outline.LineWidth <= 0)
        {
            return null;
        }

        var outlinePen = new StrokeStyle(
            ToColor(outline.Color.RgbColorValue),
            ToPixelUnits(outline.LineWidth) * resolution);
        // A null or empty DashArray leaves the pen's dash settings untouched; otherwise a new
        // array of the same length is set and then filled element by element.
        if (outline.DashArray != null)
        {
            if (outline.DashArray.Count > 0)
            {
                outlinePen.SetDashPattern(new float[outline.DashArray.Count]);
                for (int index = 0; index < outline.DashArray.Count; index++)
                {
                    outlinePen.GetDashPattern()[index] = outline.DashArray[index];
                }
            }
        }

        return outlinePen;
    }

    internal static StrokeStyle CreateDefaultPen(
        CdrOutline outline,
        TransformMatrix matrix)
    {
        return CreatePen(outline, matrix, 1f);
    }

    /// <summary>
    /// Splits a packed int from the top byte down: 0x80FF0000 gives a=128, r=255, g=0, b=0. The
    /// mask after each shift removes sign extension from negative values, and a value whose top
    /// byte is 0 gives alpha 0.
    /// </summary>
    internal static ArgbColor ToColor(int c)
    {
        int a = c >> 24 & 255;
        int r = c >> 16 & 255;
        int g = (c >> 8) & 255;
        int b = c & 255;
        return ArgbColor.FromArgb(a, r, g, b);
    }

    /// <summary>
    /// TryParse returns false for null, empty, non-numeric or overflowing text, and then
    /// alternative is returned; "12" gives 12, "x" gives alternative.
    /// </summary>
    internal static int ParseIntOrDefault(string a, int alternative)
    {
        int res;
        if (!int.TryParse(a, out res))
        {
            res = alternative;
        }

        return res;
    }

    /// <summary>
    /// A mask with data takes precedence over alphaFactor: while such a mask is present, alpha
    /// stays 255. Without one, an alphaFactor below 1 scales alpha, so 0.5 gives Math.Round(127.5)
    /// = 128.
    /// </summary>
    internal static Stream BuildBitmapStream(
        CdrBmp image,
        CdrBmp mask,
        BufferPool2 imageDataStream,
        ColorProfileMap document,
        float alphaFactor)
    {
        ImageBufferHolder res;
        byte alpha = 255;
        CdrBmp realMask = null;
        if (mask != null && mask.Data != null)
        {
            realMask = mask;
        }
        else
        {
            if (alphaFactor < 1)
            {
                alpha = (byte)Math.Round(255 * alphaFactor);
            }
        }

        // realMask only needs data, but merging also needs ColorModel 99 and Bpp 8. A mask that
        // has data but fails this check still rules out the 24-bit branch, yet it gets a plain
        // 32-bit header and no merge.
        bool hasMask = mask != null && mask.Data != null && mask.ColorModel == 99 && mask.Bpp == 8;

        // Four bytes per pixel. The long cast keeps large images from overflowing int; 50000 x
        // 50000 x 4 is 10,000,000,000.
        var origDataSize = (long)image.Width * image.Height * 4;

        // Only ColorModel 1 with no mask and full alpha keeps the source bytes behind a 24-bit
        // header; every other case is converted into the 32-bit layout below.
        if (image.ColorModel == 1 && realMask == null && alpha == 255)
        {
            // BGR888. Add some extra space for header
            var headerData = BmpFormat.BuildDibHeader(image.Width, image.Height, 24, null, image.Data.Buffer.Count);
            // The holder is requested from imageDataStream with room for the source data plus the
            // header. The header is written first, and headerData.Length is also passed to the
            // data copy.
            res = ImageBufferHolder.ayli(imageDataStream, image.Data.Buffer.ayjj() + headerData.Length);
            res.Buffer.bjyu()(0, headerData, 0, headerData.Length);
            res.Buffer.bjza(image.Data.Buffer, headerData.Length, image.Data.Buffer.ayjj());
        }
        else
        {
            byte[] headerData;
            // A V5 header is chosen whenever a mask will be merged or alpha is below 255;
            // otherwise a plain 32-bit header is used.
            if (hasMask || alpha != 255)
            {
                headerData = BmpFormat.BuildV5Header(image.Width, image.Height, origDataSize);
            }
            else
            {
                headerData = BmpFormat.BuildDibHeader(image.Width, image.Height, 32, null, origDataSize);
            }

            res = ImageBufferHolder.ayli(imageDataStream, origDataSize + headerData.Length);
            // write just the header to res and leave the data uninitialized
            res.Buffer.bjyu()(0, headerData, 0, headerData.Length);

            ColorConverter3.cikk(image, res, alpha, headerData.Length, document);
            // The mask merge runs after the colour conversion and uses the same header length, so
            // both calls work on the same layout.
            if (hasMask)
            {
                CdrPathHelpers.MergeAlphaChannel(res, mask, headerData.Length);
            }
        }

        // Can return null when the buffer is neither StreamHolder-backed nor has a byte array (see
        // GetStream).
        return GetStream(res);
    }

    /// <summary>
    /// Reads the fixed fields in order, skipping two 4-byte gaps, and then an optional palette. The
    /// fixed part consumes 64 bytes: eight 4-byte values plus a 32-byte skip. The data size is
    /// returned and is not stored on bmp.
    /// </summary>
    internal static int ReadBmpHeader(
        ChunkStreamReader s,
        CdrBmp bmp,
        bool hasMask)
    {
        bmp.ColorModel = s.ReadInt32();
        s.GetStream().Seek(4, SeekOrigin.Current);
        bmp.Width = s.ReadInt32();
        bmp.Height = s.ReadInt32();
        s.GetStream().Seek(4, SeekOrigin.Current);
        bmp.Bpp = s.ReadInt32();
        bmp.BytesPerLine = s.ReadInt32();
        int dataSize = s.ReadInt32();

        s.GetStream().Seek(32, SeekOrigin.Current);

        // A palette is read only for depths below 24 bits, only for colour models other than 5 and
        // 6, and never for a mask header.
        if (bmp.Bpp < 24)
        {
            if (bmp.ColorModel != 5 && bmp.ColorModel != 6 && !hasMask)
            {
                s.GetStream().Seek(2, SeekOrigin.Current);
                // The count is read as a signed 16-bit value and then reinterpreted as unsigned,
                // which gives a range of 0 to 65535.
                ushort palIndices = (ushort)s.ReadInt16();
                // a crazy amount on indices!
                if (palIndices > s.GetRemainingBytes() / 3)
                {
                    palIndices = (ushort)(s.GetRemainingBytes() / 3);
                }

                bmp.Palette = new int[palIndices];
                for (int i = 0; i < palIndices; i++)
                {
                    byte blue = s.ReadByteValue();
                    byte green = s.ReadByteValue();
                    byte red = s.ReadByteValue();
                    // The bytes arrive blue, green, red and are packed as 0x00RRGGBB, with the top
                    // byte left zero.
                    bmp.Palette[i] = blue | (green << 8) | (red << 16);
                }
            }
        }

        return dataSize;
    }

    /// <summary>
    /// Fills bmp.Data from the stream. For version 500 and later it chooses the same header and
    /// layout as BuildBitmapStream. A positive alphaMapStart means a mask lies at that absolute
    /// position.
    /// </summary>
    internal static void ReadBitmapData(
        ChunkStreamReader s,
        CdrBmp bmp,
        CdrImageLoader document,
        long alphaMapStart,
        long imageDataStart)
    {
        bool hasMask = alphaMapStart > 0;
        CdrBmp mask = hasMask ? new CdrBmp() : null;
        byte alpha = 255;
        int origDataSize = bmp.Width * bmp.Height * 4;
        if (bmp.ctbr() < 1f)
        {
            alpha = (byte)Math.Round(255 * bmp.ctbr());
        }

        // Versions below 500 copy the data as-is, with no generated header and no alpha or mask
        // handling.
        if (document.Version < 500)
        {
            bmp.Data.Buffer.bjyz(s.GetStream(), 0, imageDataStart, 16384);
        }
        else
        {
            byte[] headerData;
            if (bmp.ColorModel == 1 && !hasMask && alpha == 255)
            {
                // Non raw and non-rle BGR888/R8G8B8                  
                // We know the exact data size             
                // Add some extra space for header
                headerData = BmpFormat.BuildDibHeader(bmp.Width, bmp.Height, 24, null, imageDataStart);
                bmp.ctbt(imageDataStart + headerData.Length);
                bmp.Data.Buffer.bjyu()(0, headerData, 0, headerData.Length);
                bmp.Data.Buffer.bjyz(s.GetStream(), headerData.Length, imageDataStart, 16384);
            }
            else
            {
                if (hasMask || alpha != 255)
                {
                    headerData = BmpFormat.BuildV5Header(bmp.Width, bmp.Height, origDataSize);
                }
                else
                {
                    headerData = BmpFormat.BuildDibHeader(bmp.Width, bmp.Height, 32, null, origDataSize);
                }

                bmp.ctbt(origDataSize + headerData.Length);
                bmp.Data.Buffer.bjyu()(0, headerData, 0, headerData.Length);

                // This call gets the same stream that the mask code seeks below, so it must run
                // first, while the position is still at the image data.
                ColorConverter3.cikk(s.GetStream(), bmp, alpha, headerData.Length, document.GetColorProfiles());
                if (hasMask)
                {
                    s.GetStream().Seek(alphaMapStart, SeekOrigin.Begin);
                    s.GetStream().Seek(14, SeekOrigin.Current); // Skip BITMAPFILEHEADER.  

                    // now try and ready the mask (it's optional)
                    ReadBmpHeader(s, mask, true);
                    // A mask with any other colour model or depth is read but ignored.
                    if (mask.ColorModel == 99 && mask.Bpp == 8)
                    {
                        CdrPathHelpers.MergeAlphaChannel(
                            s.GetStream(),
                            mask,
                            bmp,
                            headerData.Length);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Prefers the stream of a StreamHolder-backed buffer, then wraps the byte array from ayjh in a
    /// new MemoryStream, and returns null when neither exists.
    /// </summary>
    internal static Stream GetStream(ImageBufferHolder data)
    {
        if (data.Buffer.ayjf() is StreamHolder<byte>)
        {
            return ((StreamHolder<byte>)data.Buffer.ayjf()).GetStream();
        }

        if (data.Buffer.ayjh() != null)
        {
            return new MemoryStream(data.Buffer.ayjh());
        }

        return null;
    }

    /// <summary>
    /// Builds a BMP stream with an OS/2 header for a pattern bitmap. The two colours are passed to
    /// the header as two 4-byte entries.
    /// </summary>
    internal static Stream BuildPatternStream(
        CdrPattern p,
        BufferPool2 imageDataStream,
        int fC,
        int bC)
    {
        var textureData = new byte[8];

        // Each colour is written little-endian: the foreground goes in bytes 0-3 and the
        // background in bytes 4-7. An fC of 0x00FF8000 gives the bytes 00 80 FF 00.
        textureData[3] = (byte)(fC >> 24);
        textureData[2] = (byte)(fC >> 16);
        textureData[1] = (byte)(fC >> 8);
        textureData[0] = (byte)fC;

        textureData[7] = (byte)(bC >> 24);
        textureData[6] = (byte)(bC >> 16);
        textureData[5] = (byte)(bC >> 8);
        textureData[4] = (byte)bC;

        var headerData = BmpFormat.BuildOs2Header(
            (short)p.Width,
            (short)p.Height,
            1,
            textureData,
            p.Data.Buffer.Count);

        var data = ImageBufferHolder.ayli(
            imageDataStream,
            p.Data.Buffer.ayjj() + headerData.Length);
        data.Buffer.bjyu()(0, headerData, 0, headerData.Length);
        data.Buffer.bjza(p.Data.Buffer, headerData.Length, p.Data.Buffer.ayjj());

        return GetStream(data);
    }

    /// <summary>
    /// Wraps the rectangle as one closed shape inside a composite with no stroke, which serves as
    /// the path for a gradient.
    /// </summary>
    internal static CompositeShape CreateBrushFromRect(RectangleF rect)
    {
        var p = new ArcGeometry(GeometryConverter2.ToDrawing(rect));

        var patternBrush = new ClosedShape();
        patternBrush.AddSegments(p);

        var shape = new CompositeShape((StrokeStyle)null);
        shape.AddChild(patternBrush);

        return shape;
    }

    /// <summary>
    /// Returns null when the fill has no gradient or its type is not 1 to 4; otherwise returns a
    /// brush sized to the shape.
    /// </summary>
    private static BrushDescriptor CreateGradientBrush(
        CdrFill fill,
        RectangleF shapeRect)
    {
        var gradient = fill.Gradient;
        if (gradient == null)
        {
            return null;
        }

        // Converts radians to degrees, so π/2 becomes 90.
        double angle = gradient.Angle * 180 / Math.PI;
        // Negative sizes are normalized: Left 10 with Width -4 becomes Left 6 with Width 4. Height
        // is handled the same way.
        if (shapeRect.Width < 0)
        {
            float w = shapeRect.Width;
            shapeRect.Left += w;
            shapeRect.Width = Math.Abs(w);
        }

        if (shapeRect.Height < 0)
        {
            float h = shapeRect.Height;
            shapeRect.Top += h;
            shapeRect.Height = Math.Abs(h);
        }

        // MidPoint is a fraction of the size along both axes; 0.5 gives the centre of the
        // rectangle.
        var midPoint = new AspPoint(
            (float)(shapeRect.X + shapeRect.Width * gradient.MidPoint),
            (float)(shapeRect.Y + shapeRect.Height * gradient.MidPoint));

        var matrix = new TransformMatrix();

        Brush2 gradientBrush = null;

        switch (gradient.Type)
        {
            // bont builds the matrix from the angle and the midpoint. The rectangle transformed by
            // bono is unioned with the original, so the brush rectangle covers both.
            case 1:
                matrix.bont((float)angle, GeometryConverter2.ToDrawing(midPoint));
                var rect2 = GeometryConverter2.ToDrawing(shapeRect);
                shapeRect = RectangleF.Union(GeometryConverter2.FromDrawing(matrix.bono(rect2)), shapeRect);
                gradientBrush = new LinearGradientFill(GeometryConverter2.ToDrawing(shapeRect), 0, false);
                gradientBrush.SetTransform(matrix);
                break;
            case 2:
            case 3:
            {
                // The rectangle is widened to the diagonal and centred, with its aspect ratio
                // kept. For 30 x 40: ratio 0.75, width 50, height about 66.7, shifted left by 10
                // and up by about 13.3. The midpoint is then recomputed on the larger rectangle.
                float ratio = shapeRect.Width / shapeRect.Height;

                float width = (float)Math.Sqrt(shapeRect.Width * shapeRect.Width +
                                               shapeRect.Height * shapeRect.Height);
                float height = width / ratio;

                float sl = shapeRect.X - (width - shapeRect.Width) / 2;
                float st = shapeRect.Y - (height - shapeRect.Height) / 2;

                var rectangle = new RectangleF(sl, st, width, height);

                midPoint = new AspPoint(
                    (float)(rectangle.X + rectangle.Width * gradient.MidPoint),
                    (float)(rectangle.Y + rectangle.Height * gradient.MidPoint));
                gradientBrush = new PathGradientBrushData(
                    CreateBrushFromRect(rectangle),
                    GeometryConverter2.ToDrawing(midPoint));
                gradientBrush.SetWrapMode(GeometryConverter2.ToDrawing(WrapMode.Clamp));

                break;
            }
            case 4:
            {
                gradientBrush = new PathGradientBrushData(
                    CompositeShape.FromRectangleWithPen(GeometryConverter2.ToDrawing(shapeRect), null),
                    GeometryConverter2.ToDrawing(midPoint));
                gradientBrush.SetWrapMode(GeometryConverter2.ToDrawing(WrapMode.Clamp));
            }
                break;
        }

        if (gradientBrush == null)
        {
            return null;
        }

        // There is one stop per source stop, in order. The last stop is then forced to position 1,
        // so offsets 0 and 0.8 end up as 0 and 1.
        var stops = new GradientStop2[gradient.Stops.Count];
        for (int i = 0; i < stops.Length; i++)
        {
            stops[i] = new GradientStop2(ToColor(gradient.Stops[i].Color.RgbColorValue), (float)gradient.Stops[i].Offset);
        }

        if (stops[stops.Length - 1].GetPosition() != 1)
        {
            stops[stops.Length - 1].SetPosition(1);
        }

        gradientBrush.aned(stops);

        return gradientBrush;
    }

    /// <summary>
    /// Builds a tiled texture brush from the document's bitmap, pattern or vector-pattern table,
    /// keyed by the fill's image id. An unknown id or an unknown fill type returns null.
    /// </summary>
    private static TextureBrushModel CreateTextureBrush(
        CdrFill fill,
        RectangleF shapeRect,
        TransformMatrix matrix,
        BufferPool2 imageDataStream)
    {
        var imgFill = fill.ImageFill;
        if (imgFill == null)
        {
            return null;
        }

        int bitmapId = imgFill.Id;
        ArgbColor[] blends = null;

        var finalMatrix = new TransformMatrix();

        Stream patternStream;

        if (fill.FillType == CdrFillType.Bitmap || fill.FillType == CdrFillType.Texture)
        {
            if (fill.Document.Bmps.ContainsKey(bitmapId))
            {
                // The mask is looked up under the same id and may be absent. An alphaFactor of 1
                // keeps alpha at 255.
                patternStream = BuildBitmapStream(
                    fill.Document.Bmps[bitmapId],
                    fill.Document.BmpMasks.ContainsKey(bitmapId) ? fill.Document.BmpMasks[bitmapId] : null,
                    imageDataStream,
                    fill.Document.ctcf(),
                    1);

                // Map to correct coordinates
                finalMatrix.bonq(0, shapeRect.Height - fill.Document.Bmps[bitmapId].Height, System.Drawing.Drawing2D.MatrixOrder.Append);
            }
            else
            {
                return null;
            }
        }
        else if (fill.FillType == CdrFillType.Pattern || fill.FillType == CdrFillType.Pattern1)
        {
            if (fill.Document.Patterns.ContainsKey(bitmapId))
            {
                patternStream = BuildPatternStream(
                    fill.Document.Patterns[bitmapId],
                    imageDataStream,
                    fill.Color1.RgbColorValue,
                    fill.Color2.RgbColorValue);
                // Only pattern fills get a colour map of four entries: black, Color1, white,
                // Color2. Bitmap and vector fills pass null.
                blends = new[] { ArgbColor.Black, ToColor(fill.Color1.RgbColorValue), ArgbColor.White, ToColor(fill.Color2.RgbColorValue) };
            }
            else
            {
                return null;
            }
        }
        else if (fill.FillType == CdrFillType.FullColor)
        {
            if (!fill.Document.VectorPatterns.ContainsKey(bitmapId))
            {
                return null;
            }

            // The vector data is rasterized into a new MemoryStream. Its source height sets the
            // vertical offset, and the brush transform starts as a copy of the shape's matrix
            // instead of the fresh matrix used for bitmaps.
            using (var ms = new MemoryStream(fill.Document.VectorPatterns[bitmapId].Data))
            {
                patternStream = new MemoryStream();
                var sz = RasterizeVectorSize(ms, patternStream);
                finalMatrix = new TransformMatrix(matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.M31, matrix.M32);

                // Map to correct coordinates
                finalMatrix.bonq(0, shapeRect.Height - sz.Height, System.Drawing.Drawing2D.MatrixOrder.Append);
            }
        }
        else
        {
            return null;
        }

        // Position is reset to 0, so reading starts at the header whatever position the builder
        // left. The using disposes patternStream once its bytes are in patternData, so the brush
        // holds only the byte array.
        using (var patternStreamCopy = patternStream)
        {
            patternStream.Position = 0;
            byte[] patternData = ImageDataReader.tva(patternStream);

            var textureBrush = new TextureBrushModel(
                patternData,
                GeometryConverter2.ToDrawing(WrapMode.Tile));

            textureBrush.SetTransform(finalMatrix);
            textureBrush.SetColorMap(blends);

            return textureBrush;
        }
    }
}
