internal sealed class ImageVersionExporter : IVersionSaver
{
    /// <summary> A culture info instance. </summary>
    private static readonly global::System.Globalization.CultureInfo Culture;

    /// <summary>
    /// Fixes the culture to en-US for the localized messages and the annotation renderer, so
    /// message text does not depend on the current culture of the machine.
    /// </summary>
    static ImageVersionExporter()
    {
        Culture = new global::System.Globalization.CultureInfo("en-US");
        Messages = new MessageSource();
    }

    /// <summary> The exception message instances provider. </summary>
    private static readonly global::ICultureFormatter Messages;

    /// <summary> Applies the versions of the document to its image and writes the result. </summary>
    /// <param name="document"> The source document. </param>
    /// <param name="output"> The destination image stream. </param>
    /// <param name="versions"> The versions list that is to be applied to the image. </param>
    public void SaveVersion(global::GalnoRas.Annotation.Document document, global::System.IO.Stream output, global::GalnoRas.Annotation.Models.VersionsList versions)
    {
        // CAD is tested before the TIFF family, so a stream passing both checks takes the CAD
        // route; every branch returns, so exactly one exporter writes to output.
        if (VersionImageHelper.IsCadFormat(document.Stream))
        {
            ApplyToEldeTix(output, document, versions);
            return;
        }

        if (VersionImageHelper.IsTiffFamily(document.Stream))
        {
            this.ApplyToMultiFrameImage(output, document, versions);
            return;
        }

        // Anything that is neither CAD nor TIFF family is handled as a single raster image.
        ApplyToRasterImage(output, document, versions);
    }

    /// <summary> Applies all versions to the image file stream as a multi-frame TIFF image. </summary>
    /// <param name="output"> The out stream that takes out the result of the annotation processing. </param>
    /// <param name="document"> The document containing the image stream. </param>
    /// <param name="versions"> A versions list that is to be applied to the image stream. </param>
    /// <exception cref="global::GalnoRas.Annotation.Exceptions.GalnoRasAnnotationException"> Thrown in a failure case. </exception>
    private void ApplyToMultiFrameImage(global::System.IO.Stream output, global::GalnoRas.Annotation.Document document, global::GalnoRas.Annotation.Models.VersionsList versions)
    {
        // The loaded source is cast to TiffImage, so a load that yields another image type throws
        // InvalidCastException here.
        using (global::SelneNo.FileFormats.Tiff.TiffImage source = (global::SelneNo.FileFormats.Tiff.TiffImage)ImageLoader9.bvea(document.Stream))
        {
            // Collects one annotated frame per source frame, in source order, for the final image.
            global::System.Collections.Generic.List<global::SelneNo.FileFormats.Tiff.TiffFrame> frames = new global::System.Collections.Generic.List<global::SelneNo.FileFormats.Tiff.TiffFrame>();
            int index = 0;
            while (index < source.Frames.Length)
            {
                // Each frame is copied into its own standalone image so it can be saved and
                // annotated without touching the source image.
                global::SelneNo.FileFormats.Tiff.TiffImage frameImage = ImageLoader9.bvea(global::SelneNo.FileFormats.Tiff.TiffFrame.CopyFrame(source.Frames[index]));
                try
                {
                    global::System.IO.MemoryStream frameStream;
                    global::SelneNo.FileFormats.Tiff.TiffImage annotatedFrame;
                    frameStream = new global::System.IO.MemoryStream();
                    try
                    {
                        // The frame is saved to memory first because RasterizeImageStream works on
                        // a stream; that method seeks the stream to its start itself, so no rewind
                        // is needed here.
                        frameImage.Save(frameStream);
                        // The annotations read from the frame are passed on, and when that list is
                        // non-null it replaces the version's own annotations inside
                        // RasterizeImageStream; embedding is off for frames.
                        global::System.Collections.Generic.List<global::GalnoRas.Annotation.Models.AnnotationModels.AnnotationBase> annotations = AnnotationXmpWriter.GetInstance().bihe(frameImage, false);
                        annotatedFrame = (global::SelneNo.FileFormats.Tiff.TiffImage)ImageLoader9.bvea(RasterizeImageStream(frameStream, versions, false, annotations));
                    }
                    finally
                    {
                        // The frame stream can be disposed here because RasterizeImageStream has
                        // already read it and returns a separate stream.
                        frameStream.Dispose();
                    }

                    // The first frame of the annotated result is copied out before annotatedFrame
                    // is disposed, so the copy outlives its image.
                    frames.Add(global::SelneNo.FileFormats.Tiff.TiffFrame.CopyFrame(annotatedFrame.Frames[0]));
                    annotatedFrame.Dispose();
                }
                finally
                {
                    if (frameImage != null)
                    {
                        frameImage.Dispose();
                    }
                }

                index++;
            }

            // Builds one multi-frame image from the annotated frames; for a source with zero
            // frames the array passed is empty.
            global::SelneNo.Image result = ImageLoader9.bvea(frames.ToArray());
            try
            {
                result.Save(output);
                // The return inside try still runs the finally block, so result is disposed after
                // it has been saved.
                return;
            }
            finally
            {
                if (result != null)
                {
                    result.Dispose();
                }
            }
        }
    }

