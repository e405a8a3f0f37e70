using System.Collections.Generic;
using System.IO;

namespace GalnoRas.Signature.Options
{
    /// <summary>
    /// Provides options to work with images.
    /// </summary>
    public class ImagesSignImageOptions : SignImageOptions
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ImagesSignImageOptions"/> class.
        /// </summary>
        public ImagesSignImageOptions()
        {
            Init();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImagesSignImageOptions"/> class.
        /// </summary>
        /// <param name="imageStream">Picture to use for signing.</param>
        public ImagesSignImageOptions(Stream imageStream)
            : base(imageStream)
        {
            Init();
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="ImagesSignImageOptions"/> class.
        /// </summary>
        /// <param name="guid">Guid to use for signing.</param>
        public ImagesSignImageOptions(string guid)
            : base(guid)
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
        /// Runs after the base constructor, so these values replace whatever the base assigned.
        /// Signing defaults to page 1 only.
        /// </summary>
        private void Init()
        {
            Width = 0;
            Height = 0;
            DocumentPageNumber = 1;
            // Each instance gets its own PagesSetup, so changing one options object never alters
            // another.
            PagesSetup = new PagesSetup();
            SignAllPages = false;
        }

        /// <summary>
        /// PageNumberResolver combines SignAllPages, PagesSetup and DocumentPageNumber against the
        /// actual page count to choose which pages get signed.
        /// </summary>
        internal override List<int> GetPageNumbers(int documentPagesCount)
        {
            return PageNumberResolver.ResolvePages(SignAllPages, PagesSetup, DocumentPageNumber, documentPagesCount);
        }

        #endregion
    }
}
