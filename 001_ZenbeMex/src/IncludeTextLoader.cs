/*
 * Opens the resource named by the field's InputFile and turns it into a field result. LoadField
 * builds a loader whose options object is the field itself, and Load picks one path: a template
 * yields formatted text, an XSL stylesheet transforms the stream before loading, and otherwise the
 * stream is loaded according to its detected format. Loaded documents go through InsertDocument,
 * which moves their nodes to the field end inside an update scope and then fixes up the separator
 * paragraph, the section start and field locks. A null stream, and exceptions raised inside Load,
 * become a not-loaded message result.
 */
using System;
using System.IO;
using System.Xml;
using ZenbeMex;
using ZenbeMex.Fields;
using ZenbeMex.Loading;


/// <summary>
///		Builds the result of an IncludeText field.
/// </summary>
internal sealed partial class IncludeTextLoader
{
    //////////////////////////////////////////////////////////////
    #region Public static methods
    internal static FieldCommandBase LoadField(Field field)
    {
        // The cast throws InvalidCastException if the field does not implement IConverterOptions,
        // so only such fields can be loaded here.
        IncludeTextLoader loader = new IncludeTextLoader(field, (IConverterOptions)field);
        return loader.Load();
    }
    #endregion


    //////////////////////////////////////////////////////////////
    #region Private static methods
    private IncludeTextLoader(Field field, IConverterOptions options)
    {
        mField = field;
        mOptions = options;
    }
    #endregion

    //////////////////////////////////////////////////////////////
    #region Public methods
    private FieldCommandBase Load()
    {
        // The same path is later used to pick the character map for imported text.
        String path = mOptions.InputFile;

        try
        {
            // The stream is disposed when the chosen branch returns, so every loader must finish
            // reading it before then.
            using (Stream stream = FieldTypes.OpenResourceStream(path, mField.GetLoadOptions().ResourceLoadingCallback))
            {
                if (stream == null)
                    return CreateMessageResult(path);

                // A template takes priority, so when both a template and a stylesheet are set the
                // stylesheet is ignored.
                if (HasTemplate())
                    return ApplyTemplate(stream);

                if (HasXslTransformation())
                    return TransformAndInsert(stream, path);

                return InsertFromStream(stream, path);
            }
        }
        catch
        {
            // The bare catch turns failures in opening, parsing, transforming or inserting into
            // the same message result that a missing stream gets.
            return CreateMessageResult(path);
        }
    }

    private FieldMessageCommand CreateMessageResult(String path)
    {
        return new FieldMessageCommand(mField, GetNotLoadedMessage(path));
    }

    private String GetNotLoadedMessage(String path)
    {
        // The message depends only on whether a template is set; only the templated message has
        // the path formatted into it.
        if (!HasTemplate())
            return StringTable2.Lookup(-2076806539);

        return String.Format(StringTable2.Lookup(-2076806518), path);
    }

    private FieldCommandBase InsertFromStream(Stream stream, String path)
    {
        Document document = LoadDocument(stream);
        return InsertDocument(document, path);
    }

    private Document LoadDocument(Stream stream)
    {
        LoadFormat format = FileFormatUtil.DetectFileFormat(stream).LoadFormat;

        // An undetected format yields null, which InsertDocument reports as a message instead of
        // inserting anything.
        if (format == LoadFormat.Unknown)
            return null;

        // Lowering with the invariant culture makes the comparisons below case-insensitive; a
        // missing converter stays null.
        String converter = mOptions.TextConverter;
        if (converter != null)
            converter = converter.ToLowerInvariant();

        switch (format)
        {
            case LoadFormat.Html:
                // HTML is rebuilt as an indented text tree only when the converter matches one
                // name and the content lacks a given prefix; StartsWith rewinds the stream so
                // either loader still reads from the start.
                if (converter == StringTable2.Lookup(-2076895158) && !StartsWith(stream, StringTable2.Lookup(-2076806461)))
                    return LoadXmlAsTree(stream);

                return LoadHtml(stream);

            case LoadFormat.Text:
                // Text loads as plain text unless the converter matches one name, in which case it
                // is wrapped in an HTML body first.
                if (converter != StringTable2.Lookup(-2076875024))
                    return LoadText(stream);

                return LoadTextAsHtml(stream);

            case LoadFormat.Xml:
                return LoadXmlDocument(stream, converter);

            default:
                // Any other detected format is loaded with null load options.
                return new Document(stream, null, false);
        }
    }

