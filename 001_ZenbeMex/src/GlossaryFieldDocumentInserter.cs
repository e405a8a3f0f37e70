/*
 * Resolves a field that pulls in external content by opening the resource named in the field's
 * settings. Depending on those settings it extracts text from the resource as XML, runs it through
 * an XSL stylesheet and loads the output, or loads it directly, and then imports a node range at
 * the field end. The loader follows the detected file format, refined by the converter setting and
 * by the leading characters of the stream. A missing resource or any exception yields a result
 * with fixed placeholder text. After the import the code may merge a paragraph, restore the
 * section start and lock inserted fields.
 */
using System;
using System.IO;
using System.Xml;
using ZenbeMex;
using ZenbeMex.Fields;
using ZenbeMex.Loading;

internal sealed partial class GlossaryFieldDocumentInserter
{
    private readonly Field m_field;
    /// <summary>
    /// Refers to the same object as m_field, seen through the settings interface; Resolve casts the
    /// field, so a field that does not implement it throws InvalidCastException there.
    /// </summary>
    private readonly IFontTransformSettings m_include;
    private GlossaryFieldDocumentInserter(Field field, IFontTransformSettings include)
    {
        m_field = field;
        m_include = include;
    }

    internal static FieldResult2 Resolve(Field field)
    {
        GlossaryFieldDocumentInserter inserter = new GlossaryFieldDocumentInserter(field, (IFontTransformSettings)field);
        return inserter.Insert();
    }

    /// <summary>
    /// Inserts the document.
    /// </summary>
    private FieldResult2 Insert()
    {
        // FontName is used as the resource location and also as the uri under which the import map
        // is looked up.
        string uri = m_include.FontName;
        try
        {
            using (Stream stream = FieldRules.OpenResourceStream(uri, m_field.GetOwnerDocument().ResourceLoadingCallback))
            {
                if (stream == null)
                    return InsertFakeRange(uri);
                // Order matters: a non-empty FontData selects text extraction even when an XSL
                // setting is also present, and XSL applies only when FontData is empty.
                if (ShouldTransformXml())
                    return Transform(stream);
                if (ShouldApplyXslTransformation())
                    return TransformToXmlAndInsert(stream, uri);
                return Insert(stream, uri);
            }
        }
        catch
        {
            // Any exception from opening, loading, transforming or inserting becomes the
            // placeholder result; the using block has already disposed the stream by then.
            return InsertFakeRange(uri);
        }
    }

    private BoldTextFieldUpdater InsertFakeRange(string uri)
    {
        return new BoldTextFieldUpdater(m_field, BuildFakeParagraphText(uri));
    }
    private string BuildFakeParagraphText(string uri)
    {
        if (!ShouldTransformXml())
            return StringTable.GetString(1247237461);
        return string.Format(StringTable.GetString(1247237418), uri);
    }

    private FieldResult2 Insert(Stream stream, string uri)
    {
        Document document = LoadDocument(stream);
        return Insert(document, uri);
    }

    private Document LoadDocument(Stream stream)
    {
        FileFormatInfo detectedFormat = FileFormatUtil.DetectFileFormat(stream);
        LoadFormat loadFormat = detectedFormat.LoadFormat;
        if (loadFormat == LoadFormat.Unknown)
        {
            return null;
        }

        string fileFormat = m_include.TextConverter;
        if (fileFormat != null) fileFormat = fileFormat.ToLowerInvariant();

        switch (loadFormat)
        {
            case LoadFormat.Html:
                // HTML input is dumped as an indented XML tree only when the converter is html and
                // the stream does not begin with MSWD; otherwise it goes through the HTML loader.
                if (fileFormat == "html" && !HasSignature(stream, "MSWD"))
                    return LoadAsXml(stream);
                else
                    return LoadHtml(stream);

            case LoadFormat.Text:
                // With a txt converter the text is wrapped in pre tags and loaded as HTML;
                // otherwise the plain text loader is used.
                if (fileFormat == "txt")
                    return LoadAsText(stream);
                else
                    return LoadText(stream);

            case LoadFormat.Xml:
                return LoadXml(stream, fileFormat);
        }
        return new Document(stream, (LoadOptions)null, false);
    }

