using System;
using System.IO;

using ZenbeMex;
using ZenbeMex.Markup;
using ZenbeMex.Saving;
using ZenbeMex.Tables;
using ZenbeMex.Themes;

/// <summary>
/// Turns a node holding content controls into a standalone FlatOPC string. Each call builds, trims
/// and saves its own throwaway document.
/// </summary>
internal sealed class FlatOpcConverter : INodeText
{
    private readonly OoxmlSaveOptions documentSaveOptions;
    private readonly bool doExcludePropsFromStyles;
    /// <summary>
    /// This is static, so enabling it affects every converter constructed afterwards in the
    /// process. It is read only in the constructor, so converters built earlier keep their options
    /// unchanged.
    /// </summary>
    private static bool applyFixedOptions;

    internal FlatOpcConverter()
        : this(false)
    { }

    /// <summary>
    /// Only this path can turn exclusion on. The options-taking constructor leaves it false, so the
    /// save option changes in GetNodeText only ever touch options created here.
    /// </summary>
    internal FlatOpcConverter(bool doExcludePropsFromStyles)
        : this(new OoxmlSaveOptions(SaveFormat.FlatOpc))
    {
        this.doExcludePropsFromStyles = doExcludePropsFromStyles;
    }

    internal FlatOpcConverter(OoxmlSaveOptions documentSaveOptions)
    {
        this.documentSaveOptions = documentSaveOptions;
        if (applyFixedOptions)
            this.documentSaveOptions.fibp();
    }

    /// <summary>
    /// Converts a given source node with internal content controls into standalone FlatOPC package.
    /// </summary>
    public string GetNodeText(Node sourceNode)
    {
        // Clone a new empty document with settings of the source document.
        Document document = sourceNode.Document is Document originalDocument
            ? (Document)originalDocument.Document.Clone(false)
            : new Document(DocumentKind.Empty);

        // Copy the source node into the cloned document while the document is locked.
        if (sourceNode.Document is Document)
        {
            // When the source node does not belong to a Document, nothing is copied and an empty
            // package is exported.
            using (new DocumentLock(document))
            {
                CopySourceNodeToNewDocument(sourceNode, document);
            }
        }

        // Remove any warning callback in order to not export any errors from the cloned node.
        document.WarningCallback = null;

        // Remove any built-in properties and custom XML parts which originally do not belong to the source node.
        document.BuiltInDocumentProperties.Clear();
        // This runs after the copy, so the mapping checks made while exporting the controls happen
        // before the parts are removed.
        document.CustomXmlParts.Clear();

        // The save option changes at the end of this block stay on this instance's options, so
        // every later call on the same converter saves with them too.
        if (doExcludePropsFromStyles)
        {
            // The small package is cleaned up by all unused built-in styles in it to produce
            // even smaller output content.
            CleanupOptions cleanupOptions = new CleanupOptions();
            {
                cleanupOptions.UnusedBuiltinStyles = true;
            }

            // This runs before the font scan below, so the collected font list reflects the
            // document after unused styles are gone.
            document.Cleanup(cleanupOptions);

            document.fdfb().cwkw.cgkl();
            document.fdfb().cwiz.bltf();

            document.fdbr((Theme)null);
            FontCollector2 fontCollector = new FontCollector2();
            NameSource<string> fonts = new UniqueSet<string>();
            fontCollector.ermj(document, fonts);
            document.FontInfos.fgas(fonts);

            // Remove all document variables.
            document.Variables.Clear();

            // Reduce the size of the document by joining runs with the same formatting.
            document.JoinRunsWithSameFormatting();

            ChangeInlineShapesForMlWord(document);

            documentSaveOptions.fikm(false);
            documentSaveOptions.fift(false);
        }

        // Macros are removed on every export, not only when properties are excluded.
        document.RemoveMacros();

        // Return document content in FlatOPC format.
        return Export(document);
    }

    /// <summary>
    /// Makes converters created afterwards adjust their save options.
    /// </summary>
    public static void EnableFixedOptions()
    {
        applyFixedOptions = true;
    }

    /// <summary>
    /// Ensures that the source node has been imported into a new document.
    /// </summary>
    private void CopySourceNodeToNewDocument(Node documentNode, Document targetDocument)
    {
        // On a style name clash, the definition already in the new document is kept.
        NodeImporter importer = new NodeImporter(documentNode.Document as Document, targetDocument, ImportFormatMode.UseDestinationStyles);

        // Any other node type copies no content. The bookmark step then finds a paragraph only if
        // the clone already holds one.
        switch (documentNode.NodeType)
        {
            case NodeType.StructuredDocumentTag:
                CopyInlineContentControl((StructuredDocumentTag)documentNode, importer);
                break;
            case NodeType.StructuredDocumentTagRangeStart:
                CopyBlockContentControl((StructuredDocumentTagRangeStart)documentNode, importer);
                break;
        }

        // This must run after the content is in place, because bookmark starts are prepended to
        // the first paragraph of the new document.
        CopyInternalBookmarkStarts(documentNode, targetDocument, importer);
    }

