/*
 * Holds several independent internal helpers of a document-processing program. ConversionHelpers
 * walks a ZenbeMex node tree and builds HTML elements and stylesheet rules; each per-type
 * converter is given the current node and returns the node to visit next, so both the block-level
 * loop and the inline loop advance by those returned nodes and stop at null. The other classes do
 * the following: save one page of a multipage raster image as JPEG; re-read index segment records
 * and report the ones that fail; route URL-safe base64 calls through one shared codec; write one
 * byte for two ASN.1 writer types; emit PostScript operators, strings and ASCII85 data; re-pack an
 * extracted archive as XZ; and map document formats to importer objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

/// <summary>
/// Stateless conversion of ZenbeMex nodes into HTML elements; ConvertCollection handles block-level
/// content, ConvertNode handles inline content, and ConvertFromNode drives ConvertNode over a
/// collection.
/// </summary>
internal static class ConversionHelpers
{
    /// <summary>
    /// Converts block-level nodes into basementElement. The collection only supplies the first
    /// node; after that the loop moves to whatever node each converter returns, so one converter
    /// call may consume several siblings, and the loop ends when a converter returns null. The flag
    /// is passed on only to the paragraph and table converters.
    /// </summary>
    internal static void ConvertCollection(ZenbeMex.NodeCollection inputCollection, ElementNode4 basementElement, StyleSheet outputStylesheet, bool flag)
    {
        // All three arguments are checked before the empty-collection shortcut, so an empty
        // collection with a null element or stylesheet still throws.
        if (Validator.IsNull(inputCollection))
        {
            throw new System.ArgumentNullException("inputCollection", "Internal error - Target {0} have the NULL {1} collection");
        }

        if (basementElement == null)
        {
            throw new System.ArgumentNullException("basementElement", "Internal error - Destination HTML element is NULL");
        }

        if (outputStylesheet == null)
        {
            throw new System.ArgumentNullException("outputStylesheet", "Internal error - Destination stylesheet is NULL");
        }

        if (inputCollection.Count == 0)
        {
            return;
        }

        // Starting at index 0 and following returned nodes visits the content in sibling order,
        // e.g. paragraph, table, paragraph, each converter handing back the node after the one it
        // handled.
        ZenbeMex.Node node = inputCollection[0];
        while (node != null)
        {
            switch (node.NodeType)
            {
            case ZenbeMex.NodeType.Paragraph:
            {
                ZenbeMex.Paragraph paragraph = node as ZenbeMex.Paragraph;
                // NodeType and the runtime class are expected to agree; a mismatch is reported as
                // an internal error instead of passing null to a converter.
                if (paragraph == null)
                {
                    throw new System.InvalidOperationException(System.String.Format("Internal error - Element with the node type: {0} cannot cast to {1}", ZenbeMex.NodeType.Paragraph.ToString(), typeof(ZenbeMex.Paragraph)));
                }

                // Special paragraphs go to ParagraphConverter; all others go to ParagraphHelpers
                // with the extra argument true. Either way the returned node becomes the next one
                // to visit.
                node = ParagraphConverter.IsSpecialParagraph(paragraph) ? ParagraphConverter.ConvertParagraph(paragraph, basementElement, outputStylesheet, flag) : ParagraphHelpers.ConvertParagraph(paragraph, basementElement, true, outputStylesheet, flag);
                continue;
            }

            case ZenbeMex.NodeType.Table:
            {
                ZenbeMex.Tables.Table table = node as ZenbeMex.Tables.Table;
                if ((node is ZenbeMex.Tables.Table) == false)
                {
                    throw new System.InvalidOperationException(System.String.Format("Internal error - Element with the node type: {0} cannot cast to {1}", ZenbeMex.NodeType.Table.ToString(), typeof(ZenbeMex.Tables.Table)));
                }

                node = CellStyleConverter.ConvertTable(table, basementElement, outputStylesheet, flag);
                continue;
            }

            case ZenbeMex.NodeType.Shape:
            {
                ZenbeMex.Drawing.Shape shape = node as ZenbeMex.Drawing.Shape;
                if ((node is ZenbeMex.Drawing.Shape) == false)
                {
                    throw new System.InvalidOperationException(System.String.Format("Internal error - ZenbeMex-based mismatch: node with '{0}' type cannot be casted to the '{1}' type, because it is of type '{2}'", "Shape", "ZenbeMex.Drawing.Shape", node.GetType().FullName));
                }

                // Shape conversion takes no flag, unlike paragraphs and tables.
                node = LayoutHelpers.ConvertShape(shape, basementElement, outputStylesheet);
                continue;
            }

            case ZenbeMex.NodeType.BookmarkStart:
            {
                ZenbeMex.BookmarkStart bookmarkStart = node as ZenbeMex.BookmarkStart;
                if ((node is ZenbeMex.BookmarkStart) == false)
                {
                    throw new System.InvalidOperationException(System.String.Format("Internal error - ZenbeMex-based mismatch: node with '{0}' type cannot be casted to the '{1}' type, because it is of type '{2}'", "BookmarkStart", "BookmarkStart", node.GetType().FullName));
                }

                // True is passed for bookmarks met at block level; ConvertNode passes false to the
                // same converter for inline bookmarks.
                node = BookmarkConverter.InsertBookmarkStart(bookmarkStart, basementElement, true);
                continue;
            }

            case ZenbeMex.NodeType.BookmarkEnd:
            {
                ZenbeMex.BookmarkEnd bookmarkEnd = node as ZenbeMex.BookmarkEnd;
                if ((node is ZenbeMex.BookmarkEnd) == false)
                {
                    throw new System.InvalidOperationException(System.String.Format("Internal error - ZenbeMex-based mismatch: node with '{0}' type cannot be casted to the '{1}' type, because it is of type '{2}'", "BookmarkEnd", "BookmarkEnd", node.GetType().FullName));
                }

                node = BookmarkConverter.InsertBookmarkEnd(bookmarkEnd, basementElement, true);
                continue;
            }

            case ZenbeMex.NodeType.EditableRangeStart:
            case ZenbeMex.NodeType.EditableRangeEnd:
            case ZenbeMex.NodeType.MoveToRangeStart:
            case ZenbeMex.NodeType.MoveToRangeEnd:
                // Editable-range and move-to-range markers produce no output here; stepping to
                // NextSibling keeps the loop going past them.
                node = node.NextSibling;
                continue;
            case ZenbeMex.NodeType.CommentRangeStart:
            case ZenbeMex.NodeType.CommentRangeEnd:
                // Comment range markers go to the comment helper, which returns the next node like
                // the other converters.
                node = CommentHelper.ConvertCommentNode(node, basementElement, outputStylesheet);
                continue;
            case ZenbeMex.NodeType.StructuredDocumentTag:
            {
                ZenbeMex.Markup.StructuredDocumentTag tag = node as ZenbeMex.Markup.StructuredDocumentTag;
                if ((node is ZenbeMex.Markup.StructuredDocumentTag) == false)
                {
                    throw new System.InvalidOperationException(System.String.Format("Internal error - Element with the node type: {0} cannot cast to {1}", ZenbeMex.NodeType.StructuredDocumentTag.ToString(), typeof(ZenbeMex.Markup.StructuredDocumentTag)));
                }

                // Content controls are converted without the flag.
                node = SdtConverter.ConvertSdt(tag, basementElement, outputStylesheet);
                continue;
            }

            // Rows and cells outside a table, move-from ranges, group shapes and any other type
            // stop the whole conversion with NotSupportedException. The message names the node
            // type, its numeric value, its class and the types of its neighbours, or 'absent' at
            // either end. ConvertNode skips move-from markers and converts group shapes, but here
            // they throw.
            case ZenbeMex.NodeType.Row:
            case ZenbeMex.NodeType.Cell:
            case ZenbeMex.NodeType.MoveFromRangeStart:
            case ZenbeMex.NodeType.MoveFromRangeEnd:
            case ZenbeMex.NodeType.GroupShape:
            default:
                throw new System.NotSupportedException(System.String.Format("Node type '{0}' ('{1}') and corresponding instance of '{2}' class, which is preceded by '{3}' node and followed by '{4}' node, currently are not supported on a Block level", node.NodeType.ToString(), (int)node.NodeType, node.GetType().FullName, (node.PreviousSibling != null ? node.PreviousSibling.NodeType.ToString() : "absent"), (node.NextSibling != null ? node.NextSibling.NodeType.ToString() : "absent")));
            }
        }
    }

    /// <summary>
    /// Converts inline nodes of a collection, starting at startingNode, or at the first node when
    /// startingNode is null. The collection is used only to find the start; after that ConvertNode
    /// supplies each next node, and converting stops when it returns null.
    /// </summary>
    internal static void ConvertFromNode(ZenbeMex.NodeCollection inputCollection, ZenbeMex.Node startingNode, ElementNode4 element, CssDeclarationBlock declarations, StyleSheet stylesheet, bool flag)
    {
        // Only the collection is null-checked here; element, declarations and stylesheet are
        // handed on unchecked.
        if (inputCollection == null)
        {
            throw new System.ArgumentNullException("inputCollection");
        }

        if (inputCollection.Count == 0)
        {
            return;
        }

        int startIndex = 0;
        if (startingNode != null)
        {
            // A negative index means the starting node is not in the collection, which is reported
            // as an argument error naming its type and the collection's size.
            startIndex = inputCollection.IndexOf(startingNode);
            if (startIndex < 0)
            {
                throw new System.ArgumentException(System.String.Format("Internal error — Specified non-null starting node '{0}' was not found in the specified non-empty input collection with '{1}' nodes(s) during the low-level iteration", startingNode.NodeType.ToString(), inputCollection.Count), "startingNode");
            }
        }

        // The loop body is empty: ConvertNode in the update clause does the conversion and yields
        // the next node.
        for (ZenbeMex.Node node = inputCollection[startIndex]; node != null; node = ConversionHelpers.ConvertNode(node, element, declarations, stylesheet, flag))
        {
        }
    }

    /// <summary>
    /// Converts one inline node under element and returns the node the caller should visit next, as
    /// decided by the delegated converter; types with no output simply return NextSibling. Null
    /// input throws, because a null return is what ends the caller's loop.
    /// </summary>
    internal static ZenbeMex.Node ConvertNode(ZenbeMex.Node input, ElementNode4 element, CssDeclarationBlock declarations, StyleSheet stylesheet, bool flag)
    {
        if (input == null)
        {
            throw new System.ArgumentNullException("input");
        }

        switch (input.NodeType)
        {

            case ZenbeMex.NodeType.Run:
            {
                // Run, OfficeMath, SpecialChar and SmartTag use direct casts, which throw
                // InvalidCastException on a type mismatch; the other cases use 'as' and pass null
                // on.
                return HtmlEscaping.ConvertRun((ZenbeMex.Run)input, element, declarations, stylesheet, flag);
            }

            case ZenbeMex.NodeType.Shape:
            case ZenbeMex.NodeType.GroupShape:
            {
                // Single shapes and group shapes share the ShapeBase path here, whereas
                // ConvertCollection rejects a group shape at block level.
                return LayoutHelpers.ConvertShape(input as ZenbeMex.Drawing.ShapeBase, element, stylesheet);
            }

            case ZenbeMex.NodeType.FieldStart:
            {
                return FieldRegistry.ConvertField(input as ZenbeMex.Fields.FieldStart, element, declarations, stylesheet);
            }

            case ZenbeMex.NodeType.FieldEnd:
            {
                // A field end reached on its own produces nothing and is stepped over.
                return input.NextSibling;
            }

            case ZenbeMex.NodeType.BookmarkStart:
            {
                // False marks the inline bookmark case; ConvertCollection passes true.
                return BookmarkConverter.InsertBookmarkStart(input as ZenbeMex.BookmarkStart, element, false);
            }

            case ZenbeMex.NodeType.BookmarkEnd:
            {
                return BookmarkConverter.InsertBookmarkEnd(input as ZenbeMex.BookmarkEnd, element, false);
            }

            case ZenbeMex.NodeType.OfficeMath:
            {
                return MathConverter.QuavaLiofficeMath((ZenbeMex.Math.OfficeMath)input, element, stylesheet, flag);
            }

            case ZenbeMex.NodeType.Footnote:
            {
                return FootnoteFormatter.ConvertFootnote(input as ZenbeMex.Notes.Footnote, element, stylesheet);
            }

            case ZenbeMex.NodeType.Comment:
            case ZenbeMex.NodeType.CommentRangeStart:
            case ZenbeMex.NodeType.CommentRangeEnd:
            {
                // Comments as well as their range markers go to the comment helper; at block level
                // only the markers are accepted.
                return CommentHelper.ConvertCommentNode(input, element, stylesheet);
            }

            case ZenbeMex.NodeType.StructuredDocumentTag:
            {
                return SdtConverter.ConvertSdt(input as ZenbeMex.Markup.StructuredDocumentTag, element, stylesheet);
            }

            case ZenbeMex.NodeType.SpecialChar:
            {
                ZenbeMex.SpecialChar specialChar = (ZenbeMex.SpecialChar)input;
                return HtmlEscaping.ConvertSpecialChar(specialChar, element);
            }

            case ZenbeMex.NodeType.SmartTag:
            {
                ZenbeMex.Markup.SmartTag smartTag = (ZenbeMex.Markup.SmartTag)input;
                // The tag's child nodes are converted in order into the same element through
                // ConvertFromNode, so the tag itself adds no wrapper element.
                ZenbeMex.NodeCollection children = smartTag.GetChildNodes(ZenbeMex.NodeType.Any, false);
                ConversionHelpers.ConvertFromNode(children, children[0], element, declarations, stylesheet, flag);
                // Returning the tag's NextSibling makes the outer loop resume after the tag rather
                // than inside it.
                return smartTag.NextSibling;
            }

            // Field separators, form fields, editable and move ranges, SDT range markers, glossary
            // documents, building blocks and any unlisted type are skipped without output.
            case ZenbeMex.NodeType.EditableRangeStart:
            case ZenbeMex.NodeType.EditableRangeEnd:
            case ZenbeMex.NodeType.MoveFromRangeStart:
            case ZenbeMex.NodeType.MoveFromRangeEnd:
            case ZenbeMex.NodeType.MoveToRangeStart:
            case ZenbeMex.NodeType.MoveToRangeEnd:
            case ZenbeMex.NodeType.FieldSeparator:
            case ZenbeMex.NodeType.FormField:
            case ZenbeMex.NodeType.StructuredDocumentTagRangeStart:
            case ZenbeMex.NodeType.StructuredDocumentTagRangeEnd:
            case ZenbeMex.NodeType.GlossaryDocument:
            case ZenbeMex.NodeType.BuildingBlock:
            default:
            {
                return input.NextSibling;
            }
        }
    }
}

/// <summary>
/// Saves one page of a multipage raster image, obtained from the page provider, as JPEG.
/// </summary>
internal sealed class JpegPageWriter3 : JpgViewBase
{
    private readonly DjvuPageProvider pageProvider;

    private DjvuPageProvider GetPageProvider()
    {
        return pageProvider;
    }

    /// <summary>
    /// pageNumber is 1-based: page 3 is written from Pages[2]. Quality comes from the
    /// RenderSettings3 value cast to int, and the cast of GetImage's result throws if the image is
    /// not a RasterCachedMultipageImage.
    /// </summary>
    protected internal override void WritePage(int pageNumber, System.IO.Stream output)
    {
        SelneNo.ImageOptions.JpegOptions jpegOptions = new SelneNo.ImageOptions.JpegOptions();
        jpegOptions.Quality = (int)RenderSettings3.Quality;
        SelneNo.RasterCachedMultipageImage image = (SelneNo.RasterCachedMultipageImage)GetPageProvider().GetImage();
        image.Pages[pageNumber - 1].Save(output, jpegOptions);
    }
}

/// <summary>
/// Reads back the stored records of a list of index segments to find segments that fail to parse,
/// reports each failure through the event hub and can replace the failed segment's files with empty
/// ones.
/// </summary>
internal sealed class SegmentChecker
{
    private readonly bool createEmptyFilesOnError;

    private readonly SearchIndex4 index;

    private readonly DisposableItemList segments;

    private readonly GalnoRas.Search.Events.EventHub eventHub;

    private readonly bool isNotCompact;

    public SegmentChecker(bool createEmptyFilesOnError, SearchIndex4 index, DisposableItemList segments, GalnoRas.Search.Events.EventHub eventHub)
    {
        this.createEmptyFilesOnError = createEmptyFilesOnError;
        this.index = index;
        this.segments = segments;
        this.eventHub = eventHub;
        // Computed once from the index settings and passed to every RecordIndexReader that
        // CheckDocument creates; a settings change after construction is not seen.
        isNotCompact = !(index.GetSettings().IndexType == GalnoRas.Search.Options.IndexType.CompactIndex);
    }

    /// <summary>
    /// The try covers a whole segment: the first record that throws abandons the rest of that
    /// segment's records, then the loop goes on with the next segment. Negative entries are skipped
    /// rather than read.
    /// </summary>
    public void CheckSegments()
    {
        var segmentList = segments.GetItems();
        for (int i = 0; i < segmentList.Count; i++)
        {
            var segment = segmentList[i];
            try
            {
                foreach (int document in segment.ReadAllEntries())
                    if (document >= 0)
                    {
                        CheckDocument(document, segment);
                    }
            }
            catch (System.Exception e1)
            {
                // Validate runs before the report; the message carries the segment's entry count
                // and the full exception text.
                segment.Validate();
                eventHub.RaiseError("Segment " + segment.GetEntryCount().ToString() + " check failed: " + e1.ToString());

                // File.Create makes a new file or truncates an existing one to zero length. The
                // body and head files each have their own try, so a failure on one still lets the
                // other be emptied, and those failures are reported rather than thrown.
                if (createEmptyFilesOnError)
                {
                    try
                    {
                        System.IO.FileStream stream = System.IO.File.Create(segment.GetBodyFile());
                        stream.Close();
                    }
                    catch (System.Exception e2)
                    {
                        eventHub.RaiseError("Error: " + e2.ToString());
                    }
                    try
                    {
                        System.IO.FileStream headStream = System.IO.File.Create(segment.GetHeadFile());
                        headStream.Close();
                    }
                    catch (System.Exception e3)
                    {
                        eventHub.RaiseError("Error: " + e3.ToString());
                    }
                }
            }
        }
    }

    /// <summary>
    /// Parses one record: its body bytes and head size come from the segment, and a
    /// RecordIndexReader over them is run through ReadEntries; nothing read is kept, so only
    /// whether it throws matters to CheckSegments.
    /// </summary>
    private void CheckDocument(int document, CacheEntryStore segment)
    {
        System.Byte[] data = segment.ReadBodyBlock(document);
        int size = segment.GetHeadSize(document);
        RecordIndexReader reader = new RecordIndexReader(new DummySearchIndex(), data, size, false, 0, segment.GetMaxValue(), isNotCompact, index.GetDocumentSlots(), -2, null, null);
        reader.ReadEntries();
    }

}

/// <summary>
/// Static entry points sharing one IByteReader instance: encode methods call its ReadBytes, decode
/// methods call ReadBlock, and string methods call ReadText, always over the whole input.
/// </summary>
internal sealed class UrlSafeBase64Codec
{
    // Static Fields
    private static readonly IByteReader codec = new LookupTableInitializer();

    // Static Methods
    public static byte[] EncodeUrlSafe(byte[] data)
    {
        // The array-returning forms collect output in a MemoryStream and wrap an IOException in a
        // plain Exception that keeps its message and inner exception. The ToStream forms return
        // the codec's int result and let exceptions through unchanged. A null array fails at
        // data.Length before the codec is reached.
        System.IO.MemoryStream stream = new System.IO.MemoryStream();
        try
        {
            UrlSafeBase64Codec.codec.ReadBytes(data, 0, data.Length, stream);
        }
        catch (System.IO.IOException e1)
        {
            throw new System.Exception("exception encoding URL safe base64 string: " + e1.Message, e1);
        }
        return stream.ToArray();
    }

    /// <summary>
    /// Writes straight into the caller's stream; the returned count is whatever ReadBytes reports
    /// for the whole array.
    /// </summary>
    public static int EncodeUrlSafeToStream(byte[] data, System.IO.Stream output)
    {
        return UrlSafeBase64Codec.codec.ReadBytes(data, 0, data.Length, output);
    }

    public static byte[] DecodeUrlSafe(byte[] data)
    {
        System.IO.MemoryStream stream = new System.IO.MemoryStream();
        try
        {
            UrlSafeBase64Codec.codec.ReadBlock(data, 0, data.Length, stream);
        }
        catch (System.IO.IOException e1)
        {
            throw new System.Exception("exception decoding URL safe base64 string: " + e1.Message, e1);
        }
        return stream.ToArray();
    }

    public static int DecodeUrlSafeToStream(byte[] data, System.IO.Stream output)
    {
        return UrlSafeBase64Codec.codec.ReadBlock(data, 0, data.Length, output);
    }

    public static byte[] EncodeUrlSafeString(string data)
    {
        System.IO.MemoryStream stream = new System.IO.MemoryStream();
        try
        {
            UrlSafeBase64Codec.codec.ReadText(data, stream);
        }
        catch (System.IO.IOException e1)
        {
            throw new System.Exception("exception decoding URL safe base64 string: " + e1.Message, e1);
        }
        return stream.ToArray();
    }

    public static int EncodeUrlSafeStringToStream(string data, System.IO.Stream output)
    {
        return UrlSafeBase64Codec.codec.ReadText(data, output);
    }
}

internal sealed partial class SpecialObjectSerializer : EmptyBinaryBlock
{
    // Static Fields
    public static readonly SpecialObjectSerializer Instance2 = new SpecialObjectSerializer(0);

    // Instance Methods
    internal override void WriteTo(Asn1OutputStream output)
    {
        // For the two listed writer types the whole output is the single byte 5; any other
        // Asn1OutputStream gets the base class encoding. Instance2 is one shared object built with
        // 0.
        if (output is Asn1ObjectWriter || output is BerObjectWriter)
        {
            output.WriteByte((byte)5);
        }
        else
        {
            base.WriteTo(output);
        }
    }
}

/// <summary>
/// Adds PostScript-level output on top of the PdfWriter primitives: matrix concatenation, filtered
/// inline data, arrays, paths and escaped strings.
/// </summary>
internal sealed class PostScriptWriter2 : PdfWriter
{
    // Instance Fields
    private PostScriptPathWriter pathWriter;

    // Instance Methods
    internal void WriteConcatMatrix(TransformMatrix matrix)
    {
        // The matrix is bracketed as an array and followed by the concat operator, which
        // multiplies it into the current transformation matrix.
        Write("[");
        Write(matrix);
        WriteToken("]");
        WriteLine("concat");
    }

    /// <summary>
    /// Defines name as a reusable decoded stream built from the inline data written below.
    /// ASCII85Decode is always the first filter, so the ASCII85 text is decoded before any extra
    /// filter supplied through filter.
    /// </summary>
    internal void WriteAscii85Stream(byte[] data, StreamFilter filter, string name)
    {
        string[] filters = null;
        string[] decodeParameters = null;
        if (filter == null)
        {
            filters = new string[] { "/ASCII85Decode" };
        }
        else
        {
            filters = new string[] { "/ASCII85Decode", filter.GetFilterName() };
            string filterParams = filter.GetDecodeParameters();
            if (TextUtilities.HasText(filterParams))
            {
                // Decode parameters are listed per filter, so the ASCII85 slot gets null and the
                // extra filter's parameters follow; with no parameter text the /DecodeParms entry
                // is left out.
                decodeParameters = new string[]{"null", filterParams};
            }
        }

        // The tokens form one expression in order: name, currentfile, the filter dictionary,
        // /ReusableStreamDecode and filter, then the encoded data, then def.
        WriteToken("/{0}", name);
        this.WriteLine("currentfile");
        BeginDictionary();
        WriteFilterEntry("/Filter", filters);
        if (decodeParameters != null && decodeParameters.Length != 0)
        {
            WriteFilterEntry("/DecodeParms", decodeParameters);
        }
        EndDictionary();
        WriteToken("/ReusableStreamDecode");
        WriteLine("filter");
        this.WriteLine(Ascii85Encoder.Encode(data, false, true));
        WriteLine("def");
    }

    internal void WriteFilterEntry(string key, string[] values)
    {
        Write(key);
        WriteLine();
        WriteArray(values);
    }

    /// <summary>
    /// Values are separated by line breaks, not spaces: ["/A", "/B"] gives "[/A", a newline, then
    /// "/B]"; an empty array writes just the two brackets.
    /// </summary>
    internal void WriteArray(string[] values)
    {
        Write("[");
        for (int i = 0; i < values.Length; i++)
        {
            this.Write(values[i]);
            if (i < values.Length - 1)
            {
                WriteLine();
            }
        }
        Write("]");
    }

    internal void WriteShape(PathBuilder path)
    {
        GetPathWriter().RenderPath(path);
    }

    /// <summary>
    /// The path is written first and clip then makes it the clipping region; WriteShape writes the
    /// same path with no operator after it.
    /// </summary>
    internal void WriteClip(PathBuilder path)
    {
        GetPathWriter().RenderPath(path);
        WriteLine("clip");
    }

    /// <summary>
    /// Each code point is turned back into one or two chars. For a surrogate pair both halves go
    /// through WriteChar, and since each half is above 255 it is written through WriteToken rather
    /// than as a raw byte.
    /// </summary>
    internal void WriteString(string text)
    {
        Write("(");
        using (CodePointEnumerator codePoints = new CodePointEnumerator(text))
        {
            foreach (int codePoint in codePoints)
            {
                string chars = CodePoints.FromCodePoint(codePoint);
                WriteChar(chars[0]);
                if (chars.Length > 1)
                {
                    WriteChar(chars[1]);
                }
            }
        }
        Write(")");
    }

    private void WriteChar(int character)
    {
        // Values above 255 cannot be one byte, so they go through WriteToken. 40, 41 and 92 are
        // the ASCII codes of '(', ')' and backslash, which PostScript string syntax requires to be
        // escaped with a backslash, so "a(b" is written as a\(b.
        if (character > 255)
        {
            WriteToken(character);
        }
        else
        {
            if (character == 40 || character == 41 || character == 92)
            {
                Write((byte) 92);
            }
            Write((byte) character);
        }
    }

    private PostScriptPathWriter GetPathWriter()
    {
        // Created on first use and reused for every later path.
        if (pathWriter == null)
        {
            pathWriter = new PostScriptPathWriter(this);
        }
        return pathWriter;
    }
}

/// <summary>
/// Writes a loaded archive document out as an XZ archive.
/// </summary>
internal sealed class XzSaver : ConverterBase2
{
    // Static Fields
    public static readonly System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<GalnoRas.Conversion.FileTypes.FileType, GalnoRas.Conversion.FileTypes.FileType>> CanSaveTo = ConversionJob.PairFileTypes(CompressionLoader.CanLoad, new GalnoRas.Conversion.FileTypes.FileType[]{GalnoRas.Conversion.FileTypes.CompressionFileType.Xz});

    // Instance Methods
    protected override void SaveCore(IConvertibleDocument document, System.IO.Stream output, System.Threading.CancellationToken cancellationToken = default)
    {
        // The document must be an LzipArchiveDocument; any other type throws InvalidCastException.
        LzipArchiveDocument archiveDocument = (LzipArchiveDocument)document;
        using (Aspose.Zip.Xz.XzArchive archive = LoaderFactory2.CreateXzArchive())
        {
            System.IO.MemoryStream buffer = new System.IO.MemoryStream();
            try
            {
                // The content is first extracted fully into memory. Position is reset to 0 so that
                // the XZ archive reads the buffer from its start and not from the end reached
                // after writing.
                archiveDocument.GetArchive().Extract(buffer);
                buffer.Position = 0;
                archive.SetSource(buffer);
                archive.Save(output);
            }
            finally
            {
                // The buffer is disposed only after Save has finished, still inside the archive's
                // using block.
                buffer.Dispose();
            }
        }
    }
}

/// <summary>
/// Maps each registered DocumentFormat to its own importer object; the constructor fills the map
/// through OnReset.
/// </summary>
internal sealed class ImporterRegistry : ResetBase
{
    /// <summary>
    /// Each entry holds a separate instance, even for formats that share an importer type.
    /// </summary>
    private readonly System.Collections.Generic.IDictionary<DocumentFormat, IStreamEncryptor> importers = new System.Collections.Generic.Dictionary<DocumentFormat, IStreamEncryptor>();

    public ImporterRegistry()
    {
        OnReset();
    }

    /// <summary>
    /// Dictionary.Add throws on a key already present, so the map must be empty whenever this runs.
    /// Txt, Html, Mht, Csv and One are registered with the unsupported importer, so GetImporter
    /// returns an object for them instead of throwing.
    /// </summary>
    protected override void OnReset()
    {
        this.importers.Add(DocumentFormat.Pdf, CreateGenericImporter());
        this.importers.Add(DocumentFormat.Xps, CreateGenericImporter());
        this.importers.Add(DocumentFormat.Epub, CreateGenericImporter());
        this.importers.Add(DocumentFormat.Tex, CreateGenericImporter());
        this.importers.Add(DocumentFormat.Doc, CreateWordImporter());
        this.importers.Add(DocumentFormat.Docm, CreateWordImporter());
        this.importers.Add(DocumentFormat.Docx, CreateWordImporter());
        this.importers.Add(DocumentFormat.Dot, CreateWordImporter());
        this.importers.Add(DocumentFormat.Dotm, CreateWordImporter());
        this.importers.Add(DocumentFormat.Dotx, CreateWordImporter());
        this.importers.Add(DocumentFormat.Rtf, CreateWordImporter());
        this.importers.Add(DocumentFormat.Txt, CreateUnsupportedImporter());
        this.importers.Add(DocumentFormat.Odt, CreateWordImporter());
        this.importers.Add(DocumentFormat.Ott, CreateWordImporter());
        this.importers.Add(DocumentFormat.Html, CreateUnsupportedImporter());
        this.importers.Add(DocumentFormat.Mht, CreateUnsupportedImporter());
        this.importers.Add(DocumentFormat.Xls, CreateSpreadsheetImporter());
        this.importers.Add(DocumentFormat.Xlsx, CreateSpreadsheetImporter());
        this.importers.Add(DocumentFormat.Xlsm, CreateSpreadsheetImporter());
        this.importers.Add(DocumentFormat.Xlsb, CreateSpreadsheetImporter());
        this.importers.Add(DocumentFormat.Xltm, CreateSpreadsheetImporter());
        this.importers.Add(DocumentFormat.Xltx, CreateSpreadsheetImporter());
        this.importers.Add(DocumentFormat.Xlt, CreateSpreadsheetImporter());
        this.importers.Add(DocumentFormat.Csv, CreateUnsupportedImporter());
        this.importers.Add(DocumentFormat.Ods, CreateSpreadsheetImporter());
        this.importers.Add(DocumentFormat.Xlam, CreateSpreadsheetImporter());
        this.importers.Add(DocumentFormat.Ppt, CreateSlideImporter());
        this.importers.Add(DocumentFormat.Pptx, CreateSlideImporter());
        this.importers.Add(DocumentFormat.Pps, CreateSlideImporter());
        this.importers.Add(DocumentFormat.Ppsx, CreateSlideImporter());
        this.importers.Add(DocumentFormat.Odp, CreateSlideImporter());
        this.importers.Add(DocumentFormat.Otp, CreateSlideImporter());
        this.importers.Add(DocumentFormat.Pptm, CreateSlideImporter());
        this.importers.Add(DocumentFormat.Ppsm, CreateSlideImporter());
        this.importers.Add(DocumentFormat.Vsdx, CreateShapeImporter());
        this.importers.Add(DocumentFormat.Vsdm, CreateShapeImporter());
        this.importers.Add(DocumentFormat.Vssx, CreateShapeImporter());
        this.importers.Add(DocumentFormat.Vssm, CreateShapeImporter());
        this.importers.Add(DocumentFormat.Vtx, CreateShapeImporter());
        this.importers.Add(DocumentFormat.Vstm, CreateShapeImporter());
        this.importers.Add(DocumentFormat.Vdx, CreateShapeImporter());
        this.importers.Add(DocumentFormat.Vstx, CreateShapeImporter());
        this.importers.Add(DocumentFormat.Vsx, CreateShapeImporter());
        this.importers.Add(DocumentFormat.One, CreateUnsupportedImporter());
    }

    /// <summary>
    /// Formats missing from the map throw FileTypeNotSupportedException naming the format;
    /// registered ones return the stored instance, the same object on every call.
    /// </summary>
    public IStreamEncryptor GetImporter(DocumentFormat format)
    {
        if (!importers.ContainsKey(format))
        {
            throw new GalnoRas.Merger.Exceptions.FileTypeNotSupportedException(string.Format("Requested ImportDocument operation for '{0}' document type is not supported", format));
        }
        return importers[format];
    }

    private IStreamEncryptor CreateWordImporter()
    {
        return new WordImporter();
    }

    private IStreamEncryptor CreateSlideImporter()
    {
        return new SlideOleEmbedder();
    }

    private IStreamEncryptor CreateShapeImporter()
    {
        return new ShapeAppender();
    }

    private IStreamEncryptor CreateSpreadsheetImporter()
    {
        return new SpreadsheetImporter();
    }

    private IStreamEncryptor CreateGenericImporter()
    {
        return new GenericImporter();
    }

    private IStreamEncryptor CreateUnsupportedImporter()
    {
        return new UnsupportedImporter();
    }
}