    private static Document LoadXml(Stream stream, string fileFormat)
    {
        // With no converter, XML is loaded as plain text unless it starts with Bookmark0. A txt
        // converter sends it to the HTML loader, and any other converter, or the Bookmark0 case,
        // gives the indented tree dump.
        if (string.IsNullOrEmpty(fileFormat) && !HasSignature(stream, "Bookmark0"))
        {
            return LoadText(stream);
        }

        if (fileFormat == "txt")
        {
            return LoadHtml(stream);
        }

        return LoadAsXml(stream);
    }

    private static bool HasSignature(Stream stream, string signature)
    {
        try
        {
            // The reader is left undisposed, since disposing a StreamReader closes its stream. It
            // reads ahead into a buffer, so the finally block rewinds the stream to 0 and the next
            // loader starts at the beginning; this needs a seekable stream.
            var reader = new StreamReader(stream);
            foreach (char c in signature)
            {
                if (reader.Read() != c) return false;
            }

            return true;
        }
        finally
        {
            stream.Position = 0;
        }
    }

    private static Document LoadAsText(Stream stream)
    {
        string str = new StreamReader(stream).ReadToEnd();
        using (MemoryStream newStream = new MemoryStream())
        {
            StreamWriter writer = new StreamWriter(newStream);
            writer.Write("<pre>");
            writer.Write(str);
            writer.Write("</pre>");
            writer.Flush();
            newStream.Position = 0;

            return LoadHtml(newStream);
        }
    }

    private static Document LoadText(Stream stream)
    {
        TxtLoadOptions options = new TxtLoadOptions();
        options.LeadingSpacesOptions = TxtLeadingSpacesOptions.Preserve;
        options.LoadFormat = LoadFormat.Text;
        return new Document(stream, options, false);
    }

    private static Document LoadAsXml(Stream stream)
    {
        XmlDocument xd = NodeCopier2.LoadDocument(stream, false);
        DocumentBuilder builder = new DocumentBuilder(new Document(DocumentKind.Blank));
        AddAsXml(builder, xd.DocumentElement, 0);
        return builder.Document;
    }

    private static void AddAsXml(DocumentBuilder builder, XmlNode node, int level)
    {
        // Indent is 18 per level, so a leaf at level 2 gets a left indent of 36; a childless
        // element has a null Value and produces an empty line.
        if (!node.HasChildNodes)
        {
            // dump node as text
            builder.CurrentParagraph.ParagraphFormat.LeftIndent = level * 18;
            builder.Writeln((node.Value ?? string.Empty).Trim());
        }
        else if (node.ChildNodes.Count == 1 &&
                 NodeCopier2.IsNodeOfType(node.FirstChild, XmlNodeType.Text))
        {
            // one node only
            AddAsXml(builder, node.FirstChild, level);
        }
        else
        {
            // An element with several children, or with a single child that is not text, is framed
            // by empty paragraphs at its own level. Its children go one level deeper, and
            // whitespace nodes are skipped.
            builder.CurrentParagraph.ParagraphFormat.LeftIndent = level * 18;
            builder.Writeln();

            for(int i = 0; i < node.ChildNodes.Count; i++)
            {
                XmlNode nodeChild = node.ChildNodes[i];
                if (!NodeCopier2.IsNodeOfType(nodeChild, XmlNodeType.Whitespace))
                {
                    AddAsXml(builder, nodeChild, level + 1);
                }
            }

            builder.CurrentParagraph.ParagraphFormat.LeftIndent = level * 18;
            builder.Writeln();
        }
    }

    private static Document LoadHtml(Stream stream)
    {
        HtmlLoadOptions options = new HtmlLoadOptions();
        options.LoadFormat = LoadFormat.Html;
        return new Document(stream, options, false);
    }

