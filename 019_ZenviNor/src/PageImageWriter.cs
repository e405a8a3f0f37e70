/*
 * Turns a placed bitmap into a sequence of records appended to the shared itemCache, with the
 * order of appending defining the output. WriteImagePage normalizes the pixel data to BMP bytes,
 * writes a state record, then the rotation and moves from WritePlacement. It then writes color
 * space, pixel size and scaled target size records, and the palette and row data from
 * WriteRasterRows. It ends with a close-path record and restores the sourceDocument state. The
 * other methods support this path with format conversion, palette output and diagnostics.
 */
using System;
using System.IO;

internal sealed partial class PageImageWriter : DocumentTableBase
{
    /// <summary>
    /// Writes a placed image as a page of raster commands.
    /// </summary>
    /// <param name="texture">The image to place.</param>
    /// <param name="transform">The placement transform.</param>
    public void WriteImagePage(BitmapTexture texture, AffineWrapper transform)
    {
        // Rows are later located by parsing a bitmap header and walking back from the array's end,
        // so the bytes must be in BMP form first.
        byte[] imageBytes = NormalizeImageBytes(texture.GetPixelData());
        RasterImage3 image = (RasterImage3)Canvas2.OpenStream(new MemoryStream(imageBytes));
        PrepareImage(image);

        GraphicsStateOp stateOp = new GraphicsStateOp();
        stateOp.SetValue(1);
        stateOp.IsEnabled = true;
        itemCache.Add(stateOp);

        WritePlacement(texture, transform);

        ColorSpaceOp colorSpaceOp = new ColorSpaceOp();
        colorSpaceOp.SetValue(0);
        colorSpaceOp.IsEnabled = true;
        itemCache.Add(colorSpaceOp);

        IndexedRecord5 widthRecord = new IndexedRecord5();
        widthRecord.SetIndex(image.GetWidth());
        widthRecord.IsEnabled = true;
        itemCache.Add(widthRecord);

        IndexedRecord2 heightRecord = new IndexedRecord2();
        heightRecord.SetRecordIndex(image.GetHeight());
        heightRecord.IsEnabled = true;
        itemCache.Add(heightRecord);

        // Uses the same 0.32 factor and ×10 as WritePlacement; Math.Abs keeps the size positive,
        // so a width of 100 with X scale -2 gives 100 * 10 * 2 * 0.32 = 640.
        float sizeScale = 0.32f;
        OptionalFloat targetWidth = new OptionalFloat();
        targetWidth.SetThreshold(texture.GetSize().GetX() * 10f * Math.Abs(transform.GetScaleX()) * sizeScale);
        targetWidth.IsEnabled = true;
        itemCache.Add(targetWidth);

        FloatValue5 targetHeight = new FloatValue5();
        // Height is scaled by the Y scale factor, as the width by the X one. For example, a size of
        // 100 with scale 2 gives 100 * 10 * 2 * 0.32 = 640 for both.
        targetHeight.Spacing(texture.GetSize().GetY() * 10f * Math.Abs(transform.GetScaleY()) * sizeScale);
        targetHeight.IsEnabled = true;
        itemCache.Add(targetHeight);

        // Row data must follow the size records and precede the close-path record.
        WriteRasterRows(imageBytes, image);

        ClosePathOp closePath = new ClosePathOp();
        itemCache.Add(closePath);
        // Disposed only after WriteRasterRows, which still reads the image's size, format and
        // palette.
        image.Dispose();
        FinishImagePage(texture, transform);
    }

    /// <summary>
    /// Returns the image as bitmap bytes, converting it when it is in another format.
    /// </summary>
    public byte[] NormalizeImageBytes(byte[] data)
    {
        RasterImage3 image = null;
        try
        {
            // Only ArgumentNullException is swallowed, leaving image null so the check below
            // throws; any other failure to open propagates unchanged.
            image = (RasterImage3)Canvas2.OpenStream(new MemoryStream(data));
        }
        catch (ArgumentNullException)
        {
        }

        if (image == null)
        {
            throw new Exception(ResourceStrings2.GetString(-922806789));
        }

        // Formats are compared by reference to the two BMP identifiers; either one returns the
        // input array as it is.
        if (!object.ReferenceEquals(image.GetUnit(), ImageFormatId.GetMemoryBmp()) && !object.ReferenceEquals(image.GetUnit(), ImageFormatId.GetBmp()))
        {
            MemoryStream converted = new MemoryStream();
            try
            {
                image.Write6(converted, ImageFormatId.GetBmp());
            }
            catch (IOException ex)
            {
                // A conversion IOException is wrapped with the source format's name in the message
                // and kept as the inner exception.
                throw new Exception(ResourceStrings2.GetString(-922806910) + image.GetUnit().ToString() + ResourceStrings2.GetString(-922806918), ex);
            }

            image.Dispose();
            // The converted stream's bytes are returned; the input array is left untouched.
            return converted.ToArray();
        }

        image.Dispose();
        return data;
    }