    private static Document LoadXmlDocument(Stream stream, String converter)
    {
        // With no converter, XML loads as plain text unless it starts with a given prefix. With a
        // converter, the same name that wraps text as HTML loads XML through the HTML loader, and
        // every other name builds the indented tree.
        if (String.IsNullOrEmpty(converter) && !StartsWith(stream, StringTable2.Lookup(-2076934829)))
            return LoadText(stream);

        if (converter != StringTable2.Lookup(-2076875024))
            return LoadXmlAsTree(stream);

        return LoadHtml(stream);
    }

    private static bool StartsWith(Stream stream, String prefix)
    {
        try
        {
            // Reads characters one by one; a stream shorter than the prefix fails because Read
            // returns -1. The finally block resets Position to 0 on both outcomes, which requires
            // a seekable stream, and the reader is left undisposed so the stream stays open.
            StreamReader reader = new StreamReader(stream);
            foreach (Char ch in prefix)
                if (reader.Read() != ch)
                    return false;
            return true;
        }
        finally
        {
            stream.Position = 0;
        }
    }

    private static Document LoadTextAsHtml(Stream stream)
    {
        String text = new StreamReader(stream).ReadToEnd();

        using (MemoryStream html = new MemoryStream())
        {
            StreamWriter writer = new StreamWriter(html);

            writer.Write("<html><body>");
            // The text is written without escaping, so any markup characters in it are parsed as
            // HTML.
            writer.Write(text);
            writer.Write("</body></html>");
            writer.Flush();

            // Rewinding lets LoadHtml read the written bytes from the beginning instead of from
            // the end.
            html.Position = 0;

            return LoadHtml(html);
        }
    }

    private static Document LoadText(Stream stream)
    {
        TxtLoadOptions options = new TxtLoadOptions();
        // Leading spaces are kept so indentation in the included text survives loading.
        options.LeadingSpacesOptions = TxtLeadingSpacesOptions.Preserve;
        options.LoadFormat = LoadFormat.Text;
        return new Document(stream, options, false);
    }

    private static Document LoadXmlAsTree(Stream stream)
    {
        XmlDocument xml = StringUnescaper.LoadXml(stream, false);
        DocumentBuilder builder = new DocumentBuilder(new Document(DocumentOptions.Blank));
        // Each nesting level adds 18 to the left indent, so a node three levels below the root
        // gets 54.
        WriteXmlNode(builder, xml.DocumentElement, 0);
        return builder.Document;
    }

    private static void WriteXmlNode(DocumentBuilder builder, XmlNode node, int level)
    {
        // Leaves write their trimmed value as one paragraph; an element with no children has a
        // null Value and writes an empty paragraph.
        if (!node.HasChildNodes)
        {
            builder.CurrentParagraph.ParagraphFormat.LeftIndent = level * 18;
            builder.Writeln(node.Value == null ? String.Empty : node.Value.Trim());
            return;
        }

        // An element whose only child is text is written at its own level, so a text-only element
        // at level 1 writes its text indented 18 rather than an empty line followed by the text at
        // 36.
        if (node.ChildNodes.Count == 1 && StringUnescaper.IsNodeOfType(node.FirstChild, XmlNodeType.Text))
        {
            WriteXmlNode(builder, node.FirstChild, level);
            return;
        }

        // Other elements write an empty opening paragraph at their level, their children one level
        // deeper, then an empty closing paragraph back at their level.
        builder.CurrentParagraph.ParagraphFormat.LeftIndent = level * 18;
        builder.Writeln();

        for (int i = 0; i < node.ChildNodes.Count; i++)
        {
            XmlNode child = node.ChildNodes[i];
            // Whitespace nodes between tags are skipped so they do not become blank paragraphs.
            if (!StringUnescaper.IsNodeOfType(child, XmlNodeType.Whitespace))
                WriteXmlNode(builder, child, level + 1);
        }

        builder.CurrentParagraph.ParagraphFormat.LeftIndent = level * 18;
        builder.Writeln();
    }

