namespace GalnoRas.Conversion.Options.Convert
{
	using GalnoRas.Conversion.FileTypes;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Represents the EbookQuavaLioptions.
    /// </summary>
    [global::System.Serializable]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public class EBookQuavaLioptions : CommonQuavaLioptions<EBookFileType>, IPageSizeQuavaLioptions, IPageOrientationQuavaLioptions
    {

        private PageSize pageSize;

        /// <summary>
        /// Setting either dimension also switches PageSize to Custom. If PageSize is assigned
        /// afterwards, it replaces Custom but the stored width and height are kept.
        /// </summary>
        private float _pageWidth;
        private float _pageHeight;

        private PageOrientation pageOrientation;
  

        /// <summary>
        /// Initializes a new instance of the <see cref="EBookQuavaLioptions" /> class.
        /// </summary>
        public EBookQuavaLioptions()
            : base()
        {
            // Epub is the default e-book target format.
            this.Format = EBookFileType.Epub;
            // A4 holds only until PageWidth or PageHeight is assigned, because those setters force
            // Custom.
            this.PageSize = PageSize.A4;
            // These assignments come after base(), so they apply on top of the page defaults set
            // in CommonQuavaLioptions.
            this.PageOrientation = PageOrientation.Default;
        }

        /// <summary>
        /// Gets or sets the standard page size.
        /// </summary>
        public PageSize PageSize { get => this.pageSize; set => this.pageSize = value; }

        /// <summary>
        /// Gets or sets a page width.
        /// </summary>
        public float PageWidth { get => _pageWidth; set { PageSize= PageSize.Custom; this._pageWidth = value;} }

        /// <summary>
        /// Gets or sets the page height.
        /// </summary>
        public float PageHeight { get => this._pageHeight; set { PageSize= PageSize.Custom;  this._pageHeight = value;} }

        /// <summary>
        /// Gets or sets the page orientation.
        /// </summary>
        public PageOrientation PageOrientation { get => this.pageOrientation; set => this.pageOrientation = value; }

        /// <summary>
        /// Gets the equality components.
        /// </summary>
        /// <returns>The equality components.</returns>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            // PageWidth and PageHeight take part in equality even when PageSize is a standard
            // size, so leftover dimensions make otherwise equal options unequal.
            yield return this.Format;
            yield return this.Watermark;
            yield return this.PageNumber;
            yield return this.PagesCount;
            yield return this.Pages;
            yield return this.PageSize;
            yield return this.PageWidth;
            yield return this.PageHeight;
            yield return this.PageOrientation;
        }
    }
}