    /// <summary>
    /// Bookmarks that end inside the source node get their start prepended to the first paragraph
    /// of the new document, and the resulting bookmark is marked as internal.
    /// </summary>
    private static void CopyInternalBookmarkStarts(Node documentNode, Document targetDocument, NodeImporter importer)
    {
        // Only composite nodes of block or inline kind are scanned for bookmark ends.
        if (!documentNode.IsComposite ||
            (documentNode.fhgj() != NodeKind8.Block &&
            documentNode.fhgj() != NodeKind8.Inline))
            return;

        BookmarkIndex documentBookmarks = null;
        BookmarkIndex sourceNodeBookmarks = null;

        // Both indexes are released in the finally block, including on the early return when no
        // paragraph exists.
        try
        {
            documentBookmarks = new BookmarkIndex(targetDocument);
            sourceNodeBookmarks = new BookmarkIndex((Document)documentNode.Document);

            BookmarkStart bookmarkStart;

            Paragraph firstParagraph =
                (Paragraph)targetDocument.GetChild(NodeType.Paragraph, 0, true);
            if (firstParagraph == null)
                return;

            foreach (BookmarkEnd bookmarkEnd in
                ((CompositeNode)documentNode).GetChildNodes(NodeType.BookmarkEnd, true))
            {
                Bookmark sourceBookmark = sourceNodeBookmarks[bookmarkEnd.Name];
                // This skips ends with no bookmark in the source and names the new document
                // already resolves, so each start is added at most once.
                if (sourceBookmark != null && documentBookmarks[sourceBookmark.Name] == null)
                {
                    // Bookmark start needs to be prepended to the beginning of the source node.
                    // However, clone it first using the document importer.
                    bookmarkStart = (BookmarkStart)importer.ImportNode(
                        sourceBookmark.BookmarkStart, false);
                    // Starts are prepended, so with several bookmarks the one handled last ends up
                    // first in the paragraph.
                    firstParagraph.PrependChild(bookmarkStart);

                    // The bookmark in the new document is marked as internal.
                    Bookmark bookmark = documentBookmarks[bookmarkStart.Name];
                    // This relies on the index resolving the start that was just prepended, even
                    // though the index was built before the loop.
                    bookmark.BookmarkEnd.fcox(BookmarkFlags.Internal);
                    bookmark.BookmarkStart.fcpe(BookmarkFlags.Internal);
                }
            }
        }
        finally
        {
            if (documentBookmarks != null)
                documentBookmarks.efso();
            if (sourceNodeBookmarks != null)
                sourceNodeBookmarks.efso();
        }
    }

    /// <summary>
    /// Copies a content control into a new section of the new document,
    /// placing it according to its markup level.
    /// </summary>
    private void CopyInlineContentControl(StructuredDocumentTag inlineDocumentNode,
        NodeImporter importer)
    {
        // An empty control exports as an empty package, and no section is added.
        if (!inlineDocumentNode.HasChildNodes)
            return;

        Document newDocument = importer.fhig().beho() as Document;

        // Import a single control into the new document.
        StructuredDocumentTag inlineSDT = (StructuredDocumentTag)
            importer.ImportNode(inlineDocumentNode, true);

        // Add a new section with an empty paragraph to the document.
        Section section = (Section)inlineDocumentNode.GetAncestor(NodeType.Section);
        if (section != null)
        {
            Section newSection = (Section)importer.ImportNode(section, false);
            newDocument.Sections.Add(newSection);
        }

        // Move the builder to the end of the document.
        DocumentBuilder builder = new DocumentBuilder(newDocument);
        builder.MoveToDocumentEnd();

        switch (inlineSDT.Level)
        {
            case MarkupLevel.Block:
                {
                    // Block-level markup will be fully-supported with block content.
                    // It will be OK to use it as is.
                    BlockContentControlExport(builder, inlineSDT);
                    break;
                }
            case MarkupLevel.Inline:
                {
                    // Inline-level markup will be fully-supported with inline content.
                    // It will be OK to use it as is.
                    InlineContentControlExport(builder, inlineSDT);
                    break;
                }
            case MarkupLevel.Cell:
                {
                    // Cell-level markup will be supported if wrapped into table.
                    // Use the source node parent row and table.
                    CellContentControlExport(builder, importer, inlineDocumentNode,
                        inlineSDT);
                    break;
                }
            case MarkupLevel.Row:
                {
                    // Row-level markup will be supported if wrapped into table.
                    // Use the source node parent table.
                    RowContentControlExport(builder, importer, inlineDocumentNode,
                        inlineSDT);
                    break;
                }
            default:
                {
                    // Any new MarkupLevel value needs a case here, otherwise the export fails
                    // instead of writing the control.
                    throw new InvalidOperationException("Unknown markup level was found in SDT");
                }
        }
    }

