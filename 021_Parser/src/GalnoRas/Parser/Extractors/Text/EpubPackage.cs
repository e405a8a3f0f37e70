namespace GalnoRas.Parser.Extractors.Text
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using GalnoRas.Parser.Extractors;
    using GalnoRas.Parser.Extractors.EpubToolkit;

    /// <summary>
    /// Represents an EPUB (<c>electronic publication</c>) package text extractor.
    /// </summary>
    public sealed class EpubPackage : IPageTextExtractor
    {
        private readonly EpubItemReader itemReader;
        private readonly IList<string> itemPaths;
        private readonly IList<TableOfContentsItem> tableOfContents;

        internal EpubPackage(IList<string> itemPaths, EpubItemReader itemReader, IList<EpubTocItem> tableOfContents)
        {
            if (itemPaths == null)
            {
                throw new ArgumentNullException(ParserStrings.ArgumentNull_Paths);
            }

            if (itemReader == null)
            {
                throw new ArgumentNullException(ParserStrings.ArgumentNull_ItemReader);
            }

            this.itemPaths = itemPaths;
            this.itemReader = itemReader;
            // A null table of contents becomes an empty array, so TableOfContents never returns
            // null.
            this.tableOfContents = tableOfContents != null ? EpubTocItem.ToTableOfContents(this, tableOfContents) : new TableOfContentsItem[0];
        }

        /// <summary>
        /// Gets the page count.
        /// One item corresponds to one page.
        /// </summary>
        public int Count
        {
            get { return this.itemPaths.Count; }
        }

        /// <summary>
        /// Gets the table of contents.
        /// </summary>
        public IList<TableOfContentsItem> TableOfContents
        {
            get { return this.tableOfContents; }
        }

        int IPageTextExtractor.PageCount
        {
            get { return this.Count; }
        }

        /// <summary>
        /// Gets the item path by specified item index.
        /// </summary>
        /// <param name="index">The item index.</param>
        public string this[int index]
        {
            get { return this.itemPaths[index]; }
        }

        /// <summary>
        /// Extracts a text from item by specified index.
        /// </summary>
        /// <param name="itemIndex">The item index.</param>
        /// <returns>The item text.</returns>
        /// <exception cref="System.ArgumentOutOfRangeException"><paramref name="itemIndex"/> is greater or equals <see cref="Count"/>
        /// or less than zero.</exception>
        public string ExtractItem(int itemIndex)
        {
            // The range is checked before the license check, so an invalid index gives
            // ArgumentOutOfRangeException rather than the license error.
            if (itemIndex < 0 || itemIndex >= this.itemPaths.Count)
            {
                throw new ArgumentOutOfRangeException(ParserStrings.ItemIndex);
            }

            // A valid index can still be refused when unlicensed, with the same page-out-of-range
            // error used elsewhere.
            if (!LicenseHelper.IsPageAllowed(itemIndex))
            {
                throw new GalnoRasParserException(ParserStrings.PageIndexOutOfRange);
            }

            return this.itemReader.ExtractText(this.itemPaths[itemIndex]);
        }

        /// <summary>
        /// Extracts a text from page by specified index.
        /// </summary>
        /// <param name="pageIndex">The page index.</param>
        /// <returns>The page text.</returns>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="pageIndex"/> is greater or equals <see cref="Count"/>
        /// or less than zero.</exception>
        public string ExtractPage(int pageIndex)
        {
            return this.ExtractItem(pageIndex);
        }

        /// <summary>
        /// Gets the stream reader by specified item index.
        /// </summary>
        /// <param name="itemIndex">The item index.</param>
        /// <returns>The stream reader.</returns>
        /// <exception cref="System.ArgumentOutOfRangeException"><paramref name="itemIndex"/> is greater or equals <see cref="Count"/>
        /// or less than zero.</exception>
        public TextReader GetTextReader(int itemIndex)
        {
            // This uses the same range-then-license order as ExtractItem.
            if (itemIndex < 0 || itemIndex >= this.itemPaths.Count)
            {
                throw new ArgumentOutOfRangeException(ParserStrings.ItemIndex);
            }

            if (!LicenseHelper.IsPageAllowed(itemIndex))
            {
                throw new GalnoRasParserException(ParserStrings.PageIndexOutOfRange);
            }

            return this.itemReader.GetTextReader(this.itemPaths[itemIndex]);
        }        
    }
}
