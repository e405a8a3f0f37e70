using System;
using System.Collections.Generic;

namespace GalnoRas.Viewer.Results
{
    /// <summary>
    /// PDF view information.
    /// </summary>
    [Serializable]
    public class PdfViewInfo : ViewInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfViewInfo"/> class.
        /// </summary>
        public PdfViewInfo()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfViewInfo"/> class.
        /// </summary>
        /// <param name="fileType">Type of the file.</param>
        /// <param name="pages">The pages in PDF document.</param>
        /// <param name="printingAllowed">If set to <c>true</c> then printing of PDF document is allowed.</param>
        public PdfViewInfo(FileType fileType, List<Page> pages, bool printingAllowed) : base(fileType, pages)
        {
            // This runs after the base constructor, which has already checked the file type and
            // pages.
            if(pages == null) {
                throw new ArgumentNullException("pages");
            }

            // The flag is stored as given. The parameterless constructor leaves it false.
            PrintingAllowed = printingAllowed;
        }

        /// <summary>
        /// Gets or sets a value indicating whether printing of PDF document is allowed.
        /// </summary>
        /// <value>
        ///   <c>true</c> if allowed; otherwise, <c>false</c>.
        /// </value>
        public bool PrintingAllowed { get; set; }
    }
}