    /// <summary>
    /// Copies the sections spanned by a block content control range into the new document.
    /// </summary>
    private void CopyBlockContentControl(StructuredDocumentTagRangeStart rangeStart,
        NodeImporter importer)
    {
        // Both checks run before any section is created, so a failure leaves the new document
        // untouched.
        if (rangeStart.ParentNode == null)
            throw new InvalidOperationException("Block-level SDT Start does not have a Body with a Paragraph available");

        StructuredDocumentTagRangeEnd rangeEnd = rangeStart.RangeEnd;
        if (rangeEnd == null)
            throw new InvalidOperationException("Block-level SDT End does not have a related Start");

        Document newDocument = importer.fhig().beho() as Document;
        // The range end and range start must sit directly in a Body, because the casts throw for
        // any other parent.
        Section lastSectionInDocument = (rangeEnd.ParentNode != null ?
            ((Body)rangeEnd.ParentNode).ParentSection : null);
        Section firstSectionInDocument = (rangeStart.ParentNode != null ?
            ((Body)rangeStart.ParentNode).ParentSection : null);

        Section currentSection = firstSectionInDocument;
        // The walk goes from the start's section up to and including the end's section. A null
        // sibling also stops it.
        while ((currentSection != lastSectionInDocument.NextSibling) && (currentSection != null))
        {
            // This happens only once. EnsureMinimum leaves one section, and its body is removed.
            // That section stays last and serves as the anchor: for a range over sections A to C,
            // A and B are inserted before it, and C's headers and body go into it.
            if (currentSection == firstSectionInDocument)
            {
                newDocument.EnsureMinimum();
                newDocument.FirstSection.Body.Remove();
            }

            CopyBlockContentControl(currentSection, importer, rangeStart);
            currentSection = (Section)currentSection.NextSibling;
        }
    }

    /// <summary>
    /// Fills one section of the range. Middle sections are imported deep and need nothing more. The
    /// first and last sections get headers, footers and only the part of the body inside the range.
    /// </summary>
    private static void CopyBlockContentControl(Section documentSection,
        NodeImporter importer, StructuredDocumentTagRangeStart rangeStart)
    {
        Document newDocument = (Document)importer.fhig().beho();
        bool isFirstDocumentSection = ((Body)rangeStart.ParentNode).ParentSection == documentSection;
        bool isLastDocumentSection =
            ((Body)rangeStart.RangeEnd.ParentNode).ParentSection == documentSection;

        // Add a new section in the content for the section being processed.
        Section newSection;
        if (isLastDocumentSection)
            newSection = newDocument.LastSection;
        else
        {
            // A deep import copies a middle section whole. The first section is imported shallow
            // and filled below.
            newSection = (Section)importer.ImportNode(documentSection, !isFirstDocumentSection);
            newDocument.InsertBefore(newSection, newDocument.LastSection);
        }

        // When the range lies in a single section, both flags are true, so that section's content
        // goes into the anchor.
        if (!isLastDocumentSection && !isFirstDocumentSection)
            return;

        // Copy all the headers and footers from the current section if the content ends
        // or starts there.
        NodeCollection headerFooters = documentSection.GetChildNodes(NodeType.HeaderFooter,
            false);
        foreach (HeaderFooter headerFooter in headerFooters)
        {
            HeaderFooter newHeaderFooter = (HeaderFooter)importer.ImportNode(headerFooter, true);
            newSection.AppendChild(newHeaderFooter);
        }

        // Copy whole or partial contents of the section, depending
        // on the part of the content control is inside the section.
        Node newBody = importer.ImportNode(documentSection.Body, false);
        newSection.AppendChild(newBody);
        // Copying starts after the range start in the first section and at the top of the body in
        // later ones. It stops at the range end or at the end of the body.
        CopyNodes(isFirstDocumentSection ? rangeStart.NextSibling :
            documentSection.Body.FirstChild, rangeStart.RangeEnd, importer, newSection);
    }

    private static void CopyNodes(Node sourceFirstNode, Node sourceEndNode,
        NodeImporter importer, Section target)
    {
        Node currentNode = sourceFirstNode;
        // The end marker itself is never copied.
        while (currentNode != null && currentNode != sourceEndNode)
        {
            Node copyNode = importer.ImportNode(currentNode, true);
            target.Body.AppendChild(copyNode);

            currentNode = currentNode.NextSibling;
        }
    }