    /// <summary> Applies all versions to the image file stream as a CAD drawing. </summary>
    /// <param name="output"> The out stream that takes out the result of the annotation processing. </param>
    /// <param name="document"> The document containing the drawing stream. </param>
    /// <param name="versions"> A versions list that is to be applied to the drawing. </param>
    /// <exception cref="global::GalnoRas.Annotation.Exceptions.GalnoRasAnnotationException"> Thrown in a failure case. </exception>
    private void ApplyToEldeTix(global::System.IO.Stream output, global::GalnoRas.Annotation.Document document, global::GalnoRas.Annotation.Models.VersionsList versions)
    {
        // Stays null, so RasterizeImageStream draws the annotations of the current version, and
        // the later embed gets no extra list.
        global::System.Collections.Generic.List<global::GalnoRas.Annotation.Models.AnnotationModels.AnnotationBase> annotations = null;
        global::System.Drawing.Image annotated = default;
        // The drawing is rasterized with embedding on, so this stream already carries annotation
        // data before the re-encode below.
        using (global::System.IO.Stream rasterized = RasterizeCadStream(document.Stream, versions, true, annotations))
        {
            global::System.Drawing.Image image = global::System.Drawing.Image.FromStream(rasterized);
            try
            {
                // Output format rule: PNG unless the decoded image reports JPEG or BMP as its raw
                // format; for example an image whose raw format is GIF is written as PNG.
                global::System.Drawing.Imaging.ImageFormat format = global::System.Drawing.Imaging.ImageFormat.Png;
                if (global::System.Drawing.Imaging.ImageFormat.Jpeg.Equals(image.RawFormat))
                {
                    format = global::System.Drawing.Imaging.ImageFormat.Jpeg;
                }

                if (global::System.Drawing.Imaging.ImageFormat.Bmp.Equals(image.RawFormat))
                {
                    format = global::System.Drawing.Imaging.ImageFormat.Bmp;
                }

                image.Save(output, format);
            }
            finally
            {
                if (image != default)
                {
                    image.Dispose();
                }
            }
        }

        // Second pass: re-reads what was just written, embeds annotation data for the last version
        // and rewrites output. Exceptions in this pass are caught and not rethrown, so if it fails
        // before output is truncated the first-pass image stays in output.
        try
        {
            global::System.IO.Stream copy = new global::System.IO.MemoryStream();
            try
            {
                // Rewinds output because the Save above left its position at the end; this is why
                // output has to be readable and seekable as well as writable.
                output.Position = 0L;
                DocumentTypeDetector.CopyStream(output, copy);
                copy.Position = 0L;
                global::SelneNo.RasterImage loaded = ImageLoader9.bvea(copy) as global::SelneNo.RasterImage;
                global::System.IO.Stream embedded;
                using (global::SelneNo.RasterImage raster = loaded)
                {
                    // Sets the caller's versions list to its last version key before embedding;
                    // the change stays on that list after the method returns.
                    versions.Version = versions.GetLastVersionKey();
                    // Embeds into the copy using the block list read from the loaded raster and
                    // the annotations list, which is null on this route.
                    embedded = AnnotationXmpWriter.GetInstance().EmbedAnnotations(copy, versions, AnnotationXmpWriter.GetInstance().bihe(raster), annotations);
                }

                annotated = global::System.Drawing.Image.FromStream(embedded);
                // Position and length are reset before saving, so the final image replaces the
                // first-pass bytes instead of being appended after them.
                output.Position = 0L;
                output.SetLength(0L);
                using (annotated)
                {
                    // Same format rule as the first pass, applied to the image decoded from the
                    // embedded stream.
                    global::System.Drawing.Imaging.ImageFormat format = global::System.Drawing.Imaging.ImageFormat.Png;
                    if (global::System.Drawing.Imaging.ImageFormat.Jpeg.Equals(annotated.RawFormat))
                    {
                        format = global::System.Drawing.Imaging.ImageFormat.Jpeg;
                    }

                    if (global::System.Drawing.Imaging.ImageFormat.Bmp.Equals(annotated.RawFormat))
                    {
                        format = global::System.Drawing.Imaging.ImageFormat.Bmp;
                    }

                    annotated.Save(output, format);
                }
            }
            finally
            {
                copy.Dispose();
            }
        }
        catch
        {
        }
    }