    /// <summary>
    /// Redraws the image into an 8 bits per pixel indexed bitmap and returns its bytes.
    /// </summary>
    public byte[] EncodeTo8bppBytes(RasterImage3 source)
    {
        try
        {
            // Target has the source's size and an 8 bpp indexed format, so the blit below redraws
            // the source into a palette image.
            RasterImage3 target = new RasterImage3(source.GetWidth(), source.GetHeight(), PixelFormat3.Format8bppIndexed);
            try
            {
                RenderBridge bridge = RenderBridge.FromHandle(target);
                try
                {
                    IntRectangle bounds = new IntRectangle(0, 0, source.GetWidth(), source.GetHeight());
                    bridge.Blit(source, bounds, 0, 0, source.GetWidth(), source.GetHeight(), UnitKind.Point);
                }
                finally
                {
                    // The bridge is disposed before the target is written, and the target only
                    // after its bytes have been copied by ToArray.
                    bridge.Dispose();
                }

                MemoryStream output = new MemoryStream();
                target.Write6(output, ImageFormatId.GetBmp());
                return output.ToArray();
            }
            finally
            {
                target.Dispose();
            }
        }
        catch (Exception ex)
        {
            // Any failure while creating, drawing or writing is wrapped with the source format's
            // name.
            throw new Exception(ResourceStrings2.GetString(-922806910) + source.GetUnit().ToString() + ResourceStrings2.GetString(-922806943), ex);
        }
    }

    /// <summary>
    /// Tells whether the pixel format uses a palette.
    /// </summary>
    public static bool IsIndexedFormat(PixelFormat3 format)
    {
        // Only the 1, 4 and 8 bpp indexed formats count; every other format is treated as direct
        // color.
        return format == PixelFormat3.Format1bppIndexed
            || format == PixelFormat3.Format4bppIndexed
            || format == PixelFormat3.Format8bppIndexed;
    }

    /// <summary>
    /// Writes one record per palette color.
    /// </summary>
    public void WritePaletteEntries(BufferedItems palette)
    {
        // Each entry gets its zero-based position in the palette's enumeration order; an empty
        // palette writes no records.
        int index = 0;
        foreach (Color2 color in palette.GetItems())
        {
            ShapeParameters entry = new ShapeParameters();
            // Channels are masked to 0–255 before being stored.
            entry.SetValueA(color.GetR() & 255);
            entry.SetValueB(color.GetG() & 255);
            entry.SetValueC(color.GetB() & 255);
            entry.SetIndexI(index);
            entry.IsEnabled = true;
            itemCache.Add(entry);
            index++;
        }
    }

    private void WriteRasterRows(byte[] bitmapBytes, RasterImage3 image)
    {
        // Channel reversal applies only to direct-color images; indexed pixel bytes are palette
        // indices, not color channels.
        bool reverseChannels = true;
        if (IsIndexedFormat(image.GetHandle()))
        {
            BufferedItems palette = image.GetTransform();
            WritePaletteEntries(palette);
            reverseChannels = false;
        }

        IndexSettingValue mode = new IndexSettingValue();
        mode.Level(3);
        mode.IsEnabled = true;
        itemCache.Add(mode);

        // The first row is written with compression value 0 and its raw length, and the later rows
        // follow a compression-3 record.
        IntegerValue4 firstCompression = new IntegerValue4();
        firstCompression.SetValue(0);
        firstCompression.IsEnabled = true;
        itemCache.Add(firstCompression);

        BitmapHeader3 header = new BitmapHeader3(new PlainBinaryReader(new MemoryStream(bitmapBytes)));
        int bitsPerPixel = header.GetBitsPerPixel();
        // Partial bytes are rounded up. For example, width 10 at 4 bpp gives 5 bytes, and
        // at 1 bpp it gives 2 bytes.
        int rowBytes = (header.GetWidth() * bitsPerPixel + 7) / 8;
        // Each stored row is padded to a multiple of 4 bytes: width 10 at 24 bpp gives rowBytes
        // 30, padding 2 and a stride of 32.
        int alignment = 4;
        int padding = 0;
        if (rowBytes % alignment > 0)
        {
            padding = alignment - rowBytes % alignment;
        }

        // Bitmap rows are stored bottom-up, so the first row to write is the last one in the data
        byte[] firstRow = RunLengthEncoder.ReverseChannels(bitmapBytes, bitmapBytes.Length - (rowBytes + padding), rowBytes, reverseChannels, bitsPerPixel / 8);
        IntegerParameter firstRowRecord = new IntegerParameter();
        firstRowRecord.SetValue(rowBytes);
        firstRowRecord.SetData(firstRow);
        firstRowRecord.IsEnabled = true;
        itemCache.Add(firstRowRecord);

        IntegerValue4 rowCompression = new IntegerValue4();
        rowCompression.SetValue(3);
        rowCompression.IsEnabled = true;
        itemCache.Add(rowCompression);

        int offset = bitmapBytes.Length - 2 * (rowBytes + padding);
        // The encoder is seeded with the row length and the first row, and it is the same instance
        // for every later row.
        RunLengthEncoder encoder = new RunLengthEncoder(rowBytes, firstRow);
        // Starting at 1 with the first row already written gives height rows in total; a height of
        // 1 writes only the first row. With stride 32, offsets run Length-32, then Length-64,
        // Length-96 and so on.
        for (int row = 1; row < image.GetHeight(); row++)
        {
            byte[] encoded = encoder.Encode(bitmapBytes, offset, reverseChannels, bitsPerPixel / 8);
            offset -= rowBytes + padding;
            IntegerParameter rowRecord = new IntegerParameter();
            rowRecord.SetValue(encoded.Length);
            rowRecord.SetData(encoded);
            rowRecord.IsEnabled = true;
            itemCache.Add(rowRecord);
        }
    }

