using System.Collections.Generic;

namespace GalnoRas.Signature.Options
{
    /// <summary>
    /// Provides options to work with images.
    /// </summary>
    public class ImagesStampSignOptions : StampSignOptions
    {
        #region Constructors        
        
        /// <summary>
        /// Initializes a new instance of the <see cref="ImagesStampSignOptions"/> class.
        /// </summary>
        public ImagesStampSignOptions()
        {
            Init();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets document page number for signature.
        /// </summary>
        public override int DocumentPageNumber { get; set; }

        /// <summary>
        /// Gets or sets pages setup to sign document.
        /// </summary>
        public PagesSetup PagesSetup { get; set; }

        /// <summary>
        /// Gets or sets value indicates whether need to sign all document pages.
        /// </summary>
        public bool SignAllPages { get; set; }
        
        /// <summary>
        /// Signing defaults to page 1 only, with a fresh PagesSetup per instance so settings are
        /// never shared.
        /// </summary>
        private void Init()
        {
            DocumentPageNumber = 1;
            PagesSetup = new PagesSetup();
            SignAllPages = false;
        }

        /// <summary>
        /// The resolver applies SignAllPages, PagesSetup and DocumentPageNumber against the real
        /// page count.
        /// </summary>
        internal override List<int> GetPageNumbers(int documentPagesCount)
        {
            return PageNumberResolver.ResolvePages(SignAllPages, PagesSetup, DocumentPageNumber, documentPagesCount);
        }
        #endregion
    }
}