    /// <summary> Applies all versions to the image file stream as a raster image. </summary>
    /// <param name="output"> The out stream that takes out the result of the annotation processing. </param>
    /// <param name="document"> The document containing the image stream. </param>
    /// <param name="versions"> A versions list that is to be applied to the image stream. </param>
    /// <exception cref="global::GalnoRas.Annotation.Exceptions.GalnoRasAnnotationException"> Thrown in a failure case. </exception>
    private void ApplyToRasterImage(global::System.IO.Stream output, global::GalnoRas.Annotation.Document document, global::GalnoRas.Annotation.Models.VersionsList versions)
    {
        global::System.Collections.Generic.List<global::GalnoRas.Annotation.Models.AnnotationModels.AnnotationBase> annotations = null;
        global::System.Drawing.Image annotated = default;
        // Same two-pass flow as ApplyToEldeTix, but the document stream goes straight to
        // RasterizeImageStream; a change to one of these methods usually belongs in both.
        using (global::System.IO.Stream rasterized = RasterizeImageStream(document.Stream, versions, true, annotations))
        {
            global::System.Drawing.Image image = global::System.Drawing.Image.FromStream(rasterized);
            try
            {
                global::System.Drawing.Imaging.ImageFormat format = global::System.Drawing.Imaging.ImageFormat.Png;
                if (global::System.Drawing.Imaging.ImageFormat.Jpeg.Equals(image.RawFormat))
                {
                    format = global::System.Drawing.Imaging.ImageFormat.Jpeg;
                }

                if (global::System.Drawing.Imaging.ImageFormat.Bmp.Equals(image.RawFormat))
                {
                    format = global::System.Drawing.Imaging.ImageFormat.Bmp;
                }

                image.Save(output, format);
            }
            finally
            {
                if (image != default)
                {
                    image.Dispose();
                }
            }
        }

        // Second pass identical to the CAD route: rewind, copy, embed for the last version key,
        // then truncate and re-save; exceptions here are caught and not rethrown.
        try
        {
            global::System.IO.Stream copy = new global::System.IO.MemoryStream();
            try
            {
                output.Position = 0L;
                DocumentTypeDetector.CopyStream(output, copy);
                copy.Position = 0L;
                global::SelneNo.RasterImage loaded = ImageLoader9.bvea(copy) as global::SelneNo.RasterImage;
                global::System.IO.Stream embedded;
                using (global::SelneNo.RasterImage raster = loaded)
                {
                    // This also overwrites the current version key on the caller's versions list.
                    versions.Version = versions.GetLastVersionKey();
                    embedded = AnnotationXmpWriter.GetInstance().EmbedAnnotations(copy, versions, AnnotationXmpWriter.GetInstance().bihe(raster), annotations);
                }

                annotated = global::System.Drawing.Image.FromStream(embedded);
                output.Position = 0L;
                output.SetLength(0L);
                using (annotated)
                {
                    global::System.Drawing.Imaging.ImageFormat format = global::System.Drawing.Imaging.ImageFormat.Png;
                    if (global::System.Drawing.Imaging.ImageFormat.Jpeg.Equals(annotated.RawFormat))
                    {
                        format = global::System.Drawing.Imaging.ImageFormat.Jpeg;
                    }

                    if (global::System.Drawing.Imaging.ImageFormat.Bmp.Equals(annotated.RawFormat))
                    {
                        format = global::System.Drawing.Imaging.ImageFormat.Bmp;
                    }

                    annotated.Save(output, format);
                }
            }
            finally
            {
                copy.Dispose();
            }
        }
        catch
        {
        }
    }

