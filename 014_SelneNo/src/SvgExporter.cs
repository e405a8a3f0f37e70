/*
 * Converts a page scene tree into SVG text: the static entry points build an SvgExporter, WriteSvg
 * walks the page's top-level groups, and WriteGroup and WriteShape dispatch each child to a writer
 * for its type (curve, polyline, shape, text, picture, nested group). Gradients, texture patterns,
 * clip paths and outlines are gathered in a shared in-memory definitions buffer, and font faces in
 * a ReportBuilder. The body goes to a temporary stream first, so those collected parts can be
 * written ahead of it. When an IContentDecoder is present, it decides whether images and fonts are
 * inlined as base64 or referenced externally. It can also transform the finished document. The
 * nested YAxisFlipper visitor can mirror the scene vertically before export.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using Newtonsoft.Json;

/// <summary>
/// Holds the state for one export. The definitions buffer and definitionCounter are reset at the
/// end of every WriteSvg, while idCounter keeps growing for the lifetime of the instance.
/// </summary>
internal sealed class SvgExporter
{
    /// <summary>
    /// Optional hook for images and fonts. When null, images are always embedded as base64 and no
    /// font faces are collected.
    /// </summary>
    [JsonProperty] private IContentDecoder decoder;

    /// <summary>
    /// Chooses between the two ways WriteSvg writes the root width and height: one combined format
    /// call when true, two separate ones when false.
    /// </summary>
    [JsonProperty] private bool visible;

    /// <summary>
    /// Source for NextId. Because it only increments, every image or texture name built from it is
    /// distinct within one exporter.
    /// </summary>
    [JsonProperty] private int idCounter;

    /// <summary>
    /// ThreadStatic gives each thread its own counter. The root element id from NextThreadId is
    /// therefore unique per thread, not per process.
    /// </summary>
    [ThreadStatic]
    private static int threadCounter;

    /// <summary>
    /// Number of the most recent clip path or outline definition. WriteGroup and WriteShape read it
    /// right after WriteClipPath or WriteOutline to build the reference, so those calls must come
    /// first.
    /// </summary>
    [JsonProperty] private int definitionCounter;

    /// <summary>
    /// Created lazily by GetDefinitionsWriter. It buffers every definition written during one
    /// document, and WriteSvg truncates it in its finally block.
    /// </summary>
    [JsonProperty] private StreamWriter definitionsWriter;

    /// <summary>
    /// Kept so WriteSvg can read extra header content from bcnq. It is null for exporters created
    /// through WriteDocumentTo or WriteDocumentWith.
    /// </summary>
    [JsonProperty]
    private RenderOptions options;

    public SvgExporter()
    {
        TraceHub.TraceInfo(StringDecoder.DecodeString(312817909), LogLevel.Debug);
    }

    /// <summary>
    /// Pre-increments the calling thread's counter, so the first id on a thread is "1", then "2",
    /// until ResetThreadCounter sets it back to zero.
    /// </summary>
    internal static string NextThreadId()
    {
        var i = ++threadCounter;
        return i.ToString();
    }

    /// <summary>
    /// Flushes before handing out the stream, so Length and the readable content include all text
    /// still buffered in the writer. The length-based gradient ids depend on this.
    /// </summary>
    private Stream GetDefinitionsStream()
    {
        GetDefinitionsWriter().Flush();
        return GetDefinitionsWriter().BaseStream;
    }

    /// <summary>
    /// The result plus one serves as the id of the next gradient or pattern. Each definition
    /// appends text, so later ids are larger. For example, a 120-byte buffer gives id "121".
    /// </summary>
    private long GetDefinitionsLength()
    {
        return GetDefinitionsStream().Length;
    }

    private StreamWriter GetDefinitionsWriter()
    {
        // The MemoryStream starts with 2048 bytes of capacity and grows as needed. The
        // null-coalescing assignment creates it only once per exporter.
        return definitionsWriter ?? (definitionsWriter = SvgWriter.CreateWriter(new MemoryStream(2048), 512));
    }

    public int NextId()
    {
        return ++idCounter;
    }

    /// <summary>
    /// Builds an exporter whose decoder comes from context.bcnm() and whose text mode comes from
    /// context.bcno(). Without a decoder, the SVG goes straight to output. With one, the SVG is
    /// buffered and the decoder's Encode result is what reaches output.
    /// </summary>
    public static void WriteDocument(PaperSettings record, bool flipYAxis, Stream output, RenderOptions context)
    {
        TraceHub.TraceFormat(StringDecoder.DecodeString(312700272), LogLevel.Debug, new object[] { record, flipYAxis, context.bcnm(), context.bcno() });

        TraceHub.TraceWarning(StringDecoder.DecodeString(312819872), LogLevel.Debug);
        TraceHub.TraceWarning(string.Empty, LogLevel.Debug);

        // Only at debug trace level is the whole record serialized with ImageSerializer2 and
        // dumped to the trace, between two identical marker lines.
        if (TraceHub.IsTraceEnabled(LogLevel.Debug))
        {
            TraceHub.TraceWarning(StringDecoder.DecodeString(312817821), LogLevel.Debug);

            var emfToXmlRecordConverter = new ImageSerializer2();
            using (var stream = new MemoryStream())
            {
                emfToXmlRecordConverter.Save(stream, record);
                // The serializer leaves the stream at its end, so it is rewound before reading the
                // text back.
                stream.Position = 0;

                using (var sr = new StreamReader(stream))
                {
                    TraceHub.TraceWarning(sr.ReadToEnd(), LogLevel.Debug);
                }
            }

            TraceHub.TraceWarning(StringDecoder.DecodeString(312819872), LogLevel.Debug);
        }

        var converter = context.bcnm();
        var svgExporter = new SvgExporter
        {
            decoder = converter,
            options = context
        };

        // Without a decoder there is nothing to post-process, so WriteSvg writes directly into the
        // caller's stream and the method returns early.
        if (converter is null)
        {
            svgExporter.WriteSvg(record, output, flipYAxis, context.bcno());
            TraceHub.TraceInfo(StringDecoder.DecodeString(312817855), LogLevel.Debug);
            return;
        }

        // WriteSvg disposes its SvgWriter, so the document is built in a temporary stream whose
        // bytes are then passed to Encode. The encoded text is appended to output through a second
        // SvgWriter.
        using (var memoryStream = new TempFileStream())
        {
            svgExporter.WriteSvg(record, memoryStream, flipYAxis, context.bcno());
            TraceHub.TraceInfo(StringDecoder.DecodeString(312817855), LogLevel.Debug);

            using (var writer = new SvgWriter(output, false))
            {
                writer.Append(converter.Encode(memoryStream.ToByteArray(), StringDecoder.DecodeString(312507625)));
            }
        }
    }

    /// <summary>
    /// Wraps the given decoder and text flag in a fresh RenderOptions via bcnn and bcnp, and runs
    /// WriteDocument into memory. It then rewinds the stream and decodes the whole buffer as a
    /// string with StreamReader's default UTF-8 detection.
    /// </summary>
    public static string RenderToString(PaperSettings record, bool flipYAxis, IContentDecoder contentDecoder, bool textAsShapes)
    {
        using (var stream = new MemoryStream())
        {
            var context = new RenderOptions();
            context.bcnn(contentDecoder);
            context.bcnp(textAsShapes);
            WriteDocument(record, flipYAxis, stream, context);
            stream.Position = 0;
            return new StreamReader(stream).ReadToEnd();
        }
    }

    /// <summary>
    /// Uses a bare exporter with no decoder and no options, so images are always inlined and font
    /// faces are never embedded.
    /// </summary>
    public static void WriteDocumentTo(ref PaperSettings record, Stream output, bool flipYAxis, bool textAsShapes)
    {
        var exporter = new SvgExporter();
        exporter.WriteSvg(record, output, flipYAxis, textAsShapes);
    }

    /// <summary>
    /// Same in-memory round trip as RenderToString, but through WriteDocumentTo, so no
    /// RenderOptions or decoder is involved.
    /// </summary>
    public static string RenderToText(ref PaperSettings record, bool flipYAxis, bool textAsShapes)
    {
        using (var stream = new MemoryStream())
        {
            WriteDocumentTo(ref record, stream, flipYAxis, textAsShapes);
            stream.Position = 0;
            return new StreamReader(stream).ReadToEnd();
        }
    }

    /// <summary>
    /// Requires a mode from flags. It takes the decoder from GetMode, the size layout from
    /// GetVisible and the Y-flip switch from GetEnabled.
    /// </summary>
    public static void WriteDocumentWith(ref PaperSettings record, Stream output, OptionFlags flags, bool textAsShapes)
    {
        if (flags.GetMode() == null)
        {
            // Rejects a null mode before any exporter state is created.
            throw new ArgumentException(StringDecoder.DecodeString(312817728));
        }

        var exporter = new SvgExporter();
        exporter.decoder = flags.GetMode();
        exporter.visible = flags.GetVisible();
        using (var memoryStream = new TempFileStream())
        {
            exporter.WriteSvg(record, memoryStream, flags.GetEnabled(), textAsShapes);
            // The buffered SVG bytes are passed to the mode's Encode together with a fixed decoded
            // name.
            flags.GetMode().Encode(memoryStream.ToByteArray(), StringDecoder.DecodeString(312507625));
        }
    }

    /// <summary>
    /// Affects only the calling thread's counter, because the field is ThreadStatic.
    /// </summary>
    public static void ResetThreadCounter()
    {
        threadCounter = 0;
    }

    /// <summary>
    /// Core writer. It sets the invariant culture, optionally flips the page, and renders all
    /// top-level groups into a temporary body stream. It then writes the header, font faces,
    /// definitions and body in that order. The finally block always clears the definitions, resets
    /// definitionCounter and restores the culture, even when rendering throws.
    /// </summary>
    private void WriteSvg(PaperSettings page, Stream output, bool flipYAxis, bool textAsShapes)
    {
        TraceHub.TraceFormat(StringDecoder.DecodeString(312700272), LogLevel.Debug, new object[] { page, flipYAxis, textAsShapes });
        CultureInfo previousCulture = null;
        try
        {
            previousCulture = Thread.CurrentThread.CurrentCulture;
            // Invariant culture makes every float formatted below use '.' as the decimal
            // separator, whatever the thread's locale.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            // The flip runs before any size is read, and it mutates the page's own nodes in place.
            // Calling this twice with flipYAxis set would flip the same page twice.
            if (flipYAxis)
            {
                var flipper = new YAxisFlipper();
                page.__nd0648ff5de115ffec6462e08(flipper);
            }

            float width = page.GetPixelWidth();
            float height = page.GetPixelHeight();
            // The per-axis scale maps page units to pixels. For example, a width of 8.5 with a
            // pixel width of 816 gives scaleX 96. A zero page width or height produces an infinite
            // scale.
            float scaleX = page.GetPixelWidth() / page.GetWidth();
            float scaleY = page.GetPixelHeight() / page.GetHeight();

            using (var writer = new SvgWriter(output, false))
            {
                // The root element carries a per-thread id from NextThreadId, closed by the quote
                // written with WriteChar.
                writer.WriteLine(StringDecoder.DecodeString(312817765)).WriteLine(StringDecoder.DecodeString(312817689)).Append(StringDecoder.DecodeString(312818566)).Append(NextThreadId()).WriteChar('"');
                if (visible)
                {
                    writer.AppendFormat(StringDecoder.DecodeString(312818533), new object[] { width, height });
                }
                else
                {
                    writer.AppendFormat(StringDecoder.DecodeString(312818466), new object[] { width });
                    writer.AppendFormat(StringDecoder.DecodeString(312818481), new object[] { height });
                }

                writer.WriteLine(StringDecoder.DecodeString(312691303));
                // Extra header content from options.bcnq() is written only when options exist and
                // bcnq returns non-null, indented between two decoded wrapper lines.
                if (options?.bcnq() != null)
                {
                    writer.Append(Tabs(1)).WriteLine(StringDecoder.DecodeString(312818397)).Append(Tabs(2)).WriteLine(options.bcnq()).Append(Tabs(1)).WriteLine(StringDecoder.DecodeString(312818410));
                }

                // The body is rendered to a temporary stream first, because font faces and
                // definitions are only known after the whole tree has been walked, yet they must
                // precede the body in the output.
                using (var body = new SvgWriter(new TempFileStream(), true))
                {
                    int depth = 0;
                    var fonts = new ReportBuilder();
                    // Only direct children that are ShapeGroup2 are rendered. Any other top-level
                    // node type is skipped.
                    for (int index = 0; index < page.ChildCount(); index++)
                    {
                        var group = page[index] as ShapeGroup2;
                        if (group != null)
                        {
                            // A missing transform is replaced with a new TransformMatrix and
                            // stored on the group, so the page-to-pixel scale always has a matrix
                            // to combine with.
                            if (group.RenderTransform == null)
                            {
                                group.SetRenderTransform(new TransformMatrix());
                            }

                            // The scale is applied to the matrix returned by bonw, not to the
                            // stored RenderTransform directly. It is passed as WriteGroup's
                            // explicit transform, which takes precedence over the group's own.
                            TransformMatrix transform = group.RenderTransform.bonw();
                            transform.bonp(scaleX, scaleY, MatrixOrder.Append);
                            WriteGroup(page, group, depth, textAsShapes, fonts, transform, body);
                        }
                    }

                    string fontFaces = fonts.GetReport();
                    // The font-face block is written only when at least one font was embedded or
                    // referenced during traversal.
                    if (!string.IsNullOrEmpty(fontFaces))
                    {
                        writer.WriteLine(StringDecoder.DecodeString(312818424)).Append(fontFaces).WriteLine(StringDecoder.DecodeString(312818314));
                    }

                    Stream definitions = GetDefinitionsStream();
                    // An empty definitions buffer writes no definitions block at all.
                    if (definitions.Length > 0)
                    {
                        writer.WriteNewLine().WriteLine(StringDecoder.DecodeString(312818333)).CopyFrom(definitions).WriteLine(StringDecoder.DecodeString(312818350));
                    }

                    // The body buffered during traversal follows the definitions and font faces,
                    // and the closing root tag ends the document.
                    writer.CopyTo(body).WriteNewLine().WriteLine(StringDecoder.DecodeString(312818336));
                }
            }
        }
        finally
        {
            // Truncating the buffer and resetting the counter lets the next WriteSvg on this
            // exporter start its definition ids afresh.
            GetDefinitionsStream().SetLength(0);
            definitionCounter = 0;
            // The culture is restored only if it was captured, which guards against an exception
            // thrown before the assignment.
            if (previousCulture != null)
            {
                Thread.CurrentThread.CurrentCulture = previousCulture;
            }

            TraceHub.TraceInfo(StringDecoder.DecodeString(312818357), LogLevel.Debug);
        }
    }

    /// <summary>
    /// Produces depth-based indentation. Zero or negative counts give an empty string.
    /// </summary>
    private static string Tabs(int count)
    {
        if (count > 0)
        {
            return new string('\t', count);
        }

        return string.Empty;
    }

    /// <summary>
    /// Drawing the source at the negated crop offset moves the crop region to the origin of a
    /// bitmap that is exactly the crop size. Convert.ToInt32 rounds half to even, so a width of
    /// 50.5 becomes 50.
    /// </summary>
    internal static Bitmap CropBitmap(Bitmap source, RectangleF bounds)
    {
        TraceHub.TraceFormat(StringDecoder.DecodeString(312700272), LogLevel.Debug, new object[] { source, bounds });
        var result = new Bitmap(Convert.ToInt32(bounds.Width), Convert.ToInt32(bounds.Height));
        using (Graphics graphics = Graphics.FromImage(result))
        {
            graphics.DrawImage(source, -bounds.X, -bounds.Y);
        }
        TraceHub.TraceInfo(StringDecoder.DecodeString(312818271), LogLevel.Debug);
        return result;
    }

    /// <summary>
    /// Decodes the picture, rasterizes metafiles, optionally crops or applies a raster operation,
    /// and emits an image element at the picture's origin. The data is either inline base64 or,
    /// when the decoder declines, a reference.
    /// </summary>
    private void WriteImage(PictureShape picture, int depth, SvgWriter writer)
    {
        TraceHub.TraceFormat(StringDecoder.DecodeString(312700272), LogLevel.Debug, new object[] { picture, depth });
        Image image;
        try
        {
            // Undecodable image data is not an error: the raw stream is emitted unchanged as
            // base64 by WriteRawImage.
            image = Image.FromStream(picture.Stream);
        }
        catch
        {
            WriteRawImage(picture, depth, writer);
            return;
        }

        Bitmap bitmap = null;
        try
        {
            // WMF and EMF images are copied into a Bitmap at their own size, so they can be
            // cropped, converted and saved as PNG like raster images.
            if (ImageFormat.Wmf.Equals(image.RawFormat) || ImageFormat.Emf.Equals(image.RawFormat))
            {
                bitmap = new Bitmap(image, image.Width, image.Height);
            }
            else
            {
                // For raster formats, the bitmap is the decoded image itself, so disposing bitmap
                // in the finally block also disposes image.
                bitmap = (Bitmap)image;
            }

            writer.WriteNewLine().AppendFormat(StringDecoder.DecodeString(312818276), new object[] { Tabs(depth) }).AppendFormat(StringDecoder.DecodeString(312818293), new object[] { picture.Origin.X, picture.Origin.Y });

            Stream imageStream;
            // Cropping takes priority. The image's pixel bounds are narrowed by ApplyToRectangleF,
            // and the cropped region is always re-encoded as PNG.
            if (picture.Crop != null && !picture.Crop.IsEmpty)
            {
                var unit = GraphicsUnit.Pixel;
                RectangleF bounds = image.GetBounds(ref unit);
                bounds = picture.Crop.ApplyToRectangleF(bounds);
                using (Bitmap cropped = CropBitmap(bitmap, bounds))
                {
                    imageStream = new MemoryStream(cropped.Width * cropped.Height);
                    cropped.Save(imageStream, ImageFormat.Png);
                }
            }
            else if (ImageFormat.Png.Equals(image.RawFormat))
            {
                imageStream = picture.Stream;
            }
            else
            {
                // Other uncropped formats pass through ApplyRasterOperation. If it returned a new
                // bitmap, the original is disposed at once and the new one takes its place, so the
                // finally block disposes the one still in use.
                Bitmap converted = ApplyRasterOperation(bitmap, picture.TernaryRasterOperation);
                if (converted != bitmap)
                {
                    bitmap.Dispose();
                }

                imageStream = new MemoryStream(converted.Width * converted.Height);
                bitmap = converted;
                bitmap.Save(imageStream, ImageFormat.Png);
            }

            byte[] imageBytes;
            // With a decoder, the bytes come from picture.Stream. Decode receives a name built
            // from NextId, and its ref flag chooses between inline base64 and writing textRef as a
            // reference attribute.
            if (decoder != null)
            {
                imageBytes = ImageDataReader.tva(picture.Stream);
                var isBase = true;
                var textRef = decoder.Decode(imageBytes, EncodingKind.Image, StringDecoder.DecodeString(312818200) + NextId().ToString() + StringDecoder.DecodeString(312916999), ref isBase);
                if (isBase)
                {
                    writer.Append(StringDecoder.DecodeString(312818218));
                    writer.Append(StringDecoder.DecodeString(312491327));
                    writer.Append(StringDecoder.DecodeString(312819149));
                    writer.Append(Convert.ToBase64String(imageBytes)).WriteChar('"');
                }
                else
                {
                    writer.Append(StringDecoder.DecodeString(312819164)).WriteChar('"').Append(textRef).WriteChar('"');
                }
            }
            else
            {
                // The length is read before tvb consumes the stream. Only that many bytes of the
                // returned array are base64-encoded.
                var memoryStreamLen = (int)imageStream.Length;
                imageBytes = ImageDataReader.tvb(imageStream);
                writer.Append(StringDecoder.DecodeString(312818218));
                writer.Append(StringDecoder.DecodeString(312491327));
                writer.Append(StringDecoder.DecodeString(312819149));
                writer.Append(Convert.ToBase64String(imageBytes, 0, memoryStreamLen)).WriteChar('"');
            }

            // Width and height come from picture.Size, whereas WriteRawImage uses picture.Bounds.
            writer.AppendFormat(StringDecoder.DecodeString(312819179), new object[] { picture.Size.Width, picture.Size.Height }).Append(StringDecoder.DecodeString(312819114));
        }
        finally
        {
            bitmap?.Dispose();
            // Metafiles own a separate image object beside the rasterized bitmap, so they need
            // their own Dispose. For raster images, image and bitmap start as the same object.
            if (image is Metafile)
            {
                image.Dispose();
            }
            TraceHub.TraceInfo(StringDecoder.DecodeString(312819107), LogLevel.Debug);
        }
    }

    /// <summary>
    /// Fallback writer used when Image.FromStream fails. It rewinds picture.Stream and
    /// base64-encodes it from the start, sized by picture.Bounds.
    /// </summary>
    private static void WriteRawImage(PictureShape picture, int depth, SvgWriter writer)
    {
        writer.WriteNewLine().AppendFormat(StringDecoder.DecodeString(312818276), new object[] { Tabs(depth) }).AppendFormat(StringDecoder.DecodeString(312818293), new object[] { picture.Origin.X, picture.Origin.Y });
        picture.Stream.Position = 0;
        writer.Append(StringDecoder.DecodeString(312818218)).Append(StringDecoder.DecodeString(312491327)).Append(StringDecoder.DecodeString(312819149));
        writer.WriteBase64(picture.Stream);
        writer.WriteChar('"');
        writer.AppendFormat(StringDecoder.DecodeString(312819179), new object[] { picture.Bounds.Width, picture.Bounds.Height });
        writer.Append(StringDecoder.DecodeString(312819114));
    }

    /// <summary>
    /// Only SrcAnd and SrcPaint change anything. Every other operation returns the same bitmap,
    /// which WriteImage detects by reference comparison.
    /// </summary>
    private static unsafe Bitmap ApplyRasterOperation(Bitmap bitmap, RasterOperation operation)
    {
        if (operation != RasterOperation.SrcAnd && operation != RasterOperation.SrcPaint)
        {
            return bitmap;
        }

        Bitmap result;
        // Both branches yield a 32-bit ARGB copy: one through Bitmap.Clone, the other by redrawing
        // through ConvertPixelFormat.
        if (!RuntimePlatform.IsNeverEnabled())
        {
            result = bitmap.Clone(new Rectangle(0, 0, bitmap.Width, bitmap.Height), PixelFormat.Format32bppArgb);
        }
        else
        {
            result = ConvertPixelFormat(bitmap, PixelFormat.Format32bppArgb);
        }

        BitmapData data = result.LockBits(new Rectangle(0, 0, result.Width, result.Height), ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
        int pixelCount = data.Width * data.Height;
        // In 32bpp ARGB data, each pixel is four bytes in blue, green, red, alpha order, and rows
        // have no padding. The pointer can therefore walk width times height pixels straight
        // through.
        byte* pixel = (byte*)data.Scan0;
        for (int i = 0; i < pixelCount; i++)
        {
            byte blue = *pixel++;
            byte green = *pixel++;
            byte red = *pixel++;
            byte* alpha = pixel++;
            switch (operation)
            {
                // For SrcAnd, pure white pixels (255,255,255) become fully transparent and every
                // other pixel fully opaque, so existing partial alpha is overwritten.
                case RasterOperation.SrcAnd:
                    *alpha = (byte)(blue == 255 && green == 255 && red == 255 ? 0 : 255);
                    break;
                // For SrcPaint, pure black pixels (0,0,0) become transparent and all others
                // opaque.
                case RasterOperation.SrcPaint:
                    *alpha = (byte)(blue == 0 && green == 0 && red == 0 ? 0 : 255);
                    break;
            }
        }

        result.UnlockBits(data);
        return result;
    }

    /// <summary>
    /// Drawing onto a new bitmap of the requested format converts the pixels without reading bits
    /// directly.
    /// </summary>
    private static Bitmap ConvertPixelFormat(Bitmap bitmap, PixelFormat format)
    {
        var result = new Bitmap(bitmap.Width, bitmap.Height, format);
        using (Graphics graphics = Graphics.FromImage(result))
        {
            graphics.DrawImage(bitmap, new Point(0, 0));
        }

        return result;
    }

    /// <summary>
    /// Allocates the next definition number and writes the opening line at depth+1. It renders the
    /// clip shape unstyled with isClip set, transfers the result into the definitions stream with
    /// ReplaceContent, and closes the element.
    /// </summary>
    private void WriteClipPath(int depth, PaperSettings page, CompositeShape clip)
    {
        TraceHub.TraceFormat(StringDecoder.DecodeString(312700272), LogLevel.Debug, new object[] { depth, page, clip });
        definitionCounter++;
        StreamWriter writer = GetDefinitionsWriter();
        writer.WriteLine(string.Format(StringDecoder.DecodeString(312819014), Tabs(depth + 1), definitionCounter));
        using (var clipWriter = new SvgWriter(256))
        {
            // withStyle false and isClip true keep fill, stroke and the grouping wrapper out of
            // clip geometry.
            WriteShape(page, clip, false, depth + 2, true, false, null, clipWriter);
            clipWriter.ReplaceContent(GetDefinitionsStream());
        }

        writer.WriteLine(string.Format(StringDecoder.DecodeString(312819048), Tabs(depth + 1)));
        TraceHub.TraceInfo(StringDecoder.DecodeString(312819061), LogLevel.Debug);
    }

    /// <summary>
    /// A null outline writes nothing and leaves definitionCounter unchanged. Callers check for null
    /// before formatting their reference.
    /// </summary>
    private void WriteOutline(int depth, PaperSettings page, ContainerNode2 outline)
    {
        if (outline == null)
        {
            return;
        }

        definitionCounter++;
        // SvgTreeDumper renders the outline tree under the new definition number.
        GetDefinitionsWriter().WriteLine(SvgTreeDumper.DumpTree(outline, definitionCounter, 1));
    }

    /// <summary>
    /// Opens a group element with a transform, a clip reference and an outline reference as
    /// present, writes each child by type at depth+1, then closes the element. Children of other
    /// types are skipped.
    /// </summary>
    private void WriteGroup(PaperSettings page, ShapeGroup2 group, int depth, bool textAsShapes, ReportBuilder fonts, TransformMatrix transform, SvgWriter writer)
    {
        TraceHub.TraceFormat(StringDecoder.DecodeString(312700272), LogLevel.Debug, new object[] { page, group, depth, textAsShapes, fonts, transform });
        writer.WriteNewLine().Indent(depth).BeginElement();
        // Only top-level calls from WriteSvg pass a transform (the page-scaled copy). Nested
        // groups pass null and fall back to their own RenderTransform.
        if (transform != null)
        {
            writer.WriteMatrix(transform);
        }
        else if (group.RenderTransform != null)
        {
            writer.WriteMatrix(group.RenderTransform);
        }

        if (group.Clip != null)
        {
            // The reference must be formatted after WriteClipPath, because that call is what
            // advances definitionCounter to the new clip's number.
            WriteClipPath(depth, page, group.Clip);
            writer.WriteText(string.Format(StringDecoder.DecodeString(312818972), definitionCounter));
        }

        if (group.GetOutline() != null)
        {
            WriteOutline(depth, page, group.GetOutline());
            writer.WriteText(string.Format(StringDecoder.DecodeString(312819006), definitionCounter));
        }

        writer.WriteTagEnd();

        for (int index = 0; index < group.ChildCount(); index++)
        {
            SceneNode child = group[index];
            var curve = child as BezierCurve2;
            if (curve != null)
            {
                WriteCurve(index, page, curve, depth + 1, writer);
                continue;
            }

            var shape = child as CompositeShape;
            if (shape != null)
            {
                WriteShape(page, shape, true, depth + 1, false, textAsShapes, fonts, writer);
                continue;
            }

            var polyline = child as PolylineShape;
            if (polyline != null)
            {
                WritePolyline(page, polyline, depth + 1, writer);
                continue;
            }

            var text = child as TextShape2;
            if (text != null)
            {
                if (textAsShapes)
                {
                    // In text-as-shapes mode, the string is converted to glyph outlines with
                    // CompositeShape.FromTextString. bonq is called with the origin X, and with
                    // the origin Y plus the font ascent minus the glyph's current M32, before each
                    // glyph is written as a styled shape.
                    CompositeShape glyphs = CompositeShape.FromTextString(text.Text, text.Font, text.Brush, text.Outline);
                    for (int glyphIndex = 0; glyphIndex < glyphs.ChildCount(); glyphIndex++)
                    {
                        var glyph = glyphs[glyphIndex] as CompositeShape;
                        if (glyph != null)
                        {
                            glyph.RenderTransform.bonq(text.Origin.X, text.Origin.Y + text.Font.AscentPoints - glyph.RenderTransform.M32, MatrixOrder.Append);
                            WriteShape(page, glyph, true, depth + 1, false, true, fonts, writer);
                        }
                    }
                }
                else
                {
                    // Otherwise, text becomes a text element, and the exporter's decoder may embed
                    // the font.
                    WriteText(page, text, depth + 1, decoder, fonts, writer);
                }

                continue;
            }

            var childGroup = child as ShapeGroup2;
            if (childGroup != null)
            {
                // Nested groups get a null transform, so only the top-level group carries the page
                // scale.
                WriteGroup(page, childGroup, depth + 1, textAsShapes, fonts, null, writer);
                continue;
            }

            var picture = child as PictureShape;
            if (picture != null)
            {
                WriteImage(picture, depth + 1, writer);
            }
        }

        writer.WriteNewLine().Indent(depth).PopTag();
        TraceHub.TraceInfo(StringDecoder.DecodeString(312818885), LogLevel.Debug);
    }

    /// <summary>
    /// Emits a standalone path for a single curve. The child index controls whether its path data
    /// begins with a fresh start point.
    /// </summary>
    private static void WriteCurve(int index, PaperSettings page, BezierCurve2 curve, int depth, SvgWriter writer)
    {
        TraceHub.TraceFormat(StringDecoder.DecodeString(312700272), LogLevel.Debug, new object[] { page, curve, depth });
        writer.WriteNewLine().WriteLine(string.Format(StringDecoder.DecodeString(312818921), Tabs(depth)));
        WriteCurveData(index, curve, writer);
        writer.WriteChar('"');
        writer.Append(StringDecoder.DecodeString(312818932));
        writer.WriteLine(StringDecoder.DecodeString(312476131));
        TraceHub.TraceInfo(StringDecoder.DecodeString(312818863), LogLevel.Debug);
    }

    /// <summary>
    /// Returns y unchanged. Any vertical flip has already been applied to the scene by
    /// YAxisFlipper.
    /// </summary>
    private static float AdjustY(PaperSettings page, float y)
    {
        return y;
    }

    private static void WriteCurveData(int index, BezierCurve2 curve, SvgWriter writer)
    {
        TraceHub.TraceFormat(StringDecoder.DecodeString(312700272), LogLevel.Debug, new object[] { index, curve });
        BezierCurve3 points = curve.Curve;
        // The last argument is false only for index 0, mirroring WritePolylineData, where only the
        // first point of the first segment issues a move-to.
        writer.WriteCurveTo(points.StartPoint, points.ControlPoint1, points.ControlPoint2, points.EndPoint, index != 0);
        TraceHub.TraceInfo(StringDecoder.DecodeString(312818867), LogLevel.Debug);
    }

    /// <summary>
    /// Writes the path-data attribute of a shape. Closed sub-shapes contribute their segments
    /// followed by a close command when closed. Direct curve or polyline children use their index
    /// in the shape.
    /// </summary>
    private static void WritePathData(CompositeShape shape, SvgWriter writer)
    {
        TraceHub.TraceFormat(StringDecoder.DecodeString(312700272), LogLevel.Debug, new object[] { shape });
        writer.WriteText(StringDecoder.DecodeString(312818799)).WriteChar('"');
        for (int index = 0; index < shape.ChildCount(); index++)
        {
            SceneNode child = shape[index];
            var closedShape = child as ClosedShape;
            if (closedShape != null)
            {
                for (int segmentIndex = 0; segmentIndex < closedShape.ChildCount(); segmentIndex++)
                {
                    SceneNode segment = closedShape[segmentIndex];
                    var segmentCurve = segment as BezierCurve2;
                    if (segmentCurve != null)
                    {
                        // segmentIndex restarts at 0 for every ClosedShape, so each subpath's
                        // first segment starts a new subpath.
                        WriteCurveData(segmentIndex, segmentCurve, writer);
                    }
                    else
                    {
                        var segmentPolyline = segment as PolylineShape;
                        if (segmentPolyline != null)
                        {
                            WritePolylineData(segmentIndex, segmentPolyline, writer);
                        }
                    }
                }

                // An empty closed shape writes no close command, which avoids a close without any
                // preceding segment.
                if (closedShape.ChildCount() > 0 && closedShape.GetIsClosed())
                {
                    writer.Append(StringDecoder.DecodeString(312641121));
                }
            }
            else
            {
                var curve = child as BezierCurve2;
                if (curve != null)
                {
                    WriteCurveData(index, curve, writer);
                }
                else
                {
                    var polyline = child as PolylineShape;
                    if (polyline != null)
                    {
                        WritePolylineData(index, polyline, writer);
                    }
                }
            }
        }

        writer.WriteChar('"');
        TraceHub.TraceInfo(StringDecoder.DecodeString(312818789), LogLevel.Debug);
    }

    /// <summary>
    /// True when any child is a shape, group, picture or text, none of which fit into one path's
    /// data. WriteShape then wraps the path and those children in a group element.
    /// </summary>
    private static bool HasComplexChildren(CompositeShape shape)
    {
        for (int index = 0; index < shape.ChildCount(); index++)
        {
            SceneNode child = shape[index];
            if (child is CompositeShape || child is ShapeGroup2 || child is PictureShape || child is TextShape2)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// A null transform yields an empty string, so callers can append the result unconditionally.
    /// </summary>
    private static string FormatTransform(TransformMatrix transform, string name)
    {
        TraceHub.TraceFormat(StringDecoder.DecodeString(312700272), LogLevel.Debug, new object[] { transform });
        if (transform == null)
        {
            return string.Empty;
        }

        return TextFormatHelper.FormatMatrixField(transform, name);
    }

    /// <summary>
    /// Assumes the brush is a SolidFill, which GetFillStyle checks before calling. The fill colour
    /// is written as hex, then a fill-rule for Alternate or Winding. Other fill modes add no rule.
    /// </summary>
    private string GetSolidFillStyle(CompositeShape shape)
    {
        TraceHub.TraceFormat(StringDecoder.DecodeString(312700272), LogLevel.Debug, new object[] { shape });
        var builder = new StringBuilder(128);
        builder.Append(StringDecoder.DecodeString(312818690)).Append(ToHex((shape.GetBrush() as SolidFill).GetColor())).Append(StringDecoder.DecodeString(312678077));
        FillMode fillMode = shape.GetFillMode();
        if (fillMode == FillMode.Alternate)
        {
            builder.Append(StringDecoder.DecodeString(312818747));
        }
        else if (fillMode == FillMode.Winding)
        {
            builder.Append(StringDecoder.DecodeString(312818708));
        }

        TraceHub.TraceInfo(StringDecoder.DecodeString(312819678), LogLevel.Debug);
        return builder.ToString();
    }

    /// <summary>
    /// Appends a linear gradient to the definitions buffer and returns a reference to it. The id is
    /// the current buffer length plus one. A null gradient yields an empty string and writes
    /// nothing.
    /// </summary>
    private string WriteLinearGradient(LinearGradientFill gradient)
    {
        TraceHub.TraceFormat(StringDecoder.DecodeString(312700272), LogLevel.Debug, new object[] { gradient });
        if (gradient == null)
        {
            return string.Empty;
        }

        string id = (GetDefinitionsLength() + 1).ToString();
        string tab = Tabs(1);
        StringBuilder builder = new StringBuilder().Append(tab).Append(StringDecoder.DecodeString(312819683));
        TransformMatrix transform = gradient.GetTransform();
        // The transform is written only when it exists and bonk returns false.
        if (transform?.bonk() == false)
        {
            TextFormatHelper.AppendMatrixField(builder, transform, StringDecoder.DecodeString(312812976));
        }

        TextFormatHelper.AppendField(builder, StringDecoder.DecodeString(312813035), StringDecoder.DecodeString(312813047));
        // Explicit start and end points are used when either is non-empty. Otherwise, the
        // coordinates come from the gradient rectangle's X, Y, Right and Top.
        if (!gradient.GetStartPoint().IsEmpty || !gradient.GetEndPoint().IsEmpty)
        {
            PointF start = gradient.GetStartPoint();
            PointF end = gradient.GetEndPoint();
            builder.AppendFormat(StringDecoder.DecodeString(312819594), id, start.X, start.Y, end.X, end.Y);
        }
        else
        {
            RectangleF rectangle = gradient.GetRectangle();
            builder.AppendFormat(StringDecoder.DecodeString(312819594), id, rectangle.X, rectangle.Y, rectangle.Right, rectangle.Top);
        }

        // Without explicit stops from anec, a two-stop gradient runs from the start colour at
        // offset 0 to the end colour at offset 1.
        GradientStop2[] stops = gradient.anec() ?? new[] { new GradientStop2(gradient.GetStartColor(), 0f), new GradientStop2(gradient.GetEndColor(), 1f) };
        GradientHelper.AppendStops(builder, stops, 2);
        builder.AppendFormat(StringDecoder.DecodeString(312819535), tab);
        GetDefinitionsWriter().WriteLine(builder);
        TraceHub.TraceInfo(StringDecoder.DecodeString(312819538), LogLevel.Debug);
        return string.Format(StringDecoder.DecodeString(312819471), id);
    }

    /// <summary>
    /// Writes a pattern holding the texture's image to the definitions buffer and returns a
    /// reference to it. A brush that is not a TextureBrushModel yields an empty string.
    /// </summary>
    private string WriteTextureFill(CompositeShape shape)
    {
        TraceHub.TraceFormat(StringDecoder.DecodeString(312700272), LogLevel.Debug, new object[] { shape });
        var texture = shape.GetBrush() as TextureBrushModel;
        if (texture == null)
        {
            return string.Empty;
        }

        byte[] imageBytes = texture.GetImageBytes();
        ImageData2 imageData = ImageDataReader.tto(imageBytes);
        // The values from bsht and bshu, read from the image bytes, serve as the pattern's width
        // and height, with the origin at zero.
        var bounds = new RectangleF(0f, 0f, imageData.bsht(), imageData.bshu());
        string id = (GetDefinitionsLength() + 1).ToString();
        var builder = new StringBuilder(imageBytes.Length);
        builder.Append(Tabs(1)).Append(StringDecoder.DecodeString(312819479));
        if (texture.GetTransform() != null)
        {
            TextFormatHelper.AppendMatrixField(builder, texture.GetTransform(), StringDecoder.DecodeString(312819494));
        }

        TextFormatHelper.AppendField(TextFormatHelper.AppendRect(TextFormatHelper.AppendField(builder, StringDecoder.DecodeString(312677335), id), bounds), StringDecoder.DecodeString(312819505), StringDecoder.DecodeString(312813047)).AppendLine(StringDecoder.DecodeString(312691303));
        TextFormatHelper.AppendRect(builder.AppendFormat(StringDecoder.DecodeString(312819420), Tabs(2)), bounds);

        var isBase = true;
        // As in WriteImage, the decoder's ref flag chooses inline base64 or a textRef reference.
        // Without a decoder, the bytes are always inlined.
        if (decoder != null)
        {
            var textRef = decoder.Decode(imageBytes, EncodingKind.Image, StringDecoder.DecodeString(312818200) + NextId().ToString() + StringDecoder.DecodeString(312916999), ref isBase);
            if (isBase)
            {
                builder.Append(StringDecoder.DecodeString(312818218));
                builder.Append(StringDecoder.DecodeString(312491327));
                builder.Append(StringDecoder.DecodeString(312819149));
                builder.Append(Convert.ToBase64String(imageBytes)).Append('"');
            }
            else
            {
                builder.Append(StringDecoder.DecodeString(312819164)).Append('"').Append(textRef).Append('"');
            }
        }
        else
        {
            builder.Append(StringDecoder.DecodeString(312818218));
            builder.Append(StringDecoder.DecodeString(312491327));
            builder.Append(StringDecoder.DecodeString(312819149));
            builder.Append(Convert.ToBase64String(imageBytes)).Append('"');
        }

        builder.AppendLine(StringDecoder.DecodeString(312819114)).AppendFormat(StringDecoder.DecodeString(312819436), Tabs(1)).AppendLine();
        GetDefinitionsWriter().Write(builder);
        TraceHub.TraceInfo(StringDecoder.DecodeString(312819448), LogLevel.Debug);
        return string.Format(StringDecoder.DecodeString(312819471), id);
    }

    /// <summary>
    /// Builds a radial gradient from a path gradient and writes it to the definitions buffer, then
    /// a pattern filled with the path using that gradient. The returned string refers to both ids.
    /// A null gradient, or one with unusable colours, returns an empty string.
    /// </summary>
    private string WritePathGradient(PathGradientBrushData gradient)
    {
        TraceHub.TraceFormat(StringDecoder.DecodeString(312700272), LogLevel.Debug, new object[] { gradient });
        if (gradient == null)
        {
            return string.Empty;
        }

        var min = new PointF(0f, 0f);
        var max = new PointF(0f, 0f);
        TransformMatrix transform = gradient.GetTransform();
        // Fills min and max with the bounds of the path under the gradient's transform, using the
        // zero points as starting values.
        gradient.Path.__ne456776b0aceee722e944f52(ref min, ref max, transform);
        string gradientId = (GetDefinitionsLength() + 1).ToString();

        PointF center = gradient.CenterPoint;
        float centerX = center.X;
        float centerY = center.Y;
        // The radius is the largest axis distance from the centre to a bounds edge. For centre
        // (5,5), min (0,2) and max (12,6), the distances are 3 and 1 in Y and 5 and 7 in X, so the
        // radius is 7.
        float radius = Math.Max(Math.Max(Math.Abs(min.Y - centerY), Math.Abs(max.Y - centerY)), Math.Max(Math.Abs(min.X - centerX), Math.Abs(max.X - centerX)));
        StringBuilder builder = new StringBuilder().Append(Tabs(1));
        TextFormatHelper.AppendField(TextFormatHelper.AppendField(TextFormatHelper.AppendField(builder.Append(StringDecoder.DecodeString(312819355)), StringDecoder.DecodeString(312810336), centerX), StringDecoder.DecodeString(312810361), centerY), StringDecoder.DecodeString(312641209), radius);
        PointF focus = gradient.FocusScales;
        // Focus scales are written only when non-empty, as two separate fields.
        if (!focus.IsEmpty)
        {
            TextFormatHelper.AppendField(builder, StringDecoder.DecodeString(312812901), focus.X);
            TextFormatHelper.AppendField(builder, StringDecoder.DecodeString(312812922), focus.Y);
        }

        if (transform?.bonk() == false)
        {
            TextFormatHelper.AppendMatrixField(builder, transform, StringDecoder.DecodeString(312812976));
        }

        TextFormatHelper.AppendField(TextFormatHelper.AppendField(builder, StringDecoder.DecodeString(312813035), StringDecoder.DecodeString(312813047)), StringDecoder.DecodeString(312677335), gradientId).AppendLine(StringDecoder.DecodeString(312691303));

        GradientStop2[] stops = gradient.anec();
        // Without explicit stops, one or two surround colours are accepted. Zero or more than two
        // return an empty string, and the gradient text built so far is discarded unwritten.
        if (stops == null)
        {
            ArgbColor[] surroundColors = gradient.SurroundColors;
            if (surroundColors == null || surroundColors.Length == 0 || surroundColors.Length > 2)
            {
                return string.Empty;
            }

            // A missing centre colour becomes transparent at offset 0. Only the first surround
            // colour is used, at offset 1.
            stops = new[] { new GradientStop2(gradient.CenterColor ?? ArgbColor.Transparent, 0f), new GradientStop2(surroundColors[0], 1f) };
        }

        // awen processes the stops before they are appended.
        GradientHelper.AppendStops(builder, GradientHelper.awen(stops), 2);
        builder.AppendFormat(StringDecoder.DecodeString(312819365), Tabs(1));
        StreamWriter writer = GetDefinitionsWriter();
        writer.WriteLine(builder.ToString());

        // The pattern id is taken after the gradient has been written, so it is always larger than
        // gradientId and the two never collide.
        string patternId = (GetDefinitionsLength() + 1).ToString();
        StringBuilder pattern = TextFormatHelper.AppendRect(TextFormatHelper.AppendField(TextFormatHelper.AppendField(new StringBuilder(StringDecoder.DecodeString(312819272)), StringDecoder.DecodeString(312677335), patternId), StringDecoder.DecodeString(312819292), StringDecoder.DecodeString(312813047)), min, max).Append('>');
        string pathData;
        // Path data is rendered into a separate writer, so it can be inlined in the pattern's
        // formatted path element.
        using (var pathWriter = new SvgWriter(256))
        {
            WritePathData(gradient.Path, pathWriter);
            pathData = pathWriter.GetText();
        }

        pattern.AppendLine().AppendFormat(StringDecoder.DecodeString(312819308), FormatTransform(transform, StringDecoder.DecodeString(312690907)), pathData).AppendLine().AppendLine(StringDecoder.DecodeString(312819211));
        writer.Write(pattern);
        TraceHub.TraceInfo(StringDecoder.DecodeString(312819229), LogLevel.Debug);
        return string.Format(StringDecoder.DecodeString(312819257), patternId, gradientId);
    }

    /// <summary>
    /// Returns the fill style for the shape's brush: solid colour, linear gradient, texture or path
    /// gradient. A null or unrecognized brush gets the same fallback text.
    /// </summary>
    private string GetFillStyle(CompositeShape shape, out float opacity)
    {
        TraceHub.TraceFormat(StringDecoder.DecodeString(312700272), LogLevel.Debug, new object[] { shape });
        var builder = new StringBuilder();
        opacity = 1f;
        if (shape.GetBrush() == null)
        {
            builder.Append(StringDecoder.DecodeString(312852975));
        }
        else
        {
            var solidFill = shape.GetBrush() as SolidFill;
            if (solidFill != null)
            {
                // Only a solid fill sets opacity. An alpha of 128 gives 128/255, about 0.502.
                // Gradient and texture brushes leave it at 1.
                if (solidFill.GetColor().GetAlpha() != 255)
                {
                    opacity = solidFill.GetColor().GetAlpha() / 255f;
                }

                builder.Append(GetSolidFillStyle(shape));
            }
            else
            {
                var linearGradient = shape.GetBrush() as LinearGradientFill;
                if (linearGradient != null)
                {
                    builder.Append(WriteLinearGradient(linearGradient));
                }
                else if (shape.GetBrush() is TextureBrushModel)
                {
                    builder.Append(WriteTextureFill(shape));
                }
                else
                {
                    var pathGradient = shape.GetBrush() as PathGradientBrushData;
                    if (pathGradient != null)
                    {
                        builder.Append(WritePathGradient(pathGradient));
                    }
                    else
                    {
                        builder.Append(StringDecoder.DecodeString(312852975));
                    }
                }
            }
        }

        TraceHub.TraceInfo(StringDecoder.DecodeString(312852986), LogLevel.Debug);
        return builder.ToString();
    }

    /// <summary>
    /// Produces a stroke colour, width, cap and dash pattern when the pen has a solid-fill brush.
    /// Otherwise, only the fallback stroke value is written.
    /// </summary>
    private string GetStrokeStyle(CompositeShape shape, out float opacity)
    {
        TraceHub.TraceFormat(StringDecoder.DecodeString(312700272), LogLevel.Debug, new object[] { shape });
        StringBuilder builder = new StringBuilder().Append(' ');
        opacity = 1f;
        StrokeStyle pen = shape != null ? shape.GetPen() : null;
        ArgbColor color = (pen?.GetBrush() as SolidFill)?.GetColor();
        if (color != null)
        {
            TextFormatHelper.AppendField(builder, StringDecoder.DecodeString(312947434), ToHex(color));
            float width = pen.GetWidth();
            // A positive nominal width is divided by the adjusted scale of the shape's accumulated
            // transform, so the rendered stroke keeps the nominal width after scaling. A zero
            // scale keeps the pen's plain width.
            if (pen.GetNominalWidth() > 0f)
            {
                float scale = GetScale(GetAccumulatedTransform(shape));
                if (scale > 0f)
                {
                    scale = (float)MathHelper.aodo(scale);
                    width = pen.GetNominalWidth() / scale;
                }
            }

            TextFormatHelper.AppendField(builder, StringDecoder.DecodeString(312812186), width);
            if (color.GetAlpha() != 255)
            {
                opacity = color.GetAlpha() / 255f;
            }

            // Only the start cap is examined. Square and Round each add a style, and any other cap
            // adds nothing.
            switch (pen.GetStartCap())
            {
                case LineCap.Square:
                    builder.Append(StringDecoder.DecodeString(312852865));
                    break;
                case LineCap.Round:
                    builder.Append(StringDecoder.DecodeString(312852896));
                    break;
            }

            if (pen.GetDashPattern().Length != 0)
            {
                builder.Append(StringDecoder.DecodeString(312852802));
                for (int index = 0; index < pen.GetDashPattern().Length; index++)
                {
                    if (index > 0)
                    {
                        builder.Append(',');
                    }

                    // Dash entries are multiples of the pen's plain width. A pattern of 3 and 1
                    // with width 2 writes "6,2".
                    builder.Append(Convert.ToString(pen.GetDashPattern()[index] * pen.GetWidth()));
                }

                builder.Append('"');
            }
        }
        else
        {
            TextFormatHelper.AppendField(builder, StringDecoder.DecodeString(312947434), StringDecoder.DecodeString(312695084));
        }

        TraceHub.TraceInfo(StringDecoder.DecodeString(312852840), LogLevel.Debug);
        return builder.ToString();
    }

    /// <summary>
    /// Collects the shape's own transform and those of every ShapeGroup2 ancestor. Parents of other
    /// types add nothing.
    /// </summary>
    private static TransformMatrix GetAccumulatedTransform(CompositeShape shape)
    {
        TraceHub.TraceFormat(StringDecoder.DecodeString(312700272), LogLevel.Debug, new object[] { shape });
        var transforms = new Stack<TransformMatrix>();
        if (shape.RenderTransform != null)
        {
            transforms.Push(shape.RenderTransform);
        }

        for (SceneNode parent = shape.GetParent(); parent != null; parent = parent.GetParent())
        {
            var group = parent as ShapeGroup2;
            if (group != null && group.RenderTransform != null)
            {
                transforms.Push(group.RenderTransform);
            }
        }

        var result = new TransformMatrix();
        // The stack pops the outermost group first and the shape's own transform last, each
        // combined into the result with MatrixOrder.Prepend.
        while (transforms.Count > 0)
        {
            result.bonr(transforms.Pop(), MatrixOrder.Prepend);
        }

        TraceHub.TraceInfo(StringDecoder.DecodeString(312852849), LogLevel.Debug);
        return result;
    }

    private static float GetScale(TransformMatrix transform)
    {
        TraceHub.TraceFormat(StringDecoder.DecodeString(312700272), LogLevel.Debug, new object[] { transform });
        // Combines the diagonal terms only. The identity matrix gives the square root of 2, about
        // 1.414, and M11 = M22 = 2 gives about 2.83.
        float scale = (float)Math.Sqrt(transform.M11 * transform.M11 + transform.M22 * transform.M22);
        TraceHub.TraceInfo(StringDecoder.DecodeString(312852782), LogLevel.Debug);
        return scale;
    }

    private string GetOpacityStyle(float strokeOpacity, float fillOpacity)
    {
        TraceHub.TraceFormat(StringDecoder.DecodeString(312700272), LogLevel.Debug, new object[] { strokeOpacity, fillOpacity });
        var builder = new StringBuilder(128);
        // Equal opacities other than 1 collapse into one combined entry. Otherwise, stroke and
        // fill each get their own entry only when they differ from 1. A 0.5 stroke with a 1 fill
        // writes only the stroke entry.
        if (strokeOpacity == fillOpacity && fillOpacity != 1f)
        {
            builder.Append(string.Format(StringDecoder.DecodeString(312852676), fillOpacity));
        }
        else
        {
            if (strokeOpacity != 1f)
            {
                builder.Append(string.Format(StringDecoder.DecodeString(312852719), strokeOpacity));
            }

            if (fillOpacity != 1f)
            {
                builder.Append(string.Format(StringDecoder.DecodeString(312852721), fillOpacity));
            }
        }

        TraceHub.TraceInfo(StringDecoder.DecodeString(312852629), LogLevel.Debug);
        return builder.ToString();
    }

    /// <summary>
    /// Writes a shape as a path element. When grouped, it is wrapped in a group that carries the
    /// transform and contains the path plus the complex children. isClip marks clip geometry and
    /// disables grouping. withStyle adds stroke, fill and opacity.
    /// </summary>
    private void WriteShape(PaperSettings page, CompositeShape shape, bool withStyle, int depth, bool isClip, bool textAsShapes, ReportBuilder fonts, SvgWriter writer)
    {
        TraceHub.TraceFormat(StringDecoder.DecodeString(312700272), LogLevel.Debug, new object[] { page, shape, withStyle, depth, isClip, textAsShapes, fonts });
        bool grouped = !isClip && HasComplexChildren(shape);
        if (grouped)
        {
            writer.WriteNewLine().AppendFormat(StringDecoder.DecodeString(312852662), new object[] { Tabs(depth) });
            // Inside the wrapper, the path is indented one level deeper. The closing tag below
            // uses depth - 1 to line up with the opening.
            depth++;
            if (shape.RenderTransform != null)
            {
                writer.Append(FormatTransform(shape.RenderTransform, StringDecoder.DecodeString(312690907)));
            }

            writer.Append(StringDecoder.DecodeString(312831195));
        }

        writer.WriteNewLine().AppendFormat(StringDecoder.DecodeString(312852555), new object[] { Tabs(depth) });
        if (isClip)
        {
            writer.Append(StringDecoder.DecodeString(312852571));
        }

        // When grouped, the transform sits on the wrapper, so it is not repeated on the path,
        // which would apply it twice.
        if (!grouped && shape.RenderTransform != null)
        {
            writer.Append(FormatTransform(shape.RenderTransform, StringDecoder.DecodeString(312690907)));
        }

        if (shape.Clip != null)
        {
            WriteClipPath(depth, page, shape.Clip);
            // As in WriteGroup, the reference must be formatted after WriteClipPath has advanced
            // definitionCounter.
            writer.AppendFormat(StringDecoder.DecodeString(312818972), new object[] { definitionCounter });
        }

        if (shape.GetOutline() != null)
        {
            WriteOutline(depth, page, shape.GetOutline());
            writer.AppendFormat(StringDecoder.DecodeString(312819006), new object[] { definitionCounter });
        }

        WritePathData(shape, writer);
        if (withStyle)
        {
            float strokeOpacity;
            // Stroke is computed before fill because both return their opacity, which
            // GetOpacityStyle then combines.
            writer.Append(GetStrokeStyle(shape, out strokeOpacity));
            float fillOpacity;
            writer.Append(GetFillStyle(shape, out fillOpacity));
            writer.Append(GetOpacityStyle(strokeOpacity, fillOpacity));
        }

        writer.Append(StringDecoder.DecodeString(312476131));
        if (grouped)
        {
            // Only complex children are written here. Curves and polylines were already emitted as
            // part of the path data.
            for (int index = 0; index < shape.ChildCount(); index++)
            {
                SceneNode child = shape[index];
                var group = child as ShapeGroup2;
                if (group != null)
                {
                    // Child groups always get textAsShapes false, whatever this call received.
                    WriteGroup(page, group, depth + 1, false, fonts, null, writer);
                    continue;
                }

                var childShape = child as CompositeShape;
                if (childShape != null)
                {
                    WriteShape(page, childShape, withStyle, depth + 1, false, textAsShapes, fonts, writer);
                }
                else if (child is PictureShape)
                {
                    WriteImage(child as PictureShape, depth + 1, writer);
                }
                else
                {
                    var text = child as TextShape2;
                    if (text != null)
                    {
                        WriteText(page, text, depth + 1, decoder, fonts, writer);
                    }
                }
            }

            writer.WriteNewLine().AppendFormat(StringDecoder.DecodeString(312852607), new object[] { Tabs(depth - 1) });
        }

        TraceHub.TraceInfo(StringDecoder.DecodeString(312852593), LogLevel.Debug);
    }

    /// <summary>
    /// Concatenates one formatted coordinate pair per point. An empty point list gives an empty
    /// string.
    /// </summary>
    private static string GetPolylinePoints(PaperSettings page, PolylineShape polyline)
    {
        TraceHub.TraceFormat(StringDecoder.DecodeString(312700272), LogLevel.Debug, new object[] { page, polyline });
        var builder = new StringBuilder(128);
        foreach (PointF point in polyline.Points)
        {
            builder.Append(string.Format(StringDecoder.DecodeString(312852503), point.X, AdjustY(page, point.Y)));
        }

        TraceHub.TraceInfo(StringDecoder.DecodeString(312852514), LogLevel.Debug);
        return builder.ToString();
    }

    private static void WritePolyline(PaperSettings page, PolylineShape polyline, int depth, SvgWriter writer)
    {
        TraceHub.TraceFormat(StringDecoder.DecodeString(312700272), LogLevel.Debug, new object[] { page, polyline, depth });
        writer.WriteNewLine().WriteLine(string.Format(StringDecoder.DecodeString(312853442), Tabs(depth), GetPolylinePoints(page, polyline))).WriteChar('"').Append(StringDecoder.DecodeString(312818932)).WriteLine(StringDecoder.DecodeString(312476131));
        TraceHub.TraceInfo(StringDecoder.DecodeString(312853477), LogLevel.Debug);
    }

    private static string ToHex(ArgbColor color)
    {
        return GradientHelper.ToHexColor(color);
    }

    /// <summary>
    /// Writes a text element with position, spacing, decoration and style. On a family's first use
    /// with a decoder, it registers the font and records either embedded base64 data or an external
    /// tag in fonts.
    /// </summary>
    private static void WriteText(PaperSettings page, TextShape2 text, int depth, IContentDecoder contentDecoder, ReportBuilder fonts, SvgWriter writer)
    {
        TraceHub.TraceFormat(StringDecoder.DecodeString(312700272), LogLevel.Debug, new object[] { page, text, depth, contentDecoder, fonts });
        // Characters in the Unicode OtherNotAssigned category are dropped before the text is
        // escaped and written.
        string content = RemoveUnassigned(text.Text);
        writer.WriteNewLine().Indent(depth).EndElement();
        if (text.RenderTransform != null)
        {
            writer.WriteMatrix(text.RenderTransform);
        }

        writer.WriteNumberAttribute(StringDecoder.DecodeString(312641105), text.Origin.X).WriteNumberAttribute(StringDecoder.DecodeString(312641129), AdjustY(page, text.Origin.Y));
        // Character spacing is written only when it is non-zero.
        if (text.CharSpace != 0f)
        {
            writer.WriteNumberAttribute(StringDecoder.DecodeString(312702257), text.CharSpace);
        }

        FontSpec font = text.Font;
        FontStyle decoration = font.Style & (FontStyle.Underline | FontStyle.Strikeout);
        if (decoration != FontStyle.Regular)
        {
            // Strikeout contributes its value first. Underline then adds either its own value or a
            // different combined value when strikeout is already present.
            string value = (decoration & FontStyle.Strikeout) != 0 ? StringDecoder.DecodeString(312700040) : string.Empty;
            if ((decoration & FontStyle.Underline) != 0)
            {
                value += value.Length == 0 ? StringDecoder.DecodeString(312700137) : StringDecoder.DecodeString(312853387);
            }

            writer.WriteStringAttribute(StringDecoder.DecodeString(312703387), value);
        }

        StyleBuilder style = writer.CreateStyleBuilder();
        style.ablr(text.Color, true);
        style.ablu(font.FamilyName);
        // Fonts are processed only once per family per document, and only when a decoder exists.
        // Without one, no font faces are ever produced.
        if (contentDecoder != null && !fonts.ContainsEntry(font.FamilyName))
        {
            var request = new ImageOptions2();
            request.Title = font.TrueTypeFont.FileName;
            Stream fontData = request.InputStream = font.TrueTypeFont.Data.__n85ca640f5026ba794f65e25f();
            try
            {
                // Register fills in the request's Options and related fields. The branches below
                // act on the outcome.
                contentDecoder.Register(request);
                if (request.Options == EmbedKind.Embedded)
                {
                    string extension = Path.GetExtension(font.TrueTypeFont.FileName);
                    // A file extension equal to the first decoded value keeps that value as the
                    // format. Every other extension gets the alternative format.
                    string format = extension == StringDecoder.DecodeString(312475656) ? StringDecoder.DecodeString(312475656) : StringDecoder.DecodeString(312853400);
                    string source = StringDecoder.DecodeString(312853419) + format + StringDecoder.DecodeString(312853427);
                    source += fonts.ReadBase64(request.InputStream);
                    fonts.AppendEntry(font.FamilyName, source);
                }
                else if (request.Options == EmbedKind.External)
                {
                    // External fonts need a non-blank Tag, because that tag is what gets recorded
                    // as the family's entry.
                    if (string.IsNullOrWhiteSpace(request.Tag))
                    {
                        throw new ArgumentException(StringDecoder.DecodeString(312853332));
                    }

                    if (request.OutputStream != null)
                    {
                        try
                        {
                            CopyStream(request.InputStream, request.OutputStream);
                        }
                        finally
                        {
                            // The output stream is disposed only when IsEnabled is set. Otherwise,
                            // its owner keeps it open.
                            if (request.IsEnabled)
                            {
                                request.OutputStream.Dispose();
                            }
                        }
                    }

                    // When Options is neither Embedded nor External, no entry is recorded, so the
                    // next text with this family goes through registration again.
                    fonts.AppendEntry(font.FamilyName, request.Tag);
                }
            }
            finally
            {
                // The font data stream opened above is always disposed, whatever the registration
                // outcome.
                fontData?.Dispose();
            }
        }

        if (font.IsItalic)
        {
            style.ablv(StringDecoder.DecodeString(312697195));
        }

        if (font.IsBold)
        {
            style.ablw(StringDecoder.DecodeString(312697430));
        }

        style.ablq().WriteNumberAttribute(StringDecoder.DecodeString(312699953), font.SizePoints).WriteTagEnd().WriteNewLine().AppendEscaped(content).WriteNewLine().Indent(depth).PopTag();
        TraceHub.TraceInfo(StringDecoder.DecodeString(312853260), LogLevel.Debug);
    }

    /// <summary>
    /// Only the first point of a first segment issues a move-to. Every later point, and every point
    /// of later segments, issues a line-to. An empty point list writes nothing.
    /// </summary>
    private static void WritePolylineData(int index, PolylineShape polyline, SvgWriter writer)
    {
        TraceHub.TraceFormat(StringDecoder.DecodeString(312700272), LogLevel.Debug, new object[] { index, polyline });
        for (int pointIndex = 0; pointIndex < polyline.Points.Count; pointIndex++)
        {
            PointF point = polyline.Points[pointIndex];
            if (index == 0 && pointIndex == 0)
            {
                writer.WriteMoveTo(point);
                continue;
            }

            writer.WriteLineTo(point);
        }

        TraceHub.TraceInfo(StringDecoder.DecodeString(312853266), LogLevel.Debug);
    }

    /// <summary>
    /// Copies from the source's current position in 32 KB chunks until Read returns 0, then flushes
    /// the destination. The source is not rewound first.
    /// </summary>
    private static void CopyStream(Stream source, Stream destination)
    {
        TraceHub.TraceFormat(StringDecoder.DecodeString(312700272), LogLevel.Debug, new object[] { source, destination });
        var buffer = new byte[32768];
        int read;
        while ((read = source.Read(buffer, 0, buffer.Length)) > 0)
        {
            destination.Write(buffer, 0, read);
        }

        destination.Flush();
        TraceHub.TraceInfo(StringDecoder.DecodeString(312853198), LogLevel.Debug);
    }

    /// <summary>
    /// Assumes non-null text. Surrogate halves fall in the Surrogate category, not
    /// OtherNotAssigned, so characters outside the Basic Multilingual Plane are kept.
    /// </summary>
    private static string RemoveUnassigned(string text)
    {
        string result = string.Empty;
        foreach (char ch in text)
        {
            if (char.GetUnicodeCategory(ch) != UnicodeCategory.OtherNotAssigned)
            {
                result += ch.ToString();
            }
        }

        return result;
    }

    /// <summary>
    /// Visitor that mirrors a page vertically in place. The other callbacks depend on pageHeight
    /// having been recorded from the page first.
    /// </summary>
    internal sealed class YAxisFlipper : ElementVisitor
    {
        [JsonProperty]
        private float pageHeight;

        public override void __n4640b6e18babab10e596e3f1(PaperSettings page)
        {
            // Records the page height in page units, which every reflection below uses.
            pageHeight = page.GetHeight();
        }

        public override void ApplyState(TextShape2 text)
        {
            if (text.RenderTransform == null)
            {
                // Without a transform, only the origin is mirrored: with a page height of 792, y =
                // 100 becomes 692.
                text.Origin = new PointF(text.Origin.X, pageHeight - text.Origin.Y);
                return;
            }

            // With a transform, a reflection is prepended and a reflection translated by the page
            // height is appended, so the text's local coordinates and its page position are both
            // mirrored.
            text.RenderTransform.bonr(new TransformMatrix(1f, 0f, 0f, -1f, 0f, 0f), MatrixOrder.Prepend);
            text.RenderTransform.bonr(new TransformMatrix(1f, 0f, 0f, -1f, 0f, pageHeight), MatrixOrder.Append);
        }

        public override void ApplyStyle(PictureShape picture)
        {
            // Only pictures with a negative height are handled, by adding a reflection to the
            // parent group's transform. Pictures without a ShapeGroup2 parent are left unchanged.
            if (picture.Size.Height < 0f)
            {
                var parent = picture.GetParent() as ShapeGroup2;
                if (parent != null)
                {
                    if (parent.RenderTransform == null)
                    {
                        parent.SetRenderTransform(new TransformMatrix());
                    }

                    parent.RenderTransform.bonr(new TransformMatrix(1f, 0f, 0f, -1f, 0f, 0f));
                }
            }
        }

        public override void AddClip(CompositeShape shape)
        {
            if (shape.RenderTransform == null)
            {
                // A missing transform becomes an explicit identity first, so the page reflection
                // has a matrix to append to.
                shape.SetRenderTransform(new TransformMatrix(1f, 0f, 0f, 1f, 0f, 0f));
            }

            shape.RenderTransform.bonr(new TransformMatrix(1f, 0f, 0f, -1f, 0f, pageHeight), MatrixOrder.Append);
        }

        public override void AddPath(ShapeGroup2 group)
        {
            // Only groups with a transform and exactly one picture child are adjusted. The
            // picture's size is divided into the prepended matrix, so a zero width or height
            // yields infinite scale factors.
            if (group.RenderTransform != null && group.ChildCount() == 1 && group[0] is PictureShape)
            {
                var picture = group[0] as PictureShape;
                group.RenderTransform.bonr(new TransformMatrix(1f / picture.Size.Width, 0f, 0f, -1f / picture.Size.Height, 0f, 1f), MatrixOrder.Prepend);
                group.RenderTransform.bonr(new TransformMatrix(1f, 0f, 0f, -1f, 0f, pageHeight), MatrixOrder.Append);
            }
        }
    }
}
