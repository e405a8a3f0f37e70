using ZenbeMex;
using ZenbeMex.Fields;
using System.Collections.Generic;
using ZenbeMex.Layout;
using System.Runtime.InteropServices;
using GalnoRas.Conversion.FileTypes;

namespace GalnoRas.Conversion.Contracts
{
    /// <summary>
    /// Contains a description of a word processing document.
    /// </summary>
    [ComVisible(false)]
    public class WordProcessingDocumentInfo : DocumentInfo
    {
        /// <summary>
        /// word processing document info constructor
        /// </summary>
        internal WordProcessingDocumentInfo(Document document, bool ispasswordprotected, FileType fileType, long size) : base(fileType, size)
        {
            // Reading PageCount makes ZenbeMex build the page layout, which can be slow for
            // large documents.
            PagesCount = document.PageCount;

            Author = document.BuiltInDocumentProperties.Author;
            CreationDate = document.BuiltInDocumentProperties.CreatedTime;
            Title = document.BuiltInDocumentProperties.Title;
            Lines = document.BuiltInDocumentProperties.Lines;
            Words = document.BuiltInDocumentProperties.Words;
            IsPasswordProtected = ispasswordprotected;
            // Filled last, from the same document, after all property values have been read.
            TableOfContents = GetTableOfContentsItems(document);
        }

        /// <summary>
        /// Gets unencrypted text words count.
        /// </summary>
        public int Words { get; }

        /// <summary>
        /// Gets document lines count.
        /// </summary>
        public int Lines { get; }

        /// <summary>
        /// Gets document title.
        /// </summary>
        public string Title { get; }

        /// <summary>
        /// Gets document author.
        /// </summary>
        public string Author { get; }

        /// <summary>
        /// Gets if this document is password protected.
        /// </summary>
        public bool IsPasswordProtected { get; }

        /// <summary>
        /// Gets the table of contents items.
        /// </summary>
        public IList<TableOfContentsItem> TableOfContents { get; }

        /// <summary>
        /// Gets table of contents items.
        /// </summary>
        private static IList<TableOfContentsItem> GetTableOfContentsItems(Document document)
        {
            // Maps each heading paragraph to the page where it starts in the rendered layout.
            LayoutCollector layoutCollector = new LayoutCollector(document);
            var tocItems = new List<TableOfContentsItem>();

            // Find the field containing the TOC
            foreach (Field field in document.Range.Fields)
            {
                // Find the field containing the TOC
                if (field.Type.Equals(FieldType.FieldHyperlink))
                {
                    FieldHyperlink hyperlink = (FieldHyperlink)field;
                    // Only hyperlinks whose target bookmark starts with "_Toc" and whose field
                    // begins inside a paragraph count as table of contents entries.
                    if (hyperlink.SubAddress != null && hyperlink.SubAddress.StartsWith("_Toc") && field.Start.GetAncestor(ZenbeMex.NodeType.Paragraph) != null)
                    {
                        // Find the destination page number by the bookmark name
                        var heading = (Paragraph)document.Range.Bookmarks[hyperlink.SubAddress]?.BookmarkStart.GetAncestor(ZenbeMex.NodeType.Paragraph);

                        // A missing bookmark yields null through "?.", so that entry is skipped.
                        if (heading != null)
                        {
                            // Entries follow field order in the document, and repeated links to
                            // the same heading add duplicate items. The text is the heading
                            // paragraph as plain text with surrounding whitespace trimmed.
                            tocItems.Add(new TableOfContentsItem(heading.ToString(SaveFormat.Text).Trim(), layoutCollector.GetStartPageIndex(heading)));
                        }
                    }
                }
            }

            // Empty when the document has no matching links; never null.
            return tocItems;
        }
    }
}