    private static Document LoadHtml(Stream stream)
    {
        HtmlLoadOptions options = new HtmlLoadOptions();
        options.LoadFormat = LoadFormat.Html;
        return new Document(stream, options, false);
    }

    private FieldCommandBase InsertDocument(Document document, String path)
    {
        if (document == null)
            return new FieldMessageCommand(mField, StringTable2.Lookup(-2076805838));

        // Captured before the move so RestoreSectionStart can write it back when the field does
        // not span the whole section.
        SectionStart sectionStart = ((Section)mField.End.GetAncestor(NodeType.Section)).PageSetup.SectionStart;
        bool mergeFirstParagraph = false;
        NodeRange range;
        FieldFormatter result;

        // The finally block disposes this scope even when the missing-bookmark return or an
        // exception leaves the try.
        IDisposable scope = mField.GetUpdater().BeginUpdate();
        try
        {
            NodeRecorder recorder = null;

            // Without an output name, the whole body from the first section's first child to the
            // last section's last child is moved, and the first paragraph is merged afterwards if
            // the body starts with one; with a name, only the bookmark's range is moved and
            // recorded.
            if (!StringHelper.IsValid(mOptions.OutputFile))
            {
                Node last = document.LastSection.Body.LastChild;
                Node first = document.FirstSection.Body.FirstChild;

                mergeFirstParagraph = (document.FirstSection.Body.GetFirstContentChild().NodeType == NodeType.Paragraph);
                range = new NodeRange(first, last);
            }
            else
            {
                Bookmark bookmark = document.Range.Bookmarks[mOptions.OutputFile];
                // A missing bookmark returns a message, and none of the post-move fixups run.
                if (bookmark == null)
                    return new FieldMessageCommand(mField, StringTable2.Lookup(-2076805768));

                range = bookmark.GetNodeRange();

                recorder = new NodeRecorder();
            }

            result = new FieldFormatter(mField);
            CharMap2 charMap = mField.GetFieldOptions().GetCharMapCache().GetCharMap(path);

            NodeImportAdapter importer = new NodeImportAdapter(
                document,
                mField.GetDocument(),
                charMap);

            // The recorder exists only for bookmark ranges and is completed right after the move.
            NodeRelocator.MoveRange(range, mField.End, importer, recorder, MoveOptions.All);

            if (recorder != null)
                recorder.Complete();
        }
        finally
        {
            if (scope != null)
                scope.Dispose();
        }

        // These fixups run after the update scope has closed: merge, then section start, then
        // locking.
        if (mergeFirstParagraph)
            this.MergeSeparatorParagraph();

        this.RestoreSectionStart(range, sectionStart);

        if (mOptions.Compressed)
            this.LockFields();

        return result;
    }

    private FieldFormatOperation ApplyTemplate(Stream stream)
    {
        // The stream is parsed as XML and run through the template with the configured encoding;
        // no nodes are inserted.
        String text = XmlTemplateProcessor.Apply(StringUnescaper.LoadXml(stream, true), mOptions.Template, mOptions.Encoding);
        return new FieldFormatOperation(mField, text);
    }

    private FieldCommandBase TransformAndInsert(Stream stream, String path)
    {
        XslTransformer transformer = new XslTransformer();
        // OpenXslStream returns null when opening fails, and the using block accepts null;
        // exceptions from loading or transforming reach Load's catch.
        using (Stream xslStream = OpenXslStream())
            transformer.LoadStylesheet(xslStream);
        using (Stream output = transformer.TransformToStream(stream))
            return InsertTransformed(output, path);
    }

    private FieldCommandBase InsertTransformed(Stream stream, String path)
    {
        Document document = LoadTransformedDocument(stream);
        return InsertDocument(document, path);
    }

    /// <summary>
    /// Unlike LoadDocument, this ignores the converter: each format goes to its plain loader, and
    /// XML always becomes an indented tree.
    /// </summary>
    private static Document LoadTransformedDocument(Stream stream)
    {
        LoadFormat format = FileFormatUtil.DetectFileFormat(stream).LoadFormat;

        if (format == LoadFormat.Unknown)
            return null;

        switch (format)
        {
            case LoadFormat.Html:
                return LoadHtml(stream);

            case LoadFormat.Text:
                return LoadText(stream);

            case LoadFormat.Xml:
                return LoadXmlAsTree(stream);

            default:
                return new Document(stream, null, false);
        }
    }