    /// <summary> Draws the annotations of the versions list on the image stream. </summary>
    /// <param name="input"> The image file stream. </param>
    /// <param name="versions"> A versions list that is to be applied to the image stream. </param>
    /// <param name="embed"> Whether the annotation data is embedded into the result. </param>
    /// <param name="annotations"> The annotations collection. It contains annotated data from the document. </param>
    /// <returns> The <see cref="global::System.IO.Stream"/> holding the annotated image. </returns>
    /// <exception cref="global::GalnoRas.Annotation.Exceptions.GalnoRasAnnotationException"> Thrown in a failure case. </exception>
    internal static global::System.IO.Stream RasterizeImageStream(global::System.IO.Stream input, global::GalnoRas.Annotation.Models.VersionsList versions, bool embed, global::System.Collections.Generic.List<global::GalnoRas.Annotation.Models.AnnotationModels.AnnotationBase> annotations)
    {
        global::System.Collections.Generic.List<global::GalnoRas.Annotation.Projects.Images.Models.BlockWithOffset> blocks = default;
        byte[] originalBytes = default;
        global::SelneNo.RasterImage image = default;
        try
        {
            // Rewinds first, so callers may pass a stream left at its end, such as a freshly
            // written MemoryStream; a load failure becomes a CorruptedOrDamagedFileException
            // carrying the localized CANNOT.OPEN.IMAGE message and the original exception as inner
            // exception.
            input.Seek(0L, global::System.IO.SeekOrigin.Begin);
            image = ImageLoader9.bvea(input) as global::SelneNo.RasterImage;
        }
        catch (global::System.Exception exception)
        {
            throw new global::GalnoRas.Annotation.Exceptions.CorruptedOrDamagedFileException(Messages.LocalizeWithCulture("CANNOT.OPEN.IMAGE", Culture), exception);
        }

        // All pixel work below happens on this bitmap, which is re-encoded into the result at the
        // end.
        global::System.Drawing.Bitmap bitmap = image.ToBitmap();
        blocks = new global::System.Collections.Generic.List<global::GalnoRas.Annotation.Projects.Images.Models.BlockWithOffset>();
        // With an empty versions dictionary nothing is drawn: blocks stays an empty list and the
        // bitmap is re-encoded unchanged.
        if (versions.VersionsDictionary.Count > 0)
        {
            byte[] pixels = ImageBlockHelper.ReadPixelBytes(bitmap);
            // originalBytes must be a separate copy: the blocks restore their bytes into it, while
            // pixels keeps the current bytes that annotated ranges are later merged into.
            originalBytes = new byte[pixels.Length];
            global::System.Buffer.BlockCopy(pixels, 0, originalBytes, 0, pixels.Length);
            blocks = AnnotationXmpWriter.GetInstance().bihe(image);
            foreach (global::GalnoRas.Annotation.Projects.Images.Models.BlockWithOffset block in blocks)
            {
                // Each block restores its bytes into originalBytes; the same block's offset and
                // length are used again below to choose which bytes are merged.
                block.RestoreBytes(originalBytes);
            }

            // The restored pixels are written into the bitmap and encoded in the source's file
            // format, so the renderer draws on the restored picture rather than on the current
            // one.
            ImageBlockHelper.WritePixelBytes(bitmap, originalBytes);
            byte[] annotatedBytes;
            using (global::System.IO.Stream restoredStream = new global::System.IO.MemoryStream())
            {
                bitmap.Save(restoredStream, VersionImageHelper.ToImageFormat(image.FileFormat));
                restoredStream.Seek(0L, global::System.IO.SeekOrigin.Begin);
                global::SelneNo.Image loaded = ImageLoader9.bvea(restoredStream);
                using (global::SelneNo.RasterImage annotatedImage = loaded as global::SelneNo.RasterImage)
                {
                    // The current version's annotations are drawn unless the caller passed a
                    // non-null list, which then replaces them entirely.
                    global::System.Collections.Generic.List<global::GalnoRas.Annotation.Models.AnnotationModels.AnnotationBase> versionAnnotations = versions.GetVersion(versions.Version);
                    if (annotations != default)
                    {
                        versionAnnotations = annotations;
                    }

                    // A new renderer is created per call with the shared culture and message
                    // source.
                    new AnnotationRenderer2(Culture, Messages).Process(annotatedImage, versionAnnotations);
                    using (global::System.Drawing.Bitmap annotatedBitmap = annotatedImage.ToBitmap())
                    {
                        annotatedBytes = ImageBlockHelper.ReadPixelBytes(annotatedBitmap);
                    }
                }
            }

            // Only the byte ranges covered by blocks are handed to CopyChangedRange, so pixels
            // outside every block keep their current values; with no blocks the drawn annotations
            // never reach the output.
            foreach (global::GalnoRas.Annotation.Projects.Images.Models.BlockWithOffset block in blocks)
            {
                ImageBlockHelper.CopyChangedRange(pixels, originalBytes, annotatedBytes, block.GetOffset(), block.GetLength());
            }

            // pixels, after the merge, becomes the bitmap content that is encoded below.
            ImageBlockHelper.WritePixelBytes(bitmap, pixels);
        }

        global::System.IO.Stream result = new global::System.IO.MemoryStream();
        // The result uses the source image's file format, mapped through
        // VersionImageHelper.ToImageFormat.
        bitmap.Save(result, VersionImageHelper.ToImageFormat(image.FileFormat));
        bitmap.Dispose();
        // Rewinds input so the caller can read the document stream again, and rewinds result so it
        // is read or embedded from its start.
        input.Seek(0L, global::System.IO.SeekOrigin.Begin);
        result.Seek(0L, global::System.IO.SeekOrigin.Begin);
        image.Dispose();
        // When embedding, the returned stream is the one EmbedAnnotations produces from the result
        // and the block list; with embed false the plain re-encoded image is returned.
        if (embed)
        {
            result = AnnotationXmpWriter.GetInstance().EmbedAnnotations(result, versions, blocks, null);
        }

        return result;
    }