    /// <summary>
    /// Exports a document in a FlatOPC string.
    /// </summary>
    /// <param name="doc">Document to export.</param>
    /// <returns>Xml document in FlatOpc format.</returns>
    private string Export(Document doc)
    {
        // StreamReader detects a byte order mark and otherwise decodes as UTF-8. It reads nothing
        // until ReadToEnd.
        using (MemoryStream tempMemoryStream = new MemoryStream())
        using (StreamReader reader = new StreamReader(tempMemoryStream))
        {
            doc.Save(tempMemoryStream, documentSaveOptions);
            // After Save the position is at the end, so without this rewind ReadToEnd would return
            // an empty string.
            tempMemoryStream.Position = 0;
            return reader.ReadToEnd();
        }
    }

    private void BlockContentControlExport(DocumentBuilder builder,
        StructuredDocumentTag inlineDocumentNode)
    {
        // The block-level markup is appended to the current story in place of the empty paragraph.
        builder.CurrentStory.AppendChild(inlineDocumentNode);
        // Removes the paragraph the builder stood in. The control was appended after it.
        builder.CurrentParagraph.Remove();

        bool useBuildInFiller = documentSaveOptions.fikt() &&
            inlineDocumentNode.XmlMapping.fhdv(new CustomXmlMappingContext());

        inlineDocumentNode.fhas(useBuildInFiller);
    }

    private void InlineContentControlExport(DocumentBuilder builder,
        StructuredDocumentTag inlineDocumentNode)
    {
        // The inline-level markup is inserted at the builder position.
        builder.InsertNode(inlineDocumentNode);

        bool useBuildInFiller = documentSaveOptions.fikt() &&
            inlineDocumentNode.XmlMapping.fhdv(new CustomXmlMappingContext());

        inlineDocumentNode.fhas(useBuildInFiller);
    }

    private static void CellContentControlExport(DocumentBuilder builder,
        NodeImporter importer, StructuredDocumentTag inlineDocumentNode,
        StructuredDocumentTag inlineSDT)
    {
        // The control must contain a cell.
        Cell cell = (Cell)inlineSDT.GetChild(NodeType.Cell, 0, true);
        // Check to see if the cell is the last one in its row.
        if (cell == cell.ParentNode.LastChild)
        {
            // Move the cell content into the story of the new document.
            Node nextNode = cell.LastChild;
            // Taking LastChild and prepending it each time keeps the original order. With children
            // a, b, c, c goes in first, then b before it, then a. All of them land before the
            // builder's paragraph, which is removed next.
            while (nextNode != null)
            {
                builder.CurrentStory.PrependChild(nextNode);
                nextNode = cell.LastChild;
            }

            builder.CurrentParagraph.Remove();
        }
        else
        {
            // Restore table certain structure.
            Row parentRow = (Row)inlineDocumentNode.ParentNode;
            // Row and table are imported shallow, so only their own formatting comes across, and
            // the control's cells become their only cells.
            Row newParentRow = (Row)importer.ImportNode(inlineDocumentNode.ParentNode, false);
            Table newParentTable = (Table)importer.ImportNode(parentRow.ParentTable, false);

            newParentTable.AppendChild(newParentRow);

            Node nextNode = inlineSDT.LastChild;
            while (nextNode != null)
            {
                newParentRow.PrependChild(nextNode);
                nextNode = inlineSDT.LastChild;
            }

            // Because the table is prepended, the builder's paragraph stays after it.
            builder.CurrentStory.PrependChild(newParentTable);
        }
    }

    private static void RowContentControlExport(DocumentBuilder builder, NodeImporter importer,
        StructuredDocumentTag inlineDocumentNode, StructuredDocumentTag inlineSDT)
    {
        // The row-level markup will be supported inside the table without any table content.

        Table tbl = (Table)inlineDocumentNode.GetAncestor(NodeType.Table);
        // The table is imported shallow, so the control's rows become its only rows.
        Table newTable = (Table)importer.ImportNode(tbl, false);

        Node nextNode = inlineSDT.LastChild;
        while (nextNode != null)
        {
            newTable.PrependChild(nextNode);
            nextNode = inlineSDT.LastChild;
        }

        builder.CurrentStory.PrependChild(newTable);
    }

    /// <summary>
    /// Resets run, paragraph mark and section properties throughout the document.
    /// </summary>
    private static void ChangeInlineShapesForMlWord(Document doc)
    {
        // Only paragraphs directly in each body are visited. Paragraphs inside tables and in
        // headers or footers are not.
        foreach (Section sect in doc.Sections)
        {
            foreach (Paragraph par in sect.Body.Paragraphs)
            {
                foreach (Run rn in par.Runs)
                {
                    rn.fgfg().bedi(40);
                    rn.fgfg().bedi(30);
                }

                par.fhlu().bedi(1580);
                par.fhlv().bedi(40);
                par.fhlv().bedi(30);
            }

            sect.fimt().bedi(2250);
        }
    }
}
