using System.Collections;

namespace Aspose.OMR
{
    /// <summary>
    /// A collection of element data hashtables of all pages of an OMR sheet.
    /// </summary>
    public class OmrProcessingResult
    {
        private readonly Hashtable[] pageData;

        /// <summary>
        /// Initializes a new instance of the <see cref="OmrProcessingResult"/> class.
        /// </summary>
        /// <param name="pageData">The element data of each page</param>
        public OmrProcessingResult(Hashtable[] pageData)
        {
            // The array is stored by reference, not copied.
            this.pageData = pageData;
        }

        /// <summary>
        /// Data extracted from the OMR sheet. The array contains one instance
        /// of <see cref="Hashtable"/> per page. The hashtables are indexed by element name.
        /// </summary>
        public Hashtable[] PageData => this.pageData;
    }
}