    private void WritePlacement(BitmapTexture texture, AffineWrapper transform)
    {
        float translateX = transform.GetTranslateX();
        float translateY = transform.GetTranslateY();
        // The rotation is truncated to an integer before the remapping below.
        int angle = (int)transform.GetFullRotationAngle();

        // Calculation scale coefficients
        float scaleX = 0.32f;
        float scaleY = 0.32f;

        if (angle == 90)
        {
            // change angle direction (rotate angle to 90 degree)
            angle = 270;
        }
        else if (angle == 270)
        {
            // change angle direction (rotate angle to 270 degree)
            angle = 90;
        }
        else if (angle % 90 != 0)
        {
            // A non-multiple of 90 becomes the integer quotient, so 45 gives 0 and 135 gives 1.
            angle /= 90;
        }

        translateX *= scaleX;
        translateY *= scaleY;

        // Add angle information for the current image
        RotateCommand rotate = new RotateCommand();
        rotate.SetValue(angle);
        rotate.IsEnabled = true;
        // The rotation record is written before the two move records.
        itemCache.Add(rotate);

        scaleX *= transform.GetScaleX();
        scaleY *= transform.GetScaleY();
        // These sign flips test GetRotationAngle, not the remapped angle.
        if (transform.GetRotationAngle() == 90f)
        {
            scaleY = -scaleY;
        }
        else if (transform.GetRotationAngle() == 270f)
        {
            scaleX = -scaleX;
        }

        // Calculate extremum values for the image
        float extremumWidth = (float)(texture.GetOrigin().GetX() * scaleX * 10d);
        // Example: origin X 5 and transform X scale 1 give 5 * 0.32 * 10 = 16.
        float extremumHeight = (float)(texture.GetOrigin().GetY() * scaleY * 10d);

        // Getting page values for drawing coordinates
        float left = sourceDocument.GetSettings().GetPageSetup().GetMargins().GetLeft();
        float width = sourceDocument.GetSettings().GetPageSetup().GetMargins().GetRight() - left;
        Offset2D position = sourceDocument.GetCursorPosition();
        float cursorY = position.GetY();
        float top = sourceDocument.GetSettings().GetPageSetup().GetMargins().GetTop();
        position = sourceDocument.GetSettings().GetPageSetup().GetOrigin();
        // Bottom is the top margin minus the page origin's Y plus the bottom margin.
        float bottom = top - (float)position.GetY() + sourceDocument.GetSettings().GetPageSetup().GetMargins().GetBottom();
        float maximumY = sourceDocument.GetSettings().GetPageSetup().GetMargins().GetTop();

        // Calculate dx and dy for the translation move
        float deltaX = extremumWidth + (translateX - left) * 10f;
        // Default case traced: extremumWidth 16, translateX 100 scaled to 32 and left margin 20
        // give deltaX = 16 + (32 - 20) * 10 = 136.
        float deltaY = extremumHeight + (translateY - cursorY) * 10f;
        // These branches test the remapped angle, so the angle == 90 branch handles an original
        // rotation of 270 and the reverse.
        if (angle == 90)
        {
            deltaX = (maximumY - translateY) * 10f - extremumWidth;
            deltaY = translateX * 10f + extremumHeight;
        }
        else if (angle == 180)
        {
            deltaX = (width - translateX) * 10f - extremumWidth;
            deltaY = (bottom - translateY) * 10f - extremumHeight;
        }
        else if (angle == 270)
        {
            deltaX = translateY * 10f - extremumWidth;
            deltaY = (width - translateX) * 10f - extremumHeight;
        }

        // Add move on X value
        SignedFloatTag moveX = new SignedFloatTag();
        moveX.SetAmount(deltaX);
        moveX.SetHasSign(true);
        moveX.IsEnabled = true;
        itemCache.Add(moveX);

        // Add move on Y value
        RelativeSizeValue moveY = new RelativeSizeValue();
        moveY.SetNumericValue(deltaY);
        moveY.SetRelative(true);
        moveY.IsEnabled = true;
        itemCache.Add(moveY);
    }

