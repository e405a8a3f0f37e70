using GalnoRas.Conversion.FileTypes;

namespace GalnoRas.Conversion.Options.Convert
{
    using System;
    using System.Collections.Generic;
    /// <summary>
    /// Represents the Cad convert options.
    /// </summary>
    [global::System.Serializable]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public class CadQuavaLioptions : QuavaLioptions<CadFileType>, IPagedQuavaLioptions, IPageSizeQuavaLioptions
    {
        private int pageNumber;
        private int pagesCount;
        /// <summary>
        /// The constructor never assigns pageSize, pageWidth or pageHeight. They keep the enum's
        /// zero value and 0f until set.
        /// </summary>
        private PageSize pageSize;
        private float pageWidth;
        private float pageHeight;
        /// <summary>
        /// Initializes a new instance of the <see cref="CadQuavaLioptions" /> class.
        /// </summary>
        public CadQuavaLioptions()
            : base()
        {
            // Dwf is the default CAD target format.
            this.Format = CadFileType.Dwf;
            // Converts the first page only by default: start at page 1 with a count of 1. This
            // differs from CommonQuavaLioptions, which defaults to all pages.
            this.PageNumber = 1;
            this.PagesCount = 1;
        }

#pragma warning disable 1591
        protected override IEnumerable<object> GetEqualityComponents()
        {
            // The equality components are Format, PageNumber, PagesCount, PageSize, PageWidth
            // and PageHeight, yielded in that order.
            yield return Format;
            yield return this.PageNumber;
            yield return this.PagesCount;
            yield return this.PageSize;
            yield return this.PageWidth;
            yield return this.PageHeight;
        }
#pragma warning restore 1591

        /// <summary>
        /// Gets or sets the value represents the number of page from which conversion begins.
        /// </summary>
        public int PageNumber { get => this.pageNumber; set => this.pageNumber = value; }

        /// <summary>
        /// Gets or sets the value represents the number of total pages that will be converted.
        /// </summary>
        public int PagesCount { get => this.pagesCount; set => this.pagesCount = value; }

        /// <summary>
        /// Gets or sets the page size for converted document.
        /// </summary>
        public PageSize PageSize { get => this.pageSize; set => this.pageSize = value; }

        /// <summary>
        /// Gets or sets the width of the page.
        /// </summary>
        public float PageWidth { get => this.pageWidth; set => this.pageWidth = value; }

        /// <summary>
        /// Gets or sets the height of the page.
        /// </summary>
        public float PageHeight { get => this.pageHeight; set => this.pageHeight = value; }
    }
}