    private FieldResult2 Insert(Document srcDoc, string uri)
    {
        if (srcDoc == null)
            return new BoldTextFieldUpdater(m_field, StringTable.GetString(1247237266));
        // The section start at the field end is read before the import so that Emit can put it
        // back when the field does not cover a whole section.
        SectionStart tmpSectionStart =
            ((Section) m_field.End.GetAncestor(NodeType.Section)).PageSetup.SectionStart;
        bool doRemovePara = false;
        // Update state stays suspended during the import and is resumed in the finally block,
        // including when the missing-bookmark return or an exception leaves the try early.
        IDisposable undoGroup = m_field.GetUpdateState().Suspend();
        NodeRange insertedRange;
        FieldUpdater2 result;
        try
        {
            NodeCollector collector = null;
            // With no FontFamily, the whole body from the first section's first child to the last
            // section's last child is imported. Otherwise FontFamily names a bookmark whose range
            // is imported, and only in that case is a NodeCollector used.
            if (!StringHelper.HasValue(m_include.FontFamily))
            {
                Node trailing = srcDoc.LastSection.Body.LastChild;
                Node leading = srcDoc.FirstSection.Body.FirstChild;
                doRemovePara = srcDoc.FirstSection.Body.GetFirstNonMarkupChild().NodeType == NodeType.Paragraph;
                insertedRange = new NodeRange(leading, trailing);
            }
            else
            {
                Bookmark bookmark = srcDoc.Range.Bookmarks[m_include.FontFamily];
                if (bookmark == null)
                    return new BoldTextFieldUpdater(m_field, StringTable.GetString(1247237208));
                insertedRange = bookmark.GetNodeRange();
                collector = new NodeCollector();
            }
            result = new FieldUpdater2(m_field);
            BidirectionalMap map = m_field.GetDocumentContext().GetImportMaps().GetMap(uri);
            NodeImporterAdapter importer = new NodeImporterAdapter(srcDoc, m_field.GetTargetDocument(), map);
            NodeMover.InsertRange(insertedRange, m_field.End, importer, collector, ImportFlags.IncludeDocument);

            if (collector != null)
                collector.Complete();
        }
        finally
        {
            if (undoGroup != null)
                undoGroup.Dispose();
        }
        if (doRemovePara)
            MergeWithNextParagraph();
        Emit(insertedRange, tmpSectionStart);
        if (m_include.IsItalic)
            LockInsertedFields();
        return result;
    }

    private MailMergeField Transform(Stream stream)
    {
        // Loads the stream as XML and returns only the text selected with FontData and FontPath,
        // wrapped in a MailMergeField result; no nodes are imported.
        string transformedDocumentContent = XmlTextExtractor.SelectText(NodeCopier2.LoadDocument(stream, true), m_include.FontData, m_include.FontPath);
        return new MailMergeField(m_field, transformedDocumentContent);
    }

    private FieldResult2 TransformToXmlAndInsert(Stream stream, string uri)
    {
        XslTransformer transform = new XslTransformer();
        // GetXslStream returns null if the stylesheet resource cannot be opened; the transformed
        // output is loaded by LoadDocumentContent, which ignores the converter setting.
        using (Stream xslStream = GetXslStream())
        {
            transform.LoadStylesheet(xslStream);
            using (Stream resultStream = transform.TransformToStream(stream))
                return InsertTransformed(resultStream, uri);
        }
    }

    private FieldResult2 InsertTransformed(Stream stream, string uri)
    {
        Document document = LoadDocumentContent(stream);
        return Insert(document, uri);
    }

    private static Document LoadDocumentContent(Stream stream)
    {
        // Unlike LoadDocument, this uses only the detected format: there are no converter or
        // signature checks, and XML is always dumped as an indented tree.
        FileFormatInfo detectedFormat = FileFormatUtil.DetectFileFormat(stream);
        LoadFormat loadFormat = detectedFormat.LoadFormat;
        if (loadFormat == LoadFormat.Unknown)
        {
            return null;
        }

        switch (loadFormat)
        {
            case LoadFormat.Html:
                return LoadHtml(stream);

            case LoadFormat.Text:
                return LoadText(stream);

            case LoadFormat.Xml:
                return LoadAsXml(stream);

        }

        return new Document(stream, (LoadOptions)null, false);
    }

