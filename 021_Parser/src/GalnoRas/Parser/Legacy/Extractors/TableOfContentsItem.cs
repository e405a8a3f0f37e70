using System;
using System.Collections;
using System.Collections.Generic;

namespace GalnoRas.Parser.Legacy.Extractors
{
    /// <summary>
    /// Represents Table Of Contents item.
    /// </summary>
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class TableOfContentsItem : IEnumerable<TableOfContentsItem>
    {
        private readonly IPageTextExtractor textExtractor;
        private readonly List<TableOfContentsItem> items;
        private readonly string text;
        private readonly int? pageIndex;

        /// <summary>
        /// Sub-items are copied, and null becomes an empty list, so the item never holds a null
        /// collection.
        /// </summary>
        internal TableOfContentsItem(IPageTextExtractor textExtractor, string text, int? pageIndex, IList<TableOfContentsItem> items)
        {
            if (textExtractor == null)
            {
                throw new ArgumentNullException("textExtractor");
            }
            this.textExtractor = textExtractor;
            this.text = text;
            this.pageIndex = pageIndex;
            this.items = items == null ? new List<TableOfContentsItem>() : new List<TableOfContentsItem>(items);
        }

        /// <summary>
        /// Gets text of the item.
        /// </summary>
        public string Text
        {
            get
            {
                return text;
            }
        }

        /// <summary>
        /// Gets page index related to the item.
        /// </summary>
        public int? PageIndex
        {
            get
            {
                return pageIndex;
            }
        }

        /// <summary>
        /// Gets the number of sub-items.
        /// </summary>
        public int Count
        {
            get
            {
                return items.Count;
            }
        }

        /// <summary>
        /// Gets a TableOfContents item with exact index.
        /// </summary>
        /// <param name="index">Item index.</param>
        /// <returns>Table of contents item.</returns>
        public TableOfContentsItem this[int index]
        {
            get
            {
                return items[index];
            }
        }

        /// <summary>
        /// Extracts a text from page related to the item.
        /// </summary>
        /// <returns>Page text.</returns>
        public string ExtractPage()
        {
            // With no page index, an empty string is returned without calling the extractor.
            if (pageIndex != null)
            {
                return textExtractor.ExtractPage(pageIndex.Value);
            }
            return string.Empty;
        }

        /// <summary>
        /// Gets enumerator for internal collection of table of contents items.
        /// </summary>
        /// <returns>Enumerator of table of contents items.</returns>
        public IEnumerator<TableOfContentsItem> GetEnumerator()
        {
            // Enumerating visits only the direct sub-items. Deeper levels are reached through each
            // child.
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
