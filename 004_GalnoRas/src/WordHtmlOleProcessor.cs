/*
 * Handles HTML saved by Word, which is recognized by its Word.Document ProgId meta tag and carries
 * embedded OLE data. RewriteEmbeddedObjects inflates the package if needed and runs each in-memory
 * attachment through DocumentConverter3. When the converter turns out to be the workbook
 * converter, a chart is drawn over the preview images the HTML links to that object. The HTML side
 * uses regexes to cut out o:OLEObject, v:shape and img tags and reads their attributes with a
 * namespace-aware XmlTextReader. GetOleObjects joins object ID, shape ID and image source. The
 * rebuilt package is compressed again to match the form it came in.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;

internal sealed class WordHtmlOleProcessor
{
    #region HTML

    /// <summary>
    /// Quotes are optional and case is ignored.
    /// </summary>
    private static readonly Regex ProgIdWordDocRegex = new Regex(@"<\s*meta\s+name\s*=\s*[""']?ProgId[""']?\s*content\s*=\s*[""']?Word\.Document[""']?\s*>", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant);
    /// <summary>
    /// Matches only the start tag; unlike the img pattern it is case-sensitive.
    /// </summary>
    private static readonly Regex OleObjectRegex = new Regex(@"<\s*o:OLEObject\b[^>]*?>", RegexOptions.Compiled);
    /// <summary>
    /// Singleline lets .*? cross line breaks, and the lazy match stops at the first closing v:shape
    /// tag, so nested shapes would be cut short.
    /// </summary>
    private static readonly Regex VShapeRegex = new Regex(@"<\s*v:shape\b[^>]*?>.*?<\s*/\s*v:shape\s*>", RegexOptions.Compiled | RegexOptions.Singleline);
    private static readonly Regex ImgRegex = new Regex(@"<\s*img\b[^>]*?>", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant);
    /// <summary>
    /// Group 1 is the whole value; group 2 is double-quoted, 3 single-quoted and 4 unquoted. GetRef
    /// depends on this numbering, and the trailing [^&gt;]*?&gt; requires the tag to be closed.
    /// </summary>
    private static readonly Regex ImgSrcRegex = new Regex(string.Format(@"\b{0}\s*=\s*({1}|{2}|{3})[^>]*?>", "src", "\"([^\"]*)\"", "'([^']*)'", @"(\S+)"), RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant);
    private static readonly Regex ImgVShapesRegex = new Regex(string.Format(@"\b{0}\s*=\s*({1}|{2}|{3})[^>]*?>", "v:shapes", "\"([^\"]*)\"", "'([^']*)'", @"(\S+)"), RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant);
    /// <summary>
    /// rel must come before href for this to match.
    /// </summary>
    private static readonly Regex HTMLRefers = new Regex(@"<\s*link\s+rel\s*=\s*[""']?OLE-Object-Data[""']?\s*" + string.Format(@"\b{0}\s*=\s*({1}|{2}|{3})[^>]*?>", "href", "\"([^\"]*)\"", "'([^']*)'", @"(\S+)"), RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant);
    /// <summary>
    /// Gives the o and v prefixes a meaning so fragments cut from the HTML parse as XML.
    /// </summary>
    private static readonly Dictionary<string, string> HtmlNamespaces = GetHtmlNamespaces();

    internal static bool IsWordDocument(string source)
    {
        return ProgIdWordDocRegex.IsMatch(source);
    }

    /// <summary>
    /// Returns the href of the OLE-Object-Data link, null if there is no such link, and empty if
    /// its value is empty.
    /// </summary>
    internal static string GetOleLinkData(string text)
    {
        return GetRef(text, HTMLRefers);
    }

    /// <summary>
    /// Returns null when no attachment was rewritten, in which case the caller keeps its data.
    /// Otherwise the flag is true only if every converted attachment reported true.
    /// </summary>
    internal static FlaggedValue<MemoryStream> RewriteEmbeddedObjects(Stream source, DocumentAssemblyContext context, string originCode, IObjectSerializer serializer)
    {
        // When akic reports false, the stream is treated as length-prefixed deflate data.
        bool isCompressed = !DocumentPackage2.akic(source);
        if (isCompressed)
        {
            source = Decompress(source);
        }
        DocumentPackage2 package = new DocumentPackage2(source);
        bool needRepackCf = false;
        SortedList objectRefsByObjectIds = null;
        bool isAllEmbed = true;

        // Only entries stored as MemoryStream are looked at.
        for (int i = 0; i < package.akig().Count; i++)
        {
            MemoryStream ms = package.akig().cgjc(i) as MemoryStream;
            if (ms != null)
            {
                // Rewinds before the akic probe, which reads from the current position.
                ms.Position = 0;
                bool isAttachmentCompressed = !DocumentPackage2.akic(ms);
                if (isAttachmentCompressed)
                {
                    ms = Decompress(ms);
                }
                MemoryStream output = new MemoryStream();
                // A null result leaves the attachment untouched and does not force a repack.
                FlaggedValue<DocumentConverter3> result = DocumentConverter3.rgc(new StreamSource4(ms), new StreamWrapper(output), context);
                if (result != null)
                {
                    if (!result.GetFlag())
                    {
                        isAllEmbed = false;
                    }
                    // Compares by reference to the WorkbookConverter singleton to pick out
                    // workbook conversions.
                    if (ReferenceEquals(result.GetItem(), WorkbookConverter.Instance))
                    {
                        output.Position = 0;
                        ChartImageRenderer renderer = WorkbookConverter.ExtractChart(new StreamSource4(output), context.GetUserData());
                        if (renderer != null)
                        {
                            // The HTML is parsed once at most, and only after the first chart is
                            // found.
                            if (objectRefsByObjectIds == null)
                            {
                                objectRefsByObjectIds = GetOleObjects(originCode);
                            }

                            // The entry key is used as the object ID; a key with no linked images
                            // gives null and nothing is drawn.
                            IEnumerable list = objectRefsByObjectIds[package.akig().cgjb(i)] as IEnumerable;

                            if (list != null)
                            {
                                RenderLinkedImages(renderer, list, serializer);
                            }
                        }
                    }
                    // The rewritten entry keeps the compression its source had.
                    output.Position = 0;
                    if (isAttachmentCompressed)
                    {
                        output = Compress(output);
                    }
                    string key = package.akig().cgjb(i);
                    package.akig()[key] = output;
                    needRepackCf = true;
                }
            }
        }

        if (!needRepackCf)
        {
            return null;
        }

        MemoryStream cfmemoryStream = new MemoryStream();
        package.akie(cfmemoryStream);

        // Compress reads from the current position, so the rewind must come first.
        cfmemoryStream.Position = 0;
        if (isCompressed)
        {
            cfmemoryStream = Compress(cfmemoryStream);
        }

        return new FlaggedValue<MemoryStream>(isAllEmbed, cfmemoryStream);
    }

    /// <summary>
    /// Skips the 4-byte length prefix and inflates the rest of the stream.
    /// </summary>
    private static MemoryStream Decompress(Stream stream)
    {
        // The four prefix bytes are skipped, not checked; the stream must sit at the start of the
        // prefix.
        for (int i = 0; i < 4; i++)
        {
            stream.ReadByte();
        }

        return new MemoryStream(ZipCompression.DecompressStream(stream, 0, CompressionMode2.Deflate));
    }

    /// <summary>
    /// Writes the 4-byte length prefix followed by the deflated stream.
    /// </summary>
    private static MemoryStream Compress(MemoryStream stream)
    {
        MemoryStream writer = new MemoryStream();
        // The prefix holds the uncompressed length, the same four bytes Decompress skips.
        StreamUtils.WriteUInt32((uint)stream.Length, writer);
        ZipCompression.CopyCompressed(stream, writer, CompressionMode2.Deflate);
        writer.Position = 0;
        return writer;
    }

    /// <summary>
    /// Each record is an image source string; one the serializer cannot resolve is skipped.
    /// </summary>
    private static void RenderLinkedImages(ChartImageRenderer renderer, IEnumerable records, IObjectSerializer serializer)
    {
        foreach (string fieldName in records)
        {
            object data = serializer.__nd7568daf73f04d8c79ff95a8(fieldName);
            if (data == null)
            {
                continue;
            }
            RenderLinkedImage(renderer, serializer, data);
        }
    }

    /// <summary>
    /// Reads the existing image only to learn its kind and size, then overwrites it with the chart
    /// drawn the same way. A gzip image is written back as gzip with its original 10-byte header.
    /// Each stream taken from the serializer is handed back in a finally block.
    /// </summary>
    private static void RenderLinkedImage(ChartImageRenderer renderer, IObjectSerializer serializer, object data)
    {
        byte[] gzipHeader;
        ImageKind imageKind;
        RasterMetrics metrics;
        StreamSource4 sourceStream = serializer.__nd7568daf73f04d8c79ff95a8(data);

        try
        {
            Stream strm = sourceStream.GetUnderlyingStream();
            // IsGZip consumes 10 bytes; when it is not gzip, the saved position puts them back
            // before detection.
            long pos = strm.Position;
            gzipHeader = IsGZip(strm);
            if (gzipHeader != null)
            {
                strm = new MemoryStream(ZipCompression.DecompressStream(strm, 0, CompressionMode2.GZip));
            }
            else
            {
                strm.Position = pos;
            }

            // The kind is detected first because reading the metrics needs it.
            imageKind = ImageDecoder.bywb(strm);
            metrics = ImageDecoder.bywb(strm, imageKind);
        }
        finally
        {
            // Hands the source stream back even if detection throws.
            serializer.__nd7568daf73f04d8c79ff95a8(data, sourceStream);
        }

        byte[] merged = null;
        if (gzipHeader != null)
        {
            // The gzip bytes are built before the output stream is opened.
            merged = RenderGZipImage(renderer, imageKind, metrics, gzipHeader);
        }

        StreamWrapper outputStream = serializer.__ncfbb75f6050f4e215a9a490c(data);
        try
        {
            if (gzipHeader != null)
            {
                // The early return still runs the finally block below.
                outputStream.GetStream().Write(merged, 0, merged.Length);
                return;
            }
            renderer.RenderChartToImage(outputStream, imageKind, metrics);
        }
        finally
        {
            serializer.__nd7568daf73f04d8c79ff95a8(data, outputStream);
        }
    }

    /// <summary>
    /// Returns the 10-byte header only for gzip magic 1F 8B, method 08 and a flags byte of 0. A
    /// short read or any flags set gives null, and the stream is advanced in both cases.
    /// </summary>
    private static byte[] IsGZip(Stream s)
    {
        byte[] buffer = new byte[10];
        if (s.Read(buffer, 0, buffer.Length) == 10 && buffer[0] == 0x1f && buffer[1] == 0x8b && buffer[2] == 0x08 && buffer[3] == 0)
        {
            return buffer;
        }

        return null;
    }

    /// <summary>
    /// Draws the chart into memory, writes the saved header, then appends the gzip-compressed
    /// image.
    /// </summary>
    private static byte[] RenderGZipImage(ChartImageRenderer renderer, ImageKind imageKind, RasterMetrics metrics, byte[] gzip)
    {
        MemoryStream outputStream = new MemoryStream();
        renderer.RenderChartToImage(new StreamWrapper(outputStream), imageKind, metrics);

        outputStream.Position = 0;
        MemoryStream res = new MemoryStream();
        res.Write(gzip, 0, gzip.Length);
        ZipCompression.CopyCompressed(outputStream, res, CompressionMode2.GZip);
        return res.ToArray();
    }

    /// <summary>
    /// Get OLE objects records.
    /// </summary>
    /// <param name="text"></param>
    /// <returns>SortedList{string, ArrayList}</returns>
    private static SortedList GetOleObjects(string text)
    {
        // Shape-to-object map from o:OLEObject tags; without it no reference below can be
        // resolved.
        SortedList refsByShapeIds = getOleShapeIds(text);
        SortedList objectRefsByObjectIds = new SortedList();

        // No OLEObject tags means there is nothing to link, so both regex passes are skipped.
        if (refsByShapeIds.Count == 0)
        {
            return objectRefsByObjectIds;
        }

        // OLE objects refs
        foreach (Match match in VShapeRegex.Matches(text))
        {
            string shapeId = null;
            string objRef = null;

            // Each match is parsed as a separate XML fragment.
            using (XmlTextReader reader = ToXmlReader(match.Value))
            {
                reader.MoveToContent();
                // Only shapes that carry an ole attribute count; getAttr compares local names, so
                // the prefix does not matter.
                if (getAttr(reader, "ole") != null)
                {
                    shapeId = getAttr(reader, "id");

                    // Reads forward to the first imagedata inside the shape; any later ones are
                    // ignored.
                    while (reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "imagedata")
                        {
                            objRef = getAttr(reader, "src");

                            break;
                        }
                    }
                }
            }

            addRefs(shapeId, objRef, objectRefsByObjectIds, refsByShapeIds);
        }

        // Split documents refs
        foreach (Match match in ImgRegex.Matches(text))
        {
            string strImgText = match.Value;
            // The whole v:shapes value is used as one shape key.
            string shapeIds = GetRef(strImgText, ImgVShapesRegex);
            string objRef = GetRef(strImgText, ImgSrcRegex);

            addRefs(shapeIds, objRef, objectRefsByObjectIds, refsByShapeIds);
        }

        return objectRefsByObjectIds;
    }

    /// <summary>
    /// Maps ShapeID to ObjectID; a repeated ShapeID keeps the last ObjectID seen.
    /// </summary>
    private static SortedList getOleShapeIds(string text)
    {
        SortedList refsByShapeIds = new SortedList();
#pragma warning disable IDE0059 // Unnecessary assignment of a value
        XmlTextReader reader = null;

        foreach (Match match in OleObjectRegex.Matches(text))
        {
            reader = ToXmlReader(match.Value);

            string strShapeId;
            string strObjectId;
            try
            {
                reader.MoveToContent();

                strShapeId = getAttr(reader, "ShapeID");
                strObjectId = getAttr(reader, "ObjectID");
            }
            finally
            {
                if (reader != null)
                {
                    reader.Dispose();
                }
            }

            // Tags missing either ID are dropped.
            if (!string.IsNullOrEmpty(strShapeId) && !string.IsNullOrEmpty(strObjectId))
            {
                refsByShapeIds[strShapeId] = strObjectId;
            }
        }
#pragma warning restore IDE0059 // Unnecessary assignment of a value

        return refsByShapeIds;
    }

    /// <summary>
    /// Resolves shape to object and appends the source to that object's list. Empty input or an
    /// unknown shape is ignored, and duplicate sources are kept.
    /// </summary>
    private static void addRefs(string shapeIds, string objRef, SortedList refs, SortedList refsByShapeIds)
    {
        if (string.IsNullOrEmpty(shapeIds) || string.IsNullOrEmpty(objRef))
        {
            return;
        }


        // The non-generic SortedList returns null for a missing key instead of throwing.
        object objId = refsByShapeIds[shapeIds];
        if (objId == null)
        {
            return;
        }

        ArrayList list = (ArrayList)refs[objId];

        if (list == null)
        {
            list = new ArrayList();
            refs[objId] = list;
        }

        list.Add(objRef);
    }

    /// <summary>
    /// Returns the first attribute with this local name, or null.
    /// </summary>
    private static string getAttr(XmlTextReader reader, string name)
    {
        string result = null;
        if (reader.MoveToFirstAttribute())
        {
            do
            {
                if (reader.LocalName == name)
                {
                    result = reader.Value;
                    break;
                }
            }
            while (reader.MoveToNextAttribute());
        }
        // Moves back to the element so later Read or getAttr calls start from the element, not
        // from an attribute.
        reader.MoveToElement();
        return result;
    }

    /// <summary>
    /// Returns null when there is no match, otherwise the first non-empty group of 2 to 4:
    /// src='a.png' gives a.png from group 3. An empty value gives an empty string.
    /// </summary>
    private static string GetRef(string text, Regex pattern)
    {
        Match matchRef = pattern.Match(text);
        if (!matchRef.Success)
        {
            return null;
        }

        for (int i = 2; i <= 4; i++)
        {
            Group group = matchRef.Groups[i];
            if (group.Length > 0)
            {
                return group.Value;
            }
        }
        return string.Empty;
    }

    private static XmlTextReader ToXmlReader(string s)
    {
        return XmlReaderFactory.cfxw(s, HtmlNamespaces);
    }

    private static Dictionary<string, string> GetHtmlNamespaces()
    {
        // Binds o and v to the Office and VML namespace URNs used in Word's HTML.
        return new Dictionary<string, string> { { "o", "urn:schemas-microsoft-com:office:office" }, { "v", "urn:schemas-microsoft-com:vml" } };
    }

    #endregion
}