    private Stream OpenXslStream()
    {
        try
        {
            return FieldTypes.OpenResourceStream(mOptions.XslTransformation, mField.GetLoadOptions().ResourceLoadingCallback);
        }
        catch
        {
            return null;
        }
    }

    private bool HasTemplate()
    {
        return !String.IsNullOrEmpty(mOptions.Template);
    }

    private bool HasXslTransformation()
    {
        return !String.IsNullOrEmpty(mOptions.XslTransformation);
    }

    /// <summary>
    /// Walks up while each node is first among its siblings, or is a composite with no previous
    /// node, and succeeds on reaching the given type; a field start that is the first node of a
    /// section's first paragraph reaches the Section and returns true.
    /// </summary>
    private static bool IsAtStartOf(Node node, NodeType nodeType)
    {
        if (node.NodeType == nodeType)
            return true;

        if (!node.IsFirstNode())
        {
            if (!node.IsComposite || node.GetPreviousNode() != null)
                return false;
        }

        return IsAtStartOf(node.ParentNode, nodeType);
    }

    /// <summary>
    /// Mirrors IsAtStartOf, walking up while each node is last among its siblings, or is a
    /// composite with no next node.
    /// </summary>
    private static bool IsAtEndOf(Node node, NodeType nodeType)
    {
        if (node.NodeType == nodeType)
            return true;

        if (!node.IsLastNode())
        {
            if (!node.IsComposite || node.GetNextNode() != null)
                return false;
        }

        return IsAtEndOf(node.ParentNode, nodeType);
    }

    private void RestoreSectionStart(NodeRange range, SectionStart sectionStart)
    {
        bool atStart = IsAtStartOf(mField.Start, NodeType.Section);
        bool atEnd = IsAtEndOf(mField.End, NodeType.Section);

        // ApplySectionStart gets the moved range only when the field both starts and ends its
        // section; otherwise the captured section start is written back.
        if (atStart & atEnd)
            this.ApplySectionStart(range);
        else
            this.SetSectionStart(sectionStart);
    }

    private void SetSectionStart(SectionStart sectionStart)
    {
        ((Section)mField.End.GetAncestor(NodeType.Section)).PageSetup.SectionStart = sectionStart;
    }

    private void LockFields()
    {
        foreach (Node node in mField.GetFieldNodes())
        {
            if (node.NodeType == NodeType.FieldStart)
                ((FieldStart)node).IsLocked = true;
        }
    }

    private void MergeSeparatorParagraph()
    {
        Paragraph paragraph = mField.Separator.ParentParagraph;
        Paragraph nextParagraph = paragraph.GetNextNode() as Paragraph;

        if (nextParagraph != null)
        {
            Node firstChild = nextParagraph.FirstChild;
            Node next;
            // next is read before InsertBefore moves node, because the move changes its
            // NextSibling; inserting each node before the original first child keeps the moved
            // nodes in order.
            for (Node node = paragraph.FirstChild; node != null; node = next)
            {
                next = node.NextSibling;
                nextParagraph.InsertBefore(node, firstChild);
            }

            nextParagraph.MoveSiblingsTo(paragraph.NextSibling, nextParagraph, firstChild);
            paragraph.Remove();
        }
    }
    #endregion


    //////////////////////////////////////////////////////////////
    #region Embedded classes
    private sealed partial class NodeRecorder : INodeReplacer
    {
        /// <summary>
        /// Only InsertDocument creates a recorder, and only when nodes come from a bookmark range.
        /// </summary>
        internal NodeRecorder()
        {
            mFirstNodes = new LookupTable2<Node>();
            mLastNodes = new LookupTable2<Node>();
        }

        private readonly LookupTable2<Node> mFirstNodes;
        private readonly LookupTable2<Node> mLastNodes;
    }
    #endregion


    //////////////////////////////////////////////////////////////
    #region Fields
    private readonly Field mField;
    /// <summary>
    /// Refers to the same object as mField, seen through IConverterOptions.
    /// </summary>
    private readonly IConverterOptions mOptions;
    #endregion
}