    /// <summary> Rasterizes the CAD drawing stream and draws the annotations of the versions list on it. </summary>
    /// <param name="input"> The drawing file stream. </param>
    /// <param name="versions"> The versions list that is to be applied to the drawing. </param>
    /// <param name="embed"> Whether the annotation data is embedded into the result. </param>
    /// <param name="annotations"> The annotations collection. It contains annotated data from the document. </param>
    /// <returns> The <see cref="global::System.IO.Stream"/> holding the annotated image. </returns>
    /// <exception cref="global::GalnoRas.Annotation.Exceptions.GalnoRasAnnotationException"> Thrown in a failure case. </exception>
    private global::System.IO.Stream RasterizeCadStream(global::System.IO.Stream input, global::GalnoRas.Annotation.Models.VersionsList versions, bool embed, global::System.Collections.Generic.List<global::GalnoRas.Annotation.Models.AnnotationModels.AnnotationBase> annotations)
    {
        try
        {
            // The drawing is rendered to PNG on a fixed 1600 by 1600 page, so the page size comes
            // from these values rather than from the drawing.
            input.Seek(0L, global::System.IO.SeekOrigin.Begin);
            global::ZenviNor.Image drawing = EldeTixLoader2.Load(input);
            using (drawing)
            {
                using (global::System.IO.MemoryStream rasterStream = new global::System.IO.MemoryStream())
                {
                    global::ZenviNor.ImageOptions.CadRasterizationOptions rasterization = new global::ZenviNor.ImageOptions.CadRasterizationOptions();
                    rasterization.PageWidth = 1600F;
                    rasterization.PageHeight = 1600F;
                    global::ZenviNor.ImageOptions.ImageOptionsBase options = new global::ZenviNor.ImageOptions.PngOptions();
                    options.VectorRasterizationOptions = rasterization;
                    drawing.Save(rasterStream, options);
                    // rasterStream is left at its end after Save, which works because
                    // RasterizeImageStream seeks to the start; the stream it returns is its own,
                    // so disposing rasterStream on return does not affect it.
                    return RasterizeImageStream(rasterStream, versions, embed, annotations);
                }
            }
        }
        catch (global::System.Exception exception)
        {
            // Every exception is wrapped here, including a CorruptedOrDamagedFileException already
            // thrown by RasterizeImageStream, which then becomes the inner exception of a new one
            // with the same message.
            throw new global::GalnoRas.Annotation.Exceptions.CorruptedOrDamagedFileException(Messages.LocalizeWithCulture("CANNOT.OPEN.IMAGE", Culture), exception);
        }
    }
}

/// <summary>
/// Holds SVG content together with its parsed image, passing "svg" to the base along with the
/// content, owner and embedded flag; ToString gives the parsed image's XML content.
/// </summary>
internal sealed class SvgImageContent : NamedSetting
{
    private readonly global::GalnoRas.Editor.HtmlCss.Resources.Images.Vector.SvgImage parsedImage;

    public SvgImageContent(SubString content, ElementBase5 owner, bool embedded, global::GalnoRas.Editor.HtmlCss.Resources.Images.Vector.SvgImage parsedImage)
        : base(content, owner, "svg", embedded)
    {
        // A null parsed image is rejected up front, so GetParsedImage and ToString can use the
        // field without checks.
        if (parsedImage == null)
        {
            throw new global::System.ArgumentNullException("parsedImage");
        }

        this.parsedImage = parsedImage;
    }

    public global::GalnoRas.Editor.HtmlCss.Resources.Images.Vector.SvgImage GetParsedImage()
    {
        return parsedImage;
    }

    public override string ToString()
    {
        return parsedImage.XmlContent;
    }
}

/// <summary>
/// Maps status codes to display text; the table holds only the code 0, mapped to "Normal".
/// </summary>
internal sealed class StatusNameMap : EnumValueInterpreter3<int>
{
    /// <summary> The status texts. </summary>
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly global::System.Collections.Generic.Dictionary<int, string> StatusTexts = new global::System.Collections.Generic.Dictionary<int, string>()
    {
        { 0, "Normal" },
    };
}

/// <summary>
/// Converts between the slide orientation enum and its text form, falling back to Landscape for any
/// value it does not recognize.
/// </summary>
internal static class SlideOrientationConverter
{
    internal static string OrientationToText(global::Aspose.Slides.SlideOrientation orientation)
    {
        global::Aspose.Slides.SlideOrientation value = orientation;
        if (value == global::Aspose.Slides.SlideOrientation.Landscape)
        {
            return "Landscape";
        }

        if (value == global::Aspose.Slides.SlideOrientation.Portrait)
        {
            return "Portrait";
        }

        // Any value other than Landscape or Portrait is written as "Landscape".
        return "Landscape";
    }