    private Stream GetXslStream()
    {
        try
        {
            return FieldRules.OpenResourceStream(m_include.XslTransformation,
                m_field.GetOwnerDocument().ResourceLoadingCallback);
        }
        catch
        {
            return null;
        }
    }

    private bool ShouldTransformXml()
    {
        return !string.IsNullOrEmpty(m_include.FontData);
    }

    private bool ShouldApplyXslTransformation()
    {
        return !string.IsNullOrEmpty(m_include.XslTransformation);
    }

    private static bool IsStartOfBlockNode(Node node, NodeType blockType)
    {
        Node parentBlock = node;
        // Walks up to the nearest blockType ancestor, which must exist. A node that is not a first
        // child still counts as leading only if it is composite with no earlier non-markup
        // sibling.
        while (parentBlock.NodeType != blockType)
        {
            if (!parentBlock.IsFirstChild())
            {
                if (!parentBlock.IsComposite || parentBlock.GetPreviousNonMarkupSibling() != null)
                    return false;
            }
            parentBlock = parentBlock.ParentNode;
        }
        return true;
    }

    private static bool IsEndOfBlockNode(Node node, NodeType blockType)
    {
        Node parentBlock = node;
        while (parentBlock.NodeType != blockType)
        {
            if (!parentBlock.IsLastChild())
            {
                if (!parentBlock.IsComposite || parentBlock.GetNextNonMarkupSibling() != null)
                    return false;
            }

            parentBlock = parentBlock.ParentNode;
        }
        return true;
    }

    private void Emit(NodeRange insertedRange, SectionStart tmpSectionStart)
    {
        // The non-short-circuit & evaluates both checks. Only a field that spans a whole section
        // goes to ImplementBody; any other field gets its section start restored.
        bool isInBody = IsStartOfBlockNode(m_field.Start, NodeType.Section) & IsEndOfBlockNode(m_field.End, NodeType.Section);

        if (isInBody)
        {
            ImplementBody(insertedRange);
            return;
        }

        RestoreSectionStartIfNeeded(tmpSectionStart);
    }

    private void RestoreSectionStartIfNeeded(SectionStart tmpSectionStart)
    {
        // Reset the section of the source document to prevent it from showing up in the destination.
        ((Section) m_field.End.GetAncestor(NodeType.Section)).PageSetup.SectionStart = tmpSectionStart;
    }

    /// <summary>
    /// Locks all inserted field starts.
    /// </summary>
    private void LockInsertedFields()
    {
        foreach (Node node in m_field.EnumerateInvolvedNodes())
            if (node.NodeType == NodeType.FieldStart)
                ((FieldStart) node).IsLocked = true;
    }
    private void MergeWithNextParagraph()
    {
        Paragraph last = m_field.Separator.ParentParagraph;
        Paragraph leftPara = last.GetNextNonMarkupSibling() as Paragraph;
        if (leftPara != null)
        {
            Node leading = leftPara.FirstChild;
            // next is read before InsertBefore because moving a node changes its NextSibling; the
            // children keep their order in front of leading.
            for (Node curChild = last.FirstChild; curChild != null;)
            {
                Node next = curChild.NextSibling;
                leftPara.InsertBefore(curChild, leading);
                curChild = next;
            }

            leftPara.MoveNodes(
                last.NextSibling, leftPara, leading);

            last.Remove();
        }
    }

    private sealed partial class NodeCollector : INodeObserver
    {
        /// <summary>
        /// Both maps start empty; Insert creates a collector only for bookmark imports and calls
        /// Complete after the nodes are inserted.
        /// </summary>
        private readonly StringKeyedDictionary<Node> invalidNodeStylesList;
        private readonly StringKeyedDictionary<Node> invalidParagraphStylesList;

        internal NodeCollector()
        {
            invalidNodeStylesList = new StringKeyedDictionary<Node>();
            invalidParagraphStylesList = new StringKeyedDictionary<Node>();
        }
    }
}
