/*
 * Loads raster images into BlockContext values, and saves codec pixels to files or streams in a
 * chosen format; Register installs an instance with ImageService. Loading runs in two passes. The
 * public Load overloads collect metadata, palette, bit depth and resolution without pixels, and
 * they attach a loader that reruns the same private Load with decoding on an in-memory buffer of
 * the input. Page selection and palette handling run in both passes; pixel edits run only when
 * decoding.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZenviNor;
using ZenviNor.CadExceptions;
using ZenviNor.FileFormats.Bmp;
using ZenviNor.FileFormats.Png;
using ZenviNor.FileFormats.Tiff.Enums;
using ZenviNor.Sources;

internal sealed class RasterImageLoader4 : IDocumentStore
{
    public static void Register()
    {
        ImageService.Initialize(new RasterImageLoader4());
    }

    public BlockContext Load(string fileName, IndexHolder4 pageIndex)
    {
        BlockContext result;
        // The file is opened read-only with shared reads and closed once the metadata pass
        // returns; later decoding reads from the in-memory buffer instead.
        using (FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
        {
            result = Load(fileStream, pageIndex, false);
        }
        return result;
    }

    public BlockContext Load(Stream stream, IndexHolder4 pageIndex)
    {
        BlockContext result = Load(stream, pageIndex, false);
        return result;
    }

    private BlockContext Load(Stream stream, IndexHolder4 pageIndex, bool decodePixels)
    {
        BlockContext.ArrayLoader pixelLoader = null;
        // The first pass copies the input into a MemoryStream and captures it in a closure that
        // reruns Load with decoding, so pixels are decoded only when the loader is invoked. The
        // stream must support seeking, because Position is reset before the copy and again before
        // loading.
        if (!decodePixels)
        {
            stream.Position = 0L;
            MemoryStream buffer = RasterCodec2.CopyToMemory(stream);
            pixelLoader = () => Load(buffer, pageIndex, true).GetData();
        }
        stream.Position = 0L;

        try
        {
            using (CadRasterImage2 loadedImage = CadRasterImage2.Load(stream))
            {
                RasterCanvas image = loadedImage as RasterCanvas;
                if (image == null)
                    throw new ArgumentException(ResourceStrings2.GetString(-923565194));

                // A null page holder means no page is selected. For TIFF, a page outside the
                // visible pages is ignored and the current frame stays active.
                int? pageNumber = pageIndex != null ? pageIndex.GetIndex() : null;

                if (pageNumber.HasValue)
                {
                    TiffImage tiffImage = image as TiffImage;
                    if (tiffImage != null)
                    {
                        TiffRasterImage[] pages = ImageInfoBuilder.FilterVisiblePages(tiffImage.GetFrames());
                        if (pages != null && pages.Length > pageNumber.Value && pageNumber.Value >= 0)
                        {
                            tiffImage.SetActiveFrame(pages[pageNumber.Value]);
                        }
                    }
                }

                EntryList metadata = ImageInfoBuilder.BuildMetadata(loadedImage);
                int[] pixels = decodePixels ? image.ReadPixels(image.GetBounds()) : null;
                IColorPalette palette = image.GetPalette();

                JpegImage jpegImage = image as JpegImage;
                // An empty JPEG whose default colour type is 0 gets a synthetic 256-entry grey
                // palette, where entry i is the colour (i, i, i).
                if (jpegImage != null && jpegImage.GetIsEmpty() && jpegImage.GetDefaultOptions().GetColorType() == 0)
                {
                    int[] grayscale = new int[256];
                    for (int i = 0; i < grayscale.Length; i++)
                    {
                        grayscale[i] = Color.FromArgb(i, i, i).ToArgb();
                    }
                    palette = new ColorPalette(grayscale);
                }

                TiffImage tiff = image as TiffImage;
                // This applies only to a TIFF without a palette. For 1-bit images, MinIsWhite maps
                // index 0 to white and 1 to black, and MinIsBlack does the reverse; any other
                // photometric leaves the palette null.
                if (tiff != null && palette == null)
                {
                    if (tiff.ActiveFrame()?.GetDirectory() != null)
                    {
                        TiffImageOptions directory = tiff.ActiveFrame().GetDirectory();
                        if (directory.GetBitsPerPixel() == 1)
                        {
                            TiffPhotometrics photometric = directory.GetPhotometric();
                            if (photometric == TiffPhotometrics.MinIsWhite)
                            {
                                palette = new ColorPalette(new[] { Color.White.ToArgb(), Color.Black.ToArgb() });
                            }
                            else if (photometric == TiffPhotometrics.MinIsBlack)
                            {
                                palette = new ColorPalette(new[] { Color.Black.ToArgb(), Color.White.ToArgb() });
                            }
                        }
                    }
                }

                if (decodePixels)
                {
                    PngImage pngImage = image as PngImage;
                    // When decoding, every PNG pixel equal to the declared background colour is
                    // set to 0.
                    if (pngImage != null && pngImage.HasBackgroundColor())
                    {
                        int background = pngImage.GetBackgroundColor2().ToArgb();
                        for (int i = 0; i < pixels.Length; i++)
                        {
                            if (pixels[i] == background)
                                pixels[i] = 0;
                        }
                    }
                }

                if (image.GetFileFormat() == ImageFormat5.Gif)
                {
                    GifImage2 gifImage = (GifImage2)image;
                    Color? transparentColor = null;
                    if (gifImage.HasBackgroundColor())
                        transparentColor = gifImage.GetBackgroundColor2();

                    // Page 0 needs no stepping. For later pages, frames 1 through the page are
                    // activated in order. When decoding and the previous frame's style is 0, zero
                    // pixels in each new frame are filled from the accumulated image, so page 2
                    // builds on frames 0 and 1. A non-zero previous style instead takes the
                    // frame's background colour as transparent. A page beyond the frame count
                    // leaves the active frame unchanged.
                    if (pageNumber.HasValue && pageNumber.Value > 0)
                    {
                        IStreamWriter[] frames = Array.FindAll(gifImage.GetBlockArray(), block => block is GifImage);
                        if (frames.Length > pageNumber.Value)
                        {
                            for (int frameIndex = 1; frameIndex <= pageNumber.Value; frameIndex++)
                            {
                                GifImage frame = (GifImage)frames[frameIndex];
                                GifImage previous = frames[frameIndex - 1] as GifImage;
                                gifImage.SetActiveFrame(frame);
                                if (decodePixels)
                                {
                                    int[] framePixels = gifImage.ReadPixels(image.GetBounds());
                                    // Frames of a different size are not composited; their pixels
                                    // replace the accumulated ones as they are.
                                    if (pixels.Length == framePixels.Length)
                                    {
                                        if (previous.GetStyle() == 0)
                                        {
                                            for (int i = 0; i < framePixels.Length; i++)
                                            {
                                                if (framePixels[i] == 0)
                                                    framePixels[i] = pixels[i];
                                            }
                                        }
                                        else if (frame.HasBackgroundColor())
                                        {
                                            transparentColor = frame.GetBackgroundColor2();
                                        }
                                    }
                                    pixels = framePixels;
                                }
                                else if (previous.GetStyle() != 0 && frame.HasBackgroundColor())
                                {
                                    transparentColor = frame.GetBackgroundColor2();
                                }
                            }
                        }
                    }

                    if (transparentColor.HasValue)
                    {
                        // The transparent colour reaches callers as a metadata entry under
                        // TransparentColorKey.
                        metadata.GetEntries().Add(new KeyedPayload(InterfaceIds.TransparentColorKey, transparentColor.Value.ToArgb()));
                    }

                    if (gifImage.GetActiveFrame() != null)
                    {
                        // The active frame's own palette takes precedence over the global one when
                        // it has one.
                        palette = gifImage.GetActiveFrame().GetPalette() ?? palette;
                    }
                }

                PixelFormat4 pixelFormat = PixelFormat4.Argb;
                ByteDataHolder paletteData = null;
                int bitsPerPixel = image.Depth();

                // An 8-bit PNG whose palette is exactly black then white is reported as 1 bit.
                // Otherwise, a multi-page 8-bit PNG is reported as 32 bits.
                if (bitsPerPixel == 8 && image.GetFileFormat() == ImageFormat5.Png)
                {
                    if (palette != null && palette.EntriesCount == 2
                        && palette.GetArgb32Color(0) == Color.Black.ToArgb()
                        && palette.GetArgb32Color(1) == Color.White.ToArgb())
                    {
                        bitsPerPixel = 1;
                    }
                    else if (image.IsMultiPage2())
                    {
                        bitsPerPixel = 32;
                    }
                }

                BmpImage bmpImage = image as BmpImage;
                // Indexed output: depths 2 to 8 are widened to 8, and the palette is cut to 2^bits
                // entries. For example, 300 entries at 8 bits keep the first 256.
                if (palette != null && palette.EntriesCount > 0 && bitsPerPixel <= 8)
                {
                    bitsPerPixel = NormalizeBitsPerPixel(bitsPerPixel);

                    int entriesCount = palette.EntriesCount;
                    int maxEntries = (int)Math.Pow(2, bitsPerPixel);
                    if (entriesCount > maxEntries)
                    {
                        entriesCount = maxEntries;
                    }

                    paletteData = new ByteDataHolder();
                    paletteData.SetDataBytes(new Color3[entriesCount]);

                    for (int i = 0; i < entriesCount; i++)
                    {
                        Color3 entry = new Color3();
                        entry.SetComponents(palette.GetArgb32Color(i));
                        paletteData.GetDataBytes()[i] = entry;
                    }

                    GifImage2 gif = image as GifImage2;
                    if (gif != null)
                    {
                        GifImage activeFrame = gif.GetActiveFrame();
                        // The GIF transparent index is replaced with an all-zero Color3 only when
                        // it falls inside the copied palette; an out-of-range index is ignored.
                        if (activeFrame.HasBackgroundColor()
                            && activeFrame.GetDescriptor().GetTransparentColorIndex() < paletteData.GetDataBytes().Length)
                        {
                            paletteData.GetDataBytes()[(int)activeFrame.GetDescriptor().GetTransparentColorIndex()] = new Color3(0, 0, 0, 0);
                        }
                    }
                }
                else if (bitsPerPixel != 24 && bmpImage != null)
                {
                    // A non-indexed BMP other than 24-bit whose flags equal 3 is reported as Rgb,
                    // unless a V4 header declares a non-zero alpha mask. A header of any other
                    // type counts as having no alpha.
                    if (bmpImage.GetSourceImage().GetFlags() == 3u)
                    {
                        bool hasAlpha = false;
                        BitmapV4Header header = bmpImage.GetSourceImage() as BitmapV4Header;
                        if (header != null)
                        {
                            hasAlpha = header.GetAlphaMask() != 0;
                        }
                        if (!hasAlpha)
                        {
                            pixelFormat = PixelFormat4.Rgb;
                        }
                    }
                }

                List<ItemData> exifEntries = new List<ItemData>();
                ExifEntryBuilder.ExtractImageExif(image, exifEntries);

                double horizontalResolution = image.GetHorizontalResolution();
                double verticalResolution = image.GetVerticalResolution();
                // Resolutions the file does not actually declare are reported as 0 on both axes,
                // while the DPI values are passed through unchanged.
                if (!HasResolution(image))
                {
                    horizontalResolution = 0d;
                    verticalResolution = 0d;
                }

                return new BlockContext(pixels, pixelLoader, metadata, exifEntries, image.GetDpiX(), image.GetDpiY(),
                    bitsPerPixel, pixelFormat, paletteData, horizontalResolution, verticalResolution);
            }
        }
        catch (ImageLoadException ex)
        {
            // Only ImageLoadException is translated, keeping its message; other exceptions
            // propagate as thrown.
            throw new ArgumentException(ex.Message);
        }
    }

    /// <summary>
    /// Both Save overloads choose encoder options from the requested format and differ only in
    /// where the encoded image is written.
    /// </summary>
    public void Save(RasterCodec2 codec, string fileName, RenderParams parameters)
    {
        ImageBase options = CreateSaveOptions(parameters.GetSource());
        options.SetSource(new FileCreateSource(fileName, false));
        Save(codec, options);
    }

    public void Save(RasterCodec2 codec, Stream stream, RenderParams parameters)
    {
        ImageBase options = CreateSaveOptions(parameters.GetSource());
        options.SetSource(new StreamSource(stream));
        Save(codec, options);
    }

    /// <summary>
    /// Maps depths onto the two palette sizes used above: 1 stays 1, 2 through 8 become 8 (so 4
    /// becomes 8), and anything else is returned unchanged.
    /// </summary>
    private static int NormalizeBitsPerPixel(int bitsPerPixel)
    {
        if (bitsPerPixel == 1)
            return 1;
        if (bitsPerPixel >= 2 && bitsPerPixel <= 8)
            return 8;
        return bitsPerPixel;
    }

    /// <summary>
    /// Reports whether the format's header actually declares a resolution. TIFF needs both X and Y
    /// tags, and PNG needs a physical-dimensions record. JPEG needs either both EXIF resolutions or
    /// JFIF density units other than 0. Any other format is assumed to have one.
    /// </summary>
    private static bool HasResolution(RasterCanvas image)
    {
        TiffImage tiffImage = image as TiffImage;
        if (tiffImage != null)
        {
            TiffImageOptions directory = tiffImage.ActiveFrame().GetDirectory();
            return directory.GetXresolution() != null && directory.GetYresolution() != null;
        }

        PngImage pngImage = image as PngImage;
        if (pngImage != null)
        {
            return pngImage.GetPngInfo().HasPhysicalDimensions();
        }

        JpegImage jpegImage = image as JpegImage;
        if (jpegImage != null)
        {
            if (jpegImage.GetExifData() != null
                && jpegImage.GetExifData().GetXResolution() != null
                && jpegImage.GetExifData().GetYResolution() != null)
            {
                return true;
            }
            return jpegImage.GetJfifData() != null && jpegImage.GetJfifData().GetDensityUnits() != 0;
        }

        return true;
    }

    /// <summary>
    /// BMP is written as uncompressed 32-bit, PNG as truecolour with alpha, and TIFF as LZW RGBA.
    /// JPEG and GIF use default settings, and any other format throws ArgumentException.
    /// </summary>
    private static ImageBase CreateSaveOptions(ImageFormat3 format)
    {
        switch (format)
        {
            case ImageFormat3.Bmp:
                BitmapSaveOptions bmpOptions = new BitmapSaveOptions();
                bmpOptions.SetCompression(BitmapCompression.Rgb);
                bmpOptions.SetBitsPerPixel(32);
                return bmpOptions;
            case ImageFormat3.Jpeg:
                return new JpegSettings();
            case ImageFormat3.Png:
                PngOptions pngOptions = new PngOptions();
                pngOptions.SetColorType(PngColorType.TruecolorWithAlpha);
                return pngOptions;
            case ImageFormat3.Gif:
                return new RenderSettings8();
            case ImageFormat3.Tiff:
                return new TiffImageOptions(TiffExpectedFormat.TiffLzwRgba);
            default:
                throw new ArgumentException(ResourceStrings2.GetString(-923565219));
        }
    }

    /// <summary>
    /// Creates a target image of the codec's size and fills a width × height buffer from the codec.
    /// The buffer is passed through ArrayHelpers2.ClearRange and laid over the whole canvas, and
    /// the image is then saved to the source set in the options.
    /// </summary>
    private void Save(RasterCodec2 codec, ImageBase options)
    {
        using (CadRasterImage2 image = CadRasterImage2.CreateFromSource(options, codec.GetWidth(), codec.GetHeight()))
        {
            int[] pixels = new int[codec.GetWidth() * codec.GetHeight()];
            codec.ReadRow(pixels);
            ArrayHelpers2.ClearRange(pixels, codec.GetWidth(), codec.GetHeight());

            RasterCanvas canvas = (RasterCanvas)image;
            canvas.Layout(canvas.GetBounds(), pixels);
            image.Save();
        }
    }
}
