using System;
using System.Collections;
using System.Collections.Generic;

namespace GalnoRas.Parser.Extractors
{
    /// <summary>
    /// Describes document table of contents element.
    /// </summary>
    /// <seealso cref="System.Collections.Generic.IEnumerable{GalnoRas.Parser.Extractors.TableOfContentsItem}" />
    public sealed class TableOfContentsItem : IEnumerable<TableOfContentsItem>
    {
        #region Fields

        /// <summary>
        /// Page text is fetched through this extractor only when ExtractPage is called.
        /// </summary>
        private readonly IPageTextExtractor extractor;

        private readonly List<TableOfContentsItem> items;

        private readonly string text;

        /// <summary>
        /// Null when the entry is not linked to a page.
        /// </summary>
        private readonly int? pageIndex;

        #endregion

        #region Constructors

        internal TableOfContentsItem(IPageTextExtractor extractor, string text, int? pageIndex, IList<TableOfContentsItem> items)
        {
            if (extractor == null)
            {
                throw new ArgumentNullException("extractor");
            }
            this.extractor = extractor;

            this.text = text;
            this.pageIndex = pageIndex;
            // Child items are copied into a new list; a null list gives an item with no children.
            this.items = items == null ? new List<TableOfContentsItem>() : new List<TableOfContentsItem>(items);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the text of the item.
        /// </summary>
        /// <value>
        /// The text of the item.
        /// </value>
        public string Text
        {
            get { return text; }
        }

        /// <summary>
        /// Gets the related page index.
        /// </summary>
        /// <value>
        /// The page index.
        /// </value>
        public int? PageIndex
        {
            get { return pageIndex; }
        }

        /// <summary>
        /// Gets the number of child items.
        /// </summary>
        /// <value>
        /// The number of child items.
        /// </value>
        public int Count
        {
            get { return this.items.Count; }
        }

        /// <summary>
        /// Gets the <see cref="TableOfContentsItem"/> at the specified index.
        /// </summary>
        /// <value>
        /// The <see cref="TableOfContentsItem"/>.
        /// </value>
        /// <param name="index">The index.</param>
        /// <returns>The <see cref="TableOfContentsItem"/>.</returns>
        public TableOfContentsItem this[int index]
        {
            // Indexes out of range throw ArgumentOutOfRangeException.
            get { return this.items[index]; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Extracts page text for this table of contents item.
        /// </summary>
        /// <returns>Page text.</returns>
        public string ExtractPage()
        {
            // An item without a page index returns an empty string and does not call the
            // extractor.
            return this.pageIndex.HasValue ? this.extractor.ExtractPage(pageIndex.Value) : string.Empty;
        }

        #endregion

        #region IEnumerable Members

        /// <summary>
        /// Gets the enumerator.
        /// </summary>
        /// <returns>Enumerator of TOC items.</returns>
        public IEnumerator<TableOfContentsItem> GetEnumerator()
        {
            // Enumerates direct children only; nested levels are reached through each child.
            return this.items.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion
    }
}