    internal static global::Aspose.Slides.SlideOrientation TextToOrientation(string text)
    {
        string value = text;
        // Null or empty text reads as Landscape, the same default as unknown text.
        if (string.IsNullOrEmpty(value))
        {
            return global::Aspose.Slides.SlideOrientation.Landscape;
        }

        string landscapeCandidate = text;
        // Comparison is case-insensitive by lowering both sides invariantly; for example
        // "PORTRAIT" gives Portrait, while " portrait" with a leading space is unknown and gives
        // Landscape.
        if (string.Equals(landscapeCandidate.ToLowerInvariant(), "Landscape".ToLowerInvariant()))
        {
            return global::Aspose.Slides.SlideOrientation.Landscape;
        }

        string portraitCandidate = text;
        if (string.Equals(portraitCandidate.ToLowerInvariant(), "Portrait".ToLowerInvariant()))
        {
            return global::Aspose.Slides.SlideOrientation.Portrait;
        }

        return global::Aspose.Slides.SlideOrientation.Landscape;
    }
}

/// <summary>
/// Clears the text of structured document tags that match a text signature's page and text, and
/// returns how many tags were cleared.
/// </summary>
internal sealed class TextSignatureApplier : TypeCache<TextSignatureApplier>, ISignatureHandler3
{
    public int ApplyTextSignatures(WordsSignatureContext context, global::GalnoRas.Signature.Domain.Signatures.MetaInfo.TextSignatureMetaInfo metaInfo)
    {
        int count = 0;
        global::ZenbeMex.Document document = default;
        // Returns 0 when the context's document is not of this document type, so nothing is
        // searched.
        document = context.GetDocument().__nd86e15a59ac4ef4e4f32b8bb() as global::ZenbeMex.Document;
        if (document == default)
        {
            return count;
        }

        global::ZenbeMex.Layout.LayoutCollector collector = default;
        // One layout collector and one tag list, gathered across the whole node tree, serve every
        // signature entry.
        collector = new global::ZenbeMex.Layout.LayoutCollector(document);
        global::ZenbeMex.NodeCollection tags = document.GetChildNodes(global::ZenbeMex.NodeType.StructuredDocumentTag, true);
        foreach (global::GalnoRas.Signature.Domain.Signatures.MetaInfo.SignatureMetaInfo signatureInfo in context.GetMetaInfos())
        {
            // Only FormField entries are processed; for each one the search stops at the first
            // matching tag in document order, so one entry clears at most one tag and count rises
            // by at most one per entry.
            if (signatureInfo.SignatureType == global::GalnoRas.Signature.Domain.SignatureType.FormField)
            {
                foreach (global::ZenbeMex.Markup.StructuredDocumentTag tag in tags)
                {
                    int pageIndex = collector.GetStartPageIndex(tag);
                    string tagText = SignatureShapeHelper.GetSdtText(tag);
                    // The match is tested against metaInfo, the method's argument, for each tag's
                    // start page and text, with a tolerance of 1 passed in.
                    if (IsMatchingTag(tag, tagText, metaInfo, pageIndex, 1))
                    {
                        // A matching tag has its text set to an empty string rather than being
                        // removed.
                        SignatureShapeHelper.SetSdtText(tag, string.Empty);
                        count++;
                        break;
                    }
                }
            }
        }

        return count;
    }

    private bool IsMatchingTag(global::ZenbeMex.Markup.StructuredDocumentTag tag, string tagText, global::GalnoRas.Signature.Domain.Signatures.MetaInfo.TextSignatureMetaInfo metaInfo, int pageIndex, int tolerance)
    {
        // Page equality is tested first, so text is only compared for tags that start on the
        // signature's page.
        bool matches = metaInfo.PageNumber == pageIndex;
        if (matches)
        {
            // The tag text has to match the signature text under the Exact match type.
            matches = SignatureMatching.MatchText(tagText, metaInfo.Text, global::GalnoRas.Signature.Domain.TextMatchType.Exact);
        }

        return matches;
    }
}

/// <summary>
/// A text drawing element holding font, fill and outline colors, location, size, rotation and code
/// point runs, with its geometry derived from the location and the font metrics.
/// </summary>
internal sealed class StyledText : DrawingElement2, IAxcProvider, IAxcHolder, IFormatHolder
{
    private global::SizedFont font;
    private global::ArgbColor3 fillColor;
    private global::ArgbColor3 outlineColor;
    private string text;
    private global::TransformMatrix format;
    private global::PathBuilder target;
    private global::EscapedTextElement shadow;
    /// <summary>
    /// rotation, normalizeUnicode and runs are set once in the constructor and never change
    /// afterwards.
    /// </summary>
    private readonly float rotation;
    private readonly bool normalizeUnicode;
    private readonly global::CodePointRun[] runs;
    /// <summary>
    /// location.Y is the reference from which GetTopY subtracts the font ascent and GetBottomY adds
    /// the descent.
    /// </summary>
    private global::System.Drawing.PointF location = global::System.Drawing.PointF.Empty;
    private global::System.Drawing.SizeF size = global::System.Drawing.SizeF.Empty;

