namespace GalnoRas.Conversion.Options.Convert
{
	using GalnoRas.Conversion.FileTypes;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Represents the common convert options.
    /// </summary>
    [global::System.Serializable]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public abstract class CommonQuavaLioptions<TFileType> : QuavaLioptions<TFileType>, IWatermarkedQuavaLioptions, IPagedQuavaLioptions, IPageRangedQuavaLioptions
        where TFileType : FileType
    {
        /// <summary>
        /// Stays null until a watermark is assigned, because the constructor leaves it unset.
        /// </summary>
        private WatermarkOptions watermark;

        private int pageNumber;

        private int pagesCount;

        private List<int> pages;

        /// <summary>
        /// Initializes a new instance of the <see cref="CommonQuavaLioptions{TFileType}" /> class.
        /// </summary>
        protected CommonQuavaLioptions()
            : base()
        {
            // Page numbers start at 1, not 0.
            this.PageNumber = 1;
            // int.MaxValue means no upper bound, so every page from PageNumber onward is
            // converted. Code that adds PageNumber and PagesCount must allow for overflow: 1 +
            // int.MaxValue wraps to int.MinValue in an unchecked context.
            this.PagesCount = int.MaxValue;
            // Starts as an empty list, not null, so callers can add page numbers without creating
            // a list first.
            this.Pages = new List<int>();
        }

        /// <summary>
        /// Gets or sets the watermark options.
        /// </summary>
        public WatermarkOptions Watermark { get => watermark; set => this.watermark = value; }

        /// <summary>
        /// Gets or sets the number of page from which conversion begins.
        /// </summary>
        public int PageNumber { get => pageNumber; set => this.pageNumber = value; }

        /// <summary>
        /// Gets or sets the number of total pages that will be converted.
        /// </summary>
        public int PagesCount { get => this.pagesCount; set => this.pagesCount = value; }

        /// <summary>
        /// Gets or sets the pages numbers that need to be converted i.e. {1, 3, 6, 10}.
        /// </summary>
        public List<int> Pages { get => pages; set => this.pages = value; }
    }
}
