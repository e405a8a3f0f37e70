using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using GalnoRas.Watermark.Contents;

namespace GalnoRas.Watermark.Options.WordProcessing
{
    /// <summary>
    /// Represents options for applying watermark to word processing document header / footer.
    /// </summary>
    [ComVisible(false)]
    public sealed class WordProcessingWatermarkHeaderFooterOptions : WordProcessingWatermarkBaseOptions
    {
        /// <summary>
        /// Gets or sets the section index to which watermark should be added.
        /// </summary>
        public int SectionIndex { get; set; }

        /// <summary>
        /// Gets or sets the header / footer type to which watermark should be added.
        /// </summary>
        public OfficeHeaderFooterType HeaderFooterType { get; set; }

        #region Constructors and Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="WordProcessingWatermarkHeaderFooterOptions"/> class.
        /// </summary>
        public WordProcessingWatermarkHeaderFooterOptions()
        {
            // -1 is the starting section index until a caller assigns one. HeaderPrimary is the
            // header / footer slot used when none is chosen.
            SectionIndex = -1;
            HeaderFooterType = OfficeHeaderFooterType.HeaderPrimary;
        }

        #endregion
    }
}
