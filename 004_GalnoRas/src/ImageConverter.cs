/// <summary>
/// Converts a PNG stream in place to the format named in the options, and builds multi-page TIFF
/// output from per-page images. ConvertImage checks the PNG signature, picks a converter by target
/// format and runs it; each converter sets up SelneNo save options and calls SaveAs, which loads
/// the image, empties the same stream and writes the converted image into it. Both TIFF methods
/// re-encode each page image with TIFF options and copy its frame into a TIFF created at 100×100.
/// They then drop that image's initial frame and save. GetTiffFormat maps the compression choice
/// and falls back to LZW.
/// </summary>
internal sealed class ImageConverter {
    public static void ConvertImage(System.IO.Stream input, GalnoRas.Conversion.Options.Convert.ImageQuavaLioptions options) {
        // Input that is not PNG is left untouched, and the method returns without any error.
        if (!IsPng(input)) {
            return;
        }
        // Dicom and Dcm share one converter; a format not in this map does nothing.
        System.Collections.Generic.Dictionary<GalnoRas.Conversion.FileTypes.ImageFileType, System.Action> converters = new System.Collections.Generic.Dictionary<GalnoRas.Conversion.FileTypes.ImageFileType, System.Action>();
        converters.Add(GalnoRas.Conversion.FileTypes.ImageFileType.Ico, () => ConvertToIco(input));
        converters.Add(GalnoRas.Conversion.FileTypes.ImageFileType.Webp, () => ConvertToWebp(input, options.WebpOptions));
        converters.Add(GalnoRas.Conversion.FileTypes.ImageFileType.Jp2, () => ConvertToJp2(input));
        converters.Add(GalnoRas.Conversion.FileTypes.ImageFileType.J2k, () => ConvertToJ2k(input));
        converters.Add(GalnoRas.Conversion.FileTypes.ImageFileType.Emf, () => ConvertToEmf(input));
        converters.Add(GalnoRas.Conversion.FileTypes.ImageFileType.Emz, () => ConvertToEmz(input));
        converters.Add(GalnoRas.Conversion.FileTypes.ImageFileType.Wmf, () => ConvertToWmf(input));
        converters.Add(GalnoRas.Conversion.FileTypes.ImageFileType.Wmz, () => ConvertToWmz(input));
        converters.Add(GalnoRas.Conversion.FileTypes.ImageFileType.Dicom, () => ConvertToDicom(input));
        converters.Add(GalnoRas.Conversion.FileTypes.ImageFileType.Dcm, () => ConvertToDicom(input));
        converters.Add(GalnoRas.Conversion.FileTypes.ImageFileType.Tga, () => ConvertToTga(input));
        converters.Add(GalnoRas.Conversion.FileTypes.ImageFileType.Svgz, () => ConvertToSvgz(input));
        converters.Add(GalnoRas.Conversion.FileTypes.ImageFileType.Jfif, () => ConvertToJfif(input));
        if (converters.ContainsKey(options.Format)) {
            converters[options.Format].Invoke();
        }
    }
    private static bool IsPng(System.IO.Stream input) {
        // Rewinding makes the check independent of where the caller left the stream; the stream
        // must be seekable.
        input.Seek(0L, System.IO.SeekOrigin.Begin);
        byte[] header = new byte[8];
        input.Read(header, 0, 8);
        // The bytes are compared as BitConverter's dash-separated hex text against the standard
        // PNG file signature; a stream shorter than eight bytes leaves zeros in the buffer, so the
        // check fails.
        return System.BitConverter.ToString(header) == "89-50-4E-47-0D-0A-1A-0A";
    }
    private static void ConvertToIco(System.IO.Stream input) {
        SelneNo.ImageOptions.IcoOptions icoOptions = new SelneNo.ImageOptions.IcoOptions();
        SaveAs(input, icoOptions);
    }
    private static void SaveAs(System.IO.Stream input, SelneNo.ImageOptionsBase saveOptions) {
        // System font folders are installed only when none are configured yet.
        if (SelneNo.FontSettings.GetFontsFolders().Length == 0) {
            SelneNo.FontSettings.SetFontsFolders(System.Linq.Enumerable.ToArray(FontLoader.GetSystemFontFolders()), true);
        }
        // Rewinding is needed because IsPng left the position just past the 8-byte header.
        input.Seek(0L, System.IO.SeekOrigin.Begin);
        using (SelneNo.Image image = LoaderFactory2.LoadImage(input)) {
            // The stream is emptied only after the image has been loaded, so the converted bytes
            // replace the PNG in the caller's own stream instead of being appended to it.
            input.SetLength(0L);
            image.Save(input, saveOptions);
        }
    }
    private static void ConvertToWebp(System.IO.Stream input, GalnoRas.Conversion.Options.Convert.WebpOptions webpOptions) {
        SelneNo.ImageOptions.WebPOptions saveOptions = new SelneNo.ImageOptions.WebPOptions();
        // Only the lossless flag and quality are copied over from the caller's WebP options.
        saveOptions.Lossless = webpOptions.Lossless;
        saveOptions.Quality = webpOptions.Quality;
        SaveAs(input, saveOptions);
    }
    private static void ConvertToJp2(System.IO.Stream input) {
        SelneNo.ImageOptions.Jpeg2000Options jpeg2000Options = new SelneNo.ImageOptions.Jpeg2000Options();
        // Jp2 and J2k use the same options class; only the codec differs, choosing the JP2
        // container or a raw J2K codestream.
        jpeg2000Options.Codec = SelneNo.FileFormats.Jpeg2000.Jpeg2000Codec.Jp2;
        SaveAs(input, jpeg2000Options);
    }
    private static void ConvertToJ2k(System.IO.Stream input) {
        SelneNo.ImageOptions.Jpeg2000Options jpeg2000Options = new SelneNo.ImageOptions.Jpeg2000Options();
        jpeg2000Options.Codec = SelneNo.FileFormats.Jpeg2000.Jpeg2000Codec.J2K;
        SaveAs(input, jpeg2000Options);
    }
    private static void ConvertToEmf(System.IO.Stream input) {
        SelneNo.ImageOptions.EmfOptions emfOptions = new SelneNo.ImageOptions.EmfOptions();
        SaveAs(input, emfOptions);
    }
    private static void ConvertToEmz(System.IO.Stream input) {
        SelneNo.ImageOptions.EmfOptions emfOptions = new SelneNo.ImageOptions.EmfOptions();
        // Emz differs from Emf only by this compression flag, as Wmz does from Wmf below.
        emfOptions.Compress = true;
        SaveAs(input, emfOptions);
    }
    private static void ConvertToWmf(System.IO.Stream input) {
        SelneNo.ImageOptions.WmfOptions wmfOptions = new SelneNo.ImageOptions.WmfOptions();
        SaveAs(input, wmfOptions);
    }
    private static void ConvertToWmz(System.IO.Stream input) {
        SelneNo.ImageOptions.WmfOptions wmfOptions = new SelneNo.ImageOptions.WmfOptions();
        wmfOptions.Compress = true;
        SaveAs(input, wmfOptions);
    }
    private static void ConvertToDicom(System.IO.Stream input) {
        SelneNo.ImageOptions.DicomOptions dicomOptions = new SelneNo.ImageOptions.DicomOptions();
        SaveAs(input, dicomOptions);
    }
    private static void ConvertToTga(System.IO.Stream input) {
        SelneNo.ImageOptions.TgaOptions tgaOptions = new SelneNo.ImageOptions.TgaOptions();
        SaveAs(input, tgaOptions);
    }
    private static void ConvertToSvgz(System.IO.Stream input) {
        SelneNo.ImageOptions.SvgOptions svgOptions = new SelneNo.ImageOptions.SvgOptions();
        svgOptions.Compress = true;
        SaveAs(input, svgOptions);
    }
    private static void ConvertToJfif(System.IO.Stream input) {
        SelneNo.ImageOptions.JpegOptions jpegOptions = new SelneNo.ImageOptions.JpegOptions();
        // Attaching a JFIF data block is all that sets this apart from a plain JPEG save.
        jpegOptions.Jfif = new SelneNo.FileFormats.Jpeg.JFIFData();
        SaveAs(input, jpegOptions);
    }
    /// <summary>
    /// renderPage is called with 1-based page numbers from 1 to pageCount, and each call writes one
    /// page image into a fresh memory stream.
    /// </summary>
    public static void RenderTiffFrames<TWrappedDocument>(TWrappedDocument document, int pageCount, System.IO.Stream output, GalnoRas.Conversion.Options.Convert.ImageQuavaLioptions options, System.Action<TWrappedDocument, System.IO.Stream, int> renderPage) {
        using (SelneNo.ImageOptions.TiffOptions tiffOptions = new SelneNo.ImageOptions.TiffOptions(GetTiffFormat(options.TiffOptions.Compression)))
        using (System.IO.MemoryStream sourceStream = new System.IO.MemoryStream()) {
            // Backing the new TIFF with a memory stream keeps the working image off disk; only the
            // final Save writes to output.
            tiffOptions.Source = new SelneNo.Sources.StreamSource(sourceStream);
            // Creating the image yields a 100×100 first frame that exists only to start the TIFF;
            // it is removed once real frames are added.
            using (SelneNo.FileFormats.Tiff.TiffImage tiffImage = (SelneNo.FileFormats.Tiff.TiffImage)LoaderFactory2.CreateImage(tiffOptions, 100, 100)) {
                System.Collections.Generic.IList<System.IO.Stream> streams = new System.Collections.Generic.List<System.IO.Stream>();
                for (int page = 1; page <= pageCount; page++) {
                    System.IO.Stream pageStream = new System.IO.MemoryStream();
                    renderPage.Invoke(document, pageStream, page);
                    // The rendered page is rewound so the loader reads it from the start.
                    pageStream.Position = 0L;
                    using (SelneNo.Image pageImage = LoaderFactory2.LoadImage(pageStream)) {
                        System.IO.Stream tiffStream = new System.IO.MemoryStream();
                        // Each page is saved as TIFF with the shared options and reloaded, so the
                        // copied frame already has the chosen compression.
                        pageImage.Save(tiffStream, tiffOptions);
                        using (SelneNo.FileFormats.Tiff.TiffImage pageTiff = (SelneNo.FileFormats.Tiff.TiffImage)LoaderFactory2.LoadImage(tiffStream)) {
                            SelneNo.FileFormats.Tiff.TiffFrame frame = SelneNo.FileFormats.Tiff.TiffFrame.CopyFrame(pageTiff.ActiveFrame);
                            tiffImage.AddFrame(frame);
                            // The page and TIFF streams are collected and disposed only after the
                            // output has been saved.
                            streams.Add(tiffStream);
                            streams.Add(pageStream);
                        }
                    }
                }
                // Frames[1] is the first real page, so at least one page is required; the active
                // frame is moved off frame 0 before that frame is removed.
                tiffImage.ActiveFrame = tiffImage.Frames[1];
                tiffImage.RemoveFrame(0);
                tiffImage.Save(output);
                foreach (System.IO.Stream stream in streams) {
                    stream.Dispose();
                }
            }
        }
    }
    public static void ConvertFramesToTiff(IConvertibleDocument document, System.IO.Stream output, GalnoRas.Conversion.Options.Convert.ImageQuavaLioptions options, ImageConverter.FrameProducer produceFrames) {
        using (SelneNo.ImageOptions.TiffOptions tiffOptions = new SelneNo.ImageOptions.TiffOptions(GetTiffFormat(options.TiffOptions.Compression)))
        using (System.IO.MemoryStream sourceStream = new System.IO.MemoryStream()) {
            tiffOptions.Source = new SelneNo.Sources.StreamSource(sourceStream);
            using (SelneNo.FileFormats.Tiff.TiffImage tiffImage = (SelneNo.FileFormats.Tiff.TiffImage)LoaderFactory2.CreateImage(tiffOptions, 100, 100)) {
                // Same pipeline as RenderTiffFrames, but the page images come ready-made from the
                // delegate instead of being rendered page by page.
                foreach (System.IO.MemoryStream frameStream in produceFrames.Invoke(document)) {
                    using (SelneNo.Image frameImage = LoaderFactory2.LoadImage(frameStream)) {
                        System.IO.Stream tiffStream = new System.IO.MemoryStream();
                        frameImage.Save(tiffStream, tiffOptions);
                        using (SelneNo.FileFormats.Tiff.TiffImage frameTiff = (SelneNo.FileFormats.Tiff.TiffImage)LoaderFactory2.LoadImage(tiffStream)) {
                            SelneNo.FileFormats.Tiff.TiffFrame frame = SelneNo.FileFormats.Tiff.TiffFrame.CopyFrame(frameTiff.ActiveFrame);
                            tiffImage.AddFrame(frame);
                        }
                    }
                }
                // As above, the 100×100 starting frame at index 0 is dropped, and at least one
                // produced frame is required.
                tiffImage.ActiveFrame = tiffImage.Frames[1];
                tiffImage.RemoveFrame(0);
                tiffImage.Save(output);
            }
        }
    }
    /// <summary>
    /// None maps to uncompressed RGBA, Ccitt3 and Ccitt4 to the fax formats, and Rle to CCITT RLE;
    /// any other value falls back to LZW RGBA.
    /// </summary>
    private static SelneNo.FileFormats.Tiff.Enums.TiffExpectedFormat GetTiffFormat(GalnoRas.Conversion.Options.Convert.TiffCompressionMethods compression) {
        System.Collections.Generic.Dictionary<GalnoRas.Conversion.Options.Convert.TiffCompressionMethods, SelneNo.FileFormats.Tiff.Enums.TiffExpectedFormat> formats = new System.Collections.Generic.Dictionary<GalnoRas.Conversion.Options.Convert.TiffCompressionMethods, SelneNo.FileFormats.Tiff.Enums.TiffExpectedFormat>();
        formats.Add(GalnoRas.Conversion.Options.Convert.TiffCompressionMethods.None, SelneNo.FileFormats.Tiff.Enums.TiffExpectedFormat.TiffNoCompressionRgba);
        formats.Add(GalnoRas.Conversion.Options.Convert.TiffCompressionMethods.Ccitt3, SelneNo.FileFormats.Tiff.Enums.TiffExpectedFormat.TiffCcittFax3);
        formats.Add(GalnoRas.Conversion.Options.Convert.TiffCompressionMethods.Ccitt4, SelneNo.FileFormats.Tiff.Enums.TiffExpectedFormat.TiffCcittFax4);
        formats.Add(GalnoRas.Conversion.Options.Convert.TiffCompressionMethods.Rle, SelneNo.FileFormats.Tiff.Enums.TiffExpectedFormat.TiffCcittRle);
        if (!formats.ContainsKey(compression)) {
            return SelneNo.FileFormats.Tiff.Enums.TiffExpectedFormat.TiffLzwRgba;
        }
        return formats[compression];
    }
    /// <summary>
    /// Returns one image stream per frame, in the order they become TIFF frames.
    /// </summary>
    public delegate System.Collections.Generic.List<System.IO.MemoryStream> FrameProducer(IConvertibleDocument document);
}
