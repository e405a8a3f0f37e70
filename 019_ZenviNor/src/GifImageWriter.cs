/*
 * Writes GIF output in stages that share state through the fields below. BeginExport checks or
 * derives the palette and bit depth, writes the header, the global color table and an optional
 * loop extension, and opens the stream container. ExportFrames copies an existing GIF block by
 * block, giving each frame its own descriptor and pixel block. ExportImage writes one canvas,
 * adding a graphic control extension when the canvas provides frame style. EndExport may add the
 * trailer byte and then disposes the container; the other methods read fields that BeginExport
 * sets, so they depend on it having run first.
 */
using System;
using System.IO;
using ZenviNor;
using ZenviNor.CadExceptions.ImageFormats;
using ZenviNor.ImageOptions;

/// <summary>
/// Writes raster images in the GIF format.
/// </summary>
internal sealed class GifImageWriter : ImageExporter2
{
    /// <summary>
    /// Index bit depth chosen in BeginExport; 0 means no palette fixed the depth, and the write
    /// methods then take it from the frame or canvas.
    /// </summary>
    private byte bitsPerPixel;

    /// <summary>
    /// Built in BeginExport from the export size, the packed flags and the background index, and
    /// saved once at the start of the output.
    /// </summary>
    private GifHeader header;

    /// <summary>
    /// Cast from userOptions in BeginExport; every later method reads it, so none of them can run
    /// before BeginExport has set it.
    /// </summary>
    private RenderSettings8 saveOptions;

    /// <summary>
    /// Writer-level palette written right after the header and used for pixel indices whenever a
    /// frame has no local table of its own.
    /// </summary>
    private IColorPalette palette;

    /// <summary>
    /// Wraps the destination stream; it is created in BeginExport and disposed in EndExport.
    /// </summary>
    private StreamContainer output;

    protected override string GetFormatName()
    {
        return "JPEG PLUGIN";
    }

    /// <summary>
    /// Checks whether the image can be exported as a whole.
    /// </summary>
    /// <param name="container">The input image.</param>
    /// <param name="options">The options.</param>
    /// <returns>True if the image can be exported as a whole.</returns>
    protected override bool CanExportDirectly(CadRasterImage2 container, ImageBase options)
    {
        // Only GifImage2 sources can be written block by block; any other image type returns
        // false.
        if (container is GifImage2)
        {
            // When multi-page options are present, direct export is allowed only if all pages are
            // requested; without such options the whole GIF is taken.
            if (options.GetMultiPageOptions() != null)
            {
                return options.GetMultiPageOptions().Mode == ZenviNor.ImageOptions.MultiPageMode.AllPages;
            }

            return true;
        }

        return false;
    }

    protected override bool IsMergedExport()
    {
        return false;
    }