    public StyledText(global::SizedFont font, global::ArgbColor3 color, global::ArgbColor3 outlineColor, global::System.Drawing.PointF location, string text, global::System.Drawing.SizeF size, float rotation, bool normalizeUnicode, global::CodePointRun[] runs)
    {
        // font, both colors and text must be non-null; runs may be null and is stored as given.
        if (font == null)
        {
            throw new global::System.ArgumentNullException("font");
        }

        if (color == (global::ArgbColor3)null)
        {
            throw new global::System.ArgumentNullException("color");
        }

        if (outlineColor == (global::ArgbColor3)null)
        {
            throw new global::System.ArgumentNullException("outlineColor");
        }

        if (text == null)
        {
            throw new global::System.ArgumentNullException("text");
        }

        this.font = font;
        this.fillColor = color;
        this.outlineColor = outlineColor;
        this.location = location;
        // The stored text is what the font file's aylw returns for the input, not the input string
        // itself.
        this.text = font.GetFontFile().aylw(text);
        this.size = size;
        this.rotation = rotation;
        this.normalizeUnicode = normalizeUnicode;
        this.runs = runs;
    }

    public override void Accept(global::NodeVisitor visitor)
    {
        visitor.Visit(this);
    }

    public override global::DrawingElement2 Clone()
    {
        // After the base clone, format, target and font are replaced with new instances on the
        // clone, so changing them there leaves the original alone; the font file object is handed
        // to the new font, and the runs array is not copied here.
        StyledText clone = (StyledText)base.Clone();
        if (Format() != (global::TransformMatrix)null)
        {
            clone.SetFormat(Format().aqck());
        }

        if (Target() != null)
        {
            clone.SetTarget(Target().Clone());
        }

        if (font != null)
        {
            clone.font = new global::SizedFont(font.GetFontSize(), font.GetFontStyle(), font.GetFontFile());
        }

        return clone;
    }

    /// <inheritdoc/>
    public global::TransformMatrix BuildTransform()
    {
        // Builds a fresh matrix on each call and leaves format unchanged; aqce is called with the
        // location, then with the fixed six-value matrix, then with the negated location, so the
        // fixed matrix sits between the location and its negation.
        global::TransformMatrix matrix = new global::TransformMatrix();
        global::System.Drawing.PointF origin = GetLocation();
        matrix.aqce(origin.X, origin.Y);
        matrix.aqce(new global::TransformMatrix(1F, 0F, -0.34906584F, 1F, 0F, 0F));
        matrix.aqce(-origin.X, -origin.Y);
        return matrix;
    }

    /// <inheritdoc/>
    public global::SizedFont GetFont()
    {
        return font;
    }

    /// <inheritdoc/>
    public global::ArgbColor3 GetFillColor()
    {
        return fillColor;
    }

    /// <summary> Sets the fill color. </summary>
    /// <param name="color"> The color. </param>
    public void SetFillColor(global::ArgbColor3 color)
    {
        fillColor = color;
    }

    /// <inheritdoc/>
    public global::ArgbColor3 GetOutlineColor()
    {
        return outlineColor;
    }

    /// <summary> Sets the annotation outline color. </summary>
    /// <param name="color"> The color. </param>
    public void SetOutlineColor(global::ArgbColor3 color)
    {
        outlineColor = color;
    }

    /// <inheritdoc/>
    public global::System.Drawing.PointF GetLocation()
    {
        return location;
    }

    public void SetLocation(global::System.Drawing.PointF value)
    {
        location = value;
    }

    public string __n3b11f0bb5faca59a9fc1d47e()
    {
        return text;
    }

    public string GetNormalizedText()
    {
        // Rewriting happens only when normalizeUnicode is set, the text is non-empty and its first
        // character is right-to-left; otherwise the stored text is returned as it is.
        if (normalizeUnicode && text.Length > 0 && CharacterClassifier.IsRightToLeft(text[0]))
        {
            global::IndexList list = default;
            list = new global::IndexList();
            global::CodePointEnumerator codePoints = new global::CodePointEnumerator(text);
            bool needsNormalization = false;
            try
            {
                // Every code point is added to the list, and needsNormalization becomes true once
                // any code point is Arabic with category ARABIC_PRESENTATION_FORMS_B.
                foreach (int codePoint in codePoints)
                {
                    list.vjo(codePoint);
                    needsNormalization |= CharacterClassifier.IsArabic(codePoint) && CharacterProperties.GetCategory((char)codePoint) == global::BidiClass.ARABIC_PRESENTATION_FORMS_B;
                }
            }
            finally
            {
                ((global::System.IDisposable)codePoints).Dispose();
            }

            list.vjq();
            int index = 0;
            global::System.Text.StringBuilder builder = new global::System.Text.StringBuilder();
            // Rebuilds the string from the list entries in index order after vjq, turning each
            // code point back into text.
            while (index < list.vju())
            {
                builder.Append(CodePoints.FromCodePoint(list[index]));
                index++;
            }

            string result = builder.ToString();
            // Compatibility decomposition (FormKD) runs only when such a code point was seen; text
            // without presentation form code points is returned as rebuilt.
            if (needsNormalization)
            {
                return result.Normalize(global::System.Text.NormalizationForm.FormKD);
            }

            return result;
        }

        return text;
    }

