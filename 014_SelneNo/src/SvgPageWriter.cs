/*
 * Converts a GarmenixPage node tree into one markup document written to a stream. WritePageCore
 * first writes a header. It then walks each top-level canvas into a temporary body buffer. During
 * that walk it collects clip paths, filters, gradients and image patterns into an in-memory defs
 * stream, and embedded font sections into a ReportBuilder. Once the walk is done it writes the
 * font sections, then the defs, then the body. This order is why the body is buffered. An optional
 * ITextDecoder decides whether images and fonts are embedded as base64 or replaced by references,
 * and the static WritePage overloads also use it to re-encode the finished bytes. An optional
 * YAxisFlipVisitor changes the page's transforms and origins in place before anything is written.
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
using Aspose.Rendering;

/// <summary>
/// Each public static entry point builds a fresh instance, so the per-page fields below start from
/// their defaults every time. The defs buffer and defsCounter are also reset at the end of
/// WritePageCore, even when it throws.
/// </summary>
internal sealed class SvgPageWriter
{
    /// <summary>
    /// When non-null, the decoder chooses between embedding and referencing image and font
    /// resources through Decode and SetOptions. The static WritePage paths also use it to turn the
    /// finished page bytes into text.
    /// </summary>
    [Serialized]
    private ITextDecoder decoder;
    /// <summary>
    /// Set only by the ConversionOptions overload. When true, the page size is written with one
    /// combined format holding both width and height; otherwise width and height are written with
    /// two separate formats.
    /// </summary>
    [Serialized]
    private bool preserveMetadata;
    /// <summary>
    /// A per-instance counter that NextSequence bumps before returning. Its values are joined into
    /// the resource names handed to the decoder, so each image on a page gets a distinct name.
    /// </summary>
    [Serialized]
    private int sequence;
    /// <summary>
    /// Because the counter is thread-static, each thread counts on its own from zero. NextId
    /// therefore returns "1" for the first id on a new thread or after ResetThreadIds.
    /// </summary>
    [ThreadStatic]
    private static int idCounter;
    /// <summary>
    /// WriteClipPath and WriteFilter increment this counter before emitting a definition. Callers
    /// read it right after the call to build their reference, so the read must come immediately
    /// after the write. It is set back to 0 after each page.
    /// </summary>
    [Serialized]
    private int defsCounter;
    /// <summary>
    /// Created lazily by GetDefsWriter. Text written here is buffered, so anything that reads the
    /// underlying stream must go through GetDefsStream, which flushes first.
    /// </summary>
    [Serialized]
    private StreamWriter defsWriter;
    /// <summary>
    /// Only used to supply an optional label, which WritePageCore writes as an indented block after
    /// the header.
    /// </summary>
    [Serialized]
    private ValueHolder6 options;
    private List<FilterGraph> filters = new List<FilterGraph>();

    public SvgPageWriter()
    {
        Log2.Trace(StringTable.GetString(1522572403), LogLevel.Debug);
    }

    /// <summary>
    /// Pre-increments the thread-static counter, so successive calls on one thread give "1", "2",
    /// "3" and so on. ResetThreadIds restarts the sequence.
    /// </summary>
    internal static string NextId()
    {
        int id = idCounter = idCounter + 1;
        return id.ToString();
    }

    /// <summary>
    /// Flushes the writer before handing out its base stream. Without the flush, a Length read
    /// would miss buffered text, and raw bytes copied straight to the stream would land ahead of
    /// text that was written earlier but not yet flushed.
    /// </summary>
    private Stream GetDefsStream()
    {
        GetDefsWriter().Flush();
        return GetDefsWriter().BaseStream;
    }

    /// <summary>
    /// The gradient and pattern builders use this length plus one as an id. For example, if the
    /// defs already hold 340 bytes, the next id is "341". Ids therefore grow as the defs grow and
    /// stay unique within a page.
    /// </summary>
    private long GetDefsLength()
    {
        return GetDefsStream().Length;
    }

    /// <summary>
    /// Creates the writer on first use over a MemoryStream with an initial capacity of 2048 bytes,
    /// then returns the same instance on every later call.
    /// </summary>
    private StreamWriter GetDefsWriter()
    {
        return defsWriter ?? (defsWriter = MarkupWriter.CreateStreamWriter(new MemoryStream(2048), 512));
    }

    public int NextSequence()
    {
        sequence = sequence + 1;
        return sequence;
    }

    /// <summary>
    /// Main entry point driven by a ValueHolder6. When debug logging is on, it first serializes the
    /// whole page into the log. If the settings carry a decoder, the page is written into a
    /// temporary buffer, decoded as a whole with a looked-up encoding name, and the resulting text
    /// is written to the output. Otherwise the page is written straight to the output.
    /// </summary>
    public static void WritePage(GarmenixPage page, bool flipYAxis, Stream output, ValueHolder6 settings)
    {
        Log2.TraceCall(StringTable.GetString(1522938271), LogLevel.Debug, new object[] { page, flipYAxis, settings.GetTarget(), settings.GetEnabled() });
        Log2.WriteLine(StringTable.GetString(1522537743), LogLevel.Debug);
        Log2.WriteLine(string.Empty, LogLevel.Debug);
        // The page dump costs a full serialization, so it only runs when debug logging is active.
        if (Log2.IsEnabled(LogLevel.Debug))
        {
            Log2.WriteLine(StringTable.GetString(1522572395), LogLevel.Debug);
            GarmenixNodeSerializer serializer = new GarmenixNodeSerializer();
            using (MemoryStream dump = new MemoryStream())
            {
                serializer.Save(dump, page);
                dump.Position = 0L;
                using (StreamReader reader = new StreamReader(dump))
                {
                    Log2.WriteLine(reader.ReadToEnd(), LogLevel.Debug);
                }
            }
            Log2.WriteLine(StringTable.GetString(1522537743), LogLevel.Debug);
        }
        ITextDecoder target = settings.GetTarget();
        SvgPageWriter writer = new SvgPageWriter();
        writer.decoder = target;
        writer.options = settings;
        // With a decoder, the page has to be fully written before decoding because
        // DecodeWithEncoding works on the complete byte array.
        if (target != null)
        {
            using (TempFileStream buffer = new TempFileStream())
            {
                writer.WritePageCore(page, buffer, flipYAxis, settings.GetEnabled());
                Log2.Trace(StringTable.GetString(1522572361), LogLevel.Debug);
                using (MarkupWriter markup = new MarkupWriter(output, false))
                {
                    markup.Write(target.DecodeWithEncoding(buffer.ToByteArray(), StringTable.GetString(1522868230)));
                    // Returning here skips the direct-write path below, so the page is written
                    // exactly once.
                    return;
                }
            }
        }
        writer.WritePageCore(page, output, flipYAxis, settings.GetEnabled());
        Log2.Trace(StringTable.GetString(1522572361), LogLevel.Debug);
    }

    /// <summary>
    /// Wraps the ValueHolder6 overload. It builds settings from the decoder and flag, writes into a
    /// MemoryStream, rewinds it and reads it back as text.
    /// </summary>
    public static string RenderPageToString(GarmenixPage page, bool flipYAxis, ITextDecoder decoder, bool enabled)
    {
        using (MemoryStream stream = new MemoryStream())
        {
            ValueHolder6 settings = new ValueHolder6();
            settings.SetTarget(decoder);
            settings.SetEnabled(enabled);
            WritePage(page, flipYAxis, stream, settings);
            stream.Position = 0L;
            return new StreamReader(stream).ReadToEnd();
        }
    }

    /// <summary>
    /// Writes the page directly with a new writer. There is no decoder on this path, so every image
    /// is embedded from its own bytes and no fonts are exported.
    /// </summary>
    public static void WritePage(ref GarmenixPage page, Stream output, bool flipYAxis, bool glyphsAsPaths)
    {
        SvgPageWriter writer = new SvgPageWriter();
        writer.WritePageCore(page, output, flipYAxis, glyphsAsPaths);
    }

    /// <summary>
    /// Same as the overload above, but the result goes to a MemoryStream that is rewound and
    /// returned as a string.
    /// </summary>
    public static string RenderPageToString(ref GarmenixPage page, bool flipYAxis, bool glyphsAsPaths)
    {
        using (MemoryStream stream = new MemoryStream())
        {
            WritePage(ref page, stream, flipYAxis, glyphsAsPaths);
            stream.Position = 0L;
            return new StreamReader(stream).ReadToEnd();
        }
    }

    /// <summary>
    /// Requires ConversionOptions to supply a decoder and throws ArgumentException when it does
    /// not. The page is always written into a temporary buffer and then decoded before it reaches
    /// the output.
    /// </summary>
    public static void WritePage(ref GarmenixPage page, Stream output, ConversionOptions conversion, bool glyphsAsPaths)
    {
        if (conversion.GetSettings() == null)
        {
            throw new ArgumentException(StringTable.GetString(1522572332));
        }
        SvgPageWriter writer = new SvgPageWriter();
        writer.decoder = conversion.GetSettings();
        writer.preserveMetadata = conversion.GetPreserveMetadata();
        using (TempFileStream buffer = new TempFileStream())
        {
            // The value from GetUseCompression fills the flipYAxis parameter of WritePageCore, so
            // it decides whether YAxisFlipVisitor runs on this path.
            writer.WritePageCore(page, buffer, conversion.GetUseCompression(), glyphsAsPaths);
            string decoded = conversion.GetSettings().DecodeWithEncoding(buffer.ToByteArray(), StringTable.GetString(1522868230));
            using (MarkupWriter markup = new MarkupWriter(output, false))
            {
                markup.Write(decoded);
            }
        }
    }

    /// <summary>
    /// Only the calling thread's counter is reset, because the field is thread-static.
    /// </summary>
    public static void ResetThreadIds()
    {
        idCounter = 0;
    }

    /// <summary>
    /// Core writer. It switches the thread to the invariant culture so that every float formatted
    /// here, including those formatted through Convert.ToString and string.Format, uses the same
    /// culture whatever the caller's settings. The finally block restores the previous culture and
    /// clears the defs state, so a failed page leaves nothing behind for the next one.
    /// </summary>
    private void WritePageCore(GarmenixPage page, Stream output, bool flipYAxis, bool glyphsAsPaths)
    {
        Log2.TraceCall(StringTable.GetString(1522938271), LogLevel.Debug, new object[] { page, flipYAxis, glyphsAsPaths });
        CultureInfo previousCulture = null;
        try
        {
            previousCulture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            // The flip visitor changes the page in place, so the caller's page keeps the flipped
            // transforms and origins after this returns.
            if (flipYAxis)
            {
                YAxisFlipVisitor flipper = new YAxisFlipVisitor();
                page.Visit(flipper);
            }
            float width = page.GetPixelWidth();
            float height = page.GetPixelHeight();
            // Scale factors that map page units to pixels. For example, a pixel width of 1000 over
            // a width of 500 gives scaleX = 2. A page width or height of zero gives an infinite or
            // NaN factor.
            float scaleX = page.GetPixelWidth() / page.GetWidth();
            float scaleY = page.GetPixelHeight() / page.GetHeight();
            using (MarkupWriter writer = new MarkupWriter(output, false))
            {
                // Writes the header lines and a fresh thread id, then closes the attribute with a
                // quote so the size attributes can follow.
                writer.WriteLine(StringTable.GetString(1522572291)).WriteLine(StringTable.GetString(1522572503)).Write(StringTable.GetString(1522573158)).Write(NextId()).Append('"');
                if (preserveMetadata)
                {
                    writer.WriteFormat(StringTable.GetString(1522573059), new object[] { width, height });
                }
                else
                {
                    writer.WriteFormat(StringTable.GetString(1522573250), new object[] { width });
                    writer.WriteFormat(StringTable.GetString(1522573247), new object[] { height });
                }
                writer.WriteLine(StringTable.GetString(1522931391));
                if (options?.GetLabel() != null)
                {
                    writer.Write(Indent(1)).WriteLine(StringTable.GetString(1522573227)).Write(Indent(2)).WriteLine(options.GetLabel()).Write(Indent(1)).WriteLine(StringTable.GetString(1522573210));
                }
                // The body goes into a separate temporary buffer because walking the canvases
                // fills the font sections and the defs. Those must be written before the body, but
                // they are only known once the walk has finished.
                using (MarkupWriter body = new MarkupWriter(new TempFileStream(), true))
                {
                    int level = 0;
                    ReportBuilder fonts = new ReportBuilder();
                    // Only direct children that are GarmenixCanvas are written. Any other kind of
                    // top-level node is skipped.
                    for (int i = 0; i < page.ChildCount(); ++i)
                    {
                        GarmenixCanvas canvas = page[i] as GarmenixCanvas;
                        if (canvas != null)
                        {
                            // A canvas with no transform is given an identity one. This changes
                            // the page, but it lets the page scale always be applied.
                            if (canvas.GetTransform() == null)
                            {
                                canvas.SetTransform(new Transform2D());
                            }
                            // The clone keeps the pixel scale out of the canvas's own transform.
                            // Appending the scale means it is applied after the canvas transform.
                            Transform2D transform = canvas.GetTransform().Clone();
                            transform.Scale(scaleX, scaleY, MatrixOrder.Append);
                            WriteCanvas(page, canvas, level, glyphsAsPaths, fonts, transform, body);
                        }
                    }
                    string fontStyles = fonts.GetContent();
                    // The font section block is only written when at least one font was embedded
                    // or referenced.
                    if (!string.IsNullOrEmpty(fontStyles))
                    {
                        writer.WriteLine(StringTable.GetString(1522572916)).Write(fontStyles).WriteLine(StringTable.GetString(1522572922));
                    }
                    Stream defs = GetDefsStream();
                    // The defs stream has already been flushed by GetDefsStream, so its Length
                    // covers everything the walk produced.
                    if (defs.Length > 0L)
                    {
                        writer.WriteLine().WriteLine(StringTable.GetString(1522572907)).Write(defs).WriteLine(StringTable.GetString(1522572894));
                    }
                    writer.Write(body).WriteLine().WriteLine(StringTable.GetString(1522572876));
                }
            }
        }
        finally
        {
            // Truncating the defs stream and zeroing the counter lets a reused instance start its
            // next page with empty definitions and ids that start again from 1.
            GetDefsStream().SetLength(0L);
            defsCounter = 0;
            if (previousCulture != null)
            {
                Thread.CurrentThread.CurrentCulture = previousCulture;
            }
            Log2.Trace(StringTable.GetString(1522572851), LogLevel.Debug);
        }
    }

    /// <summary>
    /// Returns one tab per level, for example Indent(3) gives three tabs. Zero or a negative count
    /// gives an empty string, which is why WritePath can safely call Indent(level - 1).
    /// </summary>
    private static string Indent(int count)
    {
        if (count <= 0)
        {
            return string.Empty;
        }
        return new string('\t', count);
    }

    /// <summary>
    /// Copies a region of the source into a new bitmap the size of the region. Drawing at (-X, -Y)
    /// moves the region's top-left corner to (0, 0). The size is rounded by Convert.ToInt32, which
    /// rounds halves to even, so a region 50.5 wide gives a 50-pixel-wide bitmap.
    /// </summary>
    internal static Bitmap CropBitmap(Bitmap source, RectangleF region)
    {
        Log2.TraceCall(StringTable.GetString(1522938271), LogLevel.Debug, new object[] { source, region });
        Bitmap result = new Bitmap(Convert.ToInt32(region.Width), Convert.ToInt32(region.Height));
        using (Graphics graphics = Graphics.FromImage(result))
        {
            graphics.DrawImage(source, -region.X, -region.Y);
        }
        Log2.Trace(StringTable.GetString(1522572841), LogLevel.Debug);
        return result;
    }

    /// <summary>
    /// Writes one raster image node. If the source cannot be loaded as an Image, the raw bytes are
    /// embedded instead. Otherwise the pixel data comes from one of three places: a cropped PNG
    /// when crop options are set, the original stream when it is already PNG, or a PNG re-encoded
    /// after ApplyRasterOperation. The decoder, if present, decides between embedding and a
    /// reference.
    /// </summary>
    private void WriteImage(RasterImageNode node, int level, MarkupWriter writer)
    {
        Log2.TraceCall(StringTable.GetString(1522938271), LogLevel.Debug, new object[] { node, level });
        Image image = null;
        try
        {
            image = Image.FromStream(node.GetSource());
        }
        catch
        {
            // The fallback embeds the source bytes unchanged, so unreadable formats still produce
            // an image element.
            WriteRawImage(node, level, writer);
            return;
        }
        Bitmap bitmap = null;
        try
        {
            // Metafiles are rasterized into a Bitmap of the same size. For every other format, the
            // loaded Image is itself the Bitmap, so disposing bitmap also disposes image.
            if (ImageFormat.Wmf.Equals(image.RawFormat) || ImageFormat.Emf.Equals(image.RawFormat))
            {
                bitmap = new Bitmap(image, image.Width, image.Height);
            }
            else
            {
                bitmap = (Bitmap)image;
            }
            MarkupWriter element = writer.WriteLine().WriteFormat(StringTable.GetString(1522572800), new object[] { Indent(level) });
            PointF origin = node.GetOrigin();
            element.WriteFormat(StringTable.GetString(1522573043), new object[] { origin.X, node.GetOrigin().Y });
            Stream data;
            // Crop options take priority over the PNG passthrough. The cropped result is always
            // re-encoded as PNG.
            if (node.GetOptions() != null && !node.GetOptions().IsZero())
            {
                CropRegion region = node.GetOptions();
                GraphicsUnit unit = GraphicsUnit.Pixel;
                RectangleF bounds = image.GetBounds(ref unit);
                RectangleF cropBounds = region.CropRectangleF(bounds);
                // The cropped bitmap is disposed as soon as its PNG bytes are saved, so only the
                // stream outlives this block.
                using (Bitmap cropped = CropBitmap(bitmap, cropBounds))
                {
                    // The width times height value is only an initial capacity for the stream. It
                    // does not limit the PNG size.
                    data = new MemoryStream(cropped.Width * cropped.Height);
                    cropped.Save(data, ImageFormat.Png);
                }
            }
            else if (ImageFormat.Png.Equals(image.RawFormat))
            {
                data = node.GetSource();
            }
            else
            {
                Bitmap converted = ApplyRasterOperation(bitmap, node.GetFlags());
                // When the raster operation made a new bitmap, the original one is disposed here.
                // The local is then replaced, so the finally block disposes the converted one.
                if (converted != bitmap)
                {
                    bitmap.Dispose();
                }
                data = new MemoryStream(converted.Width * converted.Height);
                bitmap = converted;
                bitmap.Save(data, ImageFormat.Png);
            }
            // The decoder branch sends the node's original source bytes, not the processed data
            // stream. The decoder may clear embed and return a reference to write instead of
            // base64.
            if (decoder != null)
            {
                byte[] bytes = ImageFormatDetector.ToByteArray(node.GetSource());
                bool embed = true;
                string reference = decoder.Decode(bytes, ResourceKind.Image, StringTable.GetString(1522573012) + NextSequence() + StringTable.GetString(1522538912), ref embed);
                if (embed)
                {
                    writer.Write(StringTable.GetString(1522573018));
                    writer.Write(StringTable.GetString(1522884680));
                    writer.Write(StringTable.GetString(1522572987));
                    writer.Write(Convert.ToBase64String(bytes)).Append('"');
                }
                else
                {
                    writer.Write(StringTable.GetString(1522572968)).Append('"').Write(reference).Append('"');
                }
            }
            else
            {
                // The length comes from the stream, because GetBufferOrBytes may return a buffer
                // larger than the data. The base64 call only encodes the first length bytes.
                int length = (int)data.Length;
                byte[] bytes = ImageFormatDetector.GetBufferOrBytes(data);
                writer.Write(StringTable.GetString(1522573018));
                writer.Write(StringTable.GetString(1522884680));
                writer.Write(StringTable.GetString(1522572987));
                writer.Write(Convert.ToBase64String(bytes, 0, length)).Append('"');
            }
            SizeF extent = node.GetExtent();
            float extentWidth = extent.Width;
            extent = node.GetExtent();
            float extentHeight = extent.Height;
            writer.WriteFormat(StringTable.GetString(1522572933), new object[] { extentWidth, extentHeight }).Write(StringTable.GetString(1522571610));
        }
        finally
        {
            // The bitmap is always disposed. The image is disposed separately only when it is a
            // Metafile, because only then is it a different object from the bitmap.
            bitmap?.Dispose();
            if (image is Metafile)
            {
                image.Dispose();
            }
            Log2.Trace(StringTable.GetString(1522571597), LogLevel.Debug);
        }
    }

    /// <summary>
    /// Embeds the node's source bytes exactly as stored. The stream is rewound first so a source
    /// that was read earlier is encoded from its start. Size comes from GetBounds rather than
    /// GetExtent.
    /// </summary>
    private static void WriteRawImage(RasterImageNode node, int level, MarkupWriter writer)
    {
        writer.WriteLine().WriteFormat(StringTable.GetString(1522572800), new object[] { Indent(level) }).WriteFormat(StringTable.GetString(1522573043), new object[] { node.GetOrigin().X, node.GetOrigin().Y });
        node.GetSource().Position = 0L;
        writer.Write(StringTable.GetString(1522573018)).Write(StringTable.GetString(1522884680)).Write(StringTable.GetString(1522572987));
        writer.WriteBase64(node.GetSource());
        writer.Append('"');
        writer.WriteFormat(StringTable.GetString(1522572933), new object[] { node.GetBounds().Width, node.GetBounds().Height });
        writer.Write(StringTable.GetString(1522571610));
    }

    /// <summary>
    /// For SrcAnd and SrcPaint, builds a 32-bit ARGB copy and rewrites each pixel's alpha to act as
    /// a mask. For any other operation, the source itself is returned, and callers compare the
    /// result by reference to know whether a new bitmap was made.
    /// </summary>
    private static unsafe Bitmap ApplyRasterOperation(Bitmap source, RasterOperation operation)
    {
        if (operation == RasterOperation.SrcAnd || operation == RasterOperation.SrcPaint)
        {
            Bitmap result;
            // POSIX platforms take a redraw path through ConvertPixelFormat. Other platforms use
            // Bitmap.Clone with a target pixel format.
            if (!PlatformFlags2.IsPosixPlatform())
            {
                result = source.Clone(new Rectangle(0, 0, source.Width, source.Height), PixelFormat.Format32bppArgb);
            }
            else
            {
                result = ConvertPixelFormat(source, PixelFormat.Format32bppArgb);
            }
            BitmapData data = result.LockBits(new Rectangle(0, 0, result.Width, result.Height), ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
            // The loop walks the locked buffer as width times height consecutive 4-byte pixels in
            // blue, green, red, alpha byte order, keeping a pointer to each alpha byte so it can
            // be rewritten.
            int pixelCount = data.Width * data.Height;
            byte* pixel = (byte*)data.Scan0.ToPointer();
            for (int i = 0; i < pixelCount; ++i)
            {
                byte blue = *pixel++;
                byte green = *pixel++;
                byte red = *pixel++;
                byte* alpha = pixel++;
                switch (operation)
                {
                    // SrcAnd makes pure white transparent and everything else opaque. For example,
                    // (255,255,255) gets alpha 0, while (255,255,254) gets alpha 255.
                    case RasterOperation.SrcAnd:
                        if (blue == byte.MaxValue && green == byte.MaxValue && red == byte.MaxValue)
                        {
                            *alpha = 0;
                            continue;
                        }
                        *alpha = byte.MaxValue;
                        continue;
                    // Breaking out of the switch falls through to the shared test below, which
                    // makes pure black (0,0,0) transparent and every other colour opaque.
                    case RasterOperation.SrcPaint:
                        break;
                    default:
                        continue;
                }
                if (blue == 0 && green == 0 && red == 0)
                {
                    *alpha = 0;
                }
                else
                {
                    *alpha = byte.MaxValue;
                }
            }
            // UnlockBits must run before the bitmap is saved or drawn, otherwise its pixel data
            // stays locked.
            result.UnlockBits(data);
            return result;
        }
        return source;
    }

    /// <summary>
    /// Draws the source at the origin onto a new bitmap of the same size in the requested format.
    /// This is the POSIX route to a 32-bit ARGB copy.
    /// </summary>
    private static Bitmap ConvertPixelFormat(Bitmap source, PixelFormat format)
    {
        Bitmap result = new Bitmap(source.Width, source.Height, format);
        using (Graphics graphics = Graphics.FromImage(result))
        {
            graphics.DrawImage(source, new Point(0, 0));
        }
        return result;
    }

    /// <summary>
    /// Adds a clip definition to the defs. It writes an opening line indented one level deeper than
    /// the caller and numbered by the new defsCounter, then the clip path's geometry two levels
    /// deeper, unstyled, then a closing line.
    /// </summary>
    private void WriteClipPath(int level, GarmenixPage page, GarmenixPath clip)
    {
        Log2.TraceCall(StringTable.GetString(1522938271), LogLevel.Debug, new object[] { level, page, clip });
        ++defsCounter;
        StreamWriter defs = GetDefsWriter();
        defs.WriteLine(string.Format(StringTable.GetString(1522571558), Indent(level + 1), defsCounter));
        using (MarkupWriter markup = new MarkupWriter(256))
        {
            // The path goes into a local MarkupWriter first and is then copied as raw bytes.
            // GetDefsStream flushes the opening line beforehand, so the bytes land after it.
            WritePath(page, clip, false, level + 2, true, false, null, markup);
            markup.CopyTo(GetDefsStream());
        }
        defs.WriteLine(string.Format(StringTable.GetString(1522571524), Indent(level + 1)));
        Log2.Trace(StringTable.GetString(1522571763), LogLevel.Debug);
    }

    /// <summary>
    /// A null filter adds nothing and leaves defsCounter unchanged. Otherwise the counter is bumped
    /// and the serialized filter is numbered with it.
    /// </summary>
    private void WriteFilter(int level, GarmenixPage page, FilterGraph filter)
    {
        if (filter == null)
        {
            return;
        }
        ++defsCounter;
        GetDefsWriter().WriteLine(FilterGraphSerializer.Serialize(filter, defsCounter, 1));
    }

    /// <summary>
    /// Writes one canvas as a group and then its children one level deeper. The transform argument,
    /// passed only for top-level canvases, replaces the canvas's own transform. Nested canvases
    /// pass null and use their own transform. Child kinds are tested in a fixed order, and any
    /// child of another kind is skipped.
    /// </summary>
    private void WriteCanvas(GarmenixPage page, GarmenixCanvas canvas, int level, bool glyphsAsPaths, ReportBuilder fonts, Transform2D transform, MarkupWriter writer)
    {
        Log2.TraceCall(StringTable.GetString(1522938271), LogLevel.Debug, new object[] { page, canvas, level, glyphsAsPaths, fonts, transform });
        writer.WriteLine().WriteIndent(level).WriteGroupStart();
        if (transform != null)
        {
            writer.WriteTransform(transform);
        }
        else if (canvas.GetTransform() != null)
        {
            writer.WriteTransform(canvas.GetTransform());
        }
        if (canvas.GetClip() != null)
        {
            // The reference must be formatted right after WriteClipPath, because it reads
            // defsCounter, which that call has just incremented.
            WriteClipPath(level, page, canvas.GetClip());
            writer.Append(string.Format(StringTable.GetString(1522571752), defsCounter));
        }
        if (canvas.GetFilter() != null)
        {
            WriteFilter(level, page, canvas.GetFilter());
            writer.Append(string.Format(StringTable.GetString(1522571726), defsCounter));
        }
        writer.CloseTag();
        for (int i = 0; i < canvas.ChildCount(); ++i)
        {
            GarmenixNode child = canvas[i];
            BezierNode bezier = child as BezierNode;
            if (bezier != null)
            {
                // The child index is passed as the segment index, so only a bezier that is the
                // canvas's first child is written with the flag for the first segment.
                WriteBezier(i, page, bezier, level + 1, writer);
            }
            else
            {
                GarmenixPath path = child as GarmenixPath;
                if (path != null)
                {
                    WritePath(page, path, true, level + 1, false, glyphsAsPaths, fonts, writer);
                }
                else
                {
                    GarmenixPolyLineSegment polyLine = child as GarmenixPolyLineSegment;
                    if (polyLine != null)
                    {
                        WritePolyLine(page, polyLine, level + 1, writer);
                    }
                    else
                    {
                        GarmenixGlyphs glyphs = child as GarmenixGlyphs;
                        if (glyphs != null)
                        {
                            if (glyphsAsPaths)
                            {
                                // In glyphs-as-paths mode the text is turned into outline paths.
                                // Each outline is moved by the glyph origin and the font ascent,
                                // with its own vertical offset subtracted so it is not counted
                                // twice, and is then written as a styled path that cannot be
                                // clipped.
                                GarmenixPath outline = GarmenixPath.FromGlyphs(glyphs.GetText(), glyphs.GetFont(), glyphs.GetFontSize(), glyphs.GetSpacing());
                                for (int j = 0; j < outline.ChildCount(); ++j)
                                {
                                    GarmenixPath glyphPath = outline[j] as GarmenixPath;
                                    if (glyphPath != null)
                                    {
                                        // This changes the transform of the freshly built outline
                                        // path, so the GarmenixGlyphs node is left as it was.
                                        glyphPath.GetTransform().Translate(glyphs.GetOrigin().X, glyphs.GetOrigin().Y + glyphs.GetFont().GetAscent() - glyphPath.GetTransform().OffsetY, MatrixOrder.Append);
                                        WritePath(page, glyphPath, true, level + 1, false, true, fonts, writer);
                                    }
                                }
                            }
                            else
                            {
                                WriteGlyphs(page, glyphs, level + 1, decoder, fonts, writer);
                            }
                        }
                        else
                        {
                            GarmenixCanvas nested = child as GarmenixCanvas;
                            if (nested != null)
                            {
                                // Nested canvases get no override transform, so WriteCanvas uses
                                // each one's own transform.
                                WriteCanvas(page, nested, level + 1, glyphsAsPaths, fonts, null, writer);
                            }
                            else
                            {
                                RasterImageNode image = child as RasterImageNode;
                                if (image != null)
                                {
                                    WriteImage(image, level + 1, writer);
                                }
                            }
                        }
                    }
                }
            }
        }
        writer.WriteLine().WriteIndent(level).WriteEndElement();
        Log2.Trace(StringTable.GetString(1522571683), LogLevel.Debug);
    }

    /// <summary>
    /// Writes a standalone bezier element. The index decides whether the curve begins as the first
    /// segment.
    /// </summary>
    private static void WriteBezier(int index, GarmenixPage page, BezierNode bezier, int level, MarkupWriter writer)
    {
        Log2.TraceCall(StringTable.GetString(1522938271), LogLevel.Debug, new object[] { page, bezier, level });
        writer.WriteLine().WriteLine(string.Format(StringTable.GetString(1522571655), Indent(level)));
        AppendBezierData(index, bezier, writer);
        writer.Append('"');
        writer.Write(StringTable.GetString(1522571376));
        writer.WriteLine(StringTable.GetString(1522883852));
        Log2.Trace(StringTable.GetString(1522571353), LogLevel.Debug);
    }

    /// <summary>
    /// Returns y unchanged, so every caller passes Y coordinates through as they are.
    /// </summary>
    private static float MapY(GarmenixPage page, float y)
    {
        return y;
    }

    private static void AppendBezierData(int index, BezierNode bezier, MarkupWriter writer)
    {
        Log2.TraceCall(StringTable.GetString(1522938271), LogLevel.Debug, new object[] { index, bezier });
        // The flag passed to CurveTo is false only for index 0, that is, the first segment of a
        // figure or of its parent container.
        writer.CurveTo(bezier.GetCurve().GetStart(), bezier.GetCurve().GetControl1(), bezier.GetCurve().GetControl2(), bezier.GetCurve().GetEnd(), index != 0);
        Log2.Trace(StringTable.GetString(1522571325), LogLevel.Debug);
    }

    /// <summary>
    /// Writes the geometry attribute from the path's children. Figures contribute their segments
    /// with indices that restart at 0, so each figure begins with a move. Segments placed directly
    /// in the path use the path-level index. A closed figure with at least one segment gets a
    /// closing command.
    /// </summary>
    private static void WritePathData(GarmenixPath path, MarkupWriter writer)
    {
        Log2.TraceCall(StringTable.GetString(1522938271), LogLevel.Debug, new object[] { path });
        writer.Append(StringTable.GetString(1522571289)).Append('"');
        for (int i = 0; i < path.ChildCount(); ++i)
        {
            GarmenixNode child = path[i];
            GarmenixPathFigure figure = child as GarmenixPathFigure;
            if (figure != null)
            {
                for (int j = 0; j < figure.ChildCount(); ++j)
                {
                    GarmenixNode segment = figure[j];
                    BezierNode bezier = segment as BezierNode;
                    if (bezier != null)
                    {
                        AppendBezierData(j, bezier, writer);
                    }
                    else
                    {
                        GarmenixPolyLineSegment polyLine = segment as GarmenixPolyLineSegment;
                        if (polyLine != null)
                        {
                            AppendPolyLineData(j, polyLine, writer);
                        }
                    }
                }
                // An empty closed figure gets no closing command, since nothing was drawn that
                // could be closed.
                if (figure.ChildCount() > 0 && figure.IsClosed())
                {
                    writer.Write(StringTable.GetString(1523047054));
                }
            }
            else
            {
                BezierNode bezier = child as BezierNode;
                if (bezier != null)
                {
                    AppendBezierData(i, bezier, writer);
                }
                else
                {
                    GarmenixPolyLineSegment polyLine = child as GarmenixPolyLineSegment;
                    if (polyLine != null)
                    {
                        AppendPolyLineData(i, polyLine, writer);
                    }
                }
            }
        }
        writer.Append('"');
        Log2.Trace(StringTable.GetString(1522571267), LogLevel.Debug);
    }

    /// <summary>
    /// Returns true when any child is a path, canvas, raster image or glyph run. Segments and
    /// figures do not count, because WritePathData covers them.
    /// </summary>
    private static bool HasNestedContent(GarmenixPath path)
    {
        for (int i = 0; i < path.ChildCount(); ++i)
        {
            GarmenixNode child = path[i];
            if (child is GarmenixPath || child is GarmenixCanvas || child is RasterImageNode || child is GarmenixGlyphs)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// A null transform gives an empty string, so callers can append the result without checking.
    /// </summary>
    private static string FormatTransform(Transform2D transform, string attributeName)
    {
        Log2.TraceCall(StringTable.GetString(1522938271), LogLevel.Debug, new object[] { transform });
        if (transform == null)
        {
            return string.Empty;
        }
        return AttributeFormatter.FormatTransform(transform, attributeName);
    }

    /// <summary>
    /// Expects a SolidBrushHolder brush. Adds the colour as hex, then a fill-rule string for
    /// Alternate or Winding. Any other fill mode adds no rule.
    /// </summary>
    private string BuildSolidFill(GarmenixPath path)
    {
        Log2.TraceCall(StringTable.GetString(1522938271), LogLevel.Debug, new object[] { path });
        StringBuilder builder = new StringBuilder(128).Append(StringTable.GetString(1522571490) + ToColorString((path.GetBrush() as SolidBrushHolder).GetBrush()) + StringTable.GetString(1522944746));
        switch (path.GetFillMode())
        {
            case FillMode.Alternate:
                builder.Append(StringTable.GetString(1522571445));
                break;
            case FillMode.Winding:
                builder.Append(StringTable.GetString(1522571472));
                break;
        }
        Log2.Trace(StringTable.GetString(1522571438), LogLevel.Debug);
        return builder.ToString();
    }

    /// <summary>
    /// Writes a linear gradient into the defs and returns a fill reference built from its id. The
    /// id is the defs length plus one, taken before writing. If a start or end point is set, the
    /// gradient runs between them. Otherwise the brush rectangle gives the coordinates (X, Y) to
    /// (Right, Top).
    /// </summary>
    private string BuildLinearGradient(LinearGradientBrush2 brush)
    {
        Log2.TraceCall(StringTable.GetString(1522938271), LogLevel.Debug, new object[] { brush });
        if (brush == null)
        {
            return string.Empty;
        }
        string id = (GetDefsLength() + 1L).ToString();
        string indent = Indent(1);
        StringBuilder builder = new StringBuilder().Append(indent).Append(StringTable.GetString(1522571405));
        Transform2D transform = brush.GetTransform();
        // A null transform or an identity transform is left out, so only a transform that actually
        // changes coordinates is written.
        if (transform?.IsIdentity() == false)
        {
            AttributeFormatter.AppendTransform(builder, transform, StringTable.GetString(1522562699));
        }
        AttributeFormatter.AppendAttribute(builder, StringTable.GetString(1522562768), StringTable.GetString(1522562764));
        if (!brush.GetStartPoint().IsEmpty || !brush.GetEndPoint().IsEmpty)
        {
            PointF start = brush.GetStartPoint();
            PointF end = brush.GetEndPoint();
            builder.AppendFormat(StringTable.GetString(1522572154), id, start.X, start.Y, end.X, end.Y);
        }
        else
        {
            RectangleF rectangle = brush.GetRectangle();
            builder.AppendFormat(StringTable.GetString(1522572154), id, rectangle.X, rectangle.Y, rectangle.Right, rectangle.Top);
        }
        // Without explicit stops, two stops are made from the start colour at offset 0 and the end
        // colour at offset 1.
        ColorStop[] stops = brush.GetColorStops() ?? new ColorStop[]
        {
            new ColorStop(brush.GetStartColor(), 0f),
            new ColorStop(brush.GetEndColor(), 1f)
        };
        GradientStopHelper.AppendStops(builder, stops, 2);
        builder.AppendFormat(StringTable.GetString(1522572089), indent);
        GetDefsWriter().WriteLine(builder);
        Log2.Trace(StringTable.GetString(1522572050), LogLevel.Debug);
        return string.Format(StringTable.GetString(1522572281), id);
    }

    /// <summary>
    /// Writes an image pattern into the defs, sized to the image's own dimensions as read from its
    /// bytes, and returns a fill reference to it. A brush that is not an ImageTextureBrush gives an
    /// empty string and writes nothing.
    /// </summary>
    private string BuildImagePattern(GarmenixPath path)
    {
        Log2.TraceCall(StringTable.GetString(1522938271), LogLevel.Debug, new object[] { path });
        ImageTextureBrush brush = path.GetBrush() as ImageTextureBrush;
        if (brush == null)
        {
            return string.Empty;
        }
        byte[] imageData = brush.GetImageData();
        ImageMetrics metrics = ImageFormatDetector.ReadImageInfo(imageData);
        RectangleF bounds = new RectangleF(0f, 0f, (float)metrics.GetWidth(), (float)metrics.GetHeight());
        string id = (GetDefsLength() + 1L).ToString();
        // The image byte count is only the builder's starting capacity. The base64 text, which is
        // about four thirds as long, grows it further.
        StringBuilder builder = new StringBuilder(imageData.Length);
        builder.Append(Indent(1)).Append(StringTable.GetString(1522572241));
        if (brush.GetTransform() != null)
        {
            AttributeFormatter.AppendTransform(builder, brush.GetTransform(), StringTable.GetString(1522572230));
        }
        AttributeFormatter.AppendAttribute(AttributeFormatter.AppendRectangle(AttributeFormatter.AppendAttribute(builder, StringTable.GetString(1522945840), id), bounds), StringTable.GetString(1522572223), StringTable.GetString(1522562764)).AppendLine(StringTable.GetString(1522931391));
        AttributeFormatter.AppendRectangle(builder.AppendFormat(StringTable.GetString(1522572200), Indent(2)), bounds);
        bool embed = true;
        // As in WriteImage, the decoder may keep embedding or clear embed and return a reference
        // to write instead of base64.
        if (decoder != null)
        {
            string reference = decoder.Decode(imageData, ResourceKind.Image, StringTable.GetString(1522573012) + NextSequence() + StringTable.GetString(1522538912), ref embed);
            if (embed)
            {
                builder.Append(StringTable.GetString(1522573018));
                builder.Append(StringTable.GetString(1522884680));
                builder.Append(StringTable.GetString(1522572987));
                builder.Append(Convert.ToBase64String(imageData)).Append('"');
            }
            else
            {
                builder.Append(StringTable.GetString(1522572968)).Append('"').Append(reference).Append('"');
            }
        }
        else
        {
            builder.Append(StringTable.GetString(1522573018));
            builder.Append(StringTable.GetString(1522884680));
            builder.Append(StringTable.GetString(1522572987));
            builder.Append(Convert.ToBase64String(imageData)).Append('"');
        }
        builder.AppendLine(StringTable.GetString(1522571610)).AppendFormat(StringTable.GetString(1522572184), Indent(1)).AppendLine();
        // Going through GetDefsStream flushes earlier writer text, so this pattern is written
        // after it.
        StreamUtils.WriteStringBuilder(builder, GetDefsStream());
        Log2.Trace(StringTable.GetString(1522571892), LogLevel.Debug);
        return string.Format(StringTable.GetString(1522572281), id);
    }

    /// <summary>
    /// Writes two defs entries: a radial gradient, then a pattern filled by the brush's path. It
    /// returns a fill that names both ids. The pattern id is taken after the gradient has been
    /// flushed, so the two ids always differ.
    /// </summary>
    private string BuildRadialGradient(PathGradientBrush2 brush)
    {
        Log2.TraceCall(StringTable.GetString(1522938271), LogLevel.Debug, new object[] { brush });
        if (brush == null)
        {
            return string.Empty;
        }
        PointF topLeft = new PointF(0f, 0f);
        PointF bottomRight = new PointF(0f, 0f);
        Transform2D transform = brush.GetTransform();
        brush.Path.GetBounds(ref topLeft, ref bottomRight, transform);
        string gradientId = (GetDefsLength() + 1L).ToString();
        PointF center = brush.CenterPoint;
        float centerX = center.X;
        float centerY = center.Y;
        // The radius is the largest horizontal or vertical distance from the centre to the bounds'
        // edges. For example, centre (5,5) with bounds (0,0) to (20,10) gives max(5, 5, 5, 15) =
        // 15.
        float radius = Math.Max(Math.Max(Math.Abs(topLeft.Y - centerY), Math.Abs(bottomRight.Y - centerY)), Math.Max(Math.Abs(topLeft.X - centerX), Math.Abs(bottomRight.X - centerX)));
        StringBuilder builder = new StringBuilder().Append(Indent(1));
        AttributeFormatter.AppendAttribute(AttributeFormatter.AppendAttribute(AttributeFormatter.AppendAttribute(builder.Append(StringTable.GetString(1522571861)), StringTable.GetString(1522564259), centerX), StringTable.GetString(1522564266), centerY), StringTable.GetString(1523047094), radius);
        PointF focus = brush.FocusScales;
        // The focus attributes are only added when FocusScales is not (0,0).
        if (!focus.IsEmpty)
        {
            AttributeFormatter.AppendAttribute(builder, StringTable.GetString(1522561374), focus.X);
            AttributeFormatter.AppendAttribute(builder, StringTable.GetString(1522561345), focus.Y);
        }
        if (transform?.IsIdentity() == false)
        {
            AttributeFormatter.AppendTransform(builder, transform, StringTable.GetString(1522562699));
        }
        AttributeFormatter.AppendAttribute(AttributeFormatter.AppendAttribute(builder, StringTable.GetString(1522562768), StringTable.GetString(1522562764)), StringTable.GetString(1522945840), gradientId).AppendLine(StringTable.GetString(1522931391));
        ColorStop[] stops = brush.GetColorStops();
        // Without explicit stops, exactly one or two surround colours are needed. Only the first
        // one is used, as the outer stop. Any other count returns an empty string before anything
        // has been written to the defs.
        if (stops == null)
        {
            ArgbColor[] surroundColors = brush.SurroundColors;
            if (surroundColors == null || surroundColors.Length == 0 || surroundColors.Length > 2)
            {
                return string.Empty;
            }
            // A missing centre colour falls back to ArgbColor.Color00000000 for the inner stop.
            stops = new ColorStop[]
            {
                new ColorStop(brush.CenterColor ?? ArgbColor.Color00000000, 0f),
                new ColorStop(surroundColors[0], 1f)
            };
        }
        GradientStopHelper.AppendStops(builder, GradientStopHelper.NormalizeStops(stops), 2);
        builder.AppendFormat(StringTable.GetString(1522571843), Indent(1));
        StreamWriter defs = GetDefsWriter();
        defs.WriteLine(builder.ToString());
        // GetDefsLength flushes, so this length already includes the gradient written just above.
        string patternId = (GetDefsLength() + 1L).ToString();
        StringBuilder pattern = AttributeFormatter.AppendRectangle(AttributeFormatter.AppendAttribute(AttributeFormatter.AppendAttribute(new StringBuilder(StringTable.GetString(1522571812)), StringTable.GetString(1522945840), patternId), StringTable.GetString(1522571816), StringTable.GetString(1522562764)), topLeft, bottomRight).Append('>');
        string pathData;
        using (MarkupWriter markup = new MarkupWriter(256))
        {
            WritePathData(brush.Path, markup);
            pathData = markup.GetText();
        }
        pattern.AppendLine().AppendFormat(StringTable.GetString(1522571800), FormatTransform(transform, StringTable.GetString(1522931532)), pathData).AppendLine().AppendLine(StringTable.GetString(1522572005));
        defs.Write(pattern);
        Log2.Trace(StringTable.GetString(1522572011), LogLevel.Debug);
        return string.Format(StringTable.GetString(1522571959), patternId, gradientId);
    }

    /// <summary>
    /// Builds the fill attributes for a path by its brush type: solid, linear gradient, image
    /// pattern or radial gradient. A null or unrecognized brush gives the same fallback string.
    /// Only a solid brush can lower the reported opacity.
    /// </summary>
    private string BuildFill(GarmenixPath path, out float opacity)
    {
        Log2.TraceCall(StringTable.GetString(1522938271), LogLevel.Debug, new object[] { path });
        StringBuilder builder = new StringBuilder();
        opacity = 1f;
        if (path.GetBrush() == null)
        {
            builder.Append(StringTable.GetString(1522571929));
        }
        else
        {
            SolidBrushHolder solid = path.GetBrush() as SolidBrushHolder;
            if (solid != null)
            {
                if (solid.GetBrush().GetAlpha() != byte.MaxValue)
                {
                    // Opacity is alpha divided by 255. For example, alpha 128 gives about 0.502. A
                    // fully opaque colour leaves it at 1.
                    opacity = solid.GetBrush().GetAlpha() / (float)byte.MaxValue;
                }
                builder.Append(BuildSolidFill(path));
            }
            else
            {
                LinearGradientBrush2 linear = path.GetBrush() as LinearGradientBrush2;
                if (linear != null)
                {
                    builder.Append(BuildLinearGradient(linear));
                }
                else if (path.GetBrush() is ImageTextureBrush)
                {
                    builder.Append(BuildImagePattern(path));
                }
                else
                {
                    PathGradientBrush2 radial = path.GetBrush() as PathGradientBrush2;
                    if (radial != null)
                    {
                        builder.Append(BuildRadialGradient(radial));
                    }
                    else
                    {
                        builder.Append(StringTable.GetString(1522571929));
                    }
                }
            }
        }
        Log2.Trace(StringTable.GetString(1522571914), LogLevel.Debug);
        return builder.ToString();
    }

    /// <summary>
    /// Builds the stroke attributes. They start with a space so they can follow the geometry
    /// directly. Only a pen with a solid brush gets a colour, width, opacity, cap and dash
    /// settings. A null path, null pen or non-solid pen brush gives a single fallback stroke
    /// attribute.
    /// </summary>
    private string BuildStroke(GarmenixPath path, out float opacity)
    {
        Log2.TraceCall(StringTable.GetString(1522938271), LogLevel.Debug, new object[] { path });
        StringBuilder builder = new StringBuilder().Append(' ');
        opacity = 1f;
        PenStyle2 pen = path != null ? path.GetPen() : null;
        ArgbColor color = (pen?.GetBrush() as SolidBrushHolder)?.GetBrush();
        if (color != null)
        {
            AttributeFormatter.AppendAttribute(builder, StringTable.GetString(1522690880), ToColorString(color));
            float scale;
            float width = pen.GetWidth();
            // When the pen has a positive scale, the width is divided by the total transform
            // scale, converted from points to pixels, so the stroke keeps its intended size after
            // transformation. If the total scale works out to zero, the plain pen width is kept.
            if (pen.GetScale() > 0f)
            {
                scale = GetScaleFactor(GetCumulativeTransform(path));
                if (scale > 0f)
                {
                    scale = (float)UnitConverter2.PointsToPixels((double)scale);
                    width = pen.GetScale() / scale;
                }
            }
            AttributeFormatter.AppendAttribute(builder, StringTable.GetString(1522562977), width);
            if (color.GetAlpha() != byte.MaxValue)
            {
                opacity = color.GetAlpha() / (float)byte.MaxValue;
            }
            // Only the start cap is checked, and only Square and Round add anything. Other caps
            // use the output's default.
            switch (pen.GetStartCap())
            {
                case LineCap.Square:
                    builder.Append(StringTable.GetString(1522570607));
                    break;
                case LineCap.Round:
                    builder.Append(StringTable.GetString(1522570572));
                    break;
            }
            if (pen.GetDashPattern().Length != 0)
            {
                builder.Append(StringTable.GetString(1522570530));
                for (int i = 0; i < pen.GetDashPattern().Length; ++i)
                {
                    if (i > 0)
                    {
                        builder.Append(',');
                    }
                    // Each dash entry is multiplied by the pen width. For example, pattern [3, 1]
                    // with width 2 gives "6,2". Convert.ToString formats with the invariant
                    // culture that WritePageCore set.
                    builder.Append(Convert.ToString(pen.GetDashPattern()[i] * pen.GetWidth()));
                }
                builder.Append('"');
            }
        }
        else
        {
            AttributeFormatter.AppendAttribute(builder, StringTable.GetString(1522690880), StringTable.GetString(1522926715));
        }
        Log2.Trace(StringTable.GetString(1522570500), LogLevel.Debug);
        return builder.ToString();
    }

    /// <summary>
    /// Pushes the path's own transform, then each ancestor canvas transform from nearest to
    /// outermost. Popping reverses that order, so the outermost canvas transform is prepended first
    /// and the path's own transform last. Nodes without a transform, and ancestors that are not
    /// canvases, add nothing.
    /// </summary>
    private static Transform2D GetCumulativeTransform(GarmenixPath path)
    {
        Log2.TraceCall(StringTable.GetString(1522938271), LogLevel.Debug, new object[] { path });
        Stack<Transform2D> transforms = new Stack<Transform2D>();
        if (path.GetTransform() != null)
        {
            transforms.Push(path.GetTransform());
        }
        for (GarmenixNode node = path.GetParent(); node != null; node = node.GetParent())
        {
            GarmenixCanvas canvas = node as GarmenixCanvas;
            if (canvas != null && canvas.GetTransform() != null)
            {
                transforms.Push(canvas.GetTransform());
            }
        }
        Transform2D result = new Transform2D();
        while (transforms.Count > 0)
        {
            result.Multiply(transforms.Pop(), MatrixOrder.Prepend);
        }
        Log2.Trace(StringTable.GetString(1522570751), LogLevel.Debug);
        return result;
    }

    private static float GetScaleFactor(Transform2D transform)
    {
        Log2.TraceCall(StringTable.GetString(1522938271), LogLevel.Debug, new object[] { transform });
        // The length of the (ScaleX, ScaleY) vector. For example, 3 and 4 give 5. Shear and
        // rotation parts are not included.
        float factor = (float)Math.Sqrt((double)(transform.ScaleX * transform.ScaleX + transform.ScaleY * transform.ScaleY));
        Log2.Trace(StringTable.GetString(1522570718), LogLevel.Debug);
        return factor;
    }

    /// <summary>
    /// When both opacities are equal and below 1, one combined format is written. For example, 0.5
    /// and 0.5 give a single attribute. Otherwise each opacity that differs from 1 gets its own
    /// attribute, and 1 and 1 give an empty string.
    /// </summary>
    private string BuildOpacity(float strokeOpacity, float fillOpacity)
    {
        Log2.TraceCall(StringTable.GetString(1522938271), LogLevel.Debug, new object[] { strokeOpacity, fillOpacity });
        StringBuilder builder = new StringBuilder(128);
        if (strokeOpacity == fillOpacity && fillOpacity != 1f)
        {
            builder.Append(string.Format(StringTable.GetString(1522570656), fillOpacity));
        }
        else
        {
            if (strokeOpacity != 1f)
            {
                builder.Append(string.Format(StringTable.GetString(1522570649), strokeOpacity));
            }
            if (fillOpacity != 1f)
            {
                builder.Append(string.Format(StringTable.GetString(1522570367), fillOpacity));
            }
        }
        Log2.Trace(StringTable.GetString(1522570323), LogLevel.Debug);
        return builder.ToString();
    }

    /// <summary>
    /// Writes one path element. When the path has nested content and is not a clip path, it is
    /// wrapped in a group that carries the transform, and the nested nodes are written inside that
    /// group after the element. Clip paths are never grouped, so their nested nodes are not
    /// written.
    /// </summary>
    private void WritePath(GarmenixPage page, GarmenixPath path, bool withStyle, int level, bool isClip, bool glyphsAsPaths, ReportBuilder fonts, MarkupWriter writer)
    {
        Log2.TraceCall(StringTable.GetString(1522938271), LogLevel.Debug, new object[] { page, path, withStyle, level, isClip, glyphsAsPaths, fonts });
        bool grouped = !isClip && HasNestedContent(path);
        if (grouped)
        {
            // The post-increment indents the group at the caller's level and moves the element and
            // its children one level deeper. The closing line uses level - 1 to get back to the
            // group's level.
            writer.WriteLine().WriteFormat(StringTable.GetString(1522570294), new object[] { Indent(level++) });
            if (path.GetTransform() != null)
            {
                writer.Write(FormatTransform(path.GetTransform(), StringTable.GetString(1522931532)));
            }
            writer.Write(StringTable.GetString(1522542933));
        }
        writer.WriteLine().WriteFormat(StringTable.GetString(1522570277), new object[] { Indent(level) });
        if (isClip)
        {
            writer.Write(StringTable.GetString(1522570261));
        }
        // A grouped path already carries its transform on the group, so it is only written on the
        // element when there is no group, which avoids applying it twice.
        if (!grouped && path.GetTransform() != null)
        {
            writer.Write(FormatTransform(path.GetTransform(), StringTable.GetString(1522931532)));
        }
        if (path.GetClip() != null)
        {
            WriteClipPath(level, page, path.GetClip());
            // As in WriteCanvas, the reference reads defsCounter immediately after WriteClipPath
            // has incremented it.
            writer.WriteFormat(StringTable.GetString(1522571752), new object[] { defsCounter });
        }
        if (path.GetFilter() != null)
        {
            WriteFilter(level, page, path.GetFilter());
            writer.WriteFormat(StringTable.GetString(1522571726), new object[] { defsCounter });
        }
        WritePathData(path, writer);
        // Clip geometry is written with withStyle false, so it gets no stroke, fill or opacity.
        if (withStyle)
        {
            float strokeOpacity;
            writer.Write(BuildStroke(path, out strokeOpacity));
            float fillOpacity;
            // Stroke is built before fill, and both out values feed BuildOpacity.
            writer.Write(BuildFill(path, out fillOpacity));
            writer.Write(BuildOpacity(strokeOpacity, fillOpacity));
        }
        writer.Write(StringTable.GetString(1522883852));
        if (grouped)
        {
            for (int i = 0; i < path.ChildCount(); ++i)
            {
                GarmenixNode child = path[i];
                GarmenixCanvas canvas = child as GarmenixCanvas;
                if (canvas != null)
                {
                    // Nested canvases always get false for glyphsAsPaths, so any glyphs inside
                    // them are written as text.
                    WriteCanvas(page, canvas, level + 1, false, fonts, null, writer);
                }
                else
                {
                    GarmenixPath nested = child as GarmenixPath;
                    if (nested != null)
                    {
                        WritePath(page, nested, withStyle, level + 1, false, glyphsAsPaths, fonts, writer);
                    }
                    else if (child is RasterImageNode)
                    {
                        WriteImage(child as RasterImageNode, level + 1, writer);
                    }
                    else
                    {
                        GarmenixGlyphs glyphs = child as GarmenixGlyphs;
                        if (glyphs != null)
                        {
                            WriteGlyphs(page, glyphs, level + 1, decoder, fonts, writer);
                        }
                    }
                }
            }
            writer.WriteLine().WriteFormat(StringTable.GetString(1522570249), new object[] { Indent(level - 1) });
        }
        Log2.Trace(StringTable.GetString(1522570495), LogLevel.Debug);
    }

    /// <summary>
    /// Formats every point with the looked-up pattern and joins the results with no separator
    /// between them.
    /// </summary>
    private static string FormatPoints(GarmenixPage page, GarmenixPolyLineSegment polyLine)
    {
        Log2.TraceCall(StringTable.GetString(1522938271), LogLevel.Debug, new object[] { page, polyLine });
        StringBuilder builder = new StringBuilder(128);
        foreach (PointF point in polyLine.GetPoints())
        {
            builder.Append(string.Format(StringTable.GetString(1522570449), point.X, MapY(page, point.Y)));
        }
        Log2.Trace(StringTable.GetString(1522570434), LogLevel.Debug);
        return builder.ToString();
    }

    /// <summary>
    /// Writes a standalone polyline element from the formatted points. It closes the point
    /// attribute, then appends the same trailing strings that WriteBezier uses.
    /// </summary>
    private static void WritePolyLine(GarmenixPage page, GarmenixPolyLineSegment polyLine, int level, MarkupWriter writer)
    {
        Log2.TraceCall(StringTable.GetString(1522938271), LogLevel.Debug, new object[] { page, polyLine, level });
        writer.WriteLine().WriteLine(string.Format(StringTable.GetString(1522570402), Indent(level), FormatPoints(page, polyLine))).Append('"').Write(StringTable.GetString(1522571376)).WriteLine(StringTable.GetString(1522883852));
        Log2.Trace(StringTable.GetString(1522570371), LogLevel.Debug);
    }

    private static string ToColorString(ArgbColor color)
    {
        return GradientStopHelper.ToHexColor(color);
    }

    /// <summary>
    /// Writes a glyph run as a text element with its position, rotation, decoration, fill, font
    /// family and size. When a decoder is present, it also exports each font family once per page:
    /// either as a base64 section or, in stream mode, by copying the font file to a caller stream
    /// and recording the caller's label.
    /// </summary>
    private static void WriteGlyphs(GarmenixPage page, GarmenixGlyphs glyphs, int level, ITextDecoder decoder, ReportBuilder fonts, MarkupWriter writer)
    {
        Log2.TraceCall(StringTable.GetString(1522938271), LogLevel.Debug, new object[] { page, glyphs, level, decoder, fonts });
        string text = RemoveUnassignedChars(glyphs.GetText());
        writer.WriteLine().WriteIndent(level).WriteTextStart();
        if (glyphs.GetTransform() != null)
        {
            writer.WriteTransform(glyphs.GetTransform());
        }
        // The origin is written before any rotation or decoration, and MapY leaves Y unchanged.
        writer.WriteAttribute(StringTable.GetString(1523047070), glyphs.GetOrigin().X).WriteAttribute(StringTable.GetString(1523047046), MapY(page, glyphs.GetOrigin().Y));
        if (glyphs.GetRotation() != 0f)
        {
            writer.WriteAttribute(StringTable.GetString(1522935902), glyphs.GetRotation());
        }
        TextFont font = glyphs.GetFont();
        FontStyle decoration = font.GetStyle() & (FontStyle.Underline | FontStyle.Strikeout);
        if (decoration != 0)
        {
            // Strikeout alone gives one string and underline alone another. With both set, a
            // different string is appended to the strikeout string.
            string value = (decoration & FontStyle.Strikeout) != 0 ? StringTable.GetString(1522937863) : string.Empty;
            if ((decoration & FontStyle.Underline) != 0)
            {
                value += value.Length == 0 ? StringTable.GetString(1522937894) : StringTable.GetString(1522571109);
            }
            writer.WriteAttribute(StringTable.GetString(1522935284), value);
        }
        SvgWriterBuilder style = writer.BeginStyle();
        style.WriteFill(glyphs.GetFillColor(), true);
        style.WriteId(font.GetFamilyName());
        // ContainsSection keeps a family from being exported again once a section exists for it.
        // The decoder's SetOptions fills the request to choose the mode.
        if (decoder != null && !fonts.ContainsSection(font.GetFamilyName()))
        {
            ExportRequest request = new ExportRequest();
            request.FileName = font.GetSource().GetFileName();
            Stream fontStream = request.InputStream = font.GetSource().GetData().OpenStream();
            try
            {
                decoder.SetOptions(request);
                if (request.Options == FontStoreTypeCode.Embedded)
                {
                    string extension = Path.GetExtension(font.GetSource().GetFileName());
                    string format;
                    // Only the second extension check gives a format of its own. The first match
                    // and every other extension share the same default format.
                    if (extension == StringTable.GetString(1522883753))
                    {
                        format = StringTable.GetString(1522571092);
                    }
                    else if (extension == StringTable.GetString(1522884455))
                    {
                        format = StringTable.GetString(1522884455);
                    }
                    else
                    {
                        format = StringTable.GetString(1522571092);
                    }
                    string section = StringTable.GetString(1522571077) + format + StringTable.GetString(1522571069);
                    section += fonts.ReadBase64(request.InputStream);
                    fonts.AppendSection(font.GetFamilyName(), section);
                }
                else if (request.Options == FontStoreTypeCode.Stream)
                {
                    // Stream mode requires a label that is not blank, because the label is what
                    // gets recorded as the family's section. A missing or whitespace-only label
                    // throws ArgumentException.
                    if (string.IsNullOrEmpty(request.Label?.Trim()))
                    {
                        throw new ArgumentException(StringTable.GetString(1522571024));
                    }
                    if (request.OutputStream != null)
                    {
                        try
                        {
                            CopyStream(request.InputStream, request.OutputStream);
                        }
                        finally
                        {
                            // The output stream is disposed only when the request says so, even if
                            // the copy fails. Otherwise it stays open for the caller.
                            if (request.IsEnabled)
                            {
                                request.OutputStream.Dispose();
                            }
                        }
                    }
                    fonts.AppendSection(font.GetFamilyName(), request.Label);
                }
            }
            finally
            {
                // The font data stream opened above is always disposed, whether or not the export
                // succeeded.
                fontStream?.Dispose();
            }
        }
        if (font.IsBold())
        {
            style.WriteClassName(StringTable.GetString(1522941348));
        }
        if (font.IsItalic())
        {
            style.WriteStyleName(StringTable.GetString(1522941617));
        }
        // Finishes the style, writes the size, closes the tag, writes the escaped text on its own
        // line, and closes the element at the run's indent.
        style.Finish().WriteAttribute(StringTable.GetString(1522938718), font.GetSize()).CloseTag().WriteLine().WriteEscaped(text).WriteLine().WriteIndent(level).WriteEndElement();
        Log2.Trace(StringTable.GetString(1522571256), LogLevel.Debug);
    }

    /// <summary>
    /// Only the very first point of a segment at index 0 becomes a move. Every later point, and
    /// every point of later segments, becomes a line, so segments join into one continuous figure.
    /// </summary>
    private static void AppendPolyLineData(int index, GarmenixPolyLineSegment polyLine, MarkupWriter writer)
    {
        Log2.TraceCall(StringTable.GetString(1522938271), LogLevel.Debug, new object[] { index, polyLine });
        for (int i = 0; i < polyLine.GetPoints().Count; ++i)
        {
            PointF point = polyLine.GetPoints()[i];
            if (index == 0 && i == 0)
            {
                writer.MoveTo(point);
            }
            else
            {
                writer.LineTo(point);
            }
        }
        Log2.Trace(StringTable.GetString(1522571218), LogLevel.Debug);
    }

    /// <summary>
    /// Copies in 32 KB chunks until Read returns 0, then flushes the destination. The destination
    /// is not disposed here.
    /// </summary>
    private static void CopyStream(Stream source, Stream destination)
    {
        Log2.TraceCall(StringTable.GetString(1522938271), LogLevel.Debug, new object[] { source, destination });
        byte[] buffer = new byte[32768];
        int read;
        while ((read = source.Read(buffer, 0, buffer.Length)) > 0)
        {
            destination.Write(buffer, 0, read);
        }
        destination.Flush();
        Log2.Trace(StringTable.GetString(1522571198), LogLevel.Debug);
    }

    /// <summary>
    /// Builds a copy that leaves out every char whose Unicode category is OtherNotAssigned. Each
    /// char is checked on its own, so surrogate halves are judged by their own category. An empty
    /// input returns an empty string.
    /// </summary>
    private static string RemoveUnassignedChars(string text)
    {
        string result = string.Empty;
        string source = text;
        for (int index = 0; index < source.Length; ++index)
        {
            char ch = source[index];
            if (char.GetUnicodeCategory(ch) != UnicodeCategory.OtherNotAssigned)
            {
                result += ch.ToString();
            }
        }
        return result;
    }

    /// <summary>
    /// Flips the page vertically in place by changing origins and transforms. pageHeight is
    /// captured in BeginPage and stays 0 until that runs, so the other overrides depend on
    /// BeginPage being called first.
    /// </summary>
    internal sealed class YAxisFlipVisitor : RenderVisitor
    {
        [Serialized]
        private float pageHeight;

        public YAxisFlipVisitor()
        {
        }

        public override void BeginPage(GarmenixPage page)
        {
            pageHeight = page.GetHeight();
        }

        public override void DrawGlyphs(GarmenixGlyphs glyphs)
        {
            if (glyphs.GetTransform() == null)
            {
                // Without a transform, only the origin moves. For example, with pageHeight 800, Y
                // = 100 becomes 700.
                glyphs.SetOrigin(new PointF(glyphs.GetOrigin().X, pageHeight - glyphs.GetOrigin().Y));
            }
            else
            {
                // With a transform, a Y reflection is prepended and a reflection shifted by
                // pageHeight is appended. The glyphs are mirrored in their local space so the text
                // is not drawn upside down, and the result is then placed in the flipped page.
                glyphs.GetTransform().Multiply(new Transform2D(1f, 0f, 0f, -1f, 0f, 0f), MatrixOrder.Prepend);
                glyphs.GetTransform().Multiply(new Transform2D(1f, 0f, 0f, -1f, 0f, pageHeight), MatrixOrder.Append);
            }
        }

        public override void DrawShape(RasterImageNode image)
        {
            // Only images with a negative extent height are changed. A Y reflection is multiplied
            // into their parent canvas transform, and the canvas gets an identity transform first
            // if it has none. Images whose parent is not a canvas are left as they are.
            if (image.GetExtent().Height < 0f)
            {
                GarmenixCanvas canvas = image.GetParent() as GarmenixCanvas;
                if (canvas != null)
                {
                    if (canvas.GetTransform() == null)
                        canvas.SetTransform(new Transform2D());
                    canvas.GetTransform().Multiply(new Transform2D(1f, 0f, 0f, -1f, 0f, 0f));
                }
            }
        }

        public override void BeginPath(GarmenixPath path)
        {
            if (path.GetTransform() == null)
            {
                // A missing transform gets an identity matrix so the flip always has something to
                // multiply into.
                path.SetTransform(new Transform2D(1f, 0f, 0f, 1f, 0f, 0f));
            }
            // The appended matrix maps y to pageHeight - y after the path's own transform.
            path.GetTransform().Multiply(new Transform2D(1f, 0f, 0f, -1f, 0f, pageHeight), MatrixOrder.Append);
        }

        public override void BeginCanvas(GarmenixCanvas canvas)
        {
            // Applies only to a canvas that has a transform and holds exactly one child, which is
            // a raster image. Every other canvas is left unchanged.
            if (canvas.GetTransform() == null || canvas.ChildCount() != 1 || !(canvas[0] is RasterImageNode))
            {
                return;
            }
            RasterImageNode image = canvas[0] as RasterImageNode;
            // Prepends a scale of one over the image width and minus one over its height, offset
            // by 1 in Y. For an image 200 by 100, that is 0.005 and -0.01. The page flip is then
            // appended. An image extent of zero would divide by zero here.
            canvas.GetTransform().Multiply(new Transform2D(1f / image.GetExtent().Width, 0f, 0f, -1f / image.GetExtent().Height, 0f, 1f), MatrixOrder.Prepend);
            canvas.GetTransform().Multiply(new Transform2D(1f, 0f, 0f, -1f, 0f, pageHeight), MatrixOrder.Append);
        }
    }
}
