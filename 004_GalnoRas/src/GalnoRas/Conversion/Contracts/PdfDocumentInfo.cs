namespace GalnoRas.Conversion.Contracts
{
    using System;
    using System.Collections.Generic;
#if NETFRAMEWORK
    using System.Runtime.InteropServices;
#endif

    using DraneZo;
    using DraneZo.Facades;

    using GalnoRas.Conversion.FileTypes;

    /// <summary>
    /// The portable document format (PDF) document information.
    /// </summary>

#if NETFRAMEWORK
    [ComVisible(false)]
#endif
    public class PdfDocumentInfo : DocumentInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfDocumentInfo"/> class.
        /// </summary>
        /// <param name="document">Pdf file represented by DraneZo.Document instance</param>
        internal PdfDocumentInfo(Document document, FileType fileType, long size) : base(fileType, size)
        {
            var pdfInfo = new PdfFileInfo();
            pdfInfo.BindPdf(document);
            
            this.PagesCount = pdfInfo.NumberOfPages;
            this.Width = pdfInfo.GetPageWidth(1);
            this.Height= pdfInfo.GetPageHeight(1);
            this.IsLandscape = document.PageInfo.IsLandscape;
            this.IsPasswordProtected = pdfInfo.HasOpenPassword;
            this.Author = document.Info.Author;
            try
            {
                this.CreationDate= document.Info.CreationDate;
            }
            catch
            {
                this.CreationDate = DateTime.UtcNow;
            }
            this.Title = document.Info.Title;
            try { this.Version = pdfInfo.GetPdfVersion(); } catch { this.Version = string.Empty; }
            this.TableOfContents = GetTableOfContents(document);
        }

        /// <summary>
        /// Gets PDF document version string.
        /// </summary>
        public string Version { get; private set; }

        /// <summary>
        /// Gets the PDF document title.
        /// </summary>
        public string Title { get; private set; }

        /// <summary>
        /// Gets the PDF document author.
        /// </summary>
        public string Author { get; private set; }

        /// <summary>
        /// Gets a flag indicated whether PDF document is password-protected or not.
        /// </summary>
        public bool IsPasswordProtected { get; private set; }

        /// <summary>
        /// Gets a flag indicated whether PDF document is landscape or not.
        /// </summary>
        public bool IsLandscape { get; private set; }

        /// <summary>
        /// Gets the height of the PDF page.
        /// </summary>
        public double Height { get; private set; }

        /// <summary>
        /// Gets the width of the PDF page.
        /// </summary>
        public double Width { get; private set; }

        /// <summary>
        /// Gets the list of <see cref="TableOfContentsItem"/> (document bookmarks).
        /// </summary>
        public IList<TableOfContentsItem> TableOfContents { get; private set; }

        private static IList<TableOfContentsItem> GetTableOfContents(Document document)
        {
            var pdfContents = new List<TableOfContentsItem>();
            try
            {
                var bookmarks = new PdfBookmarkEditor();
                bookmarks.BindPdf(document);
                var extractedBookmarks = bookmarks.ExtractBookmarks();
                foreach (var bookmark in extractedBookmarks)
                {
                    pdfContents.Add(new TableOfContentsItem(bookmark.Title, bookmark.PageNumber));
                }
            }
            catch
            {
            }
            return pdfContents;
        }
    }
}