    /// <inheritdoc/>
    public bool GetNormalizeUnicode()
    {
        return normalizeUnicode;
    }

    /// <inheritdoc/>
    [global::System.Runtime.CompilerServices.SpecialName]
    public global::TransformMatrix Format()
    {
        return format;
    }

    /// <inheritdoc/>
    [global::System.Runtime.CompilerServices.SpecialName]
    public void SetFormat(global::TransformMatrix value)
    {
        format = value;
    }

    /// <inheritdoc/>
    [global::System.Runtime.CompilerServices.SpecialName]
    public global::PathBuilder Target()
    {
        return target;
    }

    /// <inheritdoc/>
    [global::System.Runtime.CompilerServices.SpecialName]
    public void SetTarget(global::PathBuilder value)
    {
        target = value;
    }

    /// <inheritdoc/>
    public global::System.Drawing.PointF GetOrigin()
    {
        // The origin is the top-left of the text: X from the location and Y from GetTopY.
        float x = GetX();
        global::System.Drawing.PointF origin = new global::System.Drawing.PointF(x, GetTopY());
        return origin;
    }

    /// <inheritdoc/>
    public global::System.Drawing.SizeF GetSize()
    {
        return size;
    }

    public void SetSize(global::System.Drawing.SizeF value)
    {
        size = value;
    }

    /// <inheritdoc/>
    public float GetTopY()
    {
        // For example a location Y of 100 with an ascent of 12 gives a top of 88; with a descent
        // of 3, GetBottomY gives 103.
        return location.Y - font.GetAscent();
    }

    /// <inheritdoc/>
    public float GetBottomY()
    {
        return location.Y + font.GetDescent();
    }

    /// <inheritdoc/>
    public float GetX()
    {
        return location.X;
    }

    /// <inheritdoc/>
    public global::EscapedTextElement GetShadow()
    {
        return shadow;
    }

    /// <inheritdoc/>
    public void SetShadow(global::EscapedTextElement value)
    {
        shadow = value;
    }

    /// <inheritdoc/>
    public float GetRotation()
    {
        return rotation;
    }

    /// <inheritdoc/>
    public void Append(string value, float width)
    {
        // Appending widens size by width and keeps its height; for example 40 by 12 followed by
        // Append("ab", 10) gives 50 by 12.
        text += value;
        size = new global::System.Drawing.SizeF(size.Width + width, size.Height);
    }

    public void Clear()
    {
        // Only text and size are reset; location, font, colors and format stay as they are.
        text = string.Empty;
        size = global::System.Drawing.SizeF.Empty;
    }

    /// <inheritdoc/>
    public global::System.Drawing.RectangleF GetBounds()
    {
        float x = GetX();
        float y = GetTopY();
        global::System.Drawing.SizeF bounds = GetSize();
        // The rectangle starts at the top-left origin and takes its height from the stored size,
        // not from the font metrics; for example location (10, 100), ascent 12 and size 50 by 15
        // give (10, 88, 50, 15).
        global::System.Drawing.RectangleF rectangle = new global::System.Drawing.RectangleF(x, y, bounds.Width, bounds.Height);
        return rectangle;
    }

    public void ApplyTransform()
    {
        float ascent = font.GetAscent();
        float halfDescent = font.GetDescent() / 2F;
        global::TransformMatrix matrix;
        // Starts from a new matrix when no format is set; when aqcm is true the stored matrix is
        // replaced by its aqck result, otherwise the stored matrix itself is changed in place by
        // the calls below.
        if (Format() == (global::TransformMatrix)null)
        {
            matrix = new global::TransformMatrix();
        }
        else if (Format().aqcm())
        {
            matrix = Format().aqck();
        }
        else
        {
            matrix = Format();
        }

        // Uses the full ascent and half the descent, so a descent of 4 contributes 2; each call
        // applies these steps again on top of the current format, so calling twice compounds them.
        matrix.aqce(ascent, halfDescent);
        matrix.aqby(270F, GetLocation());
        matrix.aqcl();
        SetFormat(matrix);
    }

    /// <summary>
    /// Returns the array given to the constructor, not a copy, so changes made to it show up in
    /// this element.
    /// </summary>
    public global::CodePointRun[] GetRuns()
    {
        return runs;
    }
}