    private void FinishImagePage(BitmapTexture texture, AffineWrapper transform)
    {
        // Ends the page by restoring the document's state.
        sourceDocument.RestoreState();
    }

    /// <summary>
    /// Applies the same angle remapping and 0.32 scaling as WritePlacement but writes the moves
    /// before the rotation; x = 100 gives a move of 100 * 0.32 * 10 = 320.
    /// </summary>
    private void WriteRelativeMove(float x, float y, bool flag, int angle, float width, float height)
    {
        float scaleX = 0.32f;
        float scaleY = 0.32f;
        if (angle == 90)
        {
            angle = 270;
        }
        else if (angle == 270)
        {
            angle = 90;
        }
        else if (angle % 90 != 0)
        {
            angle /= 90;
        }

        x *= scaleX;
        y *= scaleY;

        SignedFloatTag moveX = new SignedFloatTag();
        moveX.SetAmount(x * 10f);
        moveX.SetHasSign(true);
        moveX.IsEnabled = true;
        itemCache.Add(moveX);

        RelativeSizeValue moveY = new RelativeSizeValue();
        moveY.SetNumericValue(y * 10f);
        moveY.SetRelative(true);
        moveY.IsEnabled = true;
        itemCache.Add(moveY);

        RotateCommand rotate = new RotateCommand();
        rotate.SetValue(angle);
        rotate.IsEnabled = true;
        itemCache.Add(rotate);
    }

    /// <summary>
    /// Prints the properties of an image file to the console and saves a bitmap copy.
    /// </summary>
    public static void DumpImageInfo(string[] args)
    {
        // The input path and the labels below come from ResourceStrings2 entries.
        FileStream stream = new FileStream(ResourceStrings2.GetString(-922806965), FileMode.Open, FileAccess.Read);
        RasterImage3 image = (RasterImage3)Canvas2.OpenStream(stream);
        BufferedItems palette = image.GetTransform();
        // The palette line is printed only when a palette exists.
        if (palette != null)
        {
            Console.Out.WriteLine(ResourceStrings2.GetString(-922806988) + palette.GetFlags().ToString());
        }

        Console.Out.WriteLine(ResourceStrings2.GetString(-922807026) + image.GetHandle().ToString());
        Console.Out.WriteLine(ResourceStrings2.GetString(-922807015) + image.GetResolutionIndex().ToString());
        Console.Out.WriteLine(ResourceStrings2.GetString(-922806550) + image.GetDpiX().ToString());
        Console.Out.WriteLine(ResourceStrings2.GetString(-922806532) + image.GetDpiY().ToString());
        Console.Out.WriteLine(ResourceStrings2.GetString(-922806578) + image.GetWidth().ToString());
        Console.Out.WriteLine(ResourceStrings2.GetString(-922806561) + image.GetHeight().ToString());
        Console.Out.WriteLine(ResourceStrings2.GetString(-922806609) + Canvas2.GetNativeId(image.GetHandle()).ToString());
        Console.Out.WriteLine(ResourceStrings2.GetString(-922806650) + IsIndexedFormat(image.GetHandle()).ToString());
        Console.Out.WriteLine(ResourceStrings2.GetString(-922806637) + Canvas2.IsNativeValid(image.GetHandle()).ToString());
        Console.Out.WriteLine(ResourceStrings2.GetString(-922806686) + image.GetUnit().ToString());
        Console.Out.WriteLine(ResourceStrings2.GetString(-922806657) + image.GetStatus().GetX().ToString());
        Console.Out.WriteLine(ResourceStrings2.GetString(-922806712) + image.GetStatus().GetY().ToString());
        // A BMP copy is saved to another resource-named path, and the image is disposed before the
        // stream it was opened from.
        image.Write3(ResourceStrings2.GetString(-922806752), ImageFormatId.GetBmp());
        image.Dispose();
        stream.Dispose();
    }
}