    /// <summary>
    /// Writes all blocks of a multi-frame image.
    /// </summary>
    /// <param name="image">The image.</param>
    /// <param name="stream">The stream.</param>
    /// <param name="userOptions">The user options.</param>
    /// <param name="bounds">The bounds.</param>
    protected override void ExportFrames(CadRasterImage2 image, Stream stream, ImageBase userOptions, Rectangle bounds)
    {
        CommentBlock detailsLayer = null;
        (image as GifImage2).SetLoopCount(saveOptions.GetMaxValue());
        // Blocks are written in snapshot order, so non-frame blocks keep their place between the
        // frames.
        foreach (IStreamWriter dataChunk in (image as GifImage2).GetBlockSnapshot())
        {
            if (dataChunk is GifImage)
            {
                GifImage frame = dataChunk as GifImage;
                // The left and top offsets give the position, and the values from GetDpiX and
                // GetDpiY serve as width and height.
                Rectangle frameBounds = new Rectangle((int)frame.GetFrameLeft(), (int)frame.GetFrameTop(), frame.GetDpiX(), frame.GetDpiY());
                // A frame with zero or negative size is dropped entirely: neither a descriptor nor
                // pixel data is written for it.
                if ((frameBounds.Width <= 0) || (frameBounds.Height <= 0))
                {
                    continue;
                }

                // This values shuld be actual for each DataChunk
                IColorPalette innerPalette = null;
                // Starts from the writer-level depth, which is 0 when BeginExport found no
                // palette.
                byte innerBitsPerPixel = bitsPerPixel;
                byte packedFlags;
                // When the frame's local palette is used, its sort flag goes into the packed flags
                // and its bit depth replaces the global one.
                if (saveOptions.GetColorPalette() == null && frame.GetPalette() != null) // check userOptions.Palette value for null for case user has specified own palette, we shouldn't use chunk's palette in that case
                {
                    packedFlags = GifImage.BuildPackedFlags(frame.GetPalette(), frame.IsSorted(), saveOptions.GetIsVisible());
                    innerPalette = frame.GetPalette();
                    innerBitsPerPixel = frame.GetBitDepth();
                }
                else
                {
                    // With no local table, the flags declare none and the pixels index the
                    // writer-level palette; a depth of 0 is replaced by the frame's own bit depth.
                    packedFlags = GifImage.BuildPackedFlags(null, false, saveOptions.GetIsVisible());
                    if (innerBitsPerPixel == 0)
                    {
                        innerBitsPerPixel = frame.GetBitDepth();
                    }
                }

                // Clips the frame to the export bounds; for example, a 300x200 frame with 256x256
                // bounds gives 256x200.
                Rectangle destBounds = new Rectangle(0, 0, Math.Min(frameBounds.Width, bounds.Width), Math.Min(frameBounds.Height, bounds.Height));

                // The descriptor keeps the frame's own left/top position but uses the clipped
                // size, so it matches the pixel block that follows.
                GifImage.WriteImageDescriptor(output, new Rectangle(frameBounds.X, frameBounds.Y, destBounds.Width, destBounds.Height), packedFlags);

                if (innerPalette != null)
                {
                    // The local color table has to sit directly after its descriptor and before
                    // the pixel data.
                    GifIoHelper.WritePalette(output, innerPalette);

                    GifImage.WriteImageBlock(frame, output, innerPalette, innerBitsPerPixel, saveOptions.GetIsVisible(), destBounds, saveOptions.GetPriority());
                }
                else
                {
                    GifImage.WriteImageBlock(frame, output, palette, innerBitsPerPixel, saveOptions.GetIsVisible(), destBounds, saveOptions.GetPriority());
                }
            }
            else if (dataChunk is CommentBlock)
            {
                detailsLayer = dataChunk as CommentBlock;
                // These marker bytes are compared one by one with the 3-byte authentication code
                // below.
                byte[] infsComamrkerBytes = System.Text.Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923693821));
                // Only a block with the expected application identifier and exactly that 3-byte
                // code is rewritten, and only when the options carry an XMP packet; every other
                // comment block is copied unchanged.
                if (detailsLayer.GetApplicationIdentifier() == ResourceStrings2.GetString(-923693815) && detailsLayer.GetAuthenticationCode().Length == 3 && detailsLayer.GetAuthenticationCode()[0] == infsComamrkerBytes[0]
                    && detailsLayer.GetAuthenticationCode()[1] == infsComamrkerBytes[1] && detailsLayer.GetAuthenticationCode()[2] == infsComamrkerBytes[2] && saveOptions.GetXmpPacket() != null)
                {
                    // The packet is cloned before it is serialised, so the options object is not
                    // altered; its XML text is stored as UTF-8 bytes.
                    string imageTagMarkerString = saveOptions.GetXmpPacket().Clone().ToXmlString();
                    byte[] imageTagMarJ = System.Text.Encoding.UTF8.GetBytes(imageTagMarkerString);
                    detailsLayer.SetData(imageTagMarJ);
                }
                detailsLayer.WriteTo(output.Stream);
            }
            else
            {
                // Blocks of any other type are written as they stand, through their own WriteTo.
                dataChunk.WriteTo(output.Stream);
            }
        }
    }

    /// <summary>
    /// Writes a single image.
    /// </summary>
    /// <param name="pageInfo">The page info.</param>
    /// <param name="canvas">The image to write.</param>
    /// <param name="stream">The stream.</param>
    /// <param name="userOptions">The user options.</param>
    /// <param name="baseBounds">The base bounds.</param>
    protected override void ExportImage(ImageExporter4.PageInfo pageInfo, RasterCanvas canvas, Stream stream, ImageBase userOptions, Rectangle baseBounds)
    {
        // Same fallback as for frames: a depth of 0 becomes the canvas depth.
        byte innerBitsPerPixel = bitsPerPixel;
        int x, y;
        int delay;
        byte packedFlags = GifImage.BuildPackedFlags(null, false, saveOptions.GetIsVisible());

        if (innerBitsPerPixel == 0)
        {
            innerBitsPerPixel = (byte)canvas.Depth();
        }

        // The default position is the top-left corner of the bounds; a canvas that provides style
        // replaces it below.
        x = baseBounds.Left;
        y = baseBounds.Top;

        if (canvas is ITextStyleProvider)
        {
            ITextStyleProvider frameStyle = (ITextStyleProvider)canvas;
            // The control extension is written only for canvases that provide style, and it is
            // written before the image descriptor it applies to.
            GifGraphicControlExtension controlExtension = new GifGraphicControlExtension();

            x = frameStyle.GetWidth();
            y = frameStyle.GetY();
            // GIF delays are counted in hundredths of a second; the style value is divided by 10
            // with truncation (for example, 255 becomes 25) and then cast to ushort.
            delay = frameStyle.GetX() / 10;
            controlExtension.SetDelay((ushort)delay);

            controlExtension.SetTransparencyFlag(canvas.HasBackgroundColor());
            // Background disposal is the default; the switch replaces it only for the three listed
            // styles, and any other style keeps it.
            controlExtension.SetDisposalMethod(ColorDepth.Background);

            switch (frameStyle.GetStyle())
            {
                case ColorMode2.Background:
                    {
                        controlExtension.SetDisposalMethod(ColorDepth.Background);
                        break;
                    }
                case ColorMode2.Retain:
                    {
                        controlExtension.SetDisposalMethod(ColorDepth.Retain);
                        break;
                    }
                case ColorMode2.Previous:
                    {
                        controlExtension.SetDisposalMethod(ColorDepth.Previous);
                        break;
                    }
                default:
                    {
                        break;
                    }
            }

            // When the canvas has a background color, the transparent index is the palette entry
            // nearest to that color.
            if (controlExtension.GetTransparencyFlag())
            {
                controlExtension.SetTransparentIndex((byte)palette.GetNearestColorIndex(canvas.GetBackgroundColor2()));
            }

            controlExtension.WriteTo(output.Stream);
        }

        // The descriptor and the pixel block share this rectangle: its size comes from the bounds
        // and its position from the steps above.
        Rectangle resultedRect = new Rectangle(x, y, baseBounds.Width, baseBounds.Height);

        GifImage.WriteImageDescriptor(output, resultedRect, packedFlags);
        GifImage.WriteImageBlock(canvas, output, palette, innerBitsPerPixel, saveOptions.GetIsVisible(), resultedRect, saveOptions.GetPriority());
    }

    /// <summary>
    /// Writes the header, the global palette and the loop extension.
    /// </summary>
    /// <param name="image">Image.</param>
    /// <param name="stream">The stream.</param>
    /// <param name="userOptions">The user options.</param>
    /// <param name="pageInfo">The page info.</param>
    /// <param name="baseBounds">The base bounds.</param>
    /// <param name="isDataChunk">The data chunk flag.</param>
    protected override void BeginExport(CadRasterImage2 image, Stream stream, ImageBase userOptions,
        ImageExporter4.PageInfo pageInfo, Rectangle baseBounds, bool isDataChunk)
    {
        // Any other option type is rejected before a single byte is written.
        RenderSettings8 renderSettings = userOptions as RenderSettings8;
        this.saveOptions = renderSettings;
        if (this.saveOptions == null)
        {
            throw new ArgumentException("IRasterImageSaveOptions parameter is not an instance of JpegOptions", "userOptions");
        }

        // Reset so that no depth or palette from an earlier export carries over.
        bitsPerPixel = 0;

        palette = null;

        // Check all options that allow setting palette
        IColorPalette tempPal = saveOptions.GetColorPalette();
        // In strict mode, an image with no palette, or with one the factory reports as having
        // transparency, gets a palette built from the raster canvas with a requested size of 256;
        // images that are not canvases keep the palette from the options.
        if (saveOptions.GetIsStrict())
        {
            if (image.GetPalette() == null || PaletteFactory3.HasTransparency(image.GetPalette()))
            {
                if (image is RasterCanvas)
                {
                    tempPal = PaletteFactory3.CreatePalette((RasterCanvas)image, image.GetBounds(), 256, false);
                }
            }
        }

        // Sort flag for the header's packed flags; it stays false unless a palette is chosen
        // below.
        bool isEqual = false;
        if (tempPal != null)
        {
            // The count must be a power of two: halving until 2 counts the steps. For 16 entries,
            // 16→8→4→2 gives bitTest 3 and k = 2<<3 = 16, so the depth is 4. For 12 entries,
            // 12→6→3→1 gives k = 16, which does not match, so the call throws.
            int colorCount = tempPal.EntriesCount;
            int bitTest = 0;
            while (colorCount > 2)
            {
                colorCount >>= 1;
                bitTest += 1;
            }

            int k = 2 << bitTest;
            // A palette of 512 entries reaches bitTest 8 and fails the >7 check; a single entry is
            // rejected explicitly.
            if (tempPal.EntriesCount == 1 || bitTest > 7 || k != tempPal.EntriesCount)
            {
                throw new GifImageException("Specified Color Table is not valid");
            }

            bitsPerPixel = (byte)(bitTest + 1);
            palette = tempPal;
            isEqual = saveOptions.GetIsEnabled();
            // A 2-color table gives depth 1, which is raised to 2.
            if (bitsPerPixel < 2)
            {
                bitsPerPixel = 2;
            }
        }
        else if (image.GetPalette() != null)
        {
            // Rounds the source palette size up to a power of two; for example, 100 entries step
            // through 2, 4, …, 128 and end with depth 7.
            bitsPerPixel = 1;
            int colorCount = 2;
            while (colorCount < image.GetPalette().EntriesCount)
            {
                colorCount <<= 1;
                bitsPerPixel += 1;
            }

            // Above 256 colors the depth is capped at 8 and the table is cut to 256 entries; 300
            // entries, for example, would otherwise reach 512 and depth 9.
            if (bitsPerPixel > 8)
            {
                bitsPerPixel = 8;
                colorCount = 256;
            }

            if (colorCount != image.GetPalette().EntriesCount)
            {
                // Builds a padded copy: the first n entries are kept and the extra slots stay 0,
                // so 100 entries become 128 with 28 zero entries.
                int[] entryColors = image.GetPalette().Argb32Entries;

                int[] pal = new int[colorCount];
                int n = Math.Min(pal.Length, entryColors.Length);
                Array.Copy(entryColors, pal, n);

                palette = new ColorPalette(pal);
            }
            else
            {
                palette = image.GetPalette();
            }

            if (bitsPerPixel < 2)
            {
                bitsPerPixel = 2;
            }

            // For a GIF source, the sort flag follows whether that image has a global palette.
            if (image is GifImage2)
            {
                isEqual = (image as GifImage2).GetHasGlobalPalette();
            }
        }
        else if (!(image is GifImage2))
        {
            // An image that is not a GIF and has no palette gets the factory's standard palette at
            // depth 8.
            palette = PaletteFactory3.CreateStandard4Palette();
            bitsPerPixel = 8;
        }

        byte subsSetting;

        // Without a palette, the header flags declare no global color table (0 entries).
        if (palette == null)
        {
            subsSetting = GifHeader.ComputePackedFlags(0, false, false, saveOptions.GetQuality());
        }
        else
        {
            subsSetting = GifHeader.ComputePackedFlags(palette.EntriesCount, true, isEqual, saveOptions.GetQuality());
        }

        // A multi-page image with a palette stores the index of the palette color nearest to the
        // image background; otherwise this byte comes from the options.
        if (image.IsMultiPage() && palette != null)
        {
            header = new GifHeader((ushort)baseBounds.Width, (ushort)baseBounds.Height, subsSetting, (byte)palette.GetNearestColorIndex(image.GetBackgroundColor().ToArgb()), saveOptions.GetCompression());
        }
        else
        {
            header = new GifHeader((ushort)baseBounds.Width, (ushort)baseBounds.Height, subsSetting, saveOptions.GetFormat(), saveOptions.GetCompression());
        }

        output = new StreamContainer(stream);

        // Writes the header first, then the global table directly after it, then the optional loop
        // extension.
        header.Save(output);

        if (palette != null)
        {
            GifIoHelper.WritePalette(output, palette);
        }

        // The loop extension is written only when the requested loop count differs from the
        // default.
        if (saveOptions.GetMaxValue() != CommentBlock.DefaultLoopCount)
        {
            CommentBlock loopExtension = new CommentBlock();
            loopExtension.SetApplicationIdentifier(CommentBlock.ApplicationIdentifier);
            loopExtension.SetAuthenticationCode(System.Text.Encoding.ASCII.GetBytes(CommentBlock.AuthenticationCode));
            loopExtension.SetLoopCount(saveOptions.GetMaxValue());
            loopExtension.WriteTo(output.Stream);
        }
    }

    /// <summary>
    /// Finishes the output and releases the stream container.
    /// </summary>
    protected override void EndExport(bool isMultiImage, ImageExporter4.PageInfo imageData)
    {
        // The trailer byte 59 (0x3B) ends the GIF data stream; it is written only when the options
        // ask for it.
        if (saveOptions.GetIsActive())
        {
            output.WriteByte(59); // Terminator
        }

        // The length is set to the current position, so the output ends where writing stopped.
        output.Length = output.Position;
        output.Dispose();
    }
}
