using System;
using System.Collections.Generic;
using System.IO;
using GalnoRas.Parser.Legacy.Extractors.Text.Utility;

namespace GalnoRas.Parser.Legacy.Extractors.Text
{
#if (LEGACY)
    using GalnoRas.Parser;
#endif

    /// <summary>
    /// This class provides collection of EPUB items with text extracting functionality.
    /// </summary>
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class EpubPackage : IPageTextExtractor
    {
        private readonly EpubKit epub;
        private readonly IList<string> itemPaths;
        private readonly IList<TableOfContentsItem> tableOfContents;

        internal EpubPackage(IList<string> itemPaths, EpubKit epub, IList<NavigationPoint> navigationPoints)
        {
            if (itemPaths == null)
            {
                throw new ArgumentNullException("itemPaths");
            }
            if (epub == null)
            {
                throw new ArgumentNullException("epub");
            }
            this.itemPaths = itemPaths;
            this.epub = epub;
            this.tableOfContents = navigationPoints != null 
                ? NavigationPoint.CreateTableOfContents(this, navigationPoints) 
                : new TableOfContentsItem[0];
        }

        /// <summary>
        /// Gets count of items in the container.
        /// </summary>
        public int Count
        {
            get
            {
                return itemPaths.Count;
            }
        }

        /// <summary>
        /// Returns table of contents in a NCX format.
        /// </summary>
        public IList<TableOfContentsItem> TableOfContents
        {
            get
            {
                return this.tableOfContents;
            }
        }

        int IPageTextExtractor.PageCount
        {
            get
            {
                return Count;
            }
        }

        /// <summary>
        /// Return path in a container by using item index.
        /// </summary>
        /// <param name="index">Index of a container item.</param>
        /// <returns>Returns container item path.</returns>
        public string this[int index]
        {
            get
            {
                return itemPaths[index];
            }
        }

        /// <summary>
        /// Extracts text from individual page of EPUB package.
        /// </summary>
        /// <param name="itemIndex">Zero based index of the item within the package.</param>
        /// <returns>Retrieves text in a TEXT format.</returns>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="itemIndex"/> is outside the valid range of item indexes.</exception>
        public string ExtractItem(int itemIndex)
        {
            if (itemIndex < 0 || itemIndex >= this.itemPaths.Count)
            {
                throw new ArgumentOutOfRangeException("itemIndex");
            }
            if (!ArgumentValidator.IsValidIndex(Count, itemIndex))
            {
                throw new GalnoRasParserException(ExceptionMessages.PageIndexOutOfRange);
            }

            return epub.ExtractItem(itemPaths[itemIndex]);
        }

        /// <summary>
        /// Method is alias for <see cref="ExtractItem"/>.
        /// </summary>
        /// <param name="pageIndex">Implicitly converts to <see cref="ExtractItem"/></param>
        /// <returns>Return text as specified by <see cref="ExtractItem"/></returns>
        public string ExtractPage(int pageIndex)
        {
            return ExtractItem(pageIndex);
        }

        /// <summary>
        /// Retrieves raw text reader of specified file within EPUB document.
        /// </summary>
        /// <param name="itemIndex">Index of an item within EPUB package.</param>
        /// <returns>Text reader object containing unformatted plain text of the specified file.</returns>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="itemIndex"/> is outside the valid range of item indexes.</exception>
        public TextReader GetTextReader(int itemIndex)
        {
            if (itemIndex < 0 || itemIndex >= this.itemPaths.Count)
            {
                throw new ArgumentOutOfRangeException("itemIndex");
            }
            if (!ArgumentValidator.IsValidIndex(Count, itemIndex))
            {
                throw new GalnoRasParserException(ExceptionMessages.PageIndexOutOfRange);
            }

            return epub.GetItemReader(itemPaths[itemIndex]);
        }
    }
}
